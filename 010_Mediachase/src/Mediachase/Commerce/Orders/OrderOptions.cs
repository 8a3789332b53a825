using System.Collections.Generic;
using System.IO;
using EPiServer.ServiceLocation;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// Contains options for order configuration
    /// </summary>
    [Options(ConfigurationSection = "Commerce")]
    public class OrderOptions
    {
        /// <summary>
        /// No default is set, so localization of order data stays enabled unless configured.
        /// </summary>
        public bool DisableOrderDataLocalization { get; set; }

        /// <summary>
        /// Gets or sets the new order status. The default is to InProgress status.
        /// </summary>
        /// <value>The new order status.</value>
        public string NewOrderStatus { get; set; } = "InProgress";

        /// <summary>
        /// Gets or sets the sensitive data mode. The default is Partial.
        /// </summary>
        /// <value>The sensitive data mode.</value>
        public SensitiveDataPersistance SensitiveDataMode { get; set; } = SensitiveDataPersistance.Partial;

        /// <summary>
        /// Possible values are true or false. This specifies whether to recreate the order structure automatically
        /// everytime the OrderContext class is instantiated. By default this is set to TRUE.
        /// </summary>
        /// <value><c>true</c> if [auto configure]; otherwise, <c>false</c>.</value>
        public bool AutoConfigure { get; set; } = true;

        /// <summary>
        /// Gets or sets the shipment auto release timeout. The default value is 24 hours.
        /// </summary>
        /// <value>The shipment auto release timeout.</value>
        public System.TimeSpan ShipmentAutoReleaseTimeout { get; set; } = System.TimeSpan.FromDays(1);

        /// <summary>
        /// Gets or sets the metaclass names.
        /// </summary>
        /// <value>
        /// The metaclass names.
        /// </value>
        public MetaClassNames MetaClasses { get; set; } = new MetaClassNames();

        public MappedTypes MappedTypes { get; set; } = new MappedTypes();
        /// <summary>
        /// Gets or sets the cache options.
        /// </summary>
        public OrderCacheOptions Cache { get; set; } = new OrderCacheOptions();

        /// <summary>
        /// Gets or sets the names of the wish list carts.
        /// </summary>
        public IList<string> WishListCartNames { get; set; }

        /// <summary>
        /// Maps role keys to display names; OrderRoles reads these four keys, so removing one makes
        /// its lookup throw.
        /// </summary>
        public Dictionary<string, string> Roles { get; set; } = new Dictionary<string, string>()
        {
            { "OrderSupervisorRole", "Order Supervisor" },
            { "OrderManagerRole", "Order Manager" },
            { "ShippingManagerRole", "Shipping Manager" },
            { "ReceivingManagerRole", "Receiving Manager" }
        };

        public IList<string> ExpiredCartsRemovalJobExcludedCartName { get; set; }

        /// <summary>
        /// Gets or sets the number of days a cart expires.
        /// </summary>
        public int ExpiredCartJobDays { get; set; } = 30;

        /// <summary>
        /// Restores the order meta data from the embedded order system definition.
        /// </summary>
        public void ConfigureMetaData()
        {
            // Reads the embedded order system definition bytes as text and restores them into the
            // order meta data context.
            StreamReader stream = new StreamReader(new MemoryStream(OrderResources.OrderSystem));

            MetaInstaller metaInstaller = new MetaInstaller();

            metaInstaller.Restore(OrderContext.MetaDataContext, stream.ReadToEnd());
        }

        /// <summary>
        /// Gets or sets order notes data query timeout - the time in seconds to wait for the stored procedure
        /// to execute. The default is 30 seconds.
        /// </summary>
        public int CommandTimeout { get; set; } = 30;

        /// <summary>
        /// Fills the two cart name lists only when they are null; an empty configured list is kept
        /// as empty.
        /// </summary>
        public void SetDefaultValue()
        {
            if (WishListCartNames == null)
            {
                WishListCartNames = new List<string>
                {
                    Cart.WishListName
                };
            }

            if (ExpiredCartsRemovalJobExcludedCartName == null)
            {
                ExpiredCartsRemovalJobExcludedCartName = new List<string>
                {
                    Cart.WishListName
                };
            }
        }
    }
}
