// Stands in for the CMS host framework: the shell's start, which routes requests to the modules configured for it.
// Each appSettings key "Shell:Modules:{name}" names a module and its class (a ShellModule, assembly-qualified); the
// module's MVC controllers (its gadgets) answer under "{RootPath}{name}/{controller}/{action}" and its REST stores
// under "{RootPath}{name}/stores/{store name}/{id}", with content references bound from their request values; the
// dashboard at "{RootPath}Dashboard" shows the modules' gadgets.
using System;
using System.Linq;
using System.Web.Mvc;
using System.Web.Routing;
using EPiServer.Core;
using EPiServer.Framework;
using EPiServer.Framework.Initialization;
using EPiServer.Shell.Gadgets;
using EPiServer.Shell.Services.Rest;
using EPiServer.Shell.Web.Mvc;

namespace EPiServer.Shell.Modules
{
    [InitializableModule]
    public class ShellModuleRoutes : IInitializableModule
    {
        /// <summary>The path under the site's root that the modules' routes begin with.</summary>
        public const string RootPath = "EPiServer/";

        public void Initialize(InitializationEngine context)
        {
            var dashboard = new Dashboard();
            foreach (var entry in context.Configuration.GetSection("Shell:Modules").GetChildren())
            {
                var type = Type.GetType(entry.Value, true);
                var module = (ShellModule)Activator.CreateInstance(type, entry.Key, RootPath + entry.Key, RootPath + entry.Key);
                var types = type.Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && typeof(IController).IsAssignableFrom(t)).ToList();

                var stores = types.Where(t => t.IsDefined(typeof(RestStoreAttribute), false))
                    .ToDictionary(t => ((RestStoreAttribute)t.GetCustomAttributes(typeof(RestStoreAttribute), false)[0]).StoreName, StringComparer.OrdinalIgnoreCase);
                var controllers = types.Where(t => t.Name.EndsWith("Controller", StringComparison.Ordinal))
                    .ToDictionary(t => t.Name.Substring(0, t.Name.Length - "Controller".Length), StringComparer.OrdinalIgnoreCase);

                // A store answers GET with its Get action.
                RouteTable.Routes.Add(new Route(module.RouteBasePath + "/stores/{controller}/{id}",
                    new RouteValueDictionary { { "action", "Get" }, { "id", UrlParameter.Optional } },
                    new RouteValueDictionary { { "httpMethod", new HttpMethodConstraint("GET") } },
                    new RouteValueDictionary { { ShellControllerFactory.ControllersToken, stores } },
                    new MvcRouteHandler()));
                RouteTable.Routes.Add(new Route(module.RouteBasePath + "/{controller}/{action}",
                    new RouteValueDictionary { { "action", "Index" } }, null,
                    new RouteValueDictionary { { ShellControllerFactory.ControllersToken, controllers } },
                    new MvcRouteHandler()));
                ControllerBuilder.Current.SetControllerFactory(new ShellControllerFactory());
                ModelBinders.Binders[typeof(ContentReference)] = new ContentReferenceModelBinder();
                dashboard.Add(module.RouteBasePath, controllers.Values);
            }
            RouteTable.Routes.Add(new Route(RootPath + "Dashboard", dashboard));
        }

        public void Uninitialize(InitializationEngine context)
        {
        }
    }
}
