/*
 * Supplies path template values. The keys CurrentUser and CurrentUserId both resolve to the
 * current principal's contact id, and any other key yields an empty string.
 */
using EPiServer.Security;
using Mediachase.BusinessFoundation;

namespace Mediachase.Commerce.Security
{
    public class SecurityPathTemplateSource : IPathTemplateSource
    {
        public SecurityPathTemplateSource()
        {
        }

        #region IPathTemplateSource Members

        public virtual object GetValue(string key)
        {
            if (key == "CurrentUser" || key == "CurrentUserId")
                return PrincipalInfo.CurrentPrincipal.GetContactId();
            return string.Empty;
        }

        #endregion
    }
}
