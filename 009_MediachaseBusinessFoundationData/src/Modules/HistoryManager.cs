using System;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.Data.Modules
{
    /// <summary>
    /// Provides Help methods for History module management.
    /// </summary>
    public static class HistoryManager
    {
        #region Public Static Fields

        #region ModuleName
        /// <summary>
        /// Name of HistoryModule.
        /// </summary>
        public const string ModuleName = "McHistory";
        #endregion

        #region ModuleFriendlyName
        /// <summary>
        /// Friendly Name of HistoryModule.
        /// </summary>
        public const string ModuleFriendlyName = "McHistory";
        #endregion

        #region HistoryClassPostfix
        /// <summary>
        /// Name postfix of the history MetaClass.
        /// </summary>
        public const string HistoryClassPostfix = "_History";
        #endregion

        #region ObjectReferenceFieldName
        /// <summary>
        /// Name of the field pointing to the orginal entity in a history entity.
        /// </summary>
        public const string ObjectReferenceFieldName = "ObjectId";
        #endregion

        #region SelectedFieldsPropertyName
        /// <summary>
        /// Name of the property containing selected fields for History.
        /// </summary>
        public const string SelectedFieldsPropertyName = "SelectedFields";
        #endregion

        #region HistoryTriggerContainerName
        /// <summary>
        /// Name of the child schema container.
        /// </summary>
        public const string HistoryTriggerContainerName = "HistoryTrigger";
        #endregion

        #region CreateModuleManifest
        /// <summary>
        /// Creates the module manifest.
        /// </summary>
        /// <returns></returns>
        public static ModuleManifest CreateModuleManifest()
        {
            // The module name and the configurator type set here tie the module to
            // HistoryModuleConfigurator, which creates and removes the history classes.
            ModuleManifest retVal = new ModuleManifest();
            retVal.Name = ModuleName;
            retVal.FriendlyName = ModuleFriendlyName;
            retVal.Creator = "Mediachase";
            retVal.CreatorUrl = "http://mediachase.example";
            retVal.Description = "Represents meta object history log module";
            // The manifest version follows the executing assembly, so it changes with every build
            // of this module.
            retVal.Version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            retVal.FrameworkDescription.MinVersion = "2.0.0.0";
            retVal.FrameworkDescription.MaxVersion = "2.*.*.*";
            retVal.UpdateDescription.MinVersion = "2.0.0.0";
            retVal.UpdateDescription.MaxVersion = "2.*.*.*";
            retVal.ConfiguratorType = AssemblyUtil.GetTypeString(typeof(HistoryModuleConfigurator));

            return retVal;
        }
        #endregion
        #endregion

        #region Methods

        #region GetHistoryMetaClassName()
        /// <summary>
        /// Gets the name of the history meta class.
        /// </summary>
        /// <param name="metaClassName">Name of the meta class.</param>
        /// <returns></returns>
        public static string GetHistoryMetaClassName(string metaClassName)
        {
            if (metaClassName == null)
                throw new ArgumentNullException("metaClassName");

            // For example, "Contact" becomes "Contact_History". Activate, GetOriginalMetaClassName
            // and MetaClassIsHistory all depend on this postfix rule.
            return metaClassName + HistoryClassPostfix;
        }
        #endregion

        #region GetHistoryMetaClass()
        /// <summary>
        /// Gets the history meta class for the specified meta class.
        /// </summary>
        /// <param name="metaClass">The orginal meta class.</param>
        /// <returns></returns>
        public static MetaClass GetHistoryMetaClass(MetaClass metaClass)
        {
            if (metaClass == null)
                throw new ArgumentNullException("metaClass");

            // Looks the class up by its derived name only. The result depends on Activate having
            // already created that class.
            return DataContext.Current.GetMetaClass(GetHistoryMetaClassName(metaClass.Name));
        }
        #endregion

        #region MetaClassIsHistory()
        /// <summary>
        /// Determines whether the specified meta class name is a history class.
        /// </summary>
        /// <param name="metaClassName">Name of the meta class.</param>
        /// <returns>
        /// 	<c>true</c> if [is history meta class name] [the specified meta class name]; otherwise, <c>false</c>.
        /// </returns>
        public static bool MetaClassIsHistory(string metaClassName)
        {
            if (metaClassName == null)
                throw new ArgumentNullException("metaClassName");

            return MetaClassIsHistory(DataContext.Current.GetMetaClass(metaClassName));
        }

        /// <summary>
        /// Determines whether the specified meta class name is a history class.
        /// </summary>
        /// <param name="metaClass">Name of the meta class.</param>
        /// <returns>
        /// 	<c>true</c> if [is history meta class name] [the specified meta class name]; otherwise, <c>false</c>.
        /// </returns>
        public static bool MetaClassIsHistory(MetaClass metaClass)
        {
            if (metaClass == null)
                throw new ArgumentNullException("metaClass");

            // The test is by name only, so any class whose name ends in "_History" counts as a
            // history class.
            return metaClass.Name.EndsWith(HistoryClassPostfix);
        }
        #endregion

        #region Get MetaClass
        /// <summary>
        /// Gets the original name of the meta class.
        /// </summary>
        /// <param name="metaClassName">Name of the meta class.</param>
        /// <returns></returns>
        public static string GetOriginalMetaClassName(string metaClassName)
        {
            if (metaClassName == null)
                throw new ArgumentNullException("metaClassName");

            if (!MetaClassIsHistory(metaClassName))
                throw new ArgumentException("MetaClass should be history.", "metaClassName");

            // Strips the postfix length. For example, "Contact_History" (15 characters) minus 8
            // gives "Contact".
            return metaClassName.Substring(0, metaClassName.Length - HistoryClassPostfix.Length);
        }

        /// <summary>
        /// Gets the original name of the meta class.
        /// </summary>
        /// <param name="metaClass">The meta class.</param>
        /// <returns></returns>
        public static MetaClass GetOriginalMetaClass(MetaClass metaClass)
        {
            if (metaClass == null)
                throw new ArgumentNullException("metaClass");

            if (!MetaClassIsHistory(metaClass))
                throw new ArgumentException("MetaClass should be history.", "metaClass");

            return DataContext.Current.GetMetaClass(GetOriginalMetaClassName(metaClass.Name));
        }
        #endregion

        #region isSupportedField()
        /// <summary>
        /// Determines whether field supports history.
        /// </summary>
        /// <param name="metaClassName">Name of the meta class.</param>
        /// <param name="metaFieldName">Name of the meta field.</param>
        /// <returns>
        /// 	<c>true</c> if [is supported field] [the specified meta class name]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsSupportedField(string metaClassName, string metaFieldName)
        {
            if (metaClassName == null)
                throw new ArgumentNullException("metaClassName");

            if (metaFieldName == null)
                throw new ArgumentNullException("metaFieldName");

            // The field is looked up by name on the class before the check runs.
            return IsSupportedField(DataContext.Current.GetMetaClass(metaClassName).Fields[metaFieldName]);
        }

        /// <summary>
        /// Determines whether field supports history.
        /// </summary>
        /// <param name="srcMetaField">The src meta field.</param>
        /// <returns>
        /// 	<c>true</c> if [is supported field] [the specified src meta field]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsSupportedField(MetaField srcMetaField)
        {
            // Each rule below excludes a field that is left out of the history class:
            // aggregations, back references, referenced fields, files, complex types, primary key
            // columns and cards.
            if (srcMetaField == null)
                throw new ArgumentNullException("srcMetaField");

            if (srcMetaField.GetMetaType().McDataType == McDataType.Aggregation)
                return false;

            if (srcMetaField.IsBackReference)
                return false;

            if (srcMetaField.IsReferencedField)
                return false;

            if (srcMetaField.GetMetaType().McDataType == McDataType.File)
                return false;

            if (srcMetaField.GetMetaType().McDataType == McDataType.Complex)
                return false;

            // Primary key columns are excluded because a history row points back to its record
            // through ObjectId instead.
            if (srcMetaField.DataSource.InPrimaryKey)
                return false;

            if (srcMetaField.GetMetaType().McDataType == McDataType.Card)
                return false;

            return true;
        }
        #endregion

        #region Selected Fields
        #region GetSelectedFields()
        /// <summary>
        /// Gets the selected fields for history.
        /// </summary>
        /// <param name="metaClassName">Name of the meta class.</param>
        /// <returns></returns>
        public static string[] GetSelectedFields(string metaClassName)
        {
            // Unlike the other overloads, an empty name is rejected here as well as null.
            if (string.IsNullOrEmpty(metaClassName))
                throw new ArgumentNullException("metaClassName");

            return GetSelectedFields(DataContext.Current.GetMetaClass(metaClassName));
        }

        /// <summary>
        /// Gets the selected fields for history.
        /// </summary>
        /// <param name="metaClass">The meta class.</param>
        /// <returns></returns>
        public static string[] GetSelectedFields(MetaClass metaClass)
        {
            if (metaClass == null)
                throw new ArgumentNullException("metaClass");

            // Check that history module is activated
            if (!ModuleManager.IsModuleActivated(metaClass.Name, ModuleName))
                throw new ArgumentException("History Module should be activated in meta class '" + metaClass.Name + "'.");

            // If the module storage has no saved list, an empty array is returned, which turns off
            // change detection in HistoryExtension.
            return metaClass.ModuleDataStorages[ModuleName].Attributes.GetValue<string[]>(SelectedFieldsPropertyName, new string[] { });
        }
        #endregion

        #region SetSelectedFields()
        /// <summary>
        /// Sets the selected fields.
        /// </summary>
        /// <param name="metaClassName">Name of the meta class.</param>
        /// <param name="selectedFieldNames">The selected field names.</param>
        public static void SetSelectedFields(string metaClassName, params string[] selectedFieldNames)
        {
            // A null name is not checked here. The call depends on the lookup and on the class
            // overload's null check.
            SetSelectedFields(DataContext.Current.GetMetaClass(metaClassName), selectedFieldNames);
        }

        /// <summary>
        /// Sets the selected fields.
        /// </summary>
        /// <param name="metaClass">The meta class.</param>
        /// <param name="selectedFieldNames">The selected field names.</param>
        public static void SetSelectedFields(MetaClass metaClass, params string[] selectedFieldNames)
        {
            if (metaClass == null)
                throw new ArgumentNullException("metaClass");

            // Check that history module is activated
            if (!ModuleManager.IsModuleActivated(metaClass.Name, ModuleName))
                throw new ArgumentException("History Module should be activated in meta class '" + metaClass.Name + "'.");

            // The attribute is written inside a system-level edit scope and saved explicitly.
            // Without SaveChanges the new selection would not be kept.
            using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit(ModuleName, AccessLevel.System))
            {
                // The names are stored as given, with no check that they exist or are supported
                // fields.
                metaClass.ModuleDataStorages[ModuleName].Attributes[SelectedFieldsPropertyName] = selectedFieldNames;
                scope.SaveChanges();
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
