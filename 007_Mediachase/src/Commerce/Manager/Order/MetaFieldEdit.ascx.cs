/*
 * Hosts the shared meta-field editor for order metadata. OnInit hands the editor the order
 * metadata context. Page_Load chooses which permission to demand from the "id" query value. It
 * demands the edit permission when an existing field is addressed and the create permission
 * otherwise. This page does not call DataBind itself; the override only runs its helper before the
 * base binding.
 */
using EPiServer.Security;
using Mediachase.Commerce.Manager.Core.MetaData.Admin;
using Mediachase.Commerce.Orders;
using Mediachase.MetaDataPlus;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Common;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Mediachase.Commerce.Manager.Order
{
    public class MetaFieldEdit : OrderBaseUserControl
    {
        protected Mediachase.Commerce.Manager.Core.MetaData.Admin.MetaFieldEditControl MetaFieldEditControl1;

        /// <summary>
        /// Read from the "id" query-string value on each access; the helper returns an int, and
        /// Page_Load treats only values above zero as an existing field.
        /// </summary>
        public virtual int ObjectId
        {
            get
            {
                return ManagementHelper.GetIntFromQueryString("id");
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // For example, ?id=12 checks MetaFieldEdit, while no id, 0 or a negative value falls
            // through to MetaFieldCreate.
            if (ObjectId > 0)
            {
                this.ValidatePermission(permission => permission.Order.MetaFieldEdit);
            }
            else
            {
                this.ValidatePermission(permission => permission.Order.MetaFieldCreate);
            }
        }

        public override void DataBind()
        {
            // The helper runs before base.DataBind so anything it prepared is in place when child
            // controls bind.
            LoadDataAndDataBind();

            base.DataBind();
        }

        private void LoadDataAndDataBind()
        {
        }

        protected override void OnInit(EventArgs e)
        {
            // The base initialisation runs first, then the editor receives the order metadata
            // context before any Load-phase code can use it.
            base.OnInit(e);

            MetaFieldEditControl1.MDContext = OrderContext.MetaDataContext;
        }
    }
}
