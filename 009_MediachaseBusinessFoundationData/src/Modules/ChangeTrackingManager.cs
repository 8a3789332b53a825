using System;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.Data.Modules
{
    /// <summary>
    /// Provides Help methods for ChangeTracking module management. The module adds creator, created,
    /// modifier and modified fields to the meta classes it is activated on and fills them on save.
    /// </summary>
    public static class ChangeTrackingManager
    {
        #region Public Static Fields
        /// <summary>
        /// Name of ChangeTracking module.
        /// </summary>
        public const string ModuleName = "McChangeTracking";

        /// <summary>
        /// Friendly Name of ChangeTracking module.
        /// </summary>
        public const string ModuleFriendlyName = "McChangeTracking";

        /// <summary>
        /// Names of the tracked fields; they are also the install attribute names that carry their
        /// friendly names.
        /// </summary>
        public const string CreatorIdFieldName = "CreatorId";
        public const string CreatedFieldName = "Created";
        public const string ModifierIdFieldName = "ModifierId";
        public const string ModifiedFieldName = "Modified";

        /// <summary>
        /// Install attribute naming the user id type of the creator and modifier fields ("guid" or
        /// "integer").
        /// </summary>
        public const string UserTypeAttributeName = "UserType";
        #endregion

        #region CreateModuleManifest
        /// <summary>
        /// Creates the module manifest.
        /// </summary>
        /// <returns></returns>
        public static ModuleManifest CreateModuleManifest()
        {
            ModuleManifest retVal = new ModuleManifest();
            retVal.Name = ModuleName;
            retVal.FriendlyName = ModuleFriendlyName;
            retVal.Creator = "Mediachase";
            retVal.CreatorUrl = "http://mediachase.example";
            retVal.Description = "Represents meta object change tracking module";
            retVal.Version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            retVal.FrameworkDescription.MinVersion = "2.0.0.0";
            retVal.FrameworkDescription.MaxVersion = "2.*.*.*";
            retVal.UpdateDescription.MinVersion = "2.0.0.0";
            retVal.UpdateDescription.MaxVersion = "2.*.*.*";
            retVal.ConfiguratorType = AssemblyUtil.GetTypeString(typeof(ChangeTrackingModuleConfigurator));

            return retVal;
        }
        #endregion
    }
}
