using System.Runtime.Serialization;
using Mediachase.Commerce.Shared;

namespace Mediachase.Commerce.Orders.Search
{
    /// <summary>
    /// Search parameters for order searches: filters on the order group columns and on the meta fields of the order class.
    /// </summary>
    [DataContract]
    public class OrderSearchParameters : SearchParameters
    {
    }
}
