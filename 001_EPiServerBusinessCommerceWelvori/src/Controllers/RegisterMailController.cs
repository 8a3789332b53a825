/*
 * Manages subscriptions to named mailing lists, which are recipient containers: it registers an
 * address, unsubscribes one and checks whether one is subscribed. Every outside operation goes
 * through a delegate field. The parameterless constructor wires these to the mail module's Source,
 * the DatabaseHandler and the captcha text in the session. The other constructors set only some of
 * them, so each instance supports only the methods whose delegates it received. RegisterEmail
 * validates the address, checks the captcha captured at construction, clears it, gets or creates
 * the list, and adds the recipient unless the address is already there.
 */
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Common.Data;
using EPiServer.Mail.Core;
using EPiServer.Mail.Core.Sources;
using EPiServer.Mail.Sources.Internal;

using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    public class RegisterMailController
    {
        /// <summary>
        /// Name of the recipient source that CreateNewList asks for when a list has to be created.
        /// </summary>
        private const string _recipientSource = "Standard";
        private readonly Func<Recipient, RecipientContainer, bool> _addRecipient;
        private readonly Func<string, bool> _createNewList;

        private readonly Func<string, IRecipientSource> _getRecipientSource;
        private readonly Func<RecipientContainer, RecipientContainer> _addRecipientContainer;

        private readonly Func<string, RecipientContainer> _getRecipientContainer;
        private readonly Func<string, bool> _isValidEmail;
        private readonly Func<string, string, bool> _isRegisteredMail;

        private readonly Func<RecipientContainer, RecipientCollection> _getRecipients;
        private readonly Action<Recipient, bool> _unsubscribeMail;
        private Source source = new Source();

        private readonly DatabaseHandler _dbHandler;
        /// <summary>
        /// Expected captcha text, read once at construction. It is set to null after one successful
        /// match, so the same instance refuses a second RegisterEmail call.
        /// </summary>
        private string _secureText;
        /// <summary>
        /// Static, so list creation is serialized across all controller instances in the process.
        /// </summary>
        private static readonly object syncRoot = new object();

        public RegisterMailController ()
        {
            source = new Source();
            _addRecipient = AddRecipient;
            _createNewList = CreateNewList;

            _getRecipientSource = EPiServerMailModule.GetRecipientSource;
            _addRecipientContainer = source.AddRecipientContainer;
            _getRecipientContainer = source.GetRecipientContainer;

            _dbHandler = DatabaseHandler.Instance;

            // Retrieves secure text from HttpSession.
            _secureText = string.Empty;
            // Without a session or a "captcha" entry the expected text stays empty. RegisterEmail
            // then rejects every code, because an empty code fails IsNullOrEmpty and a non-empty
            // one never equals "".
            if (HttpContext.Current != null &&
                HttpContext.Current.Session != null &&
                HttpContext.Current.Session["captcha"] != null)
            {
                _secureText = HttpContext.Current.Session["captcha"].ToString();
            }

            _isValidEmail = IsValidEmail;
            _isRegisteredMail = IsRegisteredMail;

            _getRecipients = source.GetRecipients;
            _unsubscribeMail = source.UnsubscribeRecipient;
        }

        /// <summary>
        /// Sets only the container lookup, recipient listing and unsubscribe delegates, which are
        /// enough for UnsubscribeMail and IsSubscribed.
        /// </summary>
        public RegisterMailController (Func<string, RecipientContainer> getRecipientContainer,
            Func<RecipientContainer, RecipientCollection> getRecipients, Action<Recipient, bool> unsubscribeEmail)
        {
            _getRecipientContainer = getRecipientContainer;
            _getRecipients = getRecipients;
            _unsubscribeMail = unsubscribeEmail;
        }

        /// <summary>
        /// The delegate passed as isNotExist becomes the "already registered" check. When it
        /// returns true, RegisterEmail reports success without calling addRecipient.
        /// </summary>
        public RegisterMailController (Func<Recipient, RecipientContainer, bool> addRecipient,
            Func<string, bool> createNewList, Func<string, RecipientContainer> getRecipientContainer, string secureText,
            Func<string, bool> isValidEmail, Func<string, string, bool> isNotExist)
        {
            _addRecipient = addRecipient;
            _createNewList = createNewList;
            _getRecipientContainer = getRecipientContainer;
            _secureText = secureText;
            _isValidEmail = isValidEmail;
            _isRegisteredMail = isNotExist;
        }

        /// <summary>
        /// Fixes the captcha to "123456", accepts every address as valid and treats none as
        /// registered. CreateNewList runs through the given source and container delegates.
        /// </summary>
        public RegisterMailController (Func<Recipient, RecipientContainer, bool> addRecipient,
            Func<string, RecipientContainer> getRecipientContainer, Func<string, IRecipientSource> getRecipientSource,
            Func<RecipientContainer, RecipientContainer> addRecipientContainer)
        {
            _addRecipient = addRecipient;
            _createNewList = CreateNewList;

            _getRecipientSource = getRecipientSource;
            _addRecipientContainer = addRecipientContainer;

            _getRecipientContainer = getRecipientContainer;

            _secureText = "123456";
            _isValidEmail = a => true;
            _isRegisteredMail = (a, b) => false;
        }

        /// <summary>
        /// Keeps the private AddRecipient but runs it against the supplied DatabaseHandler.
        /// </summary>
        public RegisterMailController (Func<string, bool> createNewList,
            Func<string, RecipientContainer> getRecipientContainer, DatabaseHandler dbHandler)
        {
            _addRecipient = AddRecipient;
            _createNewList = createNewList;
            _getRecipientContainer = getRecipientContainer;
            _dbHandler = dbHandler;

            _secureText = "123456";
            _isValidEmail = a => true;
            _isRegisteredMail = (a, b) => false;
        }

        /// <summary>
        /// Unlike the two constructors above, this one keeps the real address validation.
        /// </summary>
        public RegisterMailController (Func<Recipient, RecipientContainer, bool> addRecipient,
            Func<string, bool> createNewList, Func<string, RecipientContainer> getRecipientContainer)
        {
            _addRecipient = addRecipient;
            _createNewList = createNewList;
            _getRecipientContainer = getRecipientContainer;

            _secureText = "123456";
            _isValidEmail = IsValidEmail;
            _isRegisteredMail = (a, b) => false;
        }

        private bool IsValidEmail (string inputEmail)
        {
            // The length limit is tested before the regex. A null address throws here instead of
            // returning false.
            return inputEmail.Length <= 255 && StoreConstants.EmailValidationRegex.IsMatch(inputEmail);
        }

        public bool UnsubscribeMail (string email, string recipientContainerName)
        {
            // Missing arguments give false rather than an exception, as do an unknown list and an
            // address with no active entry.
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(recipientContainerName)) return false;

            var recipientContainer = _getRecipientContainer(recipientContainerName);
            if (recipientContainer == null) return false;

            var recipients = _getRecipients(recipientContainer);

            // Matches addresses without regard to case and skips entries already unsubscribed, so
            // a repeated call returns false.
            var currentRecipient =
                recipients.Where(a => a.Email.Equals(email, StringComparison.OrdinalIgnoreCase) && !a.IsUnsubscribed)
                    .FirstOrDefault();
            if (currentRecipient == null) return false;

            _unsubscribeMail(currentRecipient, true);

            return true;
        }

        public bool IsSubscribed (string email, string recipientContainerName)
        {
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(recipientContainerName)) return false;

            var recipientContainer = _getRecipientContainer(recipientContainerName);
            if (recipientContainer == null) return false;

            var recipients = _getRecipients(recipientContainer);

            // Counts only entries not yet unsubscribed. For example, an address present once and
            // already unsubscribed gives false.
            var foundRecipient =
                recipients.Where(a => a.Email.Equals(email, StringComparison.OrdinalIgnoreCase) && !a.IsUnsubscribed);
            return foundRecipient.Count() > 0;
        }

        /// <summary>
        /// Uses a new Source directly and ignores the injected delegates. A list that does not
        /// exist counts as not registered.
        /// </summary>
        public bool IsRegisteredMail (string email, string containerName)
        {
            var source = new Source();
            var recipientContainer = source.GetRecipientContainer(containerName);
            if (recipientContainer == null) return false;
            return recipientContainer.ContainEmail(email);
        }

        /// <summary>
        /// Derives a fixed Guid from a name: the 16-byte MD5 hash fills the Guid exactly, so the
        /// same name always gives the same Guid. Encoding.Default is the machine's code page, so
        /// non-ASCII names can hash differently on machines with other settings.
        /// </summary>
        public static Guid StringToGuid (string userName)
        {
            MD5 md5Hasher = MD5.Create();
            byte[] hashed = md5Hasher.ComputeHash(Encoding.Default.GetBytes(userName));
            return new Guid(hashed);
        }

        public ResultMessage RegisterEmail (string email, string secureText, string mailListName, string userId)
        {
            // The address is checked before the captcha, so an invalid address does not use up the
            // code.
            if (!_isValidEmail(email))
            {
                return new ResultMessage {IsSuccess = false, Message = ServiceMessage.NewsletterInvalidEmail.ToString()};
            }

            if (string.IsNullOrEmpty(secureText)
                || !secureText.Equals(_secureText, StringComparison.OrdinalIgnoreCase))
            {
                return new ResultMessage
                {
                    IsSuccess = false,
                    Message = ServiceMessage.NewsletterInvalidSecureCode.ToString()
                };
            }
            // The code is cleared in both the instance and the session before the list lookup. It
            // is therefore used up even when a later step fails.
            _secureText = null;
            if (System.Web.HttpContext.Current != null)
                System.Web.HttpContext.Current.Session["captcha"] = null;

            var mailListContainer = _getRecipientContainer(mailListName);
            if (mailListContainer == null)
            {
                // Holds the shared lock while the list is created, then reloads it by name. If
                // creation fails, NewsletterOtherCase is returned with failure.
                lock (syncRoot)
                {
                    if (mailListContainer == null)
                    {
                        if (_createNewList(mailListName))
                        {
                            mailListContainer = _getRecipientContainer(mailListName);
                        }
                        else
                        {
                            return new ResultMessage
                            {
                                IsSuccess = false,
                                Message = ServiceMessage.NewsletterOtherCase.ToString()
                            };
                        }
                    }
                }
            }

            // Every path from here reports NewsletterOtherCase. An address already registered
            // counts as success without being added; otherwise IsSuccess is the result of the add.
            Recipient recipient;
            // With no userId the recipient is built without an id or container id. Otherwise
            // userId must parse as a Guid, or new Guid throws FormatException.
            if (string.IsNullOrEmpty(userId))
            {
                recipient = new Recipient(email, false, new AttributeCollection());
            }
            else
            {
                var guid = new Guid(userId);
                recipient = new Recipient(guid, email, false, mailListContainer.ID, new AttributeCollection());
            }

            // Checks email exist.
            if (!_isRegisteredMail(email, mailListName))
                return new ResultMessage
                {
                    IsSuccess = _addRecipient(recipient, mailListContainer),
                    Message = ServiceMessage.NewsletterOtherCase.ToString()
                };
            else
                return new ResultMessage
                {
                    IsSuccess = true,
                    Message = ServiceMessage.NewsletterOtherCase.ToString()
                };
        }

        private bool CreateNewList (string mailListName)
        {
            // Only a source that is an IRecipientStore can hold a new container. Any other source,
            // or none, gives false.
            var recipientSource = _getRecipientSource(_recipientSource) as IRecipientStore;
            if (recipientSource != null)
            {
                var recipientContainer = new RecipientContainer(mailListName, recipientSource);
                return _addRecipientContainer(recipientContainer) != null;
            }
            return false;
        }

        private bool AddRecipient (Recipient recipient, RecipientContainer recipientContainer)
        {
            // Joins a transaction that is already open and commits or rolls back only one it
            // started itself.
            bool newTransaction = !_dbHandler.InTransaction;
            if (newTransaction)
                _dbHandler.BeginTransaction();
            try
            {
                // Adds the recipient, then writes the container's count as the in-memory
                // NumOfRecipients plus one. For example, a container loaded with 41 recipients is
                // stored as 42.
                _dbHandler.GetScalar(true, "spEPiServerMailAddRecipient", recipient.Email, recipient.IsUnsubscribed,
                    recipientContainer.ID);
                _dbHandler.ExecuteNonQuery(
                    true,
                    "spEPiServerMailUpdateRecipientContainer",
                    recipientContainer.ID,
                    recipientContainer.Name,
                    recipientContainer.NumOfRecipients + 1);

                // Returns true only when this call committed. Inside a caller's transaction it
                // reaches the final false even after both statements succeed.
                if (newTransaction)
                {
                    _dbHandler.Commit();
                    return true;
                }
            } catch (Exception)
            {
                if (newTransaction)
                    _dbHandler.Rollback();
                // After its own rollback the exception is rethrown, so callers still see the
                // failure.
                throw;
            }
            return false;
        }
    }
}
