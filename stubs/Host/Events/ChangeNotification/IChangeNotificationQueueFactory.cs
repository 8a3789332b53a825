// Stands in for the CMS host framework: makes the queues that change notifications are kept in.
namespace EPiServer.Events.ChangeNotification
{
    /// <summary>
    /// The program registers its own factory; nothing in it is called by the stand-in manager.
    /// </summary>
    public interface IChangeNotificationQueueFactory
    {
    }
}
