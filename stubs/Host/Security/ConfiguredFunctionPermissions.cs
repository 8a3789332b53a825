// Stands in for the CMS host framework: the permissions for functions that an administrator grants in the CMS's admin
// view (kept in the CMS database there). Here the users named by the configuration value "FunctionPermissions"
// (comma-separated) are granted every permission type the loaded assemblies declare, at start.
using System;
using System.Linq;
using EPiServer.DataAbstraction;
using EPiServer.Framework;
using EPiServer.Framework.Initialization;

namespace EPiServer.Security
{
    [InitializableModule]
    public class ConfiguredFunctionPermissions : IInitializableModule
    {
        public void Initialize(InitializationEngine context)
        {
            string names = context.Configuration?["FunctionPermissions"];
            if (string.IsNullOrEmpty(names))
            {
                return;
            }
            var users = names.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(n => new SecurityEntity(n.Trim(), SecurityEntityType.User)).ToArray();
            var repository = context.Locate.Advanced.GetInstance<PermissionRepository>();
            foreach (var type in context.Locate.Advanced.GetInstance<PermissionTypeRepository>().List())
            {
                repository.SavePermissionsAsync(type, repository.GetPermissionsAsync(type).Result.Concat(users)).Wait();
            }
        }

        public void Uninitialize(InitializationEngine context)
        {
        }
    }
}
