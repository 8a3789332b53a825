/*
 * Wraps the meta field editor for catalog metadata and gives it the catalog metadata context at
 * Init. On first load it checks edit permission when the query string id is positive, otherwise
 * create permission.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Mediachase.Commerce.Catalog;

using Mediachase.Web.Console.BaseClasses;
using Mediachase.Commerce.Manager.Core.MetaData.Admin;
using Mediachase.Web.Console.Common;
using Mediachase.Commerce.Manager.Catalog;
using EPiServer;
using EPiServer.Security;

namespace Mediachase.Commerce.Manager.Catalog
{
	public class MetaFieldEdit : CatalogBaseUserControl
	{
		protected MetaFieldEditControl MetaFieldEditControl1;

		public int ObjectId
		{
			get
			{
				// Read again from the "id" query string parameter on each access.
				return ManagementHelper.GetIntFromQueryString("id");
			}
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			// Permission is checked only on the first request, not on postbacks.
			if (!Page.IsPostBack)
			{
				// A positive id means an existing field is edited; zero or negative means a new
				// one is created.
				if (ObjectId > 0)
				{
					ValidatePermission(x => x.Catalog.MetaFieldEdit);
				}
				else
				{
					ValidatePermission(x => x.Catalog.MetaFieldCreate);
				}
			}
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit (e);
			this.MetaFieldEditControl1.MDContext = Commerce.Catalog.CatalogContext.MetaDataContext;
		}
	}
}
