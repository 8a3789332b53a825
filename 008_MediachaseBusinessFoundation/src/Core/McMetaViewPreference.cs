/*
 * Extends a meta-view preference with per-column width and display order, a named set of
 * left-panel filters, and page filters kept for the current request. Column order is stored as an
 * Index attribute on each field, and CompareMetaField sorts fields by it. ChangeMetaFieldOrder and
 * the width methods address a column by its position in GetVisibleMetaField. GetFilters merges
 * page, left and regular filters, each gated by a view attribute. Static helpers build a
 * preference with width 150 for every field and margins of 10, then save it for the current user
 * or as the default.
 */
using System;
using System.Data;
using System.Web;

using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Data.Provider;
using System.Xml.Serialization;

namespace Mediachase.BusinessFoundation.Core
{
    [Serializable]
    public class McMetaViewPreference : MetaViewPreference
	{
        #region Attribute Constants
        public const string AttrWidth = "Width";
        public const string AttrIndex = "Index";
        public const string AttrAllowPaging = "AllowPaging";
        public const string AttrPageSize = "PageSize";
        /// <summary>
        /// These two keys are stored under an empty field name, so they belong to the whole view
        /// rather than to one column.
        /// </summary>
        public const string GlobalAttrLeftFilterName = "_mcLeftFilterName";
        public const string GlobalAttrLeftFilters = "_mcLeftFilters";

        #endregion

        public McMetaViewPreference()
        {}
        #region Properties
        [XmlIgnore]
        public string LeftFilterName
        {
            get { return GetAttribute<string>(string.Empty, GlobalAttrLeftFilterName); }
            set
            {
                SetAttribute<string>(string.Empty, GlobalAttrLeftFilterName, value);
                // Clearing the name also clears the stored filters, so no filters stay behind
                // without a name.
                if (value == null) LeftFilters = null;
            }
        }

        [XmlIgnore]
        public FilterElementCollection LeftFilters
        {
            get { return GetAttribute<FilterElementCollection>(string.Empty, GlobalAttrLeftFilters); }
            set { SetAttribute<FilterElementCollection>(string.Empty, GlobalAttrLeftFilters, value); }
        }
        #endregion


        #region Внутренние методы
        /// <summary>
        /// Compares the meta field.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        protected override int CompareMetaField(MetaField x, MetaField y)
        {
            // A field with no stored Index counts as 0, so fields that were never reordered tie
            // and fall through to the base comparison.
            int xIndex = GetAttribute(x.Name, AttrIndex, 0);
            int yIndex = GetAttribute(y.Name, AttrIndex, 0);

            if (xIndex < yIndex)
            {
                return -1;
            }
            else if (xIndex > yIndex)
            {
                return 1;
            }
            else
            {
                return base.CompareMetaField(x, y);
            }
        }
        #endregion

        #region Public methods
        
        public void ChangeMetaFieldOrder(int oldIndex, int newIndex)
        {
            MetaField[] metaFields = GetVisibleMetaField();

            // Gives every field from oldIndex onward an explicit Index equal to its current
            // position, so the shifts below start from consistent values. When oldIndex equals
            // newIndex, this renumbering is the only change.
            for (int i = oldIndex; i < metaFields.Length; i++)
            {
                SetAttribute(metaFields[i].Name, AttrIndex, i);
            }

            if (oldIndex < newIndex)
            {
                // Moving right, for example from 1 to 3: the fields at positions 2 and 3 get
                // indexes 1 and 2, and the moved field gets 3.
                for (int i = oldIndex + 1; i <= newIndex; i++)
                {
                    SetAttribute(metaFields[i].Name, AttrIndex, (i - 1));
                }

                SetAttribute(metaFields[oldIndex].Name, AttrIndex, newIndex);
            }
            else if (oldIndex > newIndex)
            {
                // Moving left, for example from 3 to 1: the fields at positions 1 and 2 get
                // indexes 2 and 3, and the moved field gets 1.
                for (int i = newIndex; i < oldIndex; i++)
                {
                    SetAttribute(metaFields[i].Name, AttrIndex, (i + 1));
                }

                SetAttribute(metaFields[oldIndex].Name, AttrIndex, newIndex);
            }
        }

        /// <summary>
        /// Sets the width of the meta field.
        /// </summary>
        /// <param name="Index">The index.</param>
        /// <param name="newWidth">The new width.</param>
        public void SetMetaFieldWidth(int Index, int newWidth)
        {
            MetaField[] metaFields = GetVisibleMetaField();
            // Index is a position in the visible field array, so a value outside it throws
            // IndexOutOfRangeException.
            SetAttribute(metaFields[Index].Name, AttrWidth, newWidth);
        }

        /// <summary>
        /// Gets the width of the meta field.
        /// </summary>
        /// <param name="Index">The index.</param>
        /// <param name="DefaultWidth">Width of the default.</param>
        public int GetMetaFieldWidth(int Index, int DefaultWidth)
        {
            MetaField[] metaFields = GetVisibleMetaField();
            // Returns DefaultWidth when the field has no stored width.
            return GetAttribute(metaFields[Index].Name, AttrWidth, DefaultWidth);
        }
        #endregion

        /// <summary>
        /// Gets the filters.
        /// </summary>
        protected override FilterElementCollection GetFilters()
        {
            // When ShowLeftFilter or ShowFilters is missing from the view attributes, it counts as
            // true. A false value passes null for that filter set.
            return MetaView.CombineFilters(MetaView, PageFilters, MetaView.Attributes.GetValue<bool>("ShowLeftFilter", true) ? LeftFilters : null, MetaView.Attributes.GetValue<bool>("ShowFilters", true) ? Filters : null);
        }

        [XmlIgnore]
        public FilterElementCollection PageFilters
        {
            get
            {
                // Kept in HttpContext.Items, so the collection lasts only for the current request
                // and is shared by every instance used in it. HttpContext.Current must not be null
                // here.
                string key = "McMetaViewPreference:PageFilters";
                if (!HttpContext.Current.Items.Contains(key))
                    HttpContext.Current.Items[key] = new FilterElementCollection();
                return (FilterElementCollection)HttpContext.Current.Items[key];
            }
        }




        #region static methods

        /// <summary>
        /// Creates the default user preference.
        /// </summary>
        /// <param name="View">The view.</param>
        public static void CreateDefaultUserPreference(MetaView View)
        {
            // Differs from CreateDefaultPreference only in where it saves: this one saves under
            // the current user's id.
            McMetaViewPreference pref = new McMetaViewPreference();
            pref.MetaView = View;

            foreach (MetaField field in View.MetaClass.Fields)
            {
                pref.SetAttribute(field.Name, AttrWidth, 150);
            }

            pref.Attributes["MarginTop"] = 10;
            pref.Attributes["MarginLeft"] = 10;
            pref.Attributes["MarginRight"] = 10;
            pref.Attributes["MarginBottom"] = 10;

            UserMetaViewPreference.Save((int)DataContext.Current.CurrentUserId, pref);
        }

		/// <summary>
		/// Creates the default preference.
		/// </summary>
		/// <param name="View">The view.</param>
		public static void CreateDefaultPreference(MetaView View)
		{
			McMetaViewPreference pref = new McMetaViewPreference();
			pref.MetaView = View;

			foreach (MetaField field in View.MetaClass.Fields)
			{
				pref.SetAttribute(field.Name, AttrWidth, 150);
			}

			pref.Attributes["MarginTop"] = 10;
			pref.Attributes["MarginLeft"] = 10;
			pref.Attributes["MarginRight"] = 10;
			pref.Attributes["MarginBottom"] = 10;

			// Saved as the default rather than for a particular user.
			UserMetaViewPreference.SaveDefault(pref);
		}


        #endregion
	}
}
