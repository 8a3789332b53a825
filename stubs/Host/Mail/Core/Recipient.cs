// Stands in for the CMS host framework: a recipient on a mailing list.
using System;

namespace EPiServer.Mail.Core
{
    public class Recipient
    {
        public Recipient(string email, bool isUnsubscribed, AttributeCollection attributes)
            : this(Guid.Empty, email, isUnsubscribed, 0, attributes)
        {
        }

        public Recipient(Guid id, string email, bool isUnsubscribed, int recipientContainerId, AttributeCollection attributes)
        {
            ID = id;
            Email = email;
            IsUnsubscribed = isUnsubscribed;
            RecipientContainerID = recipientContainerId;
            Attributes = attributes ?? new AttributeCollection();
        }

        public Guid ID { get; private set; }

        public string Email { get; private set; }

        public bool IsUnsubscribed { get; internal set; }

        public int RecipientContainerID { get; private set; }

        public AttributeCollection Attributes { get; private set; }
    }
}
