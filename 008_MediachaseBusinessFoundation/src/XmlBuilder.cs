using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Mediachase.BusinessFoundation.Configuration;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Builds the XML of a structure (views, layouts, navigation...) from the module files that
	/// <see cref="FileResolver"/> finds for the selectors: the first file gives the root element and
	/// the children of the later files' roots are appended to it. Results are cached until
	/// <see cref="ClearCache"/>.
	/// </summary>
	public static class XmlBuilder
	{
		private const string ViewNamespaceUri = "http://schemas.mediachase.com/calretec/view";

		private static Dictionary<string, XmlDocument> _cache = new Dictionary<string, XmlDocument>();

		/// <summary>
		/// Gets the XML of the structure for the selectors.
		/// </summary>
		/// <param name="structureType">Type of the structure.</param>
		/// <param name="selectors">The selectors.</param>
		/// <returns></returns>
		public static IXPathNavigable GetXml(StructureType structureType, params Selector[] selectors)
		{
			return GetXml2(structureType, true, selectors);
		}

		/// <summary>
		/// Gets the XML of the structure for the selectors.
		/// </summary>
		/// <param name="structureType">Type of the structure.</param>
		/// <param name="useCache">if set to <c>true</c> the result is taken from and kept in the cache.</param>
		/// <param name="selectors">The selectors.</param>
		/// <returns></returns>
		public static IXPathNavigable GetXml2(StructureType structureType, bool useCache, params Selector[] selectors)
		{
			string key = GetCacheKey(structureType, selectors);
			XmlDocument doc;

			if (useCache)
			{
				lock (_cache)
				{
					if (_cache.TryGetValue(key, out doc))
						return doc;
				}
			}

			doc = Build(structureType, selectors);
			SaveDebugFile(key, doc);

			if (useCache)
			{
				lock (_cache)
				{
					_cache[key] = doc;
				}
			}
			return doc;
		}

		/// <summary>
		/// Gets the XML of the structure (cached as <see cref="GetXml2"/>) with the stored navigation
		/// customizations applied to a copy of its View/Navigation/Tabs: configured items that were
		/// changed take the new attributes and changed="true", hidden ones hidden="true", and items
		/// added under a configured item are appended with added="true".
		/// </summary>
		public static IXPathNavigable GetCustomizableXml2(StructureType structureType, bool useCache, params Selector[] selectors)
		{
			XmlDocument doc = (XmlDocument)((XmlDocument)GetXml2(structureType, useCache, selectors)).CloneNode(true);
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
			nsmgr.AddNamespace("ns", ViewNamespaceUri);
			XmlElement tabs = doc.SelectSingleNode("ns:View/ns:Navigation/ns:Tabs", nsmgr) as XmlElement;
			if (tabs != null)
				ApplyNavigationCustomizations(tabs, false);
			return doc;
		}

		/// <summary>
		/// Gets the stored navigation customizations (the back office keeps one layer, whatever the
		/// provider name) as Navigation/Tabs/Tab/Link elements by their full ids, each with its
		/// arguments as attributes and its hidden, added or changed flag.
		/// </summary>
		public static IXPathNavigable GetCustomizationXml(string providerName, StructureType structureType, params Selector[] selectors)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement tabs = (XmlElement)doc.AppendChild(doc.CreateElement("Navigation")).AppendChild(doc.CreateElement("Tabs"));
			if (structureType == StructureType.Navigation)
				ApplyNavigationCustomizations(tabs, true);
			return doc;
		}

		/// <summary>
		/// Clears the cached XML, so the next request builds it from the files again.
		/// </summary>
		public static void ClearCache()
		{
			lock (_cache)
			{
				_cache.Clear();
			}
		}

		/// <summary>
		/// Applies the customization items (class CustomizationItem with its CustomizationItemArgument
		/// rows, installed by the commerce start-up) to the Tabs element, parents before children. An
		/// item whose configured element is missing is skipped unless <paramref name="createPath"/>.
		/// </summary>
		private static void ApplyNavigationCustomizations(XmlElement tabs, bool createPath)
		{
			if (DataContext.Current == null || DataContext.Current.MetaModel.MetaClasses["CustomizationItem"] == null)
				return;
			foreach (EntityObject item in BusinessManager.List("CustomizationItem", new FilterElement[0]).OrderBy(i => ((string)i["XmlFullId"]).Split('/').Length))
			{
				string[] path = ((string)item["XmlFullId"]).Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
				int commandType = (int)item["CommandType"];
				XmlElement node = tabs;
				for (int i = 0; i < path.Length && node != null; i++)
				{
					XmlElement child = null;
					foreach (XmlNode n in node.ChildNodes)
						if (n is XmlElement && ((XmlElement)n).GetAttribute("id") == path[i])
							child = (XmlElement)n;
					// An added item (ClientAction = 4) is new under its parent.
					if (child == null && (createPath || (commandType == 4 && i == path.Length - 1)))
					{
						child = (XmlElement)node.AppendChild(tabs.OwnerDocument.CreateElement(node == tabs ? "Tab" : "Link", tabs.NamespaceURI));
						child.SetAttribute("id", path[i]);
					}
					node = child;
				}
				if (node == null || node == tabs)
					continue;
				// Remove = 3 hides a configured item, Xml = 5 changes it.
				node.SetAttribute(commandType == 3 ? "hidden" : (commandType == 4 ? "added" : "changed"), "true");
				foreach (EntityObject argument in BusinessManager.List("CustomizationItemArgument", new FilterElement[] { FilterElement.EqualElement("CustomizationItemId", item.PrimaryKeyId.Value) }))
					if (!String.IsNullOrEmpty((string)argument["Value"]))
						node.SetAttribute((string)argument["Name"], (string)argument["Value"]);
			}
		}

		private static string GetCacheKey(StructureType structureType, Selector[] selectors)
		{
			StringBuilder sb = new StringBuilder(structureType.ToString());
			if (selectors != null)
			{
				foreach (Selector selector in selectors)
				{
					sb.Append('|');
					sb.Append(String.Join(FileResolver.NamePartSplitter.ToString(), new List<string>(selector.Items).ToArray()));
				}
			}
			return sb.ToString();
		}

		private static XmlDocument Build(StructureType structureType, Selector[] selectors)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;

			foreach (FileDescriptor file in FileResolver.GetFiles(structureType.ToString(), "*.xml", selectors))
			{
				XmlDocument part = new XmlDocument();
				part.XmlResolver = null;
				part.Load(file.FilePath);
				if (part.DocumentElement == null)
					continue;

				if (doc.DocumentElement == null)
				{
					doc.AppendChild(doc.ImportNode(part.DocumentElement, true));
				}
				else
				{
					foreach (XmlNode child in part.DocumentElement.ChildNodes)
						doc.DocumentElement.AppendChild(doc.ImportNode(child, true));
				}
			}
			return doc;
		}

		private static void SaveDebugFile(string key, XmlDocument doc)
		{
			BusinessFoundationConfigurationSection section = BusinessFoundationConfigurationSection.Instance;
			if (section == null || section.XmlBuilderDebug == null || !section.XmlBuilderDebug.SaveFiles || doc.DocumentElement == null)
				return;

			string directory = Environment.ExpandEnvironmentVariables(section.XmlBuilderDebug.DirectoryPath);
			Directory.CreateDirectory(directory);

			string fileName = key;
			foreach (char c in Path.GetInvalidFileNameChars())
				fileName = fileName.Replace(c, '_');
			doc.Save(Path.Combine(directory, fileName + ".xml"));
		}
	}
}
