/*
 * Compares a meta model XML document against one generated from the schema, turns the differences
 * into sync commands and runs them. GenerateMetaModel drives MetaModelGenerator at System access
 * level. The FindModifications overloads load or build both documents, locate their metaModel
 * roots and walk the schema tree recursively, matching XML nodes by each element's Path and Key
 * while a shared stack holds the keys of the enclosing containers. The collected commands are
 * sorted with SyncCommandComparer. Execute hands each command to its schema element's handler
 * inside one edit scope and saves once at the end.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.Data.Meta.Schema
{
	public static class MetaModelSync
	{
		/// <summary>
		/// Generates the meta model. Include elements to output, if not specified all the elements are going to be generated.
		/// </summary>
		/// <param name="schema">The schema.</param>
		/// <param name="selectedElements">The selected elements.</param>
		/// <returns></returns>
		/// <exception cref="T:System.ArgumentNullException">generator</exception>
		public static XmlDocument GenerateMetaModel(SchemaDocument schema, params MetaModelElement[] selectedElements)
		{
			if (schema == null)
				throw new ArgumentNullException("schema");

			MetaModelGenerator mmg = new MetaModelGenerator(schema);
			mmg.AccessLevel = AccessLevel.System;
			// Selected elements are added only when some were passed; otherwise the generator
			// keeps its initial collection unchanged.
			if (selectedElements != null && selectedElements.Length > 0)
			{
				mmg.SelectedElements.AddRange(selectedElements);
			}
			return mmg.Generate();
		}

		/// <summary>
		/// Finds the element isn't defined in schema but has been defined in metamodel.
		/// </summary>
		/// <param name="schema">The schema.</param>
		/// <param name="updatedMetaModel">The meta model.</param>
		/// <returns></returns>
		public static MetaModelElement[] FindNotDeffinedElements(SchemaDocument schema, XmlNode updatedMetaModel)
		{
			List<MetaModelElement> notDefinedElements = new List<MetaModelElement>();
			// The leading // finds the root anywhere below the given node, so either a whole
			// document or an ancestor element can be passed.
			XmlNode srcRootNode = updatedMetaModel.SelectSingleNode("//mediachase.businessFoundation.data.meta/metaModel");
			if (srcRootNode == null)
				throw new ArgumentOutOfRangeException("srcRootNode", "Cannot find 'mediachase.businessFoundation.data.meta/metaModel' element in updateMetaModel.");

			Stack<string> parentKeysStack = new Stack<string>();
			InnerFindNotDeffinedElements(schema.ChildElements, parentKeysStack, srcRootNode, notDefinedElements);

			return notDefinedElements.ToArray();
		}

		private static void InnerFindNotDeffinedElements(SchemaElementCollection list, Stack<string> keys, XmlNode srcRootNode, List<MetaModelElement> notDefinedElements)
		{
			foreach (SchemaElement element in list)
			{
				SchemaContainer schemaContainer = element as SchemaContainer;
				if (schemaContainer != null)
				{
					foreach (XmlNode srcNode in srcRootNode.SelectNodes(element.Path))
					{
						// GetKeyFromNode returns null when the element has no key path, and
						// String.Empty when the key path selects nothing. Only the empty case is
						// reported. Null is still pushed so the pop check below stays balanced.
						string keyValue = GetKeyFromNode(srcNode, element.Key);
						keys.Push(keyValue);

						if (keyValue == String.Empty)
						{
							// Stack.ToArray lists the top first, so reversing gives
							// outermost-first order. For example, pushes of "Contact" then "" give
							// ["", "Contact"], which is reversed to ["Contact", ""]. The empty key
							// of the node itself is the last entry.
							string[] nk = keys.ToArray();
							Array.Reverse(nk);
							notDefinedElements.Add(new MetaModelElement(String.Empty, Management.AccessLevel.None, nk, schemaContainer.Id, String.Empty));
						}

						// Children of a node without a key are still visited, so nested undefined
						// nodes are reported too.
						InnerFindNotDeffinedElements(schemaContainer.ChildElements, keys, srcNode, notDefinedElements);

						// Each recursion must leave the stack as it found it; a mismatch means the
						// push and pop sequence broke.
						if (keys.Pop() != keyValue)
							throw new InvalidOperationException("Internal key stack problem, Push != Pop, element = " + element.Id);
					}
				}
			}
		}

		/// <summary>
		/// Finds the modifications.
		/// </summary>
		/// <param name="schema">The schema.</param>
		/// <param name="updatedMetaModel">The meta model.</param>
		/// <returns></returns>
		public static SyncCommand[] FindModifications(SchemaDocument schema, XmlNode updatedMetaModel)
		{
			// The original is regenerated from the current database model with no selection, so
			// the edited document is compared with the live state.
			XmlDocument originalMetaModel = MetaModelSync.GenerateMetaModel(schema, new MetaModelElement[0]);
			return FindModifications(schema, updatedMetaModel, originalMetaModel);
		}

		/// <summary>
		/// Finds the modifications.
		/// </summary>
		/// <param name="schemaFile">The schema file.</param>
		/// <param name="updatedMetaModelFile">The meta model file.</param>
		/// <param name="originalMetaModelPath">The meta model file.</param>
		/// <returns></returns>
		public static SyncCommand[] FindModifications(string schemaFile, string updatedMetaModelFile, string originalMetaModelPath)
		{
			if (schemaFile == null)
				throw new ArgumentNullException("schemaFile");

			if (updatedMetaModelFile == null)
				throw new ArgumentNullException("updatedMetaModelFile");

			if (originalMetaModelPath == null)
				throw new ArgumentNullException("originalMetaModelPath");

			SchemaDocument schema = new SchemaDocument();
			schema.Load(schemaFile);

			XmlDocument updatedMetaModel = new XmlDocument();
			updatedMetaModel.XmlResolver = null;
			updatedMetaModel.Load(updatedMetaModelFile);

			XmlDocument originalMetaModel = new XmlDocument();
			originalMetaModel.XmlResolver = null;
			originalMetaModel.Load(originalMetaModelPath);

			return FindModifications(schema, updatedMetaModel, originalMetaModel);
		}

		/// <summary>
		/// Finds the modifications.
		/// </summary>
		/// <param name="schema">The schema.</param>
		/// <param name="updatedMetaModel">The meta model.</param>
		/// <param name="originalMetaModel">The meta model file.</param>
		/// <returns></returns>
		public static SyncCommand[] FindModifications(SchemaDocument schema, XmlNode updatedMetaModel, XmlNode originalMetaModel)
		{
			if (schema == null)
				throw new ArgumentNullException("schema");

			if (updatedMetaModel == null)
				throw new ArgumentNullException("updatedMetaModel");

			if (originalMetaModel == null)
				throw new ArgumentNullException("originalMetaModel");

			XmlNode srcRootNode = updatedMetaModel.SelectSingleNode("//mediachase.businessFoundation.data.meta/metaModel");
			if (srcRootNode == null)
				throw new ArgumentOutOfRangeException("srcRootNode", "Cannot find 'mediachase.businessFoundation.data.meta/metaModel' element in updateMetaModel.");
			XmlNode destRootNode = originalMetaModel.SelectSingleNode("//mediachase.businessFoundation.data.meta/metaModel");
			if (destRootNode == null)
				throw new ArgumentOutOfRangeException("destRootNode", "Cannot find 'mediachase.businessFoundation.data.meta/metaModel' element in originalMetaModel.");

			List<SyncCommand> syncCommands = new List<SyncCommand>();
			Stack<string> parentKeysStack = new Stack<string>();
			InnerFindModifications(schema.ChildElements, parentKeysStack, srcRootNode, destRootNode, syncCommands);

			// Commands are collected in tree-walk order; the comparer built from the schema
			// reorders them before they are returned.
			SyncCommandComparer comparer = new SyncCommandComparer(schema);
			syncCommands.Sort(comparer);

			return syncCommands.ToArray();
		}

		/// <summary>
		/// Executes the specified commands.
		/// </summary>
		/// <param name="schema">The schema.</param>
		/// <param name="commands">The commands.</param>
		public static void Execute(SchemaDocument schema, params SyncCommand[] commands)
		{
			if (schema == null)
				throw new ArgumentNullException("schema");

			if (commands == null)
				throw new ArgumentNullException("commands");
			// An empty array returns before an edit scope is opened.
			if (commands.Length == 0)
				return;
				
			// All commands share one scope and SaveChanges runs only after every command has been
			// handled. An exception, such as an unknown element id, leaves the using block without
			// saving.
			using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
			{
				for (int i = 0; i < commands.Length; i++)
				{
					SyncCommand item = commands[i];
					SchemaElement schemaElement = schema.FindElement(item.SchemaElementId);
					if (schemaElement == null)
						throw new ArgumentException("Cannot find schema element '" + item.SchemaElementId + "'");

					ISchemaElementHandler handler = schemaElement.Handler;
					// Elements without a handler are passed over silently.
					if (handler != null)
						handler.ExecuteCommand(item);
				}

				scope.SaveChanges();
			}
		}

		/// <summary>
		/// Creates meta model XML with empty model tree
		/// </summary>
		/// <returns></returns>
		public static XmlDocument CreateEmptyMetaModel()
		{
			XmlDocument model = new XmlDocument();
			model.XmlResolver = null;
			// The root names match the XPath used by FindModifications. When this document is the
			// original, every container in the updated model has no match and becomes an Add.
			model.LoadXml("<mediachase.businessFoundation.data.meta><metaModel/></mediachase.businessFoundation.data.meta>");
			return model;
		}

		private static void InnerFindModifications(SchemaElementCollection list, Stack<string> parentKeysStack, XmlNode srcRootNode, XmlNode destRootNode, List<SyncCommand> syncCommands)
		{
			foreach (SchemaElement element in list)
			{
				// The Add and Update commands for one schema element are gathered here and
				// appended to the shared list before its children are walked. Parents therefore
				// come before their descendants in the unsorted list.
				List<SyncCommand> containerSyncCommands = new List<SyncCommand>();
				// Find ADD commands
				SchemaContainer schemaContainer = element as SchemaContainer;

				foreach (XmlNode srcNode in srcRootNode.SelectNodes(element.Path))
				{
					// Skip deferred elements
					if (srcNode.Attributes != null && (srcNode.Attributes["Deferred"] != null))
						continue;

					// A null key matches by path alone, which selects the first node. Otherwise a
					// predicate is built: path "metaClass", key "@name" and value "Contact" give
					// "metaClass[@name='Contact']". destRootNode is null when the enclosing
					// container had no match in the original.
					string keyValue = GetKeyFromNode(srcNode, element.Key);
					string nodePath = (keyValue == null ? element.Path : String.Format(CultureInfo.InvariantCulture, "{0}[{1}='{2}']", element.Path, element.Key, keyValue));
					XmlNode destNode = (destRootNode == null ? null : destRootNode.SelectSingleNode(nodePath));

					#region Find ADD element
					// Containers only produce Add, and only when no original node matches.
					// Containers present in both documents yield no command of their own; their
					// differences come from their children. This walk never emits any other
					// command type.
					if (schemaContainer != null)
					{
						if (destNode == null)
						{
							// this is ADD for elements
							string[] parentkeys = parentKeysStack.ToArray();
							Array.Reverse(parentkeys);
							containerSyncCommands.Add(new SyncCommand(element.Id, SyncCommandType.Add, parentkeys, srcNode, null));
						}
					}
					#endregion
					#region Find UPDATE attribute
					else
					{
						// Non-container values are compared only when both sides exist, so a value
						// missing from the original produces no command.
						if (destNode != null)
						{
							string srcValue = GetValueFromNode(srcNode, element.DataType);
							string destValue = GetValueFromNode(destNode, element.DataType);

							// this is UPDATE element
							if (srcValue != destValue)
							{
								string[] parentkeys = parentKeysStack.ToArray();
								Array.Reverse(parentkeys);
								containerSyncCommands.Add(new SyncCommand(element.Id, SyncCommandType.Update, parentkeys, srcNode, destNode));
							}
						}
					}
					#endregion
				}

				if (containerSyncCommands.Count > 0)
				{
					syncCommands.AddRange(containerSyncCommands);
				}

				// Handle all the childs
				foreach (XmlNode srcNode in srcRootNode.SelectNodes(element.Path))
				{
					string keyValue = GetKeyFromNode(srcNode, element.Key);

					string nodePath = (keyValue == null ? element.Path : String.Format(CultureInfo.InvariantCulture, "{0}[{1}='{2}']", element.Path, element.Key, keyValue));
					XmlNode destNode = (destRootNode == null ? null : destRootNode.SelectSingleNode(nodePath));

					// Elements without a key add no level to the parent keys passed to commands.
					if (keyValue != null)
						parentKeysStack.Push(keyValue);

					if (schemaContainer != null)
					{
						InnerFindModifications(schemaContainer.ChildElements, parentKeysStack, srcNode, destNode, syncCommands);
					}

					if (keyValue != null && parentKeysStack.Pop() != keyValue)
						throw new InvalidOperationException("Internal key stack problem, Push != Pop, element = " + element.Id);
				}
			}
		}

		/// <summary>
		/// Gets the type of the data.
		/// </summary>
		/// <param name="xmlNode">The XML node.</param>
		/// <param name="dataType">Type of the data.</param>
		/// <returns></returns>
		private static string GetValueFromNode(XmlNode xmlNode, SchemaElementDataType dataType)
		{
			if (xmlNode == null)
				throw new ArgumentNullException("xmlNode");

			// Attributes compare by value, Xml-typed elements by their inner markup, and all other
			// elements by their text only.
			if (xmlNode is XmlAttribute)
				return xmlNode.Value;

			if (dataType == SchemaElementDataType.Xml)
				return xmlNode.InnerXml;

			return xmlNode.InnerText;
		}

		/// <summary>
		/// Gets the key from node.
		/// </summary>
		/// <param name="xmlNode">The XML node.</param>
		/// <param name="keyPath">The key path.</param>
		/// <returns></returns>
		internal static string GetKeyFromNode(XmlNode xmlNode, string keyPath)
		{
			if (xmlNode == null)
				throw new ArgumentNullException("xmlNode");

			// An empty or null key path gives null, meaning the element is matched by path alone.
			// The "name()" key is compared case-insensitively and yields the node's own name. A
			// key path that selects nothing gives String.Empty.
			if (String.IsNullOrEmpty(keyPath))
				return null;
			if (String.Compare(keyPath, "name()", true) == 0)
				return xmlNode.Name;
			XmlNode keyValueNode = xmlNode.SelectSingleNode(keyPath);

			if (keyValueNode == null)
				return String.Empty;
			if (keyValueNode is XmlAttribute)
				return keyValueNode.Value;
			return keyValueNode.InnerText;
		}
	}
}
