#region Using

// Using directives

using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Xml;
using System.Xml.Serialization;

using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Meta.Management.SqlSerialization;
using Mediachase.BusinessFoundation.Data.Modules;
using Mediachase.BusinessFoundation.Data.Sql;
using Microsoft.Xml.Serialization.GeneratedAssembly;

#endregion // Using

namespace Mediachase.BusinessFoundation.Data.Meta.Schema
{

	/// <summary>
	/// Exposes the system-owned part of the metadata model (installed modules, modules activated on
	/// a meta class, enum types and their items, meta classes and their fields) as schema elements,
	/// writes them as XML, and applies sync commands read back from that XML. GetAvailableElements
	/// lists the elements of one container id, scoped by parent keys such as a meta class or enum
	/// name, and keeps only elements owned by "System". Writing is split into a container wrapper
	/// (BeforeWriteElements and AfterWriteElements) and, for each element, an opening tag, its
	/// properties and a closing tag, so these calls must pair up for the XML to stay balanced.
	/// ExecuteCommand routes Add and Update commands to code that installs or activates modules and
	/// creates or changes enums, meta classes and fields through the current DataContext.
	/// GetSyncCommandOrderId gives Add commands a rank so meta classes come before the cards,
	/// bridges, fields and references that depend on them.
	/// </summary>
	public sealed class SystemSchemaElementHandler : ISchemaElementHandler
	{
		#region Fields

		// Global comtainers
		public const string ModuleContainerName = "Module";
		/// <summary>
		/// Names ending in ContainerName are the container ids that GetAvailableElements, the write
		/// methods and Add commands switch on; names ending in ElementName are the SchemaElementId
		/// values that Update commands switch on. Element ids with no case in ExecuteUpdateCommand,
		/// such as the enum item name and order id, end in NotSupportedException.
		/// </summary>
		public const string ModuleMetaDataContainerName = "ModuleMetaData";
		public const string MetaEnumContainerName = "MetaEnum";
		public const string MetaEnumItemContainerName = "MetaEnumItem";
		public const string MetaEnumItemNameElementName = "MetaEnumItem_Name";
		public const string MetaEnumItemOrderIdElementName = "MetaEnumItem_OrderId";
		public const string MetaEnumAttributesElementName = "MetaEnum_Attributes";
		public const string MetaClassContainerName = "MetaClass";
		public const string MetaClassModuleContainerName = "MetaClass_Module";
		public const string MetaClassModuleMetaDataContainerName = "MetaClass_ModuleMetaData";
		public const string MetaClassFriendlyNameElementName = "MetaClass_FriendlyName";
		public const string MetaClassPluralNameElementName = "MetaClass_PluralName";
		public const string MetaClassTitleFieldNameElementName = "MetaClass_TitleFieldName";
		public const string MetaClassDataSourceElementName = "MetaClass_DataSource";
		public const string MetaClassValidatorsElementName = "MetaClass_Validators";
		public const string MetaClassAttributesElementName = "MetaClass_Attributes";
		public const string MetaFieldContainerName = "MetaField";
		public const string MetaFieldFriendlyNameElementName = "MetaField_FriendlyName";
		public const string MetaFieldDataSourceElementName = "MetaField_DataSource";
		public const string MetaFieldReadOnlyElementName = "MetaField_ReadOnly";
		public const string MetaFieldDefaultValueElementName = "MetaField_DefaultValue";
		public const string MetaFieldAttributesElementName = "MetaField_Attributes";

		#endregion // Fields

		#region .Ctor

		public SystemSchemaElementHandler() { }

		#endregion // .Ctor

		#region Private

		/// <summary>
		/// Comparison handed to List.Sort, which orders enum items by ascending OrderId; List.Sort
		/// is not stable, so items with equal OrderId may come out in any order.
		/// </summary>
		private int CompareMetaEnumItem(MetaEnumItem x, MetaEnumItem y)
		{
			return x.OrderId.CompareTo(y.OrderId);
		}

		#endregion // Private

		#region ISchemaElementHandler Members

		/// <summary>
		/// Builds one MetaModelElement per item in the requested container, fills the Creatable,
		/// Deletable, Retrievable and Updatable flags from schema attributes where the source has
		/// attributes, then drops every element not owned by "System". Both arguments must be
		/// non-null; a container id that matches no case returns an empty array.
		/// </summary>
		MetaModelElement[] ISchemaElementHandler.GetAvailableElements(string[] parentKeys, string containerId, AccessLevel outputLevel)
		{
			if (parentKeys == null)
				throw new ArgumentNullException("parentKeys");
			if (containerId == null)
				throw new ArgumentNullException("containerId");

			List<MetaModelElement> elements = new List<MetaModelElement>();
			switch (containerId)
			{
				#region ModuleMetaDataContainerName, MetaClassModuleMetaDataContainerName
				case ModuleMetaDataContainerName:
				case MetaClassModuleMetaDataContainerName:
					// The module metadata containers always yield exactly one fixed element named
					// "ModuleMetaData", owned by "System" at System level.
					MetaModelElement elementMeta = new MetaModelElement("System", AccessLevel.System, parentKeys, containerId, "ModuleMetaData", "ModuleMetaData");
					elements.Add(elementMeta);
					break;
				#endregion

				#region ModuleContainerName
				case ModuleContainerName:
					// Installed modules are listed with System owner and level, so all of them
					// survive the owner filter at the end.
					ModuleManifest[] installedManifests = ModuleManager.GetInstalledModules();
					for (int i = 0; i < installedManifests.Length; i++)
					{
						ModuleManifest mmManifest = installedManifests[i];
						MetaModelElement element = new MetaModelElement("System", AccessLevel.System, parentKeys, containerId, mmManifest.Name, mmManifest.FriendlyName);
						elements.Add(element);
					}
					break;
				#endregion

				#region MetaClassModuleContainerName
				case MetaClassModuleContainerName:
					// The only parent key is the meta class name whose activated modules are
					// listed; any other count is rejected before the class is looked up.
					if (parentKeys.Length != 1)
						throw new ArgumentException("MetaField, Incorrect parent keys collection.");

					// metaClassname
					string metaClassname = parentKeys[0];

					MetaClass mc2 = DataContext.Current.GetMetaClass(metaClassname);
					ModuleManifest[] mmManifests = ModuleManager.GetActiveModules(mc2);
					for (int i = 0; i < mmManifests.Length; i++)
					{
						ModuleManifest mmManifest = mmManifests[i];
						// Owner and access level come from the meta class, not from the module, so
						// activated modules survive the final filter only when the class itself is
						// owned by "System".
						MetaModelElement element = new MetaModelElement(mc2.Owner, mc2.AccessLevel, parentKeys, containerId, mmManifest.Name, mmManifest.FriendlyName);
						elements.Add(element);
					}
					break;
				#endregion

				#region MetaEnumContainerName
				case MetaEnumContainerName:
					// Enum types are the registered field types whose McDataType is Enum; other
					// registered types are skipped.
					foreach (MetaFieldType mft in DataContext.Current.MetaModel.RegisteredTypes)
					{
						if (mft.McDataType == McDataType.Enum)
						{
							MetaModelElement element = new MetaModelElement(mft.Owner, mft.AccessLevel, parentKeys, containerId, mft.Name, mft.FriendlyName);
							ReadSchemaAttributes(element, mft.Attributes);
							elements.Add(element);
						}
					}
					break;
				#endregion

				#region MetaEnumItemContainerName
				case MetaEnumItemContainerName:
					if (parentKeys.Length != 1)
						throw new ArgumentException("MetaEnumItem, Incorrect parent keys collection.");

					// metaEnumName
					string metaEnumName = parentKeys[0];
					// The items are copied into a new list so that sorting does not reorder the
					// enum type's own EnumItems collection.
					List<MetaEnumItem> list = new List<MetaEnumItem>(DataContext.Current.MetaModel.RegisteredTypes[metaEnumName].EnumItems);

					// For example, items with OrderId 3, 1 and 2 are emitted in the order 1, 2, 3.
					list.Sort(CompareMetaEnumItem);
					foreach (MetaEnumItem mei in list)
					{
						string owner = mei.Owner;
						AccessLevel al = mei.AccessLevel;
						string[] pk = parentKeys;
						string cId = containerId;
						// The element name is the item handle as a string and the friendly name is
						// the item name; WriteStartElement and WriteElementProperties find the
						// item again by comparing Handle.ToString() with this name.
						MetaModelElement element = new MetaModelElement(owner, al, pk, cId, mei.Handle.ToString(), mei.Name);
						elements.Add(element);
					}

					break;
				#endregion

				#region MetaClassContainerName
				case MetaClassContainerName:
					foreach (MetaClass mc in DataContext.Current.MetaModel.MetaClasses)
					{
						AccessLevel al = GetMetaClassLevel(mc);
						// Meta classes below the requested output level are left out; the
						// comparison uses the ordering of the AccessLevel enum values.
						if (al >= outputLevel)
						{
							MetaModelElement element = new MetaModelElement(mc.Owner, mc.AccessLevel, parentKeys, containerId, mc.Name, mc.FriendlyName);
							ReadSchemaAttributes(element, mc.Attributes);

							elements.Add(element);
						}
					}
					break;
				#endregion

				#region MetaFieldContainerName
				case MetaFieldContainerName:
					if (parentKeys.Length != 1)
						throw new ArgumentException("MetaField, Incorrect parent keys collection.");

					string metaClassName = parentKeys[0];
					MetaClass fieldsMetaClass = DataContext.Current.GetMetaClass(metaClassName);
					foreach (MetaField mf in fieldsMetaClass.Fields)
					{
						AccessLevel al = GetMetaFieldLevel(mf);
						// Fields are filtered by the same level rule as meta classes, using the
						// field's own access level.
						if (al >= outputLevel)
						{
							MetaModelElement element = new MetaModelElement(mf.Owner, mf.AccessLevel, parentKeys, containerId, mf.Name, mf.FriendlyName);
							ReadSchemaAttributes(element, mf.Attributes);
							elements.Add(element);
						}
					}
					break;
				#endregion
			}

			// Remove all non system elementes
			for (int i = elements.Count - 1; i >= 0; i--)
			{
				// Walking backwards lets RemoveAt drop elements without shifting the ones not yet
				// checked.
				if (elements[i].Owner != "System")
					elements.RemoveAt(i);
			}

			return elements.ToArray();
		}

		/// <summary>
		/// Copies the four permission flags from a source attribute collection onto the element;
		/// both arguments must be non-null.
		/// </summary>
		private static void ReadSchemaAttributes(MetaModelElement element, Management.AttributeCollection attr)
		{
			if (element == null)
				throw new ArgumentNullException("element");
			if (attr == null)
				throw new ArgumentNullException("attr");

			element.Creatable = SchemaAttribute.CheckIsCreatable(attr);
			element.Deletable = SchemaAttribute.CheckIsDeletable(attr);
			element.Retrievable = SchemaAttribute.CheckIsRetrievable(attr);
			element.Updatable = SchemaAttribute.CheckIsUpdatable(attr);
		}

		/// <summary>
		/// Returns the field's AccessLevel; GetAvailableElements compares this value with the
		/// requested output level.
		/// </summary>
		public static AccessLevel GetMetaFieldLevel(MetaField metaField)
		{
			if (metaField == null)
				throw new ArgumentNullException("metaField");
			else
				return metaField.AccessLevel;
		}

		/// <summary>
		/// Returns the class's AccessLevel; GetAvailableElements uses it to decide whether a meta
		/// class is listed.
		/// </summary>
		public static AccessLevel GetMetaClassLevel(MetaClass metaClass)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");
			else
				return metaClass.AccessLevel;
		}

		/// <summary>
		/// Opens a wrapper element for installed modules, activated modules and fields;
		/// AfterWriteElements closes the wrapper for exactly the same three container ids, so the
		/// two switches must change together.
		/// </summary>
		void ISchemaElementHandler.BeforeWriteElements(XmlWriter writer, string[] parentKeys, string containerId)
		{
			if (writer == null)
				throw new ArgumentNullException("writer");

			// Write container
			switch (containerId)
			{
				#region ModuleContainerName
				case ModuleContainerName:
					writer.WriteStartElement("InstalledModules");
					break;
				#endregion

				#region MetaClassModuleContainerName
				case MetaClassModuleContainerName:
					writer.WriteStartElement("ActivatedModules");
					break;
				#endregion

				#region MetaEnumContainerName, MetaEnumItemContainerName
				// Enums, enum items and meta classes are written with no wrapper, and so are the
				// module metadata containers, which have no case here.
				case MetaEnumContainerName:
				case MetaEnumItemContainerName:
				case MetaClassContainerName:
					break;
				#endregion

				#region MetaFieldContainerName
				case MetaFieldContainerName:
					writer.WriteStartElement("Fields");
					break;
				#endregion
			}
		}

		/// <summary>
		/// Opens the element tag for one schema element; WriteElementProperties then writes its
		/// content and WriteEndElement closes this tag.
		/// </summary>
		void ISchemaElementHandler.WriteStartElement(XmlWriter writer, MetaModelElement element)
		{
			if (element == null)
				throw new ArgumentNullException("element");
			if (writer == null)
				throw new ArgumentNullException("writer");

			// Write element
			switch (element.ContainerId)
			{
				#region ModuleMetaDataContainerName, MetaClassModuleMetaDataContainerName
				case ModuleMetaDataContainerName:
				case MetaClassModuleMetaDataContainerName:
					writer.WriteStartElement("ModuleMetaData");
					break;
				#endregion

				#region ModuleContainerName
				case ModuleContainerName:
					ModuleDataStorage mms = DataContext.Current.GetModuleDataStorage(element.Name);
					writer.WriteStartElement("Module");
					break;
				#endregion

				#region MetaClassModuleContainerName
				case MetaClassModuleContainerName:
					if (element.ParentKeys.Length != 1)
						throw new ArgumentException("Module, Incorrect parent keys collection.");

					// metaClassname
					string metaClassname = element.ParentKeys[0];

					writer.WriteStartElement("Module");
					break;
				#endregion

				#region MetaEnumContainerName
				case MetaEnumContainerName:
					// The enum type is looked up here only by the element's name; the tag name
					// itself is fixed.
					MetaFieldType enumType = DataContext.Current.MetaModel.RegisteredTypes[element.Name];
					writer.WriteStartElement("MetaEnum");
					break;
				#endregion

				#region MetaEnumItemContainerName
				case MetaEnumItemContainerName:
					if (element.ParentKeys.Length != 1)
						throw new ArgumentException("MetaEnumItem, Incorrect parent keys collection.");

					// metaEnumName
					string metaEnumName = element.ParentKeys[0];
					MetaFieldType enumTypeItem = DataContext.Current.MetaModel.RegisteredTypes[metaEnumName];
					foreach (MetaEnumItem mei in enumTypeItem.EnumItems)
					{
						// The EnumItem tag is opened only when an item with this handle exists
						// under the parent enum.
						if (mei.Handle.ToString() == element.Name)
						{
							writer.WriteStartElement("EnumItem");
							break;
						}
					}
					break;
				#endregion

				#region MetaClassContainerName
				case MetaClassContainerName:
					MetaClass mc = DataContext.Current.GetMetaClass(element.Name);
					writer.WriteStartElement("MetaClass");
					break;
				#endregion

				#region MetaFieldContainerName
				case MetaFieldContainerName:
					if (element.ParentKeys.Length != 1)
						throw new ArgumentException("MetaField, Incorrect parent keys collection.");

					string metaClassName = element.ParentKeys[0];
					writer.WriteStartElement("MetaField");
					break;
				#endregion
			}
		}

		/// <summary>
		/// Writes the body of one element between the tags that WriteStartElement and
		/// WriteEndElement produce; the module metadata containers get no body.
		/// </summary>
		void ISchemaElementHandler.WriteElementProperties(XmlWriter writer, MetaModelElement element)
		{
			if (element == null)
				throw new ArgumentNullException("element");
			if (writer == null)
				throw new ArgumentNullException("writer");

			// Write element's propertiess
			switch (element.ContainerId)
			{
				#region ModuleMetaDataContainerName, MetaClassModuleMetaDataContainerName
				case ModuleMetaDataContainerName:
				case MetaClassModuleMetaDataContainerName:
					break;
				#endregion

				#region ModuleContainerName
				case ModuleContainerName:
					// Module properties come from the module's data storage: its name, then its
					// attribute collection serialized inside an "Attributes" element.
					ModuleDataStorage mms = DataContext.Current.GetModuleDataStorage(element.Name);
					writer.WriteElementString("Name", mms.Name);
					writer.WriteStartElement("Attributes");
					((IXmlSerializable)mms.Attributes).WriteXml(writer);
					writer.WriteEndElement();
					break;
				#endregion

				#region MetaClassModuleContainerName
				case MetaClassModuleContainerName:
					// Activated modules carry only their name, which ExecuteAddCommand later
					// passes to ModuleManager.Activate.
					writer.WriteElementString("Name", element.Name);
					break;
				#endregion

				#region MetaEnumContainerName
				case MetaEnumContainerName:
					MetaFieldType enumType = DataContext.Current.MetaModel.RegisteredTypes[element.Name];

					writer.WriteElementString("Name", enumType.Name);
					writer.WriteElementString("FriendlyName", enumType.FriendlyName);

					writer.WriteStartElement("Attributes");
					((IXmlSerializable)enumType.Attributes).WriteXml(writer);
					writer.WriteEndElement();
					break;
				#endregion

				#region MetaEnumItemContainerName
				case MetaEnumItemContainerName:
					if (element.ParentKeys.Length != 1)
						throw new ArgumentException("MetaEnumItem, Incorrect parent keys collection.");

					// metaEnumName
					string metaEnumName = element.ParentKeys[0];
					MetaFieldType enumTypeItem = DataContext.Current.MetaModel.RegisteredTypes[metaEnumName];
					foreach (MetaEnumItem mei in enumTypeItem.EnumItems)
					{
						if (mei.Handle.ToString() == element.Name)
						{
							// Enum items are written as XML attributes, which must come straight
							// after the open EnumItem tag and before any child content;
							// ExecuteAddCommand reads back these same five attributes.
							writer.WriteAttributeString("Id", mei.Handle.ToString());
							writer.WriteAttributeString("Name", mei.Name);
							writer.WriteAttributeString("OrderId", mei.OrderId.ToString());
							writer.WriteAttributeString("Owner", mei.Owner.ToString());
							writer.WriteAttributeString("AccessLevel", mei.AccessLevel.ToString());
							// Returns once the matching item is written, so a later item with the
							// same handle text is never visited.
							return;
						}
					}
					break;
				#endregion

				#region MetaClassContainerName
				case MetaClassContainerName:
					MetaClass currentMetaClass = DataContext.Current.GetMetaClass(element.Name);

					// Namespace is always written as an empty element, followed by the class
					// names, its data source, its validators and its attributes.
					writer.WriteElementString("Namespace", string.Empty);
					writer.WriteElementString("Name", currentMetaClass.Name);
					writer.WriteElementString("FriendlyName", currentMetaClass.FriendlyName);
					writer.WriteElementString("PluralName", currentMetaClass.PluralName);
					writer.WriteElementString("TitleFieldName", currentMetaClass.TitleFieldName);

					MetaClassDataSourceSerializer mcdsSer = new MetaClassDataSourceSerializer();
					mcdsSer.Serialize(writer, currentMetaClass.DataSource);

					// Each validator is serialized in turn inside one "Validators" element; the
					// update path reads this element back as a validator collection.
					writer.WriteStartElement("Validators");
					ValidatorSerializer validatorSer = new ValidatorSerializer();
					foreach (Validator validator in currentMetaClass.Validators)
					{
						validatorSer.Serialize(writer, validator);
					}
					writer.WriteEndElement();

					writer.WriteStartElement("Attributes");
					((IXmlSerializable)currentMetaClass.Attributes).WriteXml(writer);
					writer.WriteEndElement();

					break;
				#endregion

				#region MetaFieldContainerName
				case MetaFieldContainerName:
					if (element.ParentKeys.Length != 1)
						throw new ArgumentException("MetaField, Incorrect parent keys collection.");

					string metaClassName = element.ParentKeys[0];
					MetaClass mc = DataContext.Current.GetMetaClass(metaClassName);
					MetaField metaField = mc.Fields[element.Name];

					// The field is serialized as a whole and then cut down to its inner content,
					// because WriteStartElement has already opened the MetaField tag.
					string fieldSchemaString = McXmlSerializer.GetString<MetaFieldSerializer, MetaField>(metaField);
					int startPosition = fieldSchemaString.IndexOf("<Name>");
					int endPosition = fieldSchemaString.IndexOf("</MetaField");
					// For example, "<MetaField><Name>Title</Name>...</MetaField>" becomes
					// "<Name>Title</Name>...", the text from "<Name>" up to the closing tag; if
					// either marker is absent, Substring throws ArgumentOutOfRangeException.
					fieldSchemaString = fieldSchemaString.Substring(startPosition, endPosition - startPosition);

					writer.WriteRaw(fieldSchemaString);

					break;
				#endregion
			}
		}

		/// <summary>
		/// Closes whichever element is open, which for a balanced document is the tag opened in
		/// WriteStartElement for this element.
		/// </summary>
		void ISchemaElementHandler.WriteEndElement(XmlWriter writer, MetaModelElement element)
		{
			if (writer == null)
				throw new ArgumentNullException("writer");

			writer.WriteEndElement();
		}

		/// <summary>
		/// Closes the wrapper opened in BeforeWriteElements for the same container id; container
		/// ids given no wrapper there are left alone here.
		/// </summary>
		void ISchemaElementHandler.AfterWriteElements(XmlWriter writer, string[] parentKeys, string containerId)
		{
			if (writer == null)
				throw new ArgumentNullException("writer");

			// Close container
			switch (containerId)
			{
				#region ModuleContainerName
				case ModuleContainerName:
				case MetaClassModuleContainerName:
					writer.WriteEndElement();
					break;
				#endregion

				#region MetaEnumContainerName, MetaEnumItemContainerName, MetaClassContainerName
				case MetaEnumContainerName:
				case MetaEnumItemContainerName:
				case MetaClassContainerName:
					break;
				#endregion

				#region MetaFieldContainerName
				case MetaFieldContainerName:
					writer.WriteEndElement();
					break;
				#endregion
			}
		}

		/// <summary>
		/// Routes a sync command by its type; Remove commands reach ExecuteRemoveCommand, which
		/// throws, and any other type throws NotSupportedException.
		/// </summary>
		void ISchemaElementHandler.ExecuteCommand(SyncCommand cmd)
		{
			if (cmd == null)
				throw new ArgumentNullException("cmd");

			switch (cmd.Type)
			{
				case SyncCommandType.Add:
					ExecuteAddCommand(cmd);
					break;
				case SyncCommandType.Update:
					ExecuteUpdateCommand(cmd);
					break;
				case SyncCommandType.Remove:
					ExecuteRemoveCommand(cmd);
					break;
				default:
					throw new NotSupportedException("SyncCommandType = '" + cmd.Type.ToString() + "'");
			}
		}

		/// <summary>
		/// Creates the schema item described by cmd.SourceNode, whose layout matches what
		/// WriteElementProperties produced for that container id.
		/// </summary>
		private void ExecuteAddCommand(SyncCommand cmd)
		{
			MetaClassManager mcm = DataContext.Current.MetaModel;

			switch (cmd.SchemaElementId)
			{
				#region ModuleContainerName
				case ModuleContainerName:
					string moduleName = cmd.SourceNode.SelectSingleNode("Name").InnerText;
					// The "Attributes" element is renamed to "AttributeCollection" so its root
					// matches the type being deserialized; Replace changes every occurrence of the
					// text, which renames both the opening and the closing root tag.
					string attributes = cmd.SourceNode.SelectSingleNode("Attributes").OuterXml.Replace("Attributes", "AttributeCollection");
					AttributeCollection ac = null;
					if (!string.IsNullOrEmpty(attributes))
						ac = McXmlSerializer.GetObject<AttributeCollection>(attributes);

					// Check if module exists
					ModuleManifest manifest = ModuleManager.GetModuleManifest(moduleName);
					// A module with no manifest installed here is skipped without error.
					if (manifest == null)
						break;

					// Install module
					ModuleManager.Install(manifest, ac);
					break;
				#endregion

				#region MetaClassModuleContainerName
				case MetaClassModuleContainerName:
					if (cmd.ParentKeys.Length != 1)
						throw new ArgumentException("MetaClassModule, Incorrect parent keys collection.");

					string metaClassName = cmd.ParentKeys[0];
					string moduleActName = cmd.SourceNode.SelectSingleNode("Name").InnerText;
					// The parent key names the meta class and the node's Name element names the
					// module to activate on it.
					ModuleManager.Activate(metaClassName, moduleActName);
					break;
				#endregion MetaClassModuleContainerName

				#region MetaEnumContainerName, MetaEnumItemContainerName
				case MetaEnumContainerName:
					string metaEnumName = cmd.SourceNode.SelectSingleNode("Name").InnerText;
					string metaEnumFriendlyName = cmd.SourceNode.SelectSingleNode("FriendlyName").InnerText;
					// The enum is multi-valued only when its attributes hold a MultiValue entry
					// whose boolean value is the text "true".
					bool multiValue = cmd.SourceNode.SelectSingleNode("Attributes/Attr[Name='MultiValue' and Value/boolean='true']") != null;

					MetaEnum.Create(metaEnumName, metaEnumFriendlyName, multiValue);
					break;

				case MetaEnumItemContainerName:
					if (cmd.ParentKeys.Length != 1)
						throw new ArgumentException("MetaEnumItem, Incorrect parent keys collection.");

					string metaFieldEnumName = cmd.ParentKeys[0];
					// Id, OrderId and AccessLevel are parsed from the EnumItem attributes; missing
					// attributes or text that does not parse make the command fail.
					int id = int.Parse(cmd.SourceNode.Attributes["Id"].Value);
					int orderId = int.Parse(cmd.SourceNode.Attributes["OrderId"].Value);
					string name = cmd.SourceNode.Attributes["Name"].Value;
					string owner = cmd.SourceNode.Attributes["Owner"].Value;
					AccessLevel al = (AccessLevel)Enum.Parse(typeof(AccessLevel), cmd.SourceNode.Attributes["AccessLevel"].Value);

					// The item row is written straight into the mcmd_MetaEnum table, keeping the
					// Id from the source so the handle matches the one that was written out.
					CustomTableRow customTableRow = new CustomTableRow(SqlContext.Current.GetTable("mcmd_MetaEnum"));
					customTableRow["Id"] = id;
					customTableRow["TypeName"] = metaFieldEnumName;
					customTableRow["FriendlyName"] = name;
					customTableRow["OrderId"] = orderId;
					customTableRow["Owner"] = owner;
					customTableRow["AccessLevel"] = (int)al;
					customTableRow.Update();

					// Update enum item collection
					MetaFieldType dbMetaFieldType = DataContext.Current.GetMetaFieldType(metaFieldEnumName);
					// The enum items are reloaded from storage so the in-memory field type
					// includes the row just written.
					dbMetaFieldType.EnumItems = SqlSerializer.DeserializeEnumItems(dbMetaFieldType);
					break;
				#endregion

				#region MetaClassContainerName
				case MetaClassContainerName:
					// Deserialize MetaClass from AddCommand.SourceNode
					MetaClass metaClass = McXmlSerializer.GetObject<MetaClassSerializer, MetaClass>(cmd.SourceNode.OuterXml);

					// Case 1.
					if (metaClass.IsCard)
					{
						// Get owner metaclass name
						string ownerMetaClassName = metaClass.Attributes.GetValue<string>("OwnerMetaClass");
						
						// Card case: the owner class named in the OwnerMetaClass attribute must
						// already exist, which the 2000 rank after plain classes (1000) is meant
						// to give.
						MetaClass ownerMetaClass = DataContext.Current.GetMetaClass(ownerMetaClassName);

						MetaClass mcExis = mcm.CreateCardMetaClass(ownerMetaClass, metaClass.Name, metaClass.FriendlyName, metaClass.PluralName, metaClass.DataSource.PrimaryTable);

						// OwnerMetaClass and IsCard are removed before the rest of the attributes
						// are copied onto the card created here.
						metaClass.Attributes.Remove("OwnerMetaClass");
						metaClass.Attributes.Remove("IsCard");
						
						mcExis.Attributes.AddRange(metaClass.Attributes);

						return;
					}

					// Case 2.
					if (metaClass.IsBridge)
					{
						// Get bridge references
						MetaField parent = metaClass.GetReferences()[0];
						// A bridge uses its first two reference fields as parent and child; the
						// reference classes they point to must already exist, and bridges rank
						// 3000 after plain classes and cards.
						MetaField child = metaClass.GetReferences()[1];

						// The last two characters of each reference field name are dropped to get
						// the name passed to CreateBridgeMetaClass, so "ContactId" becomes
						// "Contact".
						string parentName = parent.Name.Substring(0, parent.Name.Length - 2);
						string childName = child.Name.Substring(0, child.Name.Length - 2);

						MetaClass exists = mcm.CreateBridgeMetaClass(metaClass.Name,
							metaClass.FriendlyName,
							metaClass.PluralName,
							metaClass.DataSource.PrimaryTable,
							parent.ReferenceToMetaClassName,
							parentName,
							parent.FriendlyName,
							parent.IsNullable,
							child.ReferenceToMetaClassName,
							childName,
							child.FriendlyName,
							child.IsNullable);

						// Only IsBridge is removed before the attributes are copied, and the
						// method returns without running the plain class steps below.
						metaClass.Attributes.Remove("IsBridge");
						exists.Attributes.AddRange(metaClass.Attributes);

						return;
					}

					// Case 3.
					MetaClass existsMeta = mcm.CreateMetaClass(metaClass.Name, metaClass.FriendlyName, metaClass.PluralName, metaClass.DataSource.PrimaryTable, metaClass.PrimaryKeyType);

					// Plain case: the class is created with its table and primary key type, then
					// given the source title field name and all source attributes.
					existsMeta.TitleFieldName = metaClass.TitleFieldName;
					existsMeta.Attributes.AddRange(metaClass.Attributes);

					// Create TitleField
					if (string.IsNullOrEmpty(metaClass.TitleFieldName))
						break;

					// The title field is created from the deserialized field with that name; other
					// fields arrive as separate MetaField commands.
					existsMeta.CreateMetaField(metaClass.Fields[metaClass.TitleFieldName]);
					break;
				#endregion

				#region MetaFieldContainerName
				case MetaFieldContainerName:
					if (cmd.ParentKeys.Length != 1)
						throw new ArgumentException("MetaField, Incorrect parent keys collection.");

					string metaClassFieldName = cmd.ParentKeys[0];
					// The field is deserialized from the whole MetaField node, and its parent key
					// names the meta class that receives it.
					MetaField currentMetaField = McXmlSerializer.GetObject<MetaFieldSerializer, MetaField>(cmd.SourceNode.OuterXml);

					// If field in MetaClass already exist - tap to next
					if (DataContext.Current.GetMetaClass(metaClassFieldName).Fields[currentMetaField.Name] != null)
						break;

					// ReadOnly is copied after creation, so the new field ends up with the source
					// value.
					MetaField metaFieldCreated = DataContext.Current.GetMetaClass(metaClassFieldName).CreateMetaField(currentMetaField);
					metaFieldCreated.ReadOnly = currentMetaField.ReadOnly;
					break;
				#endregion

				#region ModuleMetaDataContainerName, MetaClassModuleMetaDataContainerName
				case ModuleMetaDataContainerName:
				case MetaClassModuleMetaDataContainerName:
					// Module metadata containers carry nothing to create, so their Add commands do
					// nothing.
					break;
				#endregion

				default:
					throw new NotSupportedException("SyncCommandType = '" + cmd.Type.ToString() + "'");
			}
		}

		/// <summary>
		/// Applies one changed property, named by SchemaElementId, to an existing class or field;
		/// class properties take one parent key (the class name) and field properties take two
		/// (class name, then field name).
		/// </summary>
		private void ExecuteUpdateCommand(SyncCommand cmd)
		{
			switch (cmd.SchemaElementId)
			{
				#region MetaClassFriendlyNameElementName
				case MetaClassFriendlyNameElementName:
					if (cmd.ParentKeys.Length != 1)
						throw new ArgumentException("MetaField, Incorrect parent keys collection.");

					// metaClassName
					string metaClassMetaClassName = cmd.ParentKeys[0];
					// The new friendly name is the node's inner text as it stands.
					DataContext.Current.GetMetaClass(metaClassMetaClassName).FriendlyName = cmd.SourceNode.InnerText;
					break;
				#endregion

				#region MetaClassPluralNameElementName
				case MetaClassPluralNameElementName:
					if (cmd.ParentKeys.Length != 1)
						throw new ArgumentException("MetaField, Incorrect parent keys collection.");

					// metaClassName
					string metaClassMetaClassName2 = cmd.ParentKeys[0];
					DataContext.Current.GetMetaClass(metaClassMetaClassName2).PluralName = cmd.SourceNode.InnerText;
					break;
				#endregion

				#region MetaClassTitleFieldNameElementName
				case MetaClassTitleFieldNameElementName:
					if (cmd.ParentKeys.Length != 1)
						throw new ArgumentException("MetaField, Incorrect parent keys collection.");

					// metaClassName
					string metaClassMetaClassName3 = cmd.ParentKeys[0];
					DataContext.Current.GetMetaClass(metaClassMetaClassName3).TitleFieldName = cmd.SourceNode.InnerText;
					break;
				#endregion

				#region MetaClassDataSourceElementName
				case MetaClassDataSourceElementName:
					if (cmd.ParentKeys.Length != 1)
						throw new ArgumentException("MetaField, Incorrect parent keys collection.");

					// metaClassName
					string metaClassMetaClassNameDataSource = cmd.ParentKeys[0];
					MetaClass metaClassDS = DataContext.Current.GetMetaClass(metaClassMetaClassNameDataSource);
					MetaClassDataSource dataSource = McXmlSerializer.GetObject<MetaClassDataSourceSerializer, MetaClassDataSource>(cmd.SourceNode.OuterXml);

					// The deserialized data source replaces the class's data source as a whole.
					metaClassDS.DataSource = dataSource;
					break;
				#endregion

				#region MetaClassValidatorsElementName
				case MetaClassValidatorsElementName:
					if (cmd.ParentKeys.Length != 1)
						throw new ArgumentException("MetaField, Incorrect parent keys collection.");

					// metaClassName
					string metaClassMetaClassNameValidators = cmd.ParentKeys[0];
					MetaClass metaClassMT = DataContext.Current.GetMetaClass(metaClassMetaClassNameValidators);
					// The "Validators" wrapper is renamed to "ArrayOfValidator" so the collection
					// serializer accepts it.
					ValidatorCollection validator = McXmlSerializer.GetObject<ValidatorCollectionSerializer, ValidatorCollection>(cmd.SourceNode.OuterXml.Replace("Validators", "ArrayOfValidator"));

					// The current validators are cleared first so the class ends up with only the
					// validators from the command.
					metaClassMT.Validators.Clear();
					metaClassMT.Validators.Add(validator);
					break;
				#endregion

				#region MetaClassAttributesElementName
				case MetaClassAttributesElementName:
					if (cmd.ParentKeys.Length != 1)
						throw new ArgumentException("MetaField, Incorrect parent keys collection.");

					// metaClassName
					string metaClassMetaClassNameAttribute = cmd.ParentKeys[0];
					MetaClass metaClassMCl = DataContext.Current.GetMetaClass(metaClassMetaClassNameAttribute);
					AttributeCollection attributes = McXmlSerializer.GetObject<AttributeCollectionSerializer, AttributeCollection>(cmd.SourceNode.OuterXml.Replace("Attributes", "AttributeCollection"));

					// The deserialized collection replaces the class's attributes as a whole; no
					// existing entries are merged in.
					metaClassMCl.Attributes = attributes;
					break;
				#endregion

				#region MetaFieldFriendlyNameElementName
				case MetaFieldFriendlyNameElementName:
					// Field updates need exactly two parent keys: the first names the meta class
					// and the second names the field in it.
					if (cmd.ParentKeys.Length != 2)
						throw new ArgumentException("MetaField, Incorrect parent keys collection.");

					string metaFieldNameFriendlyName = cmd.ParentKeys[0];
					string metaFieldNameFriendlyName2 = cmd.ParentKeys[1];
					MetaClass metaClass = DataContext.Current.GetMetaClass(metaFieldNameFriendlyName);

					MetaField metaField = metaClass.Fields[metaFieldNameFriendlyName2];
					metaField.FriendlyName = cmd.SourceNode.InnerText;
					break;
				#endregion

				#region MetaFieldDataSourceElementName
				case MetaFieldDataSourceElementName:
					if (cmd.ParentKeys.Length != 2)
						throw new ArgumentException("MetaField, Incorrect parent keys collection.");

					string metaFieldNameDataSource = cmd.ParentKeys[0];
					string metaFieldNameDataSource2 = cmd.ParentKeys[1];
					MetaClass metaClassDSrc = DataContext.Current.GetMetaClass(metaFieldNameDataSource);

					// The "DataSource" root is renamed to "MetaFieldDataSource" so it fits the
					// field data source serializer.
					MetaFieldDataSource mfDataSource = McXmlSerializer.GetObject<MetaFieldDataSourceSerializer, MetaFieldDataSource>(cmd.SourceNode.OuterXml.Replace("DataSource", "MetaFieldDataSource"));

					MetaField metaFieldDSrc = metaClassDSrc.Fields[metaFieldNameDataSource2];
					metaFieldDSrc.DataSource = mfDataSource;
					break;
				#endregion

				#region MetaFieldReadOnlyElementName
				case MetaFieldReadOnlyElementName:
					if (cmd.ParentKeys.Length != 2)
						throw new ArgumentException("MetaField, Incorrect parent keys collection.");

					string metaFieldNameReadOnly = cmd.ParentKeys[0];
					string metaFieldNameReadOnly2 = cmd.ParentKeys[1];
					MetaClass metaClassRO = DataContext.Current.GetMetaClass(metaFieldNameReadOnly);

					MetaField metaFieldRO = metaClassRO.Fields[metaFieldNameReadOnly2];
					// bool.Parse accepts "true" or "false" in any letter case; any other text
					// throws FormatException.
					metaFieldRO.ReadOnly = bool.Parse(cmd.SourceNode.InnerText);
					break;
				#endregion

				#region MetaFieldDefaultValueElementName
				case MetaFieldDefaultValueElementName:
					if (cmd.ParentKeys.Length != 2)
						throw new ArgumentException("MetaField, Incorrect parent keys collection.");

					string metaFieldNameDefaultValue = cmd.ParentKeys[0];
					string metaFieldNameDefaultValue2 = cmd.ParentKeys[1];
					MetaClass metaClassDV = DataContext.Current.GetMetaClass(metaFieldNameDefaultValue);

					MetaField metaFieldDV = metaClassDV.Fields[metaFieldNameDefaultValue2];
					// The default value is stored as the node's raw inner text, without any
					// conversion to the field's type.
					metaFieldDV.DefaultValue = cmd.SourceNode.InnerText;
					break;
				#endregion

				#region MetaFieldAttributesElementName
				case MetaFieldAttributesElementName:
					if (cmd.ParentKeys.Length != 2)
						throw new ArgumentException("MetaField, Incorrect parent keys collection.");

					string metaFieldNameAttributes = cmd.ParentKeys[0];
					string metaFieldNameAttributes2 = cmd.ParentKeys[1];
					MetaClass metaClassAtr = DataContext.Current.GetMetaClass(metaFieldNameAttributes);
					AttributeCollection attributes2 = McXmlSerializer.GetObject<AttributeCollectionSerializer, AttributeCollection>(cmd.SourceNode.OuterXml.Replace("Attributes", "AttributeCollection"));

					MetaField metaFieldAtr = metaClassAtr.Fields[metaFieldNameAttributes2];
					metaFieldAtr.Attributes = attributes2;
					break;
				#endregion

				default:
					throw new NotSupportedException("SyncCommandType = '" + cmd.ToString() + "'");
			}
		}

		private void ExecuteRemoveCommand(SyncCommand cmd)
		{
			// Remove commands are not handled here; every call throws NotSupportedException.
			throw new NotSupportedException("SyncCommandType = '" + cmd.ToString() + "'");
		}

		/// <summary>
		/// Gives Add commands for meta classes and fields a rank: plain classes 1000, card fields
		/// 1100, cards 2000, bridges 3000, ordinary fields 5000, reference fields 5100, referenced
		/// fields 5200, back references 5300, expression fields 5400; every other command gets
		/// int.MaxValue.
		/// </summary>
		int ISchemaElementHandler.GetSyncCommandOrderId(SyncCommand cmd)
		{
			if (cmd.Type == SyncCommandType.Add)
			{
				if (cmd.SchemaElementId == MetaClassContainerName)
				{
					// The IsBridge check comes first, so a class with both attributes gets the
					// bridge rank of 3000.
					if (cmd.SourceNode.SelectSingleNode("Attributes/Attr[Name='IsBridge']") != null)
						return 3000;
					else if (cmd.SourceNode.SelectSingleNode("Attributes/Attr[Name='IsCard']") != null)
						return 2000;
					return 1000;
				}
				else if (cmd.SchemaElementId == MetaFieldContainerName)
				{
					// Field commands are ranked by their TypeName text, and the expression data
					// source check applies only when the type matches none of the names above it.
					string typeName = cmd.SourceNode.SelectSingleNode("TypeName").InnerText;
					if (typeName == "Card")
						return 1100;
					else if (typeName == "Reference")
						return 5100;
					else if (typeName == "ReferencedField")
						return 5200;
					else if (typeName == "BackReference")
						return 5300;
					else if (cmd.SourceNode.SelectSingleNode("DataSource[Type='Expression']") != null)
						return 5400;

					// For example, a field whose TypeName is "Reference" gets 5100, while a field
					// with an ordinary type and no expression data source gets 5000.
					return 5000;
				}
			}

			// Update commands and Add commands for other containers share the highest value, so
			// all of them rank after every meta class and field Add.
			return int.MaxValue;
		}

		#endregion
	}
}
