// Stands in for the CMS host framework: a handler of a raised event.
namespace EPiServer.Events
{
    public delegate void EventNotificationHandler(object sender, EventNotificationEventArgs e);
}
