// Stands in for the CMS host framework: the recipients of a mailing list.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace EPiServer.Mail.Core
{
    public class RecipientCollection : Collection<Recipient>
    {
        public RecipientCollection(IList<Recipient> recipients) : base(recipients)
        {
        }
    }
}
