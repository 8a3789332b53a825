using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Xml.XPath;
using Mediachase.BusinessFoundation.XmlObjectModel;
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

		/// <summary>
		/// Finds a system view of an app by its id and place: its attributes and grid columns from
		/// the view configuration (views are found by id among the views of every app), or null
		/// when the configuration has no such view.
		/// </summary>
		public AdminView FindView(string appId, string viewId, string placeName)
		{
			if (String.IsNullOrEmpty(viewId))
				return null;
			XPathNavigator nav = String.IsNullOrEmpty(placeName) ? XmlModelHelper.GetXmlByViewId(viewId) : XmlModelHelper.GetXmlBySelector(viewId, placeName);
			return CreateView(nav, () => XmlModelHelper.GetGrid(viewId, placeName));
		}

		/// <summary>
		/// Finds a Business Foundation view of a meta class by its id and place, or null when the
		/// configuration has no such view.
		/// </summary>
		public AdminView FindBusinessFoundationView(string className, string viewId, string placeName)
		{
			if (String.IsNullOrEmpty(viewId))
				return null;
			XPathNavigator nav = XmlModelHelper.GetXmlByViewIdClassName(viewId, className);
			return CreateView(nav, () => XmlModelHelper.GetGrid(viewId, placeName, className));
		}

		private static AdminView CreateView(XPathNavigator nav, Func<Grid> getGrid)
		{
			XPathNavigator viewNode = nav.SelectSingleNode("*[local-name()='View']");
			if (viewNode == null)
				return null;
			AdminView view = new AdminView();
			if (viewNode.MoveToFirstAttribute())
			{
				do
				{
					view.Attributes[viewNode.Name] = viewNode.Value;
				}
				while (viewNode.MoveToNextAttribute());
			}
			Grid grid = getGrid();
			if (grid != null && grid.Columns != null && grid.Columns.Length > 0 && grid.Columns[0].Column != null)
			{
				foreach (Column column in grid.Columns[0].Column)
					view.Columns.Add(new ViewColumn(column));
			}
			return view;
		}
	}
}
