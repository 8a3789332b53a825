// Stands in for the CMS host framework: a client function to call when a client event fires.
namespace EPiServer.ClientScript.Events
{
    public class CustomEvent
    {
        public CustomEvent(EventType eventType, string functionName)
        {
            EventType = eventType;
            FunctionName = functionName;
        }

        public EventType EventType { get; private set; }

        public string FunctionName { get; private set; }
    }
}
