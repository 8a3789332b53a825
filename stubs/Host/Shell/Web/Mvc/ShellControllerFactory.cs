// Stands in for the CMS host framework: the site's controller factory, which creates a shell module's controllers by the
// names its routes give them (their DataTokens["controllers"]), from the service container; other routes' controllers
// are created as MVC's own factory creates them.
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Routing;
using EPiServer.ServiceLocation;
using Microsoft.Extensions.DependencyInjection;

namespace EPiServer.Shell.Web.Mvc
{
    public class ShellControllerFactory : DefaultControllerFactory
    {
        /// <summary>The route data token that holds a module's controller types by their names.</summary>
        public const string ControllersToken = "controllers";

        protected override Type GetControllerType(RequestContext requestContext, string controllerName)
        {
            var controllers = requestContext.RouteData.DataTokens[ControllersToken] as IDictionary<string, Type>;
            if (controllers == null)
            {
                return base.GetControllerType(requestContext, controllerName);
            }
            Type type;
            return controllers.TryGetValue(controllerName, out type) ? type : null;
        }

        /// <summary>The controller's constructor takes the services it names from the container.</summary>
        protected override IController GetControllerInstance(RequestContext requestContext, Type controllerType)
        {
            if (controllerType == null || !requestContext.RouteData.DataTokens.ContainsKey(ControllersToken))
            {
                return base.GetControllerInstance(requestContext, controllerType);
            }
            return (IController)ActivatorUtilities.CreateInstance(ServiceLocator.Current, controllerType);
        }
    }
}
