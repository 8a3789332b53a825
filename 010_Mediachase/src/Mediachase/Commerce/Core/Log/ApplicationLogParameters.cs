using System.Runtime.Serialization;
using System.Text;
using Mediachase.Commerce.Shared;

namespace Mediachase.Commerce.Core.Log;

/// <summary>
/// Class ApplicationLogParameters
/// </summary>
[DataContract]
public sealed class ApplicationLogParameters : SearchParameters
{
    /// <summary>
    /// Gets or sets the type of the SourceKey.
    /// </summary>
    /// <value>The type of the SourceKey.</value>
    /// <remarks>
    /// Save Catalog, Order, Entity
    /// </remarks>
    public string SourceKey { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the type of the Operation.
    /// </summary>
    /// <value>The type of the Operation.</value>
    /// <remarks>
    /// Add Item, Remove Item, Update Item, Checkout, Save Settings, Enroll User, Delete Key
    /// </remarks>
    public string Operation { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the type of the ObjectType.
    /// </summary>
    /// <value>The type of the ObjectType.</value>
    /// <remarks>
    /// &lt;ObjectTypeName:ObjectKey&gt;:Message:Source:HttpHost:HttpMethod:LoginName:StackTrace
    /// </remarks>
    public string ObjectType { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the created.
    /// </summary>
    /// <value>The created.</value>
    public DateTime Created { get; set; } = DateTime.MinValue;

    /// <summary>
    /// Gets the cache key.
    /// </summary>
    /// <value>The cache key.</value>
    public override string CacheKey
    {
        // Base key plus each filter behind a one-letter prefix. For example SourceKey "Order",
        // Operation "Checkout" and empty ObjectType append "sOrderoChecko" followed by "t" and "c"
        // plus the date.
        get
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("s" + SourceKey);
            sb.Append("o" + Operation);
            sb.Append("t" + ObjectType);
            // Only the date goes in, so filters differing just by time of day share a key; the
            // text follows the current culture.
            sb.Append("c" + Created.ToLongDateString());

            return base.CacheKey + sb.ToString();
        }
    }
}
