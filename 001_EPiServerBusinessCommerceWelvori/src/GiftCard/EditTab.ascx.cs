/*
 * Admin tab control with empty context hooks; its card number box is never loaded from or saved to
 * the context dictionary.
 */
using System.Collections;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Interfaces;

namespace EPiServer.Business.Commerce.Welvoria.GiftCard
{
    public partial class EditTab : CoreBaseUserControl, IAdminContextControl, IAdminTabControl, IDynamicParamControl
    {
        #region IAdminContextControl Members

        public void LoadContext(IDictionary context)
        {
        }

        public void SaveChanges(IDictionary context)
        {
        }

        #endregion
    }
}
