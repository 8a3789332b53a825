// Stands in for the CMS host framework: how a property control renders its property.
namespace EPiServer.Web
{
    public class PropertyRenderSettings
    {
        /// <summary>The rendering tag that picks how the property is shown.</summary>
        public string Tag { get; set; }
    }
}
