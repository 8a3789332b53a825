using System;
using System.Reflection;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.Data.Modules
{
    /// <summary>
    /// Adds the creator, created, modifier and modified fields to a meta class when the module is
    /// activated on it, attaches ChangeTrackingExtension to fill them, and removes both on
    /// deactivation.
    /// </summary>
    public sealed class ChangeTrackingModuleConfigurator : IModuleConfigurator
    {
        public void Install(AttributeCollection attributes)
        {
        }

        public void Uninstall()
        {
        }

        public void Update()
        {
        }

        public void Initialize()
        {
        }

        public void Activate(MetaClass metaClass)
        {
            if (metaClass == null)
                throw new ArgumentNullException("metaClass");

            // Friendly names and the user id type come from the attributes given at install.
            AttributeCollection options = DataContext.Current.GetModuleDataStorage(ChangeTrackingManager.ModuleName).Attributes;
            bool guidUser = string.Equals(options.GetValue<string>(ChangeTrackingManager.UserTypeAttributeName, "guid"), "guid", StringComparison.OrdinalIgnoreCase);

            using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit(ChangeTrackingManager.ModuleName, AccessLevel.System))
            {
                using (MetaFieldBuilder builder = new MetaFieldBuilder(metaClass))
                {
                    CreateUserField(builder, ChangeTrackingManager.CreatorIdFieldName, options, guidUser);
                    builder.CreateDateTime(ChangeTrackingManager.CreatedFieldName, options.GetValue<string>(ChangeTrackingManager.CreatedFieldName, ChangeTrackingManager.CreatedFieldName), true, true);
                    CreateUserField(builder, ChangeTrackingManager.ModifierIdFieldName, options, guidUser);
                    builder.CreateDateTime(ChangeTrackingManager.ModifiedFieldName, options.GetValue<string>(ChangeTrackingManager.ModifiedFieldName, ChangeTrackingManager.ModifiedFieldName), true, true);
                    builder.SaveChanges();
                }

                metaClass.Extensions.Add(new MetaObjectExtensionInfo(ChangeTrackingManager.ModuleName, AssemblyUtil.GetTypeString(typeof(ChangeTrackingExtension)), MetaObjectExtensionActivationType.OnSave));

                scope.SaveChanges();
            }
        }

        public void Deactivate(MetaClass metaClass)
        {
            if (metaClass == null)
                throw new ArgumentNullException("metaClass");

            using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit(ChangeTrackingManager.ModuleName, AccessLevel.System))
            {
                metaClass.Extensions.Remove(ChangeTrackingManager.ModuleName);

                metaClass.DeleteMetaField(ChangeTrackingManager.CreatorIdFieldName);
                metaClass.DeleteMetaField(ChangeTrackingManager.CreatedFieldName);
                metaClass.DeleteMetaField(ChangeTrackingManager.ModifierIdFieldName);
                metaClass.DeleteMetaField(ChangeTrackingManager.ModifiedFieldName);

                scope.SaveChanges();
            }
        }

        public MethodInfo[] GetSupportedMethods()
        {
            return new MethodInfo[] { };
        }

        public IModuleSchemaElementHandler GetSchemaElementHandler()
        {
            return null;
        }

        private static void CreateUserField(MetaFieldBuilder builder, string name, AttributeCollection options, bool guidUser)
        {
            string friendlyName = options.GetValue<string>(name, name);
            if (guidUser)
                builder.CreateGuid(name, friendlyName, true);
            else
                builder.CreateInteger(name, friendlyName, true, null);
        }
    }
}
