/*
 * Data-layer template source: CurrentUser and CurrentUserId resolve to the current principal's
 * contact id, and every other key gives an empty string.
 */
using EPiServer.Security;
using Mediachase.BusinessFoundation.Data;

namespace Mediachase.Commerce.Security
{
	internal class SecurityTemplateSource : ITemplateSource
	{
		public SecurityTemplateSource()
		{
		}

		#region ITemplateSource Members

		public virtual object GetValue(string key)
		{
            if (key == "CurrentUser" || key == "CurrentUserId")
                return PrincipalInfo.CurrentPrincipal.GetContactId();
			return string.Empty;
		}

		#endregion
	}
}
