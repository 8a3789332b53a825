using System;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Modules;

namespace Mediachase.BusinessFoundation.Data.Meta.Schema
{
	/// <summary>
	/// Represents Meta Schema Document.
	/// </summary>
	[XmlTypeAttribute("schema")]
	public class SchemaDocument
	{
		private SchemaElementCollection _childElements = new SchemaElementCollection();
		private List<IgnoreElement> _exceptions = new List<IgnoreElement>();

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SchemaDocument"/> class.
		/// </summary>
		public SchemaDocument()
		{
		}

		#endregion

		#region Properties
		#region ChildElements

		/// <summary>
		/// Gets the child elements.
		/// </summary>
		/// <value>The child elements.</value>
		[XmlElement(typeof(SchemaElement), ElementName = MetaModelConsts.ELEMENT_NODE)]
		[XmlElement(typeof(SchemaContainer), ElementName = MetaModelConsts.CONTAINER_NODE)]
		public SchemaElementCollection ChildElements
		{
			get { return _childElements; }
		}

		/// <summary>
		/// Gets the <see cref="Mediachase.BusinessFoundation.Data.Meta.Schema.SchemaElement"/> at the specified index.
		/// </summary>
		/// <value></value>
		public SchemaElement this[int index]
		{
			get
			{
				return ChildElements[index];
			}
		}

		/// <summary>
		/// Gets the <see cref="Mediachase.BusinessFoundation.Data.Meta.Schema.SchemaElement"/> at the specified elementId.
		/// </summary>
		/// <value></value>
		public SchemaElement this[string elementId]
		{
			get
			{
				foreach (SchemaElement element in ChildElements)
				{
					if (elementId == element.Id)
						return element;
				}
				return null;
			}
		}
		#endregion

		#region Exceptions
		/// <summary>
		/// Gets or sets the exceptions.
		/// </summary>
		/// <value>The exceptions.</value>
		public List<IgnoreElement> Exceptions
		{
			get { return _exceptions; }
			set { _exceptions = value; }
		}
		#endregion
		#endregion

		/// <summary>
		/// Finds the element.
		/// </summary>
		/// <param name="elementId">The element id.</param>
		/// <returns></returns>
		public SchemaElement FindElement(string elementId)
		{
			if (elementId == null)
				throw new ArgumentNullException("elementId");
			return InnerFindElement(ChildElements, elementId);
		}

		/// <summary>
		/// Inners the find element.
		/// </summary>
		/// <param name="childElements">The child elements.</param>
		/// <param name="elementId">The element id.</param>
		/// <returns></returns>
		protected SchemaElement InnerFindElement(SchemaElementCollection childElements, string elementId)
		{
			// Depth-first search in document order; the first element with a matching Id wins, so
			// duplicate Ids hide later ones.
			foreach (SchemaElement element in childElements)
			{
				if (element.Id == elementId)
					return element;
				SchemaContainer sc = element as SchemaContainer;
				if (sc != null && sc.ChildElements.Count > 0)
				{
					SchemaElement childel = InnerFindElement(sc.ChildElements, elementId);
					if (childel != null)
						return childel;
				}
			}
			return null;
		}

		/// <summary>
		/// Loads the default.
		/// </summary>
		public void LoadDefault()
		{
			LoadDefault(ModuleManager.GetInstalledModules());
		}

		/// <summary>
		/// Loads the default stuff for schema omiting the ignored elements.
		/// </summary>
		/// <param name="istalledModules">The istalled modules.</param>
		/// <exception cref="T:System.ArgumentNullException">istalledModules</exception>
		public void LoadDefault(params ModuleManifest[] istalledModules)
		{
			if (istalledModules == null)
				throw new ArgumentNullException("istalledModules");

			using (Stream stream = typeof(SchemaDocument).Assembly.GetManifestResourceStream("Mediachase.BusinessFoundation.Data.Meta.Schema.metamodel.Schema.xml"))
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.Load(stream);
				LoadXml(doc);
			}

			// The cast throws if the embedded schema lacks this element or it is not a container.
			SchemaContainer moduleMetaData = (SchemaContainer)this.FindElement("ModuleMetaData");
			// Every module gets the global storage container before any gets the meta-class one;
			// the two passes keep that order.
			foreach (ModuleManifest manifest in istalledModules)
			{
				IModuleSchemaElementHandler handler = ModuleManager.GetModuleConfigurator(manifest).GetSchemaElementHandler();
				if (handler != null)
				{
					handler.InitializeGlobalStorage(moduleMetaData);
				}
			}

			SchemaContainer mcModel = (SchemaContainer)this.FindElement("MetaClass_ModuleMetaData");
			foreach (ModuleManifest manifest in istalledModules)
			{
				IModuleSchemaElementHandler handler = ModuleManager.GetModuleConfigurator(manifest).GetSchemaElementHandler();
				if (handler != null)
				{
				    handler.InitializeMetaClassStorage(mcModel);
				}
			}
		}

		/// <summary>
		/// Loads the specified file.
		/// </summary>
		/// <param name="file">The file.</param>
		public void Load(string file)
		{
			if (file == null)
				throw new ArgumentNullException("file");
			XmlDocument meta = new XmlDocument();
			meta.XmlResolver = null;
			meta.Load(file);
			LoadXml(meta);
		}

		/// <summary>
		/// Loads the XML string.
		/// </summary>
		/// <param name="xml">The XML.</param>
		public void LoadXml(string xml)
		{
			if (xml == null)
				throw new ArgumentNullException("xml");
			XmlDocument meta = new XmlDocument();
			meta.XmlResolver = null;
			meta.LoadXml(xml);
			LoadXml(meta);
		}

		/// <summary>
		/// Loads the XML.
		/// </summary>
		/// <param name="node">The node.</param>
		public void LoadXml(XmlNode node)
		{
			if (node == null)
				throw new ArgumentNullException("node");
			XmlNode schemaRoot = node.SelectSingleNode("//mediachase.businessFoundation.data.meta/schema");
			if (schemaRoot == null)
				throw new ArgumentOutOfRangeException("schemaRoot", "Cannot find 'mediachase.businessFoundation.data.meta/schema' element");

			// Loading appends to existing elements and exceptions, so calling it twice duplicates
			// entries.
			SchemaDocument loadedDocument = McXmlSerializer.GetObject<SchemaDocument>(schemaRoot.OuterXml);
			foreach (IgnoreElement element in loadedDocument.Exceptions)
			{
				this.Exceptions.Add(element);
			}
			foreach (SchemaElement element in loadedDocument.ChildElements)
			{
				this.ChildElements.Add(element);
			}
		}

		/// <summary>
		/// Checks if <paramref name="name" /> points to an element that exists in schema but should be ignored
		/// </summary>
		/// <param name="elementId">The element id.</param>
		/// <param name="parentKeys">The parent keys.</param>
		/// <param name="name">The name.</param>
		/// <returns>return true if <paramref name="name" /> part of the element present in <see cref="Exceptions" /> list otherwise - false.</returns>
		public bool CheckIgnoreElements(string elementId, string[] parentKeys, string name)
		{
			if (elementId == null)
				throw new ArgumentNullException("elementId");

			if (name == null)
				throw new ArgumentNullException("name");

			if (parentKeys == null)
				throw new ArgumentNullException("parentKeys");

			if (Exceptions.Count == 0)
				return false;

			bool isIgnorable = false;

			foreach (IgnoreElement ie in Exceptions)
			{
				// Check names
				if (!String.IsNullOrEmpty(ie.NamePattern) && ie.Id == elementId &&
					WildcardUtil.PatternMatch(name, ie.NamePattern) &&
					ParentKeyPatternMatch(parentKeys, ie.GetParentKeyPatterns()))
				{
					isIgnorable = true;
					break;
				}
			}
			return isIgnorable;
		}

		/// <summary>
		/// Parents key pattern match
		/// </summary>
		/// <param name="parentKeys">The parent keys.</param>
		/// <param name="parentKeyPatterns">The parent key patterns.</param>
		private static bool ParentKeyPatternMatch(string[] parentKeys, string[] parentKeyPatterns)
		{
			// Patterns are matched by position, so the depth must be equal; for example, keys [A,
			// B] never match a single pattern.
			if (parentKeys.Length != parentKeyPatterns.Length)
				return false;
			for (int i = 0; i < parentKeys.Length; i++)
			{
				if (!WildcardUtil.PatternMatch(parentKeys[i], parentKeyPatterns[i]))
					return false;
			}
			return true;
		}
	}
}
