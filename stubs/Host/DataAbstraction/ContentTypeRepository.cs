// Stands in for the CMS host framework: the content types of the classes marked [ContentType] in the loaded assemblies.
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using EPiServer.Core;
using EPiServer.DataAnnotations;
using EPiServer.ServiceLocation;

namespace EPiServer.DataAbstraction
{
    /// <summary>
    /// Makes one content type per class marked <see cref="ContentTypeAttribute"/>, named after the class and
    /// numbered from 1 in name order. Content created through the repository gets the id of its class.
    /// </summary>
    [ServiceConfiguration(ServiceType = typeof(IContentTypeRepository), Lifecycle = ServiceInstanceScope.Singleton)]
    public class ContentTypeRepository : IContentTypeRepository
    {
        private static readonly Lazy<List<ContentType>> Types = new Lazy<List<ContentType>>(Scan);

        public ContentType Load(string name) =>
            Types.Value.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));

        internal static ContentType Load(Type modelType) => Types.Value.FirstOrDefault(t => t.ModelType == modelType);

        private static List<ContentType> Scan()
        {
            var classes = new List<Type>();
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                try
                {
                    classes.AddRange(assembly.GetTypes().Where(t => t.IsClass && t.IsDefined(typeof(ContentTypeAttribute), false)));
                }
                catch (ReflectionTypeLoadException e)
                {
                    classes.AddRange(e.Types.Where(t => t != null && t.IsClass && t.IsDefined(typeof(ContentTypeAttribute), false)));
                }
            }
            var id = 0;
            return classes.OrderBy(t => t.Name, StringComparer.Ordinal).ThenBy(t => t.FullName, StringComparer.Ordinal).Select(t =>
            {
                var attribute = t.GetCustomAttribute<ContentTypeAttribute>(false);
                return new ContentType
                {
                    ID = ++id,
                    GUID = Guid.TryParse(attribute.GUID, out var guid) ? guid : Guid.Empty,
                    Name = t.Name,
                    ModelType = t,
                    DisplayName = attribute.DisplayName ?? t.Name,
                    Description = attribute.Description,
                    GroupName = attribute.GroupName,
                    SortOrder = attribute.Order,
                    IsAvailable = attribute.AvailableInEditMode,
                    PropertyDefinitions = Definitions(t)
                };
            }).ToList();
        }

        /// <summary>
        /// The class's content properties (public, read-write, declared outside the host) with what their attributes
        /// give, ordered as in the editor.
        /// </summary>
        private static List<PropertyDefinition> Definitions(Type modelType) =>
            modelType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.DeclaringType.Assembly != typeof(ContentType).Assembly)
                .Select(p =>
                {
                    var display = p.GetCustomAttribute<DisplayAttribute>();
                    return new PropertyDefinition
                    {
                        Name = p.Name,
                        Type = p.PropertyType,
                        BackingType = p.GetCustomAttribute<BackingTypeAttribute>()?.BackingType,
                        EditCaption = display?.Name ?? p.Name,
                        HelpText = display?.Description,
                        TabName = display?.GroupName,
                        FieldOrder = display?.GetOrder() ?? 0,
                        LanguageSpecific = p.IsDefined(typeof(CultureSpecificAttribute)),
                        Searchable = p.GetCustomAttribute<SearchableAttribute>()?.IsSearchable ?? (p.PropertyType == typeof(string) || p.PropertyType == typeof(XhtmlString)),
                        DisplayEditUI = p.GetCustomAttribute<ScaffoldColumnAttribute>()?.Scaffold ?? true,
                        UIHint = p.GetCustomAttribute<UIHintAttribute>()?.UIHint
                    };
                })
                .OrderBy(d => d.FieldOrder).ThenBy(d => d.Name, StringComparer.Ordinal).ToList();
    }
}
