/*
 * Signs in or registers a visitor from Facebook profile data given as JSON. Connect needs the
 * email, firstName and lastName keys and returns an existing membership user found by that email.
 * Otherwise it creates a user with a random unused name and random password, marks the account in
 * its comment, assigns roles, fills a customer contact and sends a localized welcome email. The
 * caught failure types are logged instead of thrown. One shared instance is exposed through
 * Instance.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Web.Security;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Framework.Localization;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Customers;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    public class ConnectWithFacebookController
    {
        private readonly ILog _logger = LogManager.GetLogger(typeof(ConnectWithFacebookController));
        private static ConnectWithFacebookController _instance = new ConnectWithFacebookController();
        public static ConnectWithFacebookController Instance
        {
            get { return _instance; }
        }
        /// <summary>
        /// Written into the Comment of every user that Connect creates.
        /// </summary>
        private const string _facebookUser = "FacebookUser";
        private const string _everyoneRole = "Everyone";
        private const string _registeredRole = "Registered";
        /// <summary>
        /// GenerateRandomString picks each user name character from this set, and RandomUserName
        /// retries until the name is free.
        /// </summary>
        private const string _usernameCharset = "0123456789abcdefghijklmnopqrstuvxyz";
        private const int _usernameLength = 12;
        private const int _passwordLength = 11;
        private const string _passwordCharset = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ!#$%/*-_";
        /// <summary>
        /// Resolved from the service locator on every access; it is not cached.
        /// </summary>
        private static LocalizationService LocalizationService
        {
            get { return ServiceLocator.Current.GetInstance<LocalizationService>(); }
        }

        /// <summary>
        /// Draws a name and recurses while Membership still finds a user with it, so the result was
        /// unused when last checked; each retry is a completely new draw.
        /// </summary>
        protected virtual string RandomUserName(string userNameCharSet, int userNameLength)
        {
            // Generate a random user name
            var randomUsername = GenerateRandomString(userNameCharSet, userNameLength);

            // Check if that user name is already used
            if (Membership.FindUsersByName(randomUsername).Count > 0)
            {
                // Again
                randomUsername = RandomUserName(userNameCharSet, userNameLength);
            }

            // Return
            return randomUsername;
        }

        /// <summary>
        /// Returns null when a required key is missing. On a caught failure it returns whatever
        /// user was set by then, so an SMTP failure after creation still returns the new account,
        /// while a failure before CreateUser returns null.
        /// </summary>
        public virtual MembershipUser Connect(string facebookUserData, string registrationSource)
        {
            Exception exception = null;
            MembershipUser user = null;
            try
            {
                // Parse Facebook UserData to Dictionary
                var userInfoDictionary = facebookUserData.ParseJsonToDictionary();

                // Check existed user or not
                string email;
                // A missing field ends the call with null before any lookup or account creation.
                if (!userInfoDictionary.TryGetValue("email", out email))
                {
                    return null;
                }

                string firstName;
                if (!userInfoDictionary.TryGetValue("firstName", out firstName))
                {
                    return null;
                }
                string lastName;
                if (!userInfoDictionary.TryGetValue("lastName", out lastName))
                {
                    return null;
                }

                // A user matched by email is returned as is, with no contact update and no email.
                user = Membership.FindUsersByEmail(email).Cast<MembershipUser>().SingleOrDefault();

                if (user != null)
                {
                    return user;
                }

                // not existed user. So, create membership account
                var password = GenerateRandomPassword(_passwordLength);
                var username = RandomUserName(_usernameCharset, _usernameLength);
                user = Membership.CreateUser(username, password, email);

                // Add comment to identify that user is Facebook user
                user.Comment = _facebookUser;

                // Assign user to roles
                var roleHelper = new RoleHelper();
                roleHelper.AssignRolesToUser(user);

                // Create Customer Contact for new membership user
                CreateCustomerContact(firstName, lastName, email, registrationSource, user);

                // Send registered success email
                SendRegisterSuccessEmail(email);

            }
            catch (ArgumentException ex)
            {
                // This and the other caught types are kept and logged once below; any other
                // exception type propagates to the caller.
                exception = ex;
            }
            catch (FormatException ex)
            {
                exception = ex;
            }
            catch (MembershipCreateUserException ex)
            {
                exception = ex;
            }
            catch (ConfigurationErrorsException ex)
            {
                exception = ex;
            }
            catch (SmtpException ex)
            {
                exception = ex;
            }

            if (exception != null)
            {
                _logger.Error("Error occurred with user creation / email confirmation", exception);
            }

            return user;
        }

        private static void CreateCustomerContact(string firstName, string lastName, string email, string registrationSource, MembershipUser user)
        {
            // The contact of the membership user: the commerce role assignment above creates it when
            // it is missing, else a new one is created here.
            var customerContact = CustomerContext.Current.GetContactForUser(user) ?? CustomerContact.CreateInstance(user);

            // Set information from Facebook data and Save change all it.
            customerContact.FirstName = firstName;
            customerContact.LastName = lastName;
            customerContact.Email = email;
            // FullName joins the two parts with one space, so first name A and last name B give "A
            // B"; SaveChanges then stores the contact.
            customerContact.FullName = string.Format(CultureInfo.InvariantCulture, "{0} {1}", firstName, lastName);
            customerContact.RegistrationSource = registrationSource; // set registration source

            customerContact.SaveChanges();
        }

        /// <summary>
        /// Subject and body are looked up by localization key through the current localization
        /// service.
        /// </summary>
        private static void SendRegisterSuccessEmail(string email)
        {
            // Get Subject and Body
            var subject = LocalizationService.GetString("/Welvoria/register/registeremailsubject");
            var body = LocalizationService.GetString("/Welvoria/register/registeremailbody");

            // Send email
            SendMail(email, subject, body);
        }

        private static void SendMail(string toEmail, string subject, string body)
        {
            bool useSsl;
            // A missing or non-boolean Mail.EnableSsl setting means no SSL.
            if(!bool.TryParse(ConfigurationManager.AppSettings.Get("Mail.EnableSsl"), out useSsl))
            {
                useSsl = false;
            }

            // The sender address comes from the system.net smtp configuration section.
            var smtpSetting = (System.Net.Configuration.SmtpSection)System.Configuration.ConfigurationManager.GetSection("system.net/mailSettings/smtp");

            new MailController(useSsl, false).SendMail(smtpSetting.From, toEmail, subject, body);
        }

        private static string GenerateRandomPassword(int length)
        {
            return GenerateRandomString(_passwordCharset, length);
        }

        private static string GenerateRandomString(string characterSet, int length)
        {
            var chars = new char[length];
            var buffer = new byte[4];

            using (var rng = new RNGCryptoServiceProvider())
            {
                for (int l = 0; l < length; l++)
                {
                    rng.GetBytes(buffer);
                    // Each character comes from four random bytes read as an unsigned integer
                    // modulo the set size; with the 70-character password set, a draw of 1000
                    // picks index 20.
                    chars[l] = characterSet[(int)(BitConverter.ToUInt32(buffer, 0) % (uint)characterSet.Length)];
                }
            }

            return new string(chars);
        }
    }
}
