// Stands in for the CMS host framework: the mail module's standard recipient store. Its lists and
// recipients are kept in memory, shared by every instance; it also runs the module's stored
// procedures for the host database stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Common.Data;
using EPiServer.Mail.Core;
using EPiServer.Mail.Core.Sources;

namespace EPiServer.Mail.Sources.Internal
{
    public class Source : IRecipientStore
    {
        private static readonly object Sync = new object();
        private static readonly List<RecipientContainer> Containers = new List<RecipientContainer>();
        private static readonly List<Recipient> Recipients = new List<Recipient>();

        public RecipientContainer GetRecipientContainer(string name)
        {
            lock (Sync)
            {
                return Containers.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
            }
        }

        public RecipientContainer AddRecipientContainer(RecipientContainer recipientContainer)
        {
            if (recipientContainer == null)
            {
                throw new ArgumentNullException("recipientContainer");
            }
            lock (Sync)
            {
                if (recipientContainer.ID != 0 || GetRecipientContainer(recipientContainer.Name) != null)
                {
                    return null;
                }
                recipientContainer.ID = Containers.Count == 0 ? 1 : Containers.Max(c => c.ID) + 1;
                Containers.Add(recipientContainer);
                return recipientContainer;
            }
        }

        public RecipientCollection GetRecipients(RecipientContainer recipientContainer)
        {
            if (recipientContainer == null)
            {
                throw new ArgumentNullException("recipientContainer");
            }
            lock (Sync)
            {
                return new RecipientCollection(Recipients.Where(r => r.RecipientContainerID == recipientContainer.ID).ToList());
            }
        }

        public void UnsubscribeRecipient(Recipient recipient, bool unsubscribe)
        {
            if (recipient == null)
            {
                throw new ArgumentNullException("recipient");
            }
            lock (Sync)
            {
                Recipient stored = Recipients.FirstOrDefault(r => r.ID == recipient.ID && r.RecipientContainerID == recipient.RecipientContainerID);
                if (stored == null)
                {
                    throw new ArgumentException("The recipient is not on any list.", "recipient");
                }
                stored.IsUnsubscribed = unsubscribe;
            }
        }

        /// <summary>
        /// The add-recipient procedure (email, isUnsubscribed, recipientContainerId): adds the recipient
        /// and returns its new ID.
        /// </summary>
        internal static object AddRecipientProcedure(object[] parameters)
        {
            var recipient = new Recipient(Guid.NewGuid(), Convert.ToString(parameters[0]), Convert.ToBoolean(parameters[1]), Convert.ToInt32(parameters[2]), null);
            lock (Sync)
            {
                if (!Containers.Any(c => c.ID == recipient.RecipientContainerID))
                {
                    throw new ArgumentException("There is no mailing list with ID " + recipient.RecipientContainerID + ".");
                }
                Recipients.Add(recipient);
            }
            DatabaseHandler.AddUndo(() => { lock (Sync) { Recipients.Remove(recipient); } });
            return recipient.ID;
        }

        /// <summary>
        /// The update-list procedure (id, name, numOfRecipients): stores the list's name
        /// and count; returns the number of lists changed.
        /// </summary>
        internal static object UpdateRecipientContainerProcedure(object[] parameters)
        {
            int id = Convert.ToInt32(parameters[0]);
            lock (Sync)
            {
                RecipientContainer container = Containers.FirstOrDefault(c => c.ID == id);
                if (container == null)
                {
                    return 0;
                }
                string oldName = container.Name;
                int oldCount = container.NumOfRecipients;
                container.Name = Convert.ToString(parameters[1]);
                container.NumOfRecipients = Convert.ToInt32(parameters[2]);
                DatabaseHandler.AddUndo(() => { lock (Sync) { container.Name = oldName; container.NumOfRecipients = oldCount; } });
                return 1;
            }
        }
    }
}
