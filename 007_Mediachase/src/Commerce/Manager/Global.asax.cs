using System;
using System.Web;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;

namespace Mediachase.Commerce.Manager
{
	/// <summary>
	/// The back office's global application class (Global.asax): the host's start runs the
	/// initialization engine over the parts; then the control paths of the meta primitives are
	/// resolved from their folders, and each request gets the template sources of its paths and
	/// templates.
	/// </summary>
	public class Global : EPiServer.Global
	{
		/// <summary>
		/// The folders whose controls are named "{type}.{mode}.{class}.{field}.{place}.ascx".
		/// </summary>
		private static readonly string[] PrimitiveFolders = new string[]
		{
			"~/Apps/MetaUIEntity/Primitives/",
			"~/Apps/MetaDataBase/Primitives/",
			"~/Apps/MetaDataBase/MetaUI/Primitives/",
			"~/Apps/Customer/Primitives/"
		};

		private static readonly object _lock = new object();

		protected void Application_BeginRequest(object sender, EventArgs e)
		{
			if (Mediachase.BusinessFoundation.Core.ControlPathResolver.Current == null)
			{
				lock (_lock)
				{
					if (Mediachase.BusinessFoundation.Core.ControlPathResolver.Current == null)
					{
						var resolver = new Mediachase.BusinessFoundation.Core.ControlPathResolver();
						resolver.Init(PrimitiveFolders);
						Mediachase.BusinessFoundation.Core.ControlPathResolver.Current = resolver;
					}
				}
			}

			HttpRequest request = HttpContext.Current.Request;
			PathTemplateResolver paths = new PathTemplateResolver();
			paths.AddSource("DateTime", new DateTimePathTemplateSource());
			paths.AddSource("Security", new Mediachase.Commerce.Security.SecurityPathTemplateSource());
			paths.AddSource("QueryString", new PathTemplateSource(request.QueryString));
			PathTemplateResolver.Current = paths;

			TemplateResolver templates = new TemplateResolver();
			templates.AddSource("QueryString", new TemplateSource(request.QueryString));
			TemplateResolver.Current = templates;
		}
	}
}
