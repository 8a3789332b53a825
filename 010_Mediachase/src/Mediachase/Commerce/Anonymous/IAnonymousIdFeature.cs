/*
 * Carries a settable anonymous identifier string on the implementing object.
 */
namespace Mediachase.Commerce.Anonymous
{
    public interface IAnonymousIdFeature
    {
        string AnonymousId { get; set; }
    }
}
