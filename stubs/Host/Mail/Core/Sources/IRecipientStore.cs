// Stands in for the CMS host framework: a recipient source that can also be written to.
namespace EPiServer.Mail.Core.Sources
{
    public interface IRecipientStore : IRecipientSource
    {
        /// <summary>Adds the list; null when a list of that name exists already.</summary>
        RecipientContainer AddRecipientContainer(RecipientContainer recipientContainer);

        void UnsubscribeRecipient(Recipient recipient, bool unsubscribe);
    }
}
