namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    /// <summary>
    /// Outcome reported back to client code: a success flag plus display text.
    /// </summary>
    public interface IMessage
    {
        bool IsSuccess { get; set; }
        string Message { get; set; }
    }
    
    /// <summary>
    /// A message which is generated to prevent Csrf (request forgery).
    /// </summary>
    interface IAntiForgeryMessage
    {
        /// <summary>
        /// Token carried with a message and checked to stop cross-site request forgery.
        /// </summary>
        string TokenKey { get; set; }
    }
}
