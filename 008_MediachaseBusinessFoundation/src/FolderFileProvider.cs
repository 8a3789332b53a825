using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Web;
using System.Web.Hosting;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// A <see cref="FileProvider"/> over the modules' folders: the files of a structure are in
	/// "{path}/{module}/Config/{structure}/", for the modules of fileResolverModules in their order
	/// (every module folder when none is listed). A file is found when its name parts (split by
	/// <see cref="FileResolver.NamePartSplitter"/>) match the items of a selector one by one, a
	/// part "@" matching any item.
	/// </summary>
	public class FolderFileProvider : FileProvider
	{
		private string _path;

		/// <summary>
		/// Reads the "path" attribute: the folder of the modules, application-relative ("~/Apps") or physical.
		/// </summary>
		public override void Initialize(string name, NameValueCollection config)
		{
			if (config == null)
				throw new ArgumentNullException("config");
			_path = config["path"];
			config.Remove("path");
			base.Initialize(name, config);
		}

		/// <summary>
		/// Gets the files of the structure that match the search pattern and one of the selectors
		/// (every file when no selector is given).
		/// </summary>
		public override FileDescriptor[] GetFiles(string structureName, string searchPattern, Selector[] selectors)
		{
			List<FileDescriptor> files = new List<FileDescriptor>();
			string root = _path != null && _path.StartsWith("~", StringComparison.Ordinal) ? HostingEnvironment.MapPath(_path) : _path;
			if (root == null || !Directory.Exists(root))
				return files.ToArray();

			string[] modules = FileResolver.GetOrderedModules();
			if (modules.Length == 0)
			{
				string[] folders = Directory.GetDirectories(root);
				Array.Sort(folders, StringComparer.Ordinal);
				modules = Array.ConvertAll(folders, folder => Path.GetFileName(folder));
			}

			foreach (string module in modules)
			{
				string folder = Path.Combine(Path.Combine(Path.Combine(root, module), "Config"), structureName);
				if (!Directory.Exists(folder))
					continue;
				string[] paths = Directory.GetFiles(folder, searchPattern);
				Array.Sort(paths, StringComparer.Ordinal);
				foreach (string path in paths)
				{
					FileDescriptor file = new FileDescriptor(path);
					if (Matches(file.FileNameWithoutExtension, selectors))
						files.Add(file);
				}
			}
			return files.ToArray();
		}

		private static bool Matches(string fileName, Selector[] selectors)
		{
			if (selectors == null || selectors.Length == 0)
				return true;
			string[] parts = fileName.Split(FileResolver.NamePartSplitter);
			foreach (Selector selector in selectors)
			{
				if (selector.Items.Count != parts.Length)
					continue;
				bool match = true;
				for (int i = 0; i < parts.Length && match; i++)
					match = parts[i] == FileResolver.NameAny || String.Equals(parts[i], selector.Items[i], StringComparison.OrdinalIgnoreCase);
				if (match)
					return true;
			}
			return false;
		}
	}
}
