using System;
using System.Collections.Generic;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;

namespace Mediachase.Commerce.Customization
{
    /// <summary>
    /// Deletes the back office's custom pages and resets their customizations. A page is kept as
    /// one row per level under its Uid: the global page (no user) and each user's own copy.
    /// </summary>
    public static class CustomPageManager
    {
        /// <summary>
        /// Deletes the page at every level.
        /// </summary>
        public static void DeleteCustomPage(Guid uid)
        {
            foreach (EntityObject page in BusinessManager.List(CustomPageEntity.ClassName, new FilterElement[] { FilterElement.EqualElement(CustomPageEntity.FieldUid, uid) }))
                BusinessManager.Delete(page);
        }

        /// <summary>
        /// Resets the page's customization at a level: the user's own copy, or the global page when
        /// no user is given.
        /// </summary>
        public static void ResetCustomPage(Guid uid, Guid? userUid)
        {
            List<FilterElement> filters = new List<FilterElement>();
            filters.Add(FilterElement.EqualElement(CustomPageEntity.FieldUid, uid));
            filters.Add(userUid.HasValue ? FilterElement.EqualElement(CustomPageEntity.FieldUserId, userUid.Value) : FilterElement.IsNullElement(CustomPageEntity.FieldUserId));
            foreach (EntityObject page in BusinessManager.List(CustomPageEntity.ClassName, filters.ToArray()))
                BusinessManager.Delete(page);
        }
    }
}
