/*
 * Gives each unauthenticated request an anonymous id and exposes it as an IAnonymousIdFeature
 * before the next middleware runs. The id is read from a cookie, or generated as a new GUID and
 * written back as a one-year HTTP-only cookie.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace Mediachase.Commerce.Anonymous.Internal
{
    internal class AnonymousIdMiddleware
    {
        private readonly RequestDelegate _next;

        private const string ANONYMOUS_COOKIE_NAME = "EPiServer_Commerce_AnonymousId";

        public AnonymousIdMiddleware(RequestDelegate next)
        {
            _next = next;
        }

        public async Task Invoke(HttpContext httpContext)
        {
            HandleRequest(httpContext);
            await _next?.Invoke(httpContext);
        }

        private void HandleRequest(HttpContext httpContext)
        {
            // Authenticated users get no feature, so downstream code finds none for them.
            if (httpContext.User.Identity != null && httpContext.User.Identity.IsAuthenticated)
            {
                return;
            }

            // A feature that is already set is left unchanged, so whichever component set it first
            // wins.
            if (httpContext.Features.Get<IAnonymousIdFeature>() != null)
            {
                return;
            }

            var anonymousId = httpContext.Request.Cookies[ANONYMOUS_COOKIE_NAME];
            // An empty or whitespace cookie value counts as missing and gets a new id.
            if (string.IsNullOrWhiteSpace(anonymousId))
            {
                anonymousId = Guid.NewGuid().ToString();
                // Secure follows the request scheme, so over plain HTTP the cookie is sent without
                // the Secure flag.
                var cookieOptions = new CookieOptions
                {
                    Expires = DateTime.Now.AddYears(1),
                    HttpOnly = true,
                    Secure = httpContext.Request.IsHttps
                };
                httpContext.Response.Cookies.Append(ANONYMOUS_COOKIE_NAME, anonymousId, cookieOptions);
            }

            var feature = new AnonymousIdFeature
            {
                AnonymousId = anonymousId
            };
            httpContext.Features.Set<IAnonymousIdFeature>(feature);
        }
    }
}
