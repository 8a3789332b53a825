namespace EPiServer.Business.Commerce.Tags
{
    /// <summary>
    /// Thrown when a tag to change is no longer stored.
    /// </summary>
    public class TagNotFoundException : System.Exception
    {
        public TagNotFoundException(string message)
            : base(message)
        {
        }
    }
}
