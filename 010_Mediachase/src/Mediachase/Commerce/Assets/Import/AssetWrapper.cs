/*
 * Pairs an asset key with the name of its asset group.
 */
namespace Mediachase.Commerce.Assets.Import
{
    public class AssetWrapper
    {
        public string AssetKey { get; set; }
        /// <summary>
        /// Written to the GroupName of the catalog asset row in ImportBase.AddAssociation.
        /// </summary>
        public string Group { get; set; }
    }
}
