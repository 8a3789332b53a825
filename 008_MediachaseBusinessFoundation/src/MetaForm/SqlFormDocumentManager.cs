using System;
using System.Collections.Generic;
using System.Text;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Core.Database;
using System.Xml;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.MetaForm
{
	/// <summary>
	/// Manages saving/loading <see cref="FormDocument"/> objects from database.
	/// </summary>
	public static class SqlFormDocumentManager
	{
		/// <summary>
		/// Saves the specified document.
		/// </summary>
		/// <param name="document">The document.</param>
		public static void Save(FormDocument document)
		{
			if (document == null)
			{
				throw new ArgumentNullException("document");
			}

			// With no Id, the lookup by owner and name makes a second save of a new document
			// update the stored row instead of adding a duplicate.
			mcweb_FormDocumentRow row;
			// If id is not set look for document in the database.
			if (document.Id == null)
			{
				mcweb_FormDocumentRow[] rows = mcweb_FormDocumentRow.List(
					new FilterElement[] { FilterElement.EqualElement("MetaClassName", document.Owner), 
                        FilterElement.EqualElement("FormDocumentName", document.Name)});

				// If row exists in db use it else create new.
				if (rows.Length > 0)
					row = rows[0];
				else
					row = new mcweb_FormDocumentRow();
			}
			// Document id is defined. It means that document has been read from the db.
			else
			{
				row = new mcweb_FormDocumentRow(document.Id.Value);
			}

			row.MetaClassName = document.Owner;
			row.FormDocumentName = document.Name;
			row.MetaUITypeId = document.DocumentType;
			// The whole document is stored as XML text, and the owner, name and type are copied
			// into their own columns so that lookups can filter on them.
			row.FormDocumentXml = FormDocument.GetString(document);

			row.Update();
		}

		public static void Delete(int documentId)
		{
			mcweb_FormDocumentRow.Delete(documentId);
		}

		public static void Delete(FormDocument document)
		{
			if (document == null)
			{
				throw new ArgumentNullException("document");
			}
			if (document.Id.HasValue)
			{
				mcweb_FormDocumentRow.Delete(document.Id.Value);
			}
		}

		/// <summary>
		/// Loads the <see cref="FormDocument"/>.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="formName">Name of the form.</param>
		/// <returns></returns>
		public static FormDocument Load(string metaClassName, string formName)
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");
			if (formName == null)
				throw new ArgumentNullException("formName");

			// Only the first matching row is used; if there are more rows with the same owner and
			// name, the rest are ignored.
			mcweb_FormDocumentRow[] rows = mcweb_FormDocumentRow.List(
				new FilterElement[] { FilterElement.EqualElement("MetaClassName", metaClassName), 
                    FilterElement.EqualElement("FormDocumentName", formName)});

			// Load from database. If not exists - load from xml file.
			if (rows.Length == 0)
				return LoadDefault(metaClassName, formName);

			// Document exists only in database.
			string xml = FixFormDocumentRootProblem(rows[0].FormDocumentXml);
			// The stored XML does not carry the identity fields, so they are set from the row's
			// columns.
			FormDocument doc = FormDocument.LoadFromString(xml);
			doc.Id = rows[0].FormDocumentId;
			doc.Owner = rows[0].MetaClassName;
			doc.Name = rows[0].FormDocumentName;
			doc.DocumentType = rows[0].MetaUITypeId;

			return doc;
		}

		/// <summary>
		/// Loads the default.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="formName">Name of the form.</param>
		/// <returns></returns>
		public static FormDocument LoadDefault(string metaClassName, string formName)
		{
			FormDocument doc = null;
			string xml = Mediachase.BusinessFoundation.XmlObjectModel.XmlModelHelper.GetFormDocumentXml(metaClassName, formName);
			// Rewrites the default root to the TableLayout namespace that LoadFromString reads;
			// only this exact root text is matched, so any other root is left unchanged.
			xml = xml.Replace("<FormDocument xmlns=\"http://schemas.mediachase.com/calretec/view\">", "<FormDocument xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns=\"TableLayout\">");

			// An empty result means no built-in default, so the file lookup below is tried next.
			if (!String.IsNullOrEmpty(xml))
			{
				// Document exists not in form documents directory.
				// It means that document does not exist in database. It's source is mcdataplugin.xml file.
				doc = FormDocument.LoadFromString(xml);
				doc.Owner = metaClassName;
				doc.Name = formName;
				doc.DocumentType = formName;
				return doc;
			}

			// Backward compatibility: load document from FormDocuments dir in file system.
			FileDescriptor[] fds = GetFilesSingleSelector(metaClassName, formName);
			if (fds.Length > 0)
			{
				// Document exists as a file in Documents folder.
				doc = FormDocument.LoadFromFile(fds[0].FilePath);
				doc.Owner = metaClassName;
				doc.Name = formName;
				doc.DocumentType = formName;
			}

			// Null when neither a built-in default nor a file exists; callers such as SaveTableXml
			// would then dereference null.
			return doc;
		}

		/// <summary>
		/// Loads the <see cref="FormDocument"/> using specified ID.
		/// </summary>
		/// <param name="formDocumentId">The form document id.</param>
		/// <returns></returns>
		public static FormDocument Load(int formDocumentId)
		{
			// Internal path by id that never falls back to defaults; the row constructor is given
			// the id directly.
			mcweb_FormDocumentRow rows = new mcweb_FormDocumentRow(formDocumentId);


			// Load document from database only (internal use).
			string xml = FixFormDocumentRootProblem(rows.FormDocumentXml);
			FormDocument doc = FormDocument.LoadFromString(xml);
			doc.Id = rows.FormDocumentId;
			doc.Owner = rows.MetaClassName;
			doc.Name = rows.FormDocumentName;
			doc.DocumentType = rows.MetaUITypeId;

			return doc;
		}

		/// <summary>
		/// Makes sure the Table element sits under a FormDocument root, building one around it when
		/// it does not; XML already in that shape is returned unchanged.
		/// </summary>
		private static string FixFormDocumentRootProblem(string xmlString)
		{
			XmlDocument xmlDoc = new XmlDocument()
			{
				XmlResolver = null
			};
			xmlDoc.LoadXml(xmlString);
			XmlNamespaceManager ns = new XmlNamespaceManager(xmlDoc.NameTable);
			ns.AddNamespace("t", "TableLayout");

			// Assumes a Table in the TableLayout namespace exists; without one, table is null and
			// the next line throws.
			XmlNode table = xmlDoc.SelectSingleNode("//t:Table", ns);
			if (table.ParentNode.Name == "FormDocument")
				return xmlString;

			XmlNode newtable = table.ParentNode.RemoveChild(table);
			// XmlDocument allows only one root element, so appending a new root works only once
			// the old root has been removed, e.g. when Table itself was the root.
			XmlNode fd = xmlDoc.CreateElement("FormDocument", "TableLayout");
			xmlDoc.AppendChild(fd);
			fd.AppendChild(newtable);

			return xmlDoc.InnerXml;
		}

		private static FileDescriptor[] GetFilesSingleSelector(string className, string formName)
		{
			if (className == null)
				throw new ArgumentNullException("className");
			if (formName == null)
				throw new ArgumentNullException("formName");

			// The selector parts are the class name, the form name and "@", matched against files
			// in the FormDocuments folder.
			return FileResolver.GetFiles("FormDocuments", "*.xml",
				new Selector[] { new Selector(new string[] { className, formName, "@" }) });
		}


		/// <summary>
		/// Gets the form documents from db, which belongs to the specified meta class name.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <returns></returns>
		public static FormDocument[] GetFormDocuments(string metaClassName)
		{
			List<FormDocument> list = new List<FormDocument>();

			mcweb_FormDocumentRow[] rows = mcweb_FormDocumentRow.List(
				new FilterElement[] { FilterElement.EqualElement("MetaClassName", metaClassName)});

			foreach (mcweb_FormDocumentRow row in rows)
			{
				list.Add(SqlFormDocumentManager.Load(row.FormDocumentId));
			}

			return list.ToArray();
		}

		/// <summary>
		/// Gets the XML from db, which belongs to the specified meta class name and form name in the database.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="formName">Name of the form.</param>
		/// <returns></returns>
		public static string GetXml(string metaClassName, string formName)
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");
			if (formName == null)
				throw new ArgumentNullException("formName");

			mcweb_FormDocumentRow[] rows = mcweb_FormDocumentRow.List(
				new FilterElement[] { FilterElement.EqualElement("MetaClassName", metaClassName), 
                    FilterElement.EqualElement("FormDocumentName", formName)});

			// Load from database. If not exists - fail.
			if (rows.Length == 0)
				throw new ArgumentOutOfRangeException(String.Format(System.Globalization.CultureInfo.InvariantCulture, "Cannot load FormDocument(metaClassName = '{0}', formName = '{1}')", metaClassName, formName));

			return FixFormDocumentRootProblem(rows[0].FormDocumentXml);
		}

		/// <summary>
		/// Saves the current table xml.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="formName">Name of the form.</param>
		/// <param name="xmlTableString">The serialized XML string.</param>
		public static void SaveTableXml(string metaClassName, string formName, string xmlTableString)
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");

			if (formName == null)
				throw new ArgumentNullException("formName");

			if (xmlTableString == null)
				throw new ArgumentNullException("xmlTableString");

			// Loads the existing document, stored or default, so that only its table is replaced
			// and the other contents are kept.
			FormDocument doc = SqlFormDocumentManager.Load(metaClassName, formName);
			doc.FormTable = McXmlSerializer.GetObject<FormTable>(xmlTableString);
			SqlFormDocumentManager.Save(doc);
		}

	}
}
