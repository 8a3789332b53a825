// Stands in for the CMS host framework: a source that mailing lists and their recipients are read from.
namespace EPiServer.Mail.Core.Sources
{
    public interface IRecipientSource
    {
        /// <summary>The list of that name, or null.</summary>
        RecipientContainer GetRecipientContainer(string name);

        RecipientCollection GetRecipients(RecipientContainer recipientContainer);
    }
}
