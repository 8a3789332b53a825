// Stands in for ASP.NET Core hosting (Microsoft.AspNetCore.Hosting), whose IWebHostEnvironment no package serves for net48: the environment of the web application.
namespace Microsoft.AspNetCore.Hosting
{
    public interface IWebHostEnvironment
    {
        /// <summary>Gets or sets the absolute path of the folder that holds the web application's static files.</summary>
        string WebRootPath { get; set; }
    }
}
