/*
 * Hosts the meta class editor and gives it the catalog metadata context during OnInit, after base
 * initialization, so the editor works on catalog meta classes.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Mediachase.Web.Console.BaseClasses;
using Mediachase.Commerce.Manager.Core.MetaData.Admin;

namespace Mediachase.Commerce.Manager.Catalog
{
	/// <summary>
	///		Summary description for MetaClassEdit.
	/// </summary>
	public class MetaClassEdit : CatalogBaseUserControl
	{
		protected Mediachase.Commerce.Manager.Core.MetaData.Admin.MetaClassEdit MetaFieldCtrl;

		protected void Page_Load(object sender, EventArgs e)
		{
		}

		#region OnInit
		protected override void OnInit(EventArgs e)
		{
			base.OnInit (e);
			// Assigned during Init so the context is in place before the editor's Load phase runs.
			this.MetaFieldCtrl.MDContext = Commerce.Catalog.CatalogContext.MetaDataContext;
		}
		#endregion
	}
}
