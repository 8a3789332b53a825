/*
 * Shows the list of catalog meta classes. It hands the list control the catalog metadata context
 * at Init and requires meta class edit permission on each load.
 */
using System;
using Mediachase.Commerce.Manager.Catalog;
using Mediachase.Commerce.Manager.Core.MetaData.Admin;
using Mediachase.Web.Console.BaseClasses;
using EPiServer.Security;

namespace Mediachase.Commerce.Manager.Catalog
{
	/// <summary>
	/// Summary description for MetaClassList.
	/// </summary>
	public class MetaClassList : CatalogBaseUserControl
	{
		protected MetaClassesControl MetaClassCtrl;

		protected void Page_Load(object sender, EventArgs e)
		{
			// Checked on every request, postbacks included.
			this.ValidatePermission(x => x.Catalog.MetaClassEdit);
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit (e);
			this.MetaClassCtrl.MDContext = Commerce.Catalog.CatalogContext.MetaDataContext;
		}
	}
}
