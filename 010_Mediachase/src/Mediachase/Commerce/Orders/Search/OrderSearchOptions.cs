using System.Runtime.Serialization;
using Mediachase.Commerce.Shared;

namespace Mediachase.Commerce.Orders.Search
{
    /// <summary>
    /// Search options for order searches.
    /// </summary>
    [DataContract]
    public class OrderSearchOptions : SearchOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OrderSearchOptions"/> class in the orders namespace.
        /// </summary>
        public OrderSearchOptions()
        {
            Namespace = "Mediachase.Commerce.Orders";
        }
    }
}
