/*
 * Holds the anonymous visitor id that the middleware stores in the request features.
 */
namespace Mediachase.Commerce.Anonymous.Internal
{
    internal class AnonymousIdFeature : IAnonymousIdFeature
    {
        public string AnonymousId { get; set; }
    }
}
