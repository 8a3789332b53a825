namespace Mediachase.Commerce.Assets.Import
{
    /// <summary>
    /// Receives the progress messages of an asset import.
    /// </summary>
    public interface IProgressMessenger
    {
        /// <summary>
        /// Adds a progress message.
        /// </summary>
        /// <param name="message">The message text.</param>
        /// <param name="error">Whether the message reports an error.</param>
        /// <param name="percent">The progress in percent.</param>
        void AddProgressMessageText(string message, bool error, int percent);
    }
}
