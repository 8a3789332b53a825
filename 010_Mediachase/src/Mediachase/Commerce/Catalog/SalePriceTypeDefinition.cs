/*
 * Plain settable data holder pairing a string key with an integer value, a description and a
 * control URL.
 */
namespace Mediachase.Commerce.Catalog
{
    public class SalePriceTypeDefinition
    {
        public SalePriceTypeDefinition()
        {
        }

        public string Key { get; set; }
        public int Value { get; set; }
        public string Description { get; set; }
        public string ControlUrl { get; set; }
    }
}
