using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using Mediachase.Web.Console.Config;

namespace Mediachase.Web.Console
{
	/// <summary>
	/// The back office's context: the console's culture and the apps (modules) it serves, each a
	/// folder under ~/Apps.
	/// </summary>
	public class ManagementContext
	{
		/// <summary>
		/// The application-relative folder that holds one folder per app.
		/// </summary>
		public const string AppsFolder = "~/Apps/";

		private static readonly ManagementContext _current = new ManagementContext();

		/// <summary>
		/// Gets the console's context.
		/// </summary>
		public static ManagementContext Current
		{
			get { return _current; }
		}

		/// <summary>
		/// Gets the culture the console shows its texts, numbers and dates in: the current UI
		/// culture of the request.
		/// </summary>
		public CultureInfo ConsoleUICulture
		{
			get { return Thread.CurrentThread.CurrentUICulture; }
		}

		/// <summary>
		/// Finds the app (module) by name, or null when the console has no such app folder.
		/// </summary>
		public ModuleConfig FindModuleByName(string name)
		{
			if (String.IsNullOrEmpty(name))
				return null;
			string folder = HostingEnvironment.MapPath(AppsFolder + name);
			if (folder == null && HttpContext.Current != null)
				folder = HttpContext.Current.Server.MapPath(AppsFolder + name);
			if (folder == null || !Directory.Exists(folder))
				return null;
			return new ModuleConfig(name, AppsFolder + name + "/");
		}
	}
}
