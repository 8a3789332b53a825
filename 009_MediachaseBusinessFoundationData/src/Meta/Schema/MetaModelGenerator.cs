using System;
using System.Xml;
using System.Reflection;
using System.Collections.Generic;
using System.Text;
using Mediachase.BusinessFoundation.Data.Modules;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.Data.Meta.Schema
{
	/// <summary>
	/// The class that generates xml model from meta schema
	/// </summary>
	public class MetaModelGenerator
	{
		#region Fields
		private SchemaDocument _schema;
		private SelectedElementCollection _selectedElements = new SelectedElementCollection();
		/// <summary>
		/// Defaults to the widest level, so a generator left unconfigured asks handlers for every
		/// element.
		/// </summary>
		private AccessLevel _outputLevel = AccessLevel.System;
		#endregion

		#region .ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="MetaModelGenerator"/> class.
		/// </summary>
		public MetaModelGenerator()
		{
			SchemaDocument schema = new SchemaDocument();
			// LoadDefault reads the embedded schema and lets every installed module register its
			// own elements before generation.
			schema.LoadDefault();
			Schema = schema;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaModelGenerator"/> class.
		/// </summary>
		/// <param name="schema">The schema.</param>
		public MetaModelGenerator(SchemaDocument schema)
		{
			if (schema == null)
				throw new ArgumentNullException("schema");
			Schema = schema;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the schema.
		/// </summary>
		/// <value>The schema.</value>
		public SchemaDocument Schema
		{
			get
			{
				return _schema;
			}
			set
			{
				_schema = value;
			}
		}

		/// <summary>
		/// Gets or sets the elements that should be included in meta model.
		/// Used to optimize meta model creation.
		/// If this property is NULL then all the elements will be included in generated meta model independently of schema "IgnoreElement" element.
		/// </summary>
		/// <value>The selected elements.</value>
		public SelectedElementCollection SelectedElements
		{
			get
			{
				return _selectedElements;
			}
			set
			{
				_selectedElements = value;
			}
		}

		/// <summary>
		/// Gets or sets the output access level.
		/// </summary>
		/// <value>The output level.</value>
		public AccessLevel AccessLevel
		{
			get { return _outputLevel; }
			set { _outputLevel = value; }
		}
		#endregion

		#region Methods

		/// <summary>
		/// Generates xml description of MetaModel based on schema 
		/// </summary>
		/// <returns></returns>
		public XmlDocument Generate()
		{
			if (Schema == null)
				throw new InvalidOperationException("property MetaModelXmlGenerator.Schema cannot be null");
			XmlDocument model = new XmlDocument();
			// No resolver is set, so external entities or DTDs are never fetched when the
			// generated text is parsed back.
			model.XmlResolver = null;
			// Runs before any XML is written, so subclasses can fill caches that the handlers will
			// read during the walk.
			InitilizeGenerator();

			StringBuilder sb = new StringBuilder();
			using (XmlWriter writer = XmlWriter.Create(sb))
			{
				writer.WriteStartDocument();
				writer.WriteStartElement(MetaModelConsts.ROOT_NODE);
				// The xsi and xsd prefixes are declared on the root so serializers writing nested
				// content can use them without redeclaring.
				writer.WriteAttributeString("xmlns", "xsi", "http://www.w3.org/2000/xmlns/", "http://www.w3.org/2001/XMLSchema-instance");
				writer.WriteAttributeString("xmlns", "xsd", "http://www.w3.org/2000/xmlns/", "http://www.w3.org/2001/XMLSchema");
				WriteDescription(writer);
				WriteMetaModel(writer);
				writer.WriteEndElement();
				writer.WriteEndDocument();
				writer.Close();
			}

			// The text is built with XmlWriter and then reparsed, so the caller gets a complete
			// DOM rather than a live writer.
			model.LoadXml(sb.ToString());
			return model;
		}


		private void WriteMetaModel(XmlWriter writer)
		{

			writer.WriteStartElement(MetaModelConsts.META_MODEL);

			Stack<MetaModelGeneratorElement> renderStack = new Stack<MetaModelGeneratorElement>();
			this.WriteMetaModelElements(writer, this.Schema.ChildElements, renderStack);

			writer.WriteEndElement();
		}

		private void WriteDescription(XmlWriter writer)
		{
			writer.WriteStartElement(MetaModelConsts.DESCRIPTION);
			// The version comes from the executing assembly, so it follows the library build
			// rather than any schema value.
			writer.WriteElementString("version", Assembly.GetExecutingAssembly().GetName().Version.ToString());
			writer.WriteElementString("comment", String.Empty);

			ModuleManifest[] modmans = ModuleManager.GetInstalledModules();

			writer.WriteStartElement("moduleManifests");
			foreach (ModuleManifest modman in modmans)
			{
				// A new serializer is created for each manifest; each manifest is written as a
				// child of moduleManifests.
				Microsoft.Xml.Serialization.GeneratedAssembly.ModuleManifestSerializer ms = new Microsoft.Xml.Serialization.GeneratedAssembly.ModuleManifestSerializer();
				ms.Serialize(writer, modman);
			}
			writer.WriteEndElement();

			writer.WriteEndElement();
		}

		/// <summary>
		/// Initilizes the generator - fills contatiners with Meta Model data, prepears caches and so on
		/// </summary>
		protected virtual void InitilizeGenerator()
		{
		}

		/// <summary>
		/// Recursive walk over the schema tree. For each container, the handler lists the model
		/// elements under the current parent keys. A selected element is written at once. An
		/// unselected one is pushed as deferred, and it is opened only when a selected descendant
		/// turns up, so ancestors appear only when needed.
		/// </summary>
		private void WriteMetaModelElements(XmlWriter writer, SchemaElementCollection elements, Stack<MetaModelGeneratorElement> renderStack)
		{
			foreach (SchemaElement schemaElement in elements)
			{
				SchemaContainer schemaContainer = schemaElement as SchemaContainer;
				if (schemaContainer != null)
				{
					// These keys come from the enclosing element on the stack; they are empty at
					// the top level.
					string[] parentKeys = GetParentKeys(renderStack);
					MetaModelElement[] mme = schemaContainer.Handler.GetAvailableElements(parentKeys, schemaContainer.Id, this.AccessLevel);

					bool isFirstWritedElement = true;

					#region Logic -> Iterating by Elements
					foreach (MetaModelElement mmElement in mme)
					{
						// Module elements are always written, even when they are not selected, so
						// module entries never depend on the selection.
						if (this.SelectedElements == null || this.SelectedElements.Contains(mmElement) || mmElement.ContainerId == "Module")
						{
							// Opens any deferred ancestors first, so this element lands inside its
							// parents in the XML.
							CheckDeferredElements(writer, renderStack);
							#region if is first writed element
							if (isFirstWritedElement)
							{
								// BeforeWriteElements runs at most once per container pass, just
								// before its first written element. If nothing is written, it
								// never runs.
								schemaContainer.Handler.BeforeWriteElements(writer, parentKeys, schemaContainer.Id);
								isFirstWritedElement = false;
							}
							#endregion

							schemaContainer.Handler.WriteStartElement(writer, mmElement);
							schemaContainer.Handler.WriteElementProperties(writer, mmElement);

							MetaModelGeneratorElement mmge = new MetaModelGeneratorElement(schemaContainer, GetParentKeys(renderStack, mmElement.Name), mmElement);
							renderStack.Push(mmge);
							this.WriteMetaModelElements(writer, schemaContainer.ChildElements, renderStack);
							// Each push must be matched by a pop of the same entry; a mismatch
							// means the recursion left the stack unbalanced.
							MetaModelGeneratorElement mmgeCheck = renderStack.Pop();
							if (mmge != mmgeCheck)
								throw new InvalidOperationException("Internal container stack problem, Push != Pop, element = " + schemaElement.Id);

							schemaContainer.Handler.WriteEndElement(writer, mmElement);
						}
						else
						{
							MetaModelGeneratorElement mmge = new MetaModelGeneratorElement(schemaContainer, GetParentKeys(renderStack, mmElement.Name), mmElement);
							renderStack.Push(mmge);
							// The element is pushed as deferred, so its start tag is held back.
							// CheckDeferredElements opens it only if a descendant is written.
							mmge.IsDeferred = true;
							// Records whether the container's Before hook is still pending, so a
							// deferred open can call it in the right place.
							mmge.IsFirstDeferedElement = isFirstWritedElement;
							this.WriteMetaModelElements(writer, schemaContainer.ChildElements, renderStack);
							MetaModelGeneratorElement mmgeCheck = renderStack.Pop();
							if (mmge != mmgeCheck)
								throw new InvalidOperationException("Internal container stack problem, Push != Pop, element = " + schemaElement.Id);

							// IsDeferred was cleared by CheckDeferredElements, so the start tag
							// was written and it must be closed here.
							if (!mmge.IsDeferred)
							{
								if (isFirstWritedElement)
								{
									// An opened deferred element counts as written, so
									// AfterWriteElements must run for this container.
									isFirstWritedElement = false;
								}
								schemaContainer.Handler.WriteEndElement(writer, mmElement);
							}
						}
					}
					#endregion

					// The After hook runs only if the Before hook ran, keeping the two calls
					// paired.
					if (!isFirstWritedElement)
					{
						schemaContainer.Handler.AfterWriteElements(writer, parentKeys, schemaContainer.Id);
					}
				}
			}
		}

		/// <summary>
		/// Checks the deferred elements.
		/// </summary>
		/// <param name="writer">The writer.</param>
		/// <param name="renderStack">The render stack.</param>
		private void CheckDeferredElements(XmlWriter writer, Stack<MetaModelGeneratorElement> renderStack)
		{
			// ToArray lists the stack from top to bottom, so walking from the last index down
			// opens the outermost ancestors first.
			MetaModelGeneratorElement[] stack = renderStack.ToArray();

			for (int i = renderStack.Count - 1; i >= 0; i--)
			{
				MetaModelGeneratorElement mmge = stack[i];
				if (mmge.IsDeferred)
				{
					mmge.IsDeferred = false;
					SchemaContainer schemaContainer = stack[i].Container;
					if (stack[i].IsFirstDeferedElement)
					{
						schemaContainer.Handler.BeforeWriteElements(writer, mmge.ParentKeys, schemaContainer.Id);
						mmge.IsFirstDeferedElement = false;
					}

					schemaContainer.Handler.WriteStartElement(writer, mmge.Element);
					// Marks the element as opened only to hold a selected descendant; the sync
					// step skips nodes with this flag.
					writer.WriteAttributeString("Deferred", "true");
				}
			}
		}

		/// <summary>
		/// Gets the parent keys.
		/// </summary>
		/// <param name="renderStack">The render stack.</param>
		/// <returns></returns>
		private static string[] GetParentKeys(Stack<MetaModelGeneratorElement> renderStack)
		{
			if (renderStack.Count > 0)
				return renderStack.Peek().ParentKeys;
			return new string[0];
		}

		/// <summary>
		/// Gets the parent keys.
		/// </summary>
		/// <param name="renderStack">The render stack.</param>
		/// <param name="newKey">The new key.</param>
		/// <returns></returns>
		private static string[] GetParentKeys(Stack<MetaModelGeneratorElement> renderStack, string newKey)
		{
			if (renderStack.Count > 0)
			{
				string[] parentkRes = renderStack.Peek().ParentKeys;
				// Resize allocates a new array, so the parent entry's keys stay unchanged.
				// Example: parent keys [A] plus newKey B gives [A, B].
				Array.Resize<string>(ref parentkRes, parentkRes.Length + 1);
				parentkRes[parentkRes.Length - 1] = newKey;
				return parentkRes;
			}
			else
				return new string[] { newKey };
		}
		#endregion
	}

	/// <summary>
	/// One entry on the render stack: the container, the full key path including this element, and
	/// the deferred state.
	/// </summary>
	internal class MetaModelGeneratorElement
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MetaModelGeneratorElement"/> class.
		/// </summary>
		public MetaModelGeneratorElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaModelGeneratorElement"/> class.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="parentKeys">The parent keys.</param>
		/// <param name="element">The element.</param>
		public MetaModelGeneratorElement(SchemaContainer container, string[] parentKeys, MetaModelElement element)
		{
			Container = container;
			ParentKeys = parentKeys;
			Element = element;
		}

        #region Properties
        private SchemaContainer _container;
		/// <summary>
		/// Gets or sets the container.
		/// </summary>
		/// <value>The container.</value>
		public SchemaContainer Container
		{
			get { return _container; }
			set { _container = value; }
		}

		private string[] _parentKeys;
		/// <summary>
		/// Gets or sets the parent keys.
		/// </summary>
		/// <value>The parent keys.</value>
		public string[] ParentKeys
		{
			get { return _parentKeys; }
			set { _parentKeys = value; }
		}

		private MetaModelElement _element;
		/// <summary>
		/// Gets or sets the element.
		/// </summary>
		/// <value>The element.</value>
		public MetaModelElement Element
		{
			get { return _element; }
			set { _element = value; }
		}

		private bool _isDeferred;
		/// <summary>
		/// Gets or sets a value indicating whether this instance is deferred.
		/// </summary>
		/// <value><c>true</c> if this instance is deferred; otherwise, <c>false</c>.</value>
		public bool IsDeferred
		{
			get { return _isDeferred; }
			set { _isDeferred = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is first defered element.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is first defered element; otherwise, <c>false</c>.
		/// </value>
		public bool IsFirstDeferedElement { get; set; }

        #endregion
    }
}
