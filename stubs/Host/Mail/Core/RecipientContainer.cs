// Stands in for the CMS host framework: a mailing list kept by a recipient store.
using System;
using System.Linq;
using EPiServer.Mail.Core.Sources;

namespace EPiServer.Mail.Core
{
    public class RecipientContainer
    {
        public RecipientContainer(string name, IRecipientStore source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            Name = name;
            Source = source;
        }

        /// <summary>0 until the store has added the list.</summary>
        public int ID { get; internal set; }

        public string Name { get; internal set; }

        /// <summary>The number of recipients as last stored with the list.</summary>
        public int NumOfRecipients { get; internal set; }

        public IRecipientStore Source { get; private set; }

        /// <summary>
        /// Whether the list holds the address, subscribed or not; case is ignored.
        /// </summary>
        public bool ContainEmail(string email)
        {
            return Source.GetRecipients(this).Any(r => string.Equals(r.Email, email, StringComparison.OrdinalIgnoreCase));
        }
    }
}
