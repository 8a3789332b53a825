/*
 * Holds one imported pairing of a product or node code with an asset file name, both trimmed of
 * surrounding whitespace, plus the asset key that is filled in later and a sort order.
 */
using System;

namespace Mediachase.Commerce.Assets.Import
{
    [Serializable]
    public class AssetMapping
    {
        /// <summary>
        /// Stays true when built through the two-argument constructor; only the four-argument
        /// constructor can set it false.
        /// </summary>
        private readonly bool _isProduct = true;

        public AssetMapping(string productCode, string assetName)
        {
            // Trim throws a NullReferenceException on a null code or name.
            ProductCode = productCode.Trim();
            AssetName = assetName.Trim();
        }

        public AssetMapping(string productCode, string assetName, int softOrder, bool isProduct)
        {
            ProductCode = productCode.Trim();
            AssetName = assetName.Trim();
            _isProduct = isProduct;
            SoftOrder = softOrder;
        }

        public bool IsProduct
        {
            get { return _isProduct; }
        }

        public string ProductCode { get; }
        public string AssetName { get; }
        /// <summary>
        /// Left null by both constructors and set later, after a lookup by asset name.
        /// </summary>
        public string AssetKey { get; set; }
        public int SoftOrder { get; }
    }
}
