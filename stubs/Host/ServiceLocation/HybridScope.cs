// Stands in for the CMS host framework: the store of instances that live for an HTTP request, or for a thread outside one.
using System;
using System.Collections.Generic;
using System.Web;

namespace EPiServer.ServiceLocation
{
    internal static class HybridScope
    {
        private static readonly object ItemsKey = new object();

        [ThreadStatic]
        private static Dictionary<object, object> _threadInstances;

        public static object GetOrCreate(object key, Func<object> create)
        {
            var instances = Current();
            object instance;
            if (!instances.TryGetValue(key, out instance))
            {
                instance = create();
                instances[key] = instance;
            }
            return instance;
        }

        private static Dictionary<object, object> Current()
        {
            var httpContext = HttpContext.Current;
            if (httpContext == null)
            {
                return _threadInstances ?? (_threadInstances = new Dictionary<object, object>());
            }
            var instances = httpContext.Items[ItemsKey] as Dictionary<object, object>;
            if (instances == null)
            {
                instances = new Dictionary<object, object>();
                httpContext.Items[ItemsKey] = instances;
            }
            return instances;
        }
    }
}
