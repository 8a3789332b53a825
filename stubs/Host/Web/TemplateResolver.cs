// Stands in for the CMS host framework: finds the templates that render a content type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EPiServer.Core;
using EPiServer.ServiceLocation;

namespace EPiServer.Web
{
    /// <summary>
    /// A page has a template when a loaded class renders its type: a <see cref="PageBase{TPageData}"/>
    /// or an <see cref="IRenderTemplate{TModel}"/> of the page's class or one of its bases.
    /// </summary>
    [ServiceConfiguration(ServiceType = typeof(TemplateResolver), Lifecycle = ServiceInstanceScope.Singleton)]
    public class TemplateResolver
    {
        private static readonly Lazy<List<Type>> Models = new Lazy<List<Type>>(ScanModels);

        public virtual bool HasPageTemplate(PageData page) =>
            page != null && Models.Value.Any(m => m.IsAssignableFrom(page.GetType()));

        private static List<Type> ScanModels()
        {
            var models = new List<Type>();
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
                foreach (var type in types.Where(t => t.IsClass && !t.IsAbstract))
                {
                    for (var b = type; b != null; b = b.BaseType)
                    {
                        if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(PageBase<>))
                        {
                            models.Add(b.GetGenericArguments()[0]);
                        }
                    }
                    models.AddRange(type.GetInterfaces()
                        .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IRenderTemplate<>))
                        .Select(i => i.GetGenericArguments()[0]));
                }
            }
            return models.Distinct().ToList();
        }
    }
}
