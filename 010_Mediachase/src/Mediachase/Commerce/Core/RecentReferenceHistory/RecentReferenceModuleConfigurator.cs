/*
 * Installing creates a "RecentReferenceHistory" meta class with text fields for meta class name,
 * object id, object title and user id plus an integer hit counter, and registers it with the
 * change tracking module; uninstalling deletes that class if it exists. Initialize subscribes to
 * meta class deletion so that history rows naming the deleted class are removed while the module
 * is installed. Per-class activation is rejected, and the schema import/export handlers do nothing
 * or return empty results.
 */
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Modules;
using Meta = Mediachase.BusinessFoundation.Data.Meta;

namespace Mediachase.Commerce.Core.RecentReferenceHistory;

public sealed class RecentReferenceModuleConfigurator : IModuleConfigurator, IModuleSchemaElementHandler, Meta.Schema.ISchemaElementHandler
{
	public RecentReferenceModuleConfigurator()
	{
	}

	void IModuleConfigurator.Install(AttributeCollection attributes)
	{
		// Creating the class, setting its title field and activating change tracking all happen
		// inside this one edit scope, which is committed by the SaveChanges call at its end.
		using (MetaClassManagerEditScope editScope = DataContext.Current.MetaModel.BeginEdit())
		{
			// Create "Recent references" metaClass
			MetaClass metaClass = DataContext.Current.MetaModel.CreateMetaClass(
				"RecentReferenceHistory", "{CoreStrings:RecentReferenceMetaClassFriendlyName}", "{CoreStrings:RecentReferenceMetaClassPluralName}", "cls_RecentReferenceHistory", PrimaryKeyIdValueType.Integer);
			using (MetaFieldBuilder builder = new MetaFieldBuilder(metaClass))
			{
				builder.CreateText("MetaClassName", "Meta Class Name", false, 50, false, false);
				builder.CreateText("ObjectId", "Object Id", false, 50, false, false);
				builder.CreateText("ObjectTitle", "Object Title", false, 255, false, false);
				builder.CreateText("UserId", "User Id", false, 50, false, false);
				builder.CreateInteger("HitCounter", "Hit Counter", false, 0, false);
				// The fields are saved before TitleFieldName is set below, so ObjectTitle already
				// exists when it is named as the title.
				builder.SaveChanges();
			}
			metaClass.TitleFieldName = "ObjectTitle";

			// Register metaClass as tracked by ChangeTracking module
			ModuleManifest module = ModuleManager.Modules["McChangeTracking"];
			// The module is looked up by name in ModuleManager.Modules and attached to the new
			// class.
			ModuleManager.Activate(metaClass, module);

			editScope.SaveChanges();
		}
	}

	void IModuleConfigurator.Uninstall()
	{
		// Delete metaclass for recent references
		using (MetaClassManagerEditScope editScope = DataContext.Current.MetaModel.BeginEdit())
		{
			MetaClass metaClass = DataContext.Current.GetMetaClass("RecentReferenceHistory");
			// The null check lets uninstall run when the class is already gone; the scope is saved
			// in both cases.
			if (metaClass != null)
				DataContext.Current.MetaModel.DeleteMetaClass(metaClass);
			editScope.SaveChanges();
		}
	}

	void IModuleConfigurator.Update()
	{
	}

	/// <summary>
	/// The handler is added to a static event, so each call adds another subscription and keeps
	/// this instance referenced.
	/// </summary>
	void IModuleConfigurator.Initialize()
	{
		// Subscribe for before metaclass deleting events
		MetaClassManager.MetaClassDeleting += this.MetaClassManager_MetaClassDeleting;
	}

	private void MetaClassManager_MetaClassDeleting(object sender, MetaClassEventArgs e)
	{
		// Plugin can be disabled at the moment
		if (!ModuleManager.IsModuleInstalled("RecentReferenceHistory"))
		{
			// Nothing is cleaned up while the module is not installed, so the history class is not
			// queried then.
			return;
		}

		// Cleanup recents for this metaclass
		string metaClassName = e.MetaClass.Name;
		// Rows are matched by MetaClassName equal to the deleted class's name, and each match is
		// deleted one by one before the class itself goes.
		foreach (EntityObject recentObject in BusinessManager.List("RecentReferenceHistory",
				 new[] { FilterElement.EqualElement("MetaClassName", metaClassName) }))
			BusinessManager.Delete(recentObject);
	}

	void IModuleConfigurator.Activate(MetaClass metaClass)
	{
		// This module is set up only through Install, so attaching it to or detaching it from a
		// single class throws.
		throw new NotSupportedException();
	}

	void IModuleConfigurator.Deactivate(MetaClass metaClass)
	{
		throw new NotSupportedException();
	}

	MethodInfo[] IModuleConfigurator.GetSupportedMethods()
	{
		// An empty array means the module exposes no methods.
		return Array.Empty<MethodInfo>();
	}

	IModuleSchemaElementHandler IModuleConfigurator.GetSchemaElementHandler()
	{
		// The same instance acts as its own schema element handler.
		return this;
	}

	void IModuleSchemaElementHandler.InitializeGlobalStorage(Meta.Schema.SchemaContainer container)
	{
	}

	void IModuleSchemaElementHandler.InitializeMetaClassStorage(Meta.Schema.SchemaContainer container)
	{
	}

	//IMPORT/EXPORT SUPPORT METHODS
	Meta.Schema.MetaModelElement[] Meta.Schema.ISchemaElementHandler.GetAvailableElements(string[] parentKeys, string containerId, AccessLevel outputLevel)
	{
		// Export receives null here, meaning no elements.
		return null;
	}

	void Meta.Schema.ISchemaElementHandler.BeforeWriteElements(System.Xml.XmlWriter writer, string[] parentKeys, string containerId)
	{
	}

	void Meta.Schema.ISchemaElementHandler.WriteStartElement(System.Xml.XmlWriter writer, Meta.Schema.MetaModelElement element)
	{
	}

	void Meta.Schema.ISchemaElementHandler.WriteElementProperties(System.Xml.XmlWriter writer, Meta.Schema.MetaModelElement element)
	{
	}

	void Meta.Schema.ISchemaElementHandler.WriteEndElement(System.Xml.XmlWriter writer, Meta.Schema.MetaModelElement element)
	{
	}

	void Meta.Schema.ISchemaElementHandler.AfterWriteElements(System.Xml.XmlWriter writer, string[] parentKeys, string containerId)
	{
	}

	void Meta.Schema.ISchemaElementHandler.ExecuteCommand(Meta.Schema.SyncCommand cmd)
	{
	}

	int Meta.Schema.ISchemaElementHandler.GetSyncCommandOrderId(Meta.Schema.SyncCommand cmd)
	{
		// Every sync command gets order 0.
		return 0;
	}
}
