// Stands in for the CMS host framework: the community users. They are the site's membership users;
// each user name gets a community ID the first time it is seen.
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Web.Security;
using EPiServer.Common.Comments;
using EPiServer.Common.Security;
using EPiServer.Security;

namespace EPiServer.Common.Settings
{
    public static class DefaultSecurity
    {
        /// <summary>Members of this role are community administrators.</summary>
        private const string AdministratorRole = "Administrators";

        private static readonly Dictionary<string, int> Ids = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The signed-in user of the current request or thread, or null when nobody is signed in.
        /// </summary>
        public static IUser CurrentUser
        {
            get
            {
                IIdentity identity = PrincipalInfo.CurrentPrincipal.Identity;
                if (identity == null || !identity.IsAuthenticated)
                {
                    return null;
                }
                return GetUserByUserName(identity.Name);
            }
        }

        /// <summary>
        /// The membership user of that name, or null when there is none.
        /// </summary>
        public static IUser GetUserByUserName(string userName)
        {
            if (string.IsNullOrEmpty(userName))
            {
                return null;
            }
            MembershipUser member = Membership.GetUser(userName);
            if (member == null)
            {
                return null;
            }
            int id;
            lock (Ids)
            {
                if (!Ids.TryGetValue(member.UserName, out id))
                {
                    id = Ids.Count + 1;
                    Ids.Add(member.UserName, id);
                }
            }
            return new User(id, member.UserName, member.Email);
        }

        private sealed class User : IUser
        {
            public User(int id, string userName, string email)
            {
                ID = id;
                UserName = userName;
                EMail = email;
            }

            public int ID { get; private set; }

            public string UserName { get; private set; }

            public string EMail { get; private set; }

            public bool IsAdmin()
            {
                return Roles.Enabled && Roles.IsUserInRole(UserName, AdministratorRole);
            }

            public bool HasRemoveAccessRights(ICommunityEntity entity)
            {
                if (entity == null)
                {
                    return false;
                }
                if (IsAdmin())
                {
                    return true;
                }
                var comment = entity as IComment;
                return comment != null && comment.Author != null && comment.Author.EntityID == ID;
            }
        }
    }
}
