using System.Collections.Generic;
using System.Linq;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// Represents the statuses of shipment.
    /// </summary>
    public class OrderShipmentStatus : System.IEquatable<OrderShipmentStatus>
    {
        /// <summary>
        /// Shared by all callers; RegisterStatus adds to it, and the additions show through
        /// RegisteredStatuses.
        /// </summary>
        private static readonly IList<OrderShipmentStatus> Statuses;

        private static Dictionary<string, OrderShipmentStatus> _statusesByName;
        private static Dictionary<int, OrderShipmentStatus> _statusesById;

        /// <summary>
        /// The awaiting inventory
        /// </summary>
        public static OrderShipmentStatus AwaitingInventory { get; }

        /// <summary>
        /// The cancelled
        /// </summary>
        public static OrderShipmentStatus Cancelled { get; }

        /// <summary>
        /// The inventory assigned
        /// </summary>
        public static OrderShipmentStatus InventoryAssigned { get; }

        /// <summary>
        /// The on hold
        /// </summary>
        public static OrderShipmentStatus OnHold { get; }

        /// <summary>
        /// The packing
        /// </summary>
        public static OrderShipmentStatus Packing { get; }

        /// <summary>
        /// The released
        /// </summary>
        public static OrderShipmentStatus Released { get; }

        /// <summary>
        /// The shipped
        /// </summary>
        public static OrderShipmentStatus Shipped { get; }

        static OrderShipmentStatus()
        {
            // Ids are distinct powers of two, from 1 to 64, and the lookup maps fail on a
            // duplicate id or name.
            AwaitingInventory = new OrderShipmentStatus(1, "AwaitingInventory");
            Cancelled = new OrderShipmentStatus(2, "Cancelled");
            InventoryAssigned = new OrderShipmentStatus(4, "InventoryAssigned");
            OnHold = new OrderShipmentStatus(8, "OnHold");
            Packing = new OrderShipmentStatus(16, "Packing");
            Released = new OrderShipmentStatus(32, "Released");
            Shipped = new OrderShipmentStatus(64, "Shipped");

            Statuses = new List<OrderShipmentStatus> { AwaitingInventory, Cancelled, InventoryAssigned, OnHold, Packing, Released, Shipped };
            // Name lookups are case sensitive because the dictionary uses the default string
            // comparer.
            _statusesByName = Statuses.ToDictionary(x => x.Name, x => x);
            _statusesById = Statuses.ToDictionary(x => x.Id, x => x);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderShipmentStatus" /> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="name">The name.</param>
        public OrderShipmentStatus(int value, string name)
        {
            Id = value;
            Name = name;
        }

        /// <summary>
        /// Returns a string that represents the order status.
        /// </summary>
        /// <returns>
        /// A string that represents the order status.
        /// </returns>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        public int Id { get; }

        /// <summary>
        /// Parses strings to OrderShipmentStatus.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <param name="orderStatus">The order status.</param>
        /// <returns>Bool value indicates if parse succeeds.</returns>
        public static bool TryParse(string status, out OrderShipmentStatus orderStatus)
        {
            // A null name is not a status.
            if (status != null && _statusesByName.ContainsKey(status))
            {
                orderStatus = _statusesByName[status];
                return true;
            }
            orderStatus = null;
            return false;
        }

        /// <summary>
        /// Parses int to OrderShipmentStatus.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <param name="orderStatus">The order status.</param>
        /// <returns>Bool value indicates if parse succeeds.</returns>
        public static bool TryParse(int status, out OrderShipmentStatus orderStatus)
        {
            if (_statusesById.ContainsKey(status))
            {
                orderStatus = _statusesById[status];
                return true;
            }
            orderStatus = null;
            return false;
        }

        /// <summary>
        /// Registers the status.
        /// </summary>
        public static void RegisterStatus(OrderShipmentStatus status)
        {
            // Both checks run before anything is added, so a rejected status leaves the list
            // unchanged.
            if (_statusesById.ContainsKey(status.Id))
            {
                throw new System.InvalidOperationException($"Status with id {status.Id} is already registered.");
            }
            if (_statusesByName.ContainsKey(status.Name))
            {
                throw new System.InvalidOperationException($"Status with name {status.Name} is already registered.");
            }
            Statuses.Add(status);

            // The maps are rebuilt as new dictionaries rather than changed in place, so a reader
            // keeps a complete map.
            _statusesByName = Statuses.ToDictionary(x => x.Name, x => x);
            _statusesById = Statuses.ToDictionary(x => x.Id, x => x);
        }

        /// <summary>
        /// Gets the registered statuses.
        /// </summary>
        /// <value>
        /// The registered statuses.
        /// </value>
        public static IEnumerable<OrderShipmentStatus> RegisteredStatuses => Statuses;

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// True if the current object is equal to the <paramref name="other">other</paramref> parameter; otherwise, false.
        /// </returns>
        public bool Equals(OrderShipmentStatus other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Two separate instances with the same name and id are equal, although the service
            // rules compare with ==, which tests reference.
            return string.Equals(Name,other.Name) && Id == other.Id;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((OrderShipmentStatus)obj);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // With Name "Shipped" and Id 64, the hash is the name hash times 397, then XOR 64.
                return ((Name != null ? Name.GetHashCode() : 0) * 397) ^ Id;
            }
        }
    }
}
