/*
 * Handles one kind of schema element in two directions. It lists the elements under the given
 * parent keys and container, filtered by access level. It writes those elements to XML through
 * start, property and end calls, with hooks before and after the list. It also executes
 * synchronization commands and gives each one an order number.
 */
using Mediachase.BusinessFoundation.Data.Meta.Management;
using System.Xml;

namespace Mediachase.BusinessFoundation.Data.Meta.Schema
{
	public interface ISchemaElementHandler
	{
		MetaModelElement[] GetAvailableElements(string[] parentKeys, string containerId, AccessLevel outputLevel);
		void BeforeWriteElements(XmlWriter writer, string[] parentKeys, string containerId);
		void WriteStartElement(XmlWriter writer, MetaModelElement element);
		void WriteElementProperties(XmlWriter writer, MetaModelElement element);
		void WriteEndElement(XmlWriter writer, MetaModelElement element);
		void AfterWriteElements(XmlWriter writer, string[] parentKeys, string containerId);
		void ExecuteCommand(SyncCommand cmd);
		int GetSyncCommandOrderId(SyncCommand cmd);
	}
}
