// Stands in for the site's membership provider (ASP.NET's SQL membership over tables that the database stand-in does
// not have): its users are the forms-authentication credentials of web.config (system.web/authentication/forms/
// credentials), whose passwords FormsAuthentication checks; each further attribute of the provider's entry names a
// user's e-mail address, which an update changes while the site runs; users are not created or locked here. A user's
// key is a Guid, as ASP.NET's SQL membership gives, made from the user name (the security context's current user id).
using System;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.Configuration.Provider;
using System.Linq;
using System.Web.Configuration;
using System.Web.Security;

namespace EPiServer.Security
{
    public class CredentialsMembershipProvider : MembershipProvider
    {
        private readonly ConcurrentDictionary<string, string> _emails = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public override string ApplicationName { get; set; }

        public override bool EnablePasswordReset => false;
        public override bool EnablePasswordRetrieval => false;
        public override int MaxInvalidPasswordAttempts => 5;
        public override int MinRequiredNonAlphanumericCharacters => 0;
        public override int MinRequiredPasswordLength => 1;
        public override int PasswordAttemptWindow => 10;
        public override MembershipPasswordFormat PasswordFormat => MembershipPasswordFormat.Hashed;
        public override string PasswordStrengthRegularExpression => String.Empty;
        public override bool RequiresQuestionAndAnswer => false;
        public override bool RequiresUniqueEmail => false;

        public override void Initialize(string name, NameValueCollection config)
        {
            ApplicationName = config?["applicationName"] ?? "/";
            config?.Remove("applicationName");
            foreach (string user in config?.AllKeys.Where(key => key != "description").ToArray() ?? new string[0])
            {
                _emails[user] = config[user];
                config.Remove(user);
            }
            base.Initialize(name, config);
        }

        public override bool ValidateUser(string username, string password)
        {
            return Find(username) != null && FormsAuthentication.Authenticate(username, password);
        }

        public override MembershipUser GetUser(string username, bool userIsOnline)
        {
            FormsAuthenticationUser user = Find(username);
            return user == null ? null : CreateUser(user.Name);
        }

        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline)
        {
            if (providerUserKey is Guid)
            {
                foreach (FormsAuthenticationUser user in Credentials().Users)
                    if (Key(user.Name).Equals(providerUserKey))
                        return CreateUser(user.Name);
                return null;
            }
            return GetUser(providerUserKey as string, userIsOnline);
        }

        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords)
        {
            var users = new MembershipUserCollection();
            foreach (FormsAuthenticationUser user in Credentials().Users)
                users.Add(CreateUser(user.Name));
            totalRecords = users.Count;
            return users;
        }

        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords)
        {
            var users = new MembershipUserCollection();
            MembershipUser user = GetUser(usernameToMatch, false);
            if (user != null)
                users.Add(user);
            totalRecords = users.Count;
            return users;
        }

        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords)
        {
            totalRecords = 0;
            return new MembershipUserCollection();
        }

        public override string GetUserNameByEmail(string email) =>
            _emails.Where(user => String.Equals(user.Value, email, StringComparison.OrdinalIgnoreCase) && Find(user.Key) != null).Select(user => user.Key).FirstOrDefault();
        public override int GetNumberOfUsersOnline() => 0;
        public override bool ChangePassword(string username, string oldPassword, string newPassword) => throw new NotSupportedException();
        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer) => throw new NotSupportedException();
        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status) => throw new NotSupportedException();
        public override bool DeleteUser(string username, bool deleteAllRelatedData) => throw new NotSupportedException();
        public override string GetPassword(string username, string answer) => throw new NotSupportedException();
        public override string ResetPassword(string username, string answer) => throw new NotSupportedException();
        public override bool UnlockUser(string userName) => Find(userName) != null;

        public override void UpdateUser(MembershipUser user)
        {
            if (Find(user.UserName) == null)
                throw new ProviderException("The user " + user.UserName + " is not found.");
            _emails[user.UserName] = user.Email;
        }

        private static FormsAuthenticationCredentials Credentials()
        {
            return ((AuthenticationSection)WebConfigurationManager.GetSection("system.web/authentication")).Forms.Credentials;
        }

        private static FormsAuthenticationUser Find(string username)
        {
            return String.IsNullOrEmpty(username) ? null : Credentials().Users[username];
        }

        private MembershipUser CreateUser(string name)
        {
            DateTime now = DateTime.Now;
            string email;
            _emails.TryGetValue(name, out email);
            return new MembershipUser(Name, name, Key(name), email, null, null, true, false, now, now, now, now, DateTime.MinValue);
        }

        private static Guid Key(string name)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return new Guid(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(name.ToLowerInvariant())));
        }
    }
}
