// Stands in for the CMS host framework: the web host environment it registers at start-up.
using Microsoft.AspNetCore.Hosting;

namespace EPiServer.Framework.Initialization
{
    /// <summary>The environment of the application the engine starts; the web root is the application folder.</summary>
    internal class WebHostEnvironment : IWebHostEnvironment
    {
        public string WebRootPath { get; set; }
    }
}
