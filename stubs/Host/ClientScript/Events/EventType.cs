// Stands in for the CMS host framework: client events a page can listen to.
namespace EPiServer.ClientScript.Events
{
    public enum EventType
    {
        /// <summary>The dialog the page is shown in closes.</summary>
        DialogClose
    }
}
