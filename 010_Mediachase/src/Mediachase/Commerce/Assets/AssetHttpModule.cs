using System;
using System.Web;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Blob;
using Mediachase.BusinessFoundation.Configuration;

namespace Mediachase.Commerce.Assets
{
	internal class AssetHttpModule : IHttpModule
	{
		#region IHttpModule Members

		public void Dispose()
		{
		}

		public void Init(HttpApplication application)
		{
			application.BeginRequest += new EventHandler(Application_BeginRequest);
		}

		/// <summary>
		/// Each request gets its own data context bound to the configured database.
		/// </summary>
		void Application_BeginRequest(object sender, EventArgs e)
		{
			// Create new data context
			DataContext.Current = new DataContext(Mediachase.BusinessFoundation.Configuration.BusinessFoundationConfigurationSection.Instance.Connection.Database);

			// Ensure metainitialization
			MetaClassManager mm = DataContext.Current.MetaModel;
		}

		#endregion
	}
}
