// Stands in for the CMS host framework: lists the permission types the loaded assemblies declare.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EPiServer.Security;
using EPiServer.ServiceLocation;

namespace EPiServer.DataAbstraction
{
    /// <summary>
    /// Lists the public static <see cref="PermissionType"/> fields of the classes marked
    /// <see cref="PermissionTypesAttribute"/> in the assemblies loaded in the application domain.
    /// </summary>
    [ServiceConfiguration(ServiceType = typeof(PermissionTypeRepository), Lifecycle = ServiceInstanceScope.Singleton)]
    public class PermissionTypeRepository
    {
        public virtual IEnumerable<PermissionType> List()
        {
            var result = new List<PermissionType>();
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (var type in types.Where(t => t.IsDefined(typeof(PermissionTypesAttribute), false)))
                {
                    var values = type.GetFields(BindingFlags.Public | BindingFlags.Static)
                        .Where(f => f.FieldType == typeof(PermissionType)).Select(f => (PermissionType)f.GetValue(null));
                    result.AddRange(values.Where(p => p != null && !result.Contains(p)));
                }
            }
            return result;
        }
    }
}
