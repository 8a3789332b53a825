/*
 * Sets up the history module for meta classes. Activate builds a companion class named after the
 * source with a "_History" suffix. It holds copies of every supported field plus an ObjectId field
 * typed like the source key, and Activate registers HistoryExtension to run on save. Deactivate
 * removes that extension and deletes the companion class. Initialize hooks field create and delete
 * events so the history class follows later schema changes, and the schema-handler members write
 * each class's selected history fields as HistoryTrigger elements in the XML meta model output.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Meta.Schema;

namespace Mediachase.BusinessFoundation.Data.Modules
{
    public sealed class HistoryModuleConfigurator : IModuleConfigurator, IModuleSchemaElementHandler, ISchemaElementHandler
    {
        #region constructor
        public HistoryModuleConfigurator()
        {

        }
        #endregion

        #region Private Static Methods

        /// <summary>
        /// Mirrors a newly created field into the history class, but only for classes with the
        /// module activated and only for fields IsSupportedField accepts, such as no file, card,
        /// aggregation, reference or primary key fields.
        /// </summary>
        private static void MetaClassManager_MetaFieldCreated(object sender, MetaFieldEventArgs e)
        {
            // Check that the field is supported by history module
            if (ModuleManager.IsModuleActivated(e.MetaClass.Name, HistoryManager.ModuleName) && HistoryManager.IsSupportedField(e.MetaField))
            {
                // The edit scope is opened under the module name at system access level, the same
                // way Activate edits the history class.
                using (DataContext.Current.MetaModel.BeginEdit(HistoryManager.ModuleName, AccessLevel.System))
                {
                    HistoryManager.GetHistoryMetaClass(e.MetaClass).CreateMetaField(e.MetaField);
                }
            }
        }

        /// <summary>
        /// Uses the same activation and IsSupportedField tests as creation, so only fields that
        /// would have been mirrored are removed from the history class by name.
        /// </summary>
        private static void MetaClassManager_MetaFieldDeleting(object sender, MetaFieldEventArgs e)
        {
            // Check that the field is supported by history module
            if (ModuleManager.IsModuleActivated(e.MetaClass.Name, HistoryManager.ModuleName) && HistoryManager.IsSupportedField(e.MetaField))
            {
                HistoryManager.GetHistoryMetaClass(e.MetaClass).DeleteMetaField(e.MetaField.Name);
            }
        }
        #endregion

        #region IModuleConfigurator Members

        #region Install()
        /// <summary>
        /// Install, Uninstall and Update do no work; the per-class setup lives in Activate and
        /// Deactivate.
        /// </summary>
        public void Install(AttributeCollection attributes)
        {
        }
        #endregion

        #region Uninstall()
        public void Uninstall()
        {
        }
        #endregion

        #region Update()
        public void Update()
        {
        }
        #endregion

        #region Initialize()
        /// <summary>
        /// Unsubscribing before subscribing keeps exactly one subscription per handler even if
        /// Initialize runs more than once. Removing a handler that isn't attached does nothing, and
        /// delegates to the same static method compare equal.
        /// </summary>
        public void Initialize()
        {   
            // Attach events
            MetaClassManager.MetaFieldCreated -= new EventHandler<MetaFieldEventArgs>(MetaClassManager_MetaFieldCreated);
            MetaClassManager.MetaFieldDeleting -= new EventHandler<MetaFieldEventArgs>(MetaClassManager_MetaFieldDeleting);

            MetaClassManager.MetaFieldCreated += new EventHandler<MetaFieldEventArgs>(MetaClassManager_MetaFieldCreated);
            MetaClassManager.MetaFieldDeleting += new EventHandler<MetaFieldEventArgs>(MetaClassManager_MetaFieldDeleting);
        }
        #endregion

        #region Activate()
        /// <summary>
        /// Activates the specified meta class for the module.
        /// </summary>
        /// <param name="metaClass">The meta class.</param>
        public void Activate(MetaClass metaClass)
        {
            if (metaClass == null)
                throw new ArgumentNullException("metaClass");

            // Every schema change below shares one edit scope and is committed only by the
            // SaveChanges call at the end.
            using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit(HistoryManager.ModuleName, AccessLevel.System))
            {
                // Create history MetaClass
                string historyMetaClassName = HistoryManager.GetHistoryMetaClassName(metaClass.Name);
                // For example, a class named Task yields a history class "Task_History" with
                // storage name "cls_Task_History".
                MetaClass historyMetaClass = DataContext.Current.MetaModel.CreateMetaClass(historyMetaClassName, historyMetaClassName, string.Format(CultureInfo.InvariantCulture, "cls_{0}", historyMetaClassName));

                // Add MetaFields to history MetaClass
                foreach (MetaField metaField in metaClass.Fields)
                {
                    if (HistoryManager.IsSupportedField(metaField))
                    {
                        // A history class keeps many rows per object, so repeated values must be
                        // allowed; a unique string field is therefore copied without its
                        // uniqueness flag.
                        if (metaField.GetMetaType().McDataType == McDataType.String && metaField.Attributes.GetValue<bool>("IsUnique", false))
                        {
                            try
                            {
                                // The flag is removed from the source field only while the copy is
                                // made, and the finally block puts it back even if CreateMetaField
                                // throws.
                                metaField.Attributes.Remove("IsUnique");
                                historyMetaClass.CreateMetaField(metaField);
                            }
                            finally
                            {
                                metaField.Attributes.Add("IsUnique", true);
                            }
                        }
                        else
                        {
                            // Non-unique supported fields are copied as they are.
                            historyMetaClass.CreateMetaField(metaField);
                        }
                    }
                }

                // Copy primary key of the orgianl meta class
                historyMetaClass.CreateMetaField(HistoryManager.ObjectReferenceFieldName, "{IbnFramework.GlobalMetaInfo:ObjectId}", metaClass.PrimaryKeyType == PrimaryKeyIdValueType.Integer ? "Integer" : "Guid", false, "", new AttributeCollection());

                if (metaClass.SupportsCards)
                {
                    foreach (MetaClass card in metaClass.GetCards())
                    {
                    }
                }


                // Activate triggers
                metaClass.Extensions.Add(new MetaObjectExtensionInfo(HistoryManager.ModuleName, AssemblyUtil.GetTypeString(typeof(HistoryExtension)), MetaObjectExtensionActivationType.OnSave));

                // Save all changes
                scope.SaveChanges();
            }
        }
        #endregion

        #region Deactivate()
        /// <summary>
        /// Deactivates the specified meta class for the module.
        /// </summary>
        /// <param name="metaClass">The meta class.</param>
        public void Deactivate(MetaClass metaClass)
        {
            // Undoes Activate in one edit scope: the OnSave extension is removed, then the history
            // class is deleted by its derived name, and both are committed together.
            if (metaClass == null)
                throw new ArgumentNullException("metaClass");

            using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit(HistoryManager.ModuleName, AccessLevel.System))
            {
                // Deleting module extension
                metaClass.Extensions.Remove(HistoryManager.ModuleName);

                if (metaClass.SupportsCards)
                {
                    foreach (MetaClass card in metaClass.GetCards())
                    {
                    }
                }

                // Deleting history meta class
                string historyMetaClassName = HistoryManager.GetHistoryMetaClassName(metaClass.Name);
                DataContext.Current.MetaModel.DeleteMetaClass(historyMetaClassName);

                // Save all changes
                scope.SaveChanges();
            }
        }
        #endregion

        #region GetSupportedMethods()
        /// <summary>
        /// Gets the supported methods.
        /// </summary>
        /// <returns></returns>
        public MethodInfo[] GetSupportedMethods()
        {
            // The module exposes no callable business methods.
            return new MethodInfo[] { };
        }
        #endregion
        #endregion

        #region IModuleSchemaElementHandler Members

        /// <summary>
        /// Gets the schema element handler.
        /// </summary>
        /// <returns></returns>
        public IModuleSchemaElementHandler GetSchemaElementHandler()
        {
            // This same instance also serves as the schema element handler.
            return this;
        }

        /// <summary>
        /// Initializes the global storage.
        /// </summary>
        /// <param name="container">The container.</param>
        public void InitializeGlobalStorage(SchemaContainer container)
        {
        }

        /// <summary>
        /// Initializes the meta class storage.
        /// </summary>
        /// <param name="container">The container.</param>
        public void InitializeMetaClassStorage(SchemaContainer container)
        {
            // Adds a HistoryTrigger child container keyed by "Name" under each class's storage
            // container. It takes the parent's AddOrderId and names this configurator as its
            // handler.
            SchemaContainer historyTriggerContainer = new SchemaContainer(HistoryManager.HistoryTriggerContainerName, HistoryManager.HistoryTriggerContainerName, "Name");
            historyTriggerContainer.HandlerTypeName = AssemblyUtil.GetTypeString(typeof(HistoryModuleConfigurator));
            historyTriggerContainer.AddOrderId = container.AddOrderId;
            historyTriggerContainer.DataType = SchemaElementDataType.Text;
            container.ChildElements.Add(historyTriggerContainer);
        }

        /// <summary>
        /// Gets the available elements.
        /// </summary>
        /// <param name="parentKeys">The parent keys.</param>
        /// <param name="containerId">The container id.</param>
        /// <param name="outputLevel">The output level.</param>
        /// <returns></returns>
        public MetaModelElement[] GetAvailableElements(string[] parentKeys, string containerId, AccessLevel outputLevel)
        {
            // Only the HistoryTrigger container yields elements; any other container id, or a
            // class without the module activated, returns an empty array.
            List<MetaModelElement> retVal = new List<MetaModelElement>();

            if (containerId == HistoryManager.HistoryTriggerContainerName)
            {
                // The first parent key is the owning meta class name.
                string metaClassName = parentKeys[0];

                // Checked first because GetSelectedFields throws when the module isn't activated
                // for the class.
                if (ModuleManager.IsModuleActivated(metaClassName, HistoryManager.ModuleName))
                {
                    foreach (string selectedField in HistoryManager.GetSelectedFields(metaClassName))
                    {
                        // Each selected field name becomes one element, used as both its key and
                        // its name.
                        MetaModelElement el = new MetaModelElement(HistoryManager.ModuleName, outputLevel, parentKeys, containerId, selectedField, selectedField);
                        retVal.Add(el);
                    }
                }
            }
            return retVal.ToArray();
        }

        /// <summary>
        /// Befores the write element.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="parentKeys">The parent keys.</param>
        /// <param name="containerId">The container id.</param>
        public void BeforeWriteElements(XmlWriter writer, string[] parentKeys, string containerId)
        {
        }

        /// <summary>
        /// Writes the start element.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="element">The element.</param>
        public void WriteStartElement(XmlWriter writer, MetaModelElement element)
        {
            // Writes, for example, <HistoryTrigger><Name>Title</Name> for a selected field Title;
            // WriteEndElement closes it under the same container test, so start and end always
            // pair.
            if (element.ContainerId == HistoryManager.HistoryTriggerContainerName)
            {
                writer.WriteStartElement("HistoryTrigger");
                writer.WriteElementString("Name", element.Name);
            }
        }
        /// <summary>
        /// Writes the element properties.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="element">The element.</param>
        public void WriteElementProperties(XmlWriter writer, MetaModelElement element)
        {
        }

        /// <summary>
        /// Writes the end element.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="element">The element.</param>
        public void WriteEndElement(XmlWriter writer, MetaModelElement element)
        {
            if (element.ContainerId == HistoryManager.HistoryTriggerContainerName)
            {
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Afters the write element.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="parentKeys">The parent keys.</param>
        /// <param name="containerId">The container id.</param>
        public void AfterWriteElements(XmlWriter writer, string[] parentKeys, string containerId)
        {
        }
        #endregion

        #region ISchemaElementHandler Members


        /// <summary>
        /// Sync commands are not handled by this module; both members throw.
        /// </summary>
        public void ExecuteCommand(SyncCommand cmd)
        {
            throw new NotSupportedException();
        }

        public int GetSyncCommandOrderId(SyncCommand cmd)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
