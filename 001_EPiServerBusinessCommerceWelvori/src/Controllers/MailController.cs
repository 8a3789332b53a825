using System.Net.Mail;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    /// <summary>
    /// Sends e-mail
    /// </summary>
    public class MailController
    {
        /// <summary>
        /// Specifies whether the System.Net.Mail.SmtpClient uses Secure Sockets Layer (SSL) to encrypt the connection.
        /// </summary>
        public bool EnableSecureSocketLayer { get; set; }

        /// <summary>
        /// True if the mail message body is in Hypertext Markup Language (HTML) format; false if it is in plain text format.
        /// </summary>
        public bool IsBodyHtml { get; set; }

        /// <summary>
        /// Defulat constructor
        /// </summary>
        public MailController()
            : this(false, false)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="enableSecureSocketLayer"></param>
        /// <param name="isBodyHtml"></param>
        public MailController(bool enableSecureSocketLayer, bool isBodyHtml)
        {
            EnableSecureSocketLayer = enableSecureSocketLayer;
            IsBodyHtml = isBodyHtml;
        }
        
        /// <summary>
        /// Sends an email using the SMTP protocol.
        /// </summary>
        /// <param name="from">A <see cref="string"/> that contains the address information of the message sender.</param>
        /// <param name="to">A <see cref="string"/> that contains the address that the message is sent to.</param>
        /// <param name="subject">A <see cref="string"/> that contains the subject line for this e-mail message.</param>
        /// <param name="body">A <see cref="string"/> that contains the message body.</param>
        public void SendMail(string from, string to, string subject, string body)
        {
            // The client takes host and port from configuration; only SSL is set here.
            var smtpClient = new SmtpClient { EnableSsl = EnableSecureSocketLayer };
            // Sending is synchronous and any SMTP failure is thrown to the caller; the message is
            // disposed once sent.
            using (var mailMessage = new MailMessage(from, to, subject, body) { IsBodyHtml = IsBodyHtml })
            {
                smtpClient.Send(mailMessage);
            }
        }
    }
}
