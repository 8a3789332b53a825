using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Mediachase.BusinessFoundation.Configuration;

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
		/// Gets the XML of the structure with the customizations applied; no customization layer
		/// exists besides the module files, so this is the XML of <see cref="GetXml2"/>.
		/// </summary>
		public static IXPathNavigable GetCustomizableXml2(StructureType structureType, bool useCache, params Selector[] selectors)
		{
			return GetXml2(structureType, useCache, selectors);
		}

		/// <summary>
		/// Gets the customizations of the structure kept by a customization provider (all
		/// providers when the name is null); an empty document when there are none.
		/// </summary>
		public static IXPathNavigable GetCustomizationXml(string providerName, StructureType structureType, params Selector[] selectors)
		{
			return new XmlDocument();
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
