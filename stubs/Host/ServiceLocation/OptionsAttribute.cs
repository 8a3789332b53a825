// Stands in for the CMS host framework: marks a settings class that is bound from configuration at start-up.
using System;

namespace EPiServer.ServiceLocation
{
    /// <summary>
    /// The class is bound from the configuration section "<see cref="ConfigurationSection"/>:ClassName"
    /// (or "ClassName" when no section is given) and served both as <c>IOptions&lt;T&gt;</c> and as itself.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class OptionsAttribute : Attribute
    {
        /// <summary>Gets or sets the configuration section that holds the class's section.</summary>
        public string ConfigurationSection { get; set; }
    }
}
