/*
 * Holds price query criteria; the two collection properties copy any assigned sequence into a
 * list, and read back as a shared empty array when unset or set to null, so callers never get
 * null.
 */
using System.Collections.Generic;
using System.Linq;

namespace Mediachase.Commerce.Pricing
{
    public class PriceFilter
    {
        private List<Currency> currencies;
        private List<CustomerPricing> customerPricing;

        public IEnumerable<Currency> Currencies
        {
            get => (IEnumerable<Currency>)this.currencies ?? NoCurrencies;
            set => this.currencies = value?.ToList();
        }

        public decimal? Quantity { get; set; }
        public IEnumerable<CustomerPricing> CustomerPricing
        {
            get => (IEnumerable<CustomerPricing>)this.customerPricing ?? NoCustomerPricing;
            set => this.customerPricing = value?.ToList();
        }
        public bool ReturnCustomerPricing { get; set; }

        /// <summary>
        /// Empty arrays shared by every filter, so an unset property costs no allocation.
        /// </summary>
        private static readonly Currency[] NoCurrencies = new Currency[]
        {
        };

        private static readonly CustomerPricing[] NoCustomerPricing = new CustomerPricing[]
        {
        };

    }
}
