// Stands in for the CMS host framework: a registered user as the author of an entity.
using System;

namespace EPiServer.Common.Security
{
    public class UserAuthor : IAuthor
    {
        public UserAuthor(IUser user)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }
            User = user;
        }

        public IUser User { get; private set; }

        public int EntityID
        {
            get { return User.ID; }
        }

        public string Name
        {
            get { return User.UserName; }
        }

        public string Email
        {
            get { return User.EMail; }
        }
    }
}
