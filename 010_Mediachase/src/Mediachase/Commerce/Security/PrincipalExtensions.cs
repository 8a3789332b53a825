using System;
using System.Security.Principal;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Anonymous;
using Mediachase.Commerce.Customers;
using Microsoft.AspNetCore.Http;

namespace Mediachase.Commerce.Security
{
    /// <summary>
    /// Provides extension methods for IPrincipal.
    /// </summary>
    public static class PrincipalExtensions
    {
        [NonSerialized]
        private static readonly MapUserKey MapUserKey = new MapUserKey();
        private static readonly object LockObject = new object();
        private static Injected<IHttpContextAccessor> _httpContextAccessor;

        /// <summary>
        /// Returns the customer contact for the principal.
        /// </summary>
        /// <param name="principal">The principal.</param>
        public static CustomerContact GetCustomerContact(this IPrincipal principal)
        {
            // A principal with no name gets no contact.
            if (string.IsNullOrEmpty(principal?.Identity?.Name))
            {
                return null;
            }

            var contact = CustomerContext.Current.GetContactByUserId(MapUserKey.ToTypedString(principal.Identity.Name));
            if (contact == null)
            {
                // One lock for all users. The lookup is repeated inside it so that concurrent
                // first requests do not each create a contact.
                lock (LockObject)
                {
                    contact = CustomerContext.Current.GetContactByUserId(MapUserKey.ToTypedString(principal.Identity.Name));
                    if (contact == null)
                    {
                        contact = CustomerContact.CreateInstance(principal);
                        contact.SaveChanges();
                    }
                }
            }

            return contact;
        }

        /// <summary>
        /// Returns the contact id for the principal.
        /// </summary>
        /// <param name="principal">The principal.</param>
        public static Guid GetContactId(this IPrincipal principal)
        {
            // A visitor gets the request's anonymous id (the feature's, or System.Web's). Without one
            // a new Guid is made, which differs on every call.
            if (principal == null || principal.Identity == null || string.IsNullOrEmpty(principal.Identity.Name))
            {
                return GetAnonymousUserId();
            }

            // GetCustomerContact returns a saved contact here, and its primary key is a Guid.
            return (Guid)principal.GetCustomerContact().PrimaryKeyId.Value;
        }

        private static Guid GetAnonymousUserId()
        {
            Guid anonymousUserId;
            if (_httpContextAccessor.Service.HttpContext != null &&
                _httpContextAccessor.Service.HttpContext.Features.Get<IAnonymousIdFeature>() != null)
            {
                // AnonymousId must be a string the Guid constructor accepts, or this throws.
                anonymousUserId = new Guid(_httpContextAccessor.Service.HttpContext.Features.Get<IAnonymousIdFeature>().AnonymousId);
            }
            else if (Guid.TryParse(System.Web.HttpContext.Current?.Request.AnonymousID, out anonymousUserId))
            {
                // A WebForms site's visitor: the anonymous id of System.Web's anonymous identification.
            }
            else
            {
                anonymousUserId = Guid.NewGuid();
            }
            return anonymousUserId;
        }
    }
}
