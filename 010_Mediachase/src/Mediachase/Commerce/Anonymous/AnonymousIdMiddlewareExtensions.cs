/*
 * Adds a UseAnonymousId extension that inserts AnonymousIdMiddleware into the ASP.NET Core
 * pipeline at the point where it is called.
 */
using Mediachase.Commerce.Anonymous.Internal;
using Microsoft.AspNetCore.Builder;

namespace Mediachase.Commerce.Anonymous
{
    public static class AnonymousIdMiddlewareExtensions
    {
        public static IApplicationBuilder UseAnonymousId(this IApplicationBuilder builder)
        {
            return builder.UseMiddleware<AnonymousIdMiddleware>();
        }
    }
}
