// Stands in for the CMS host framework: the application-wide services of the site, and its global application class,
// which a web root's Global.asax inherits: at the site's start it runs the initialization engine over the
// assemblies in the site's bin folder, as a web application.
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Routing;
using EPiServer.Framework.Initialization;
using EPiServer.Web;

namespace EPiServer
{
    public class Global : HttpApplication
    {
        public static UrlRewriteProvider UrlRewriteProvider { get; } = new UrlRewriteProvider();

        /// <summary>Gets the engine that started the site's modules.</summary>
        public static InitializationEngine InitializationEngine { get; private set; }

        protected void Application_Start()
        {
            var assemblies = Directory.GetFiles(HttpRuntime.BinDirectory, "*.dll")
                .Select(file => Assembly.Load(AssemblyName.GetAssemblyName(file)));
            InitializationEngine = new InitializationEngine(assemblies, HostType.WebApplication);
            InitializationEngine.Initialize();
            RegisterRoutes(RouteTable.Routes);
        }

        /// <summary>Adds the site's own routes once the modules have started; the site's global class overrides it.</summary>
        protected virtual void RegisterRoutes(RouteCollection routes)
        {
        }
    }
}
