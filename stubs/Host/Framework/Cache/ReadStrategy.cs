// Stands in for the CMS host framework: what a cache read does while another thread loads the same key.
namespace EPiServer.Framework.Cache
{
    public enum ReadStrategy
    {
        /// <summary>Load at once, whatever other threads do.</summary>
        Immediate,
        /// <summary>Wait for the other thread's load and use its value.</summary>
        Wait
    }
}
