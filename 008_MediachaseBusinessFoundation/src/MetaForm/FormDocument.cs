using System;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using Mediachase.BusinessFoundation.Data;
using System.Diagnostics.CodeAnalysis;

namespace Mediachase.BusinessFoundation.MetaForm
{
	#region Class FormHandler
	/// <summary>
	/// Summary description for FormHandler.
	/// </summary>
	[Serializable]
	[XmlRoot(ElementName = "Handler", Namespace = "TableLayout")]
	public class FormHandler
	{
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		[XmlAttribute("name")]
        public string Name { get; set; }

		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		/// <value>The type.</value>
		[XmlAttribute("type")]
        public string Type { get; set; }

		#region FormHandler
		/// <summary>
		/// Initializes a new instance of the <see cref="FormHandler"/> class.
		/// </summary>
		public FormHandler() { }
		#endregion

		#region GetHandlerType
		/// <summary>
		/// Gets the type of the handler.
		/// </summary>
		/// <returns></returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Member function")]
		public System.Type GetHandlerType()
		{
			// With no type name there is nothing to load, so null is returned and the caller must
			// handle it.
			if (string.IsNullOrEmpty(this.Type))
				return null;

			return AssemblyUtil.LoadType(this.Type);
		}
		#endregion
	}
	#endregion

	#region FormHandlerCollection
	/// <summary>
	/// Specialized collection of FormHandler object
	/// </summary>
	[Serializable]
	public class FormHandlerCollection : Collection<FormHandler>
	{
		#region FormHandlerCollection
		/// <summary>
		/// Initializes a new instance of the <see cref="FormHandlerCollection"/> class.
		/// </summary>
		public FormHandlerCollection() { }
		#endregion

		#region this
		/// <summary>
		/// Gets the <see cref="Mediachase.BusinessFoundation.MetaForm.FormHandler"/> with the specified name.
		/// </summary>
		/// <value></value>
		public FormHandler this[string name]
		{
			get
			{
				// A linear search returning the first handler with the given name; duplicate names
				// hide the later entries.
				foreach (FormHandler handler in this)
				{
					if (handler.Name == name)
						return handler;
				}

				// Null means not found; ResolveHandler then falls back to loading the name as a
				// type.
				return null;
			}
		}
		#endregion
	}
	#endregion

	#region Class FormDocument
	/// <summary>
	/// Summary description for FormDocument.
	/// </summary>
	[Serializable]
	[XmlRoot(ElementName = "FormDocument", Namespace = "TableLayout")]
	public class FormDocument : System.ICloneable
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FormDocument"/> class.
		/// </summary>
		public FormDocument()
		{
			// Created here so that a document without a Handlers element still has an empty
			// collection to search.
			this.Handlers = new FormHandlerCollection();
		}

		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		/// <value>The id.</value>
		[SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
		[XmlIgnore()]
		public Nullable<int> Id{ get; set; }

		/// <summary>
		/// Gets or sets the owner.
		/// </summary>
		/// <value>The owner.</value>
		[XmlAttribute("owner")]
        public string Owner { get; set; }

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		[XmlAttribute("name")]
        public string Name { get; set; }

		/// <summary>
		/// Gets or sets the type of the document.
		/// </summary>
		/// <value>The type of the document.</value>
		[XmlAttribute("type")]
        public string DocumentType { get; set; }

		/// <summary>
		/// Gets or sets the handlers.
		/// </summary>
		/// <value>The handlers.</value>
		[XmlArray("Handlers")]
		[XmlArrayItem("Handler")]
		public FormHandlerCollection Handlers{ get; set; }

		/// <summary>
		/// Gets or sets the form table.
		/// </summary>
		/// <value>The form table.</value>
		[XmlElement("Table")]
		public FormTable FormTable { get; set; }

		/// <summary>
		/// Loads the form document from string.
		/// </summary>
		/// <param name="documentXml">The document XML.</param>
		/// <returns></returns>
		public static FormDocument LoadFromString(string documentXml)
		{
			return McXmlSerializer.GetObject<FormDocument>(documentXml);
		}

		/// <summary>
		/// Loads the form document from file.
		/// </summary>
		/// <param name="file">The file.</param>
		/// <returns></returns>
		public static FormDocument LoadFromFile(string file)
		{
			return McXmlSerializer.GetObjectFromFile<FormDocument>(file);
		}

		/// <summary>
		/// Gets a serialized string from FormDocument object.
		/// </summary>
		/// <param name="formDocument">The form document.</param>
		/// <returns></returns>
		public static string GetString(FormDocument formDocument)
		{
			return McXmlSerializer.GetString<FormDocument>(formDocument);
		}

		/// <summary>
		/// Saves the specified form document to file.
		/// </summary>
		/// <param name="file">The file.</param>
		/// <param name="formDocument">The form document.</param>
		public static void SaveToFile(string file, FormDocument formDocument)
		{
			McXmlSerializer.SaveObjectToFile<FormDocument>(file, formDocument);
		}

		#region ResolveHandler
		/// <summary>
		/// Resolves the handler.
		/// </summary>
		/// <param name="document">The document.</param>
		/// <param name="handlerName">Name of the handler.</param>
		/// <returns></returns>
		public static IFormHanlder ResolveHandler(FormDocument document, string handlerName)
		{
			if (handlerName == null)
				throw new ArgumentNullException("handlerName");

			if (document == null)
				throw new ArgumentNullException("document");

			FormHandler handler = document.Handlers[handlerName];

			if (handler != null)
			{
				// A named handler whose type can't be resolved passes null to CreateInstance,
				// which throws.
				return (IFormHanlder)Activator.CreateInstance(handler.GetHandlerType());
			}

			// When the document has no handler with this name, the name itself is loaded as a
			// type.
			return AssemblyUtil.LoadObject<IFormHanlder>(handlerName);
		}
		#endregion

		#region Clone
		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// A deep copy made by an XML round trip, so Id, which is ignored by XML serialization,
			// is not copied and the clone counts as unsaved.
			return McXmlSerializer.GetObject<FormDocument>(McXmlSerializer.GetString<FormDocument>(this));
		}
		#endregion
	}
	#endregion
}
