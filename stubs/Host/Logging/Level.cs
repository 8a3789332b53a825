// Stands in for the CMS host framework: the severity of a log message.
namespace EPiServer.Logging
{
    public enum Level
    {
        Debug,
        Warning,
        Error
    }
}
