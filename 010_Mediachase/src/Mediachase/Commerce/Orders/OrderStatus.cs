using System.Collections.Generic;
using System.Linq;
using Mediachase.Commerce.Shared;
using System;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// The status of an order.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(ResourceEnumConverter))]
    public class OrderStatus : IEquatable<OrderStatus>
    {
        /// <summary>
        /// The order has been put on hold.
        /// </summary>
        public static OrderStatus OnHold { get; } = new OrderStatus(1, "OnHold");
        /// <summary>
        /// At least one shipment in the order has been shipped.
        /// </summary>
        public static OrderStatus PartiallyShipped { get; } = new OrderStatus(2, "PartiallyShipped");
        /// <summary>
        /// The default status of an order when it has been completed.
        /// </summary>
        public static OrderStatus InProgress { get; } = new OrderStatus(4, "InProgress");
        /// <summary>
        /// The order has been completed.
        /// </summary>
        public static OrderStatus Completed { get; } = new OrderStatus(8, "Completed");
        /// <summary>
        /// The order has been cancelled.
        /// </summary>
        public static OrderStatus Cancelled { get; } = new OrderStatus(16, "Cancelled");

        /// <summary>
        /// There is a new shipment created with the line items included.
        /// </summary>
        public static OrderStatus AwaitingExchange { get; } = new OrderStatus(32, "AwaitingExchange");

        /// <summary>
        /// The list starts with the built-in statuses, and RegisterStatus appends to it, so it
        /// holds every known status in registration order.
        /// </summary>
        private static readonly IList<OrderStatus> Statuses = new List<OrderStatus>
        {
            OnHold,
            PartiallyShipped,
            InProgress,
            Completed,
            Cancelled,
            AwaitingExchange
        };

        /// <summary>
        /// Both lookups are built from the list, so names and ids must be unique; a duplicate among
        /// the built-in statuses would make ToDictionary throw when the type is first used.
        /// </summary>
        private static Dictionary<string, OrderStatus> _statusesByName = Statuses.ToDictionary(x => x.Name, x => x);
        private static Dictionary<int, OrderStatus> _statusesById = Statuses.ToDictionary(x => x.Id, x => x);

        /// <summary>
        /// The constructor registers nothing; a status created here is not found by TryParse until
        /// it is passed to RegisterStatus.
        /// </summary>
        public OrderStatus(int value, string name)
        {
            Id = value;
            Name = name;
        }

        /// <summary>
        /// Returns the name of the status.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Returns the ID of the status.
        /// </summary>
        public int Id { get; }

        /// <summary>
        /// Returns the name of the status.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Tries to parse the order status with the provided name.
        /// </summary>
        public static bool TryParse(string status, out OrderStatus orderStatus)
        {
            // Name lookup is case-sensitive, so "onhold" does not match OnHold; a null name is not a
            // status.
            if (status != null && _statusesByName.ContainsKey(status))
            {
                orderStatus = _statusesByName[status];
                return true;
            }

            orderStatus = null;
            return false;
        }

        /// <summary>
        /// Tries to parse the order status with the provided id.
        /// </summary>
        public static bool TryParse(int status, out OrderStatus orderStatus)
        {
            // Ids are looked up as whole values, not as bit flags, so a combination such as 3 is
            // not found.
            if (_statusesById.ContainsKey(status))
            {
                orderStatus = _statusesById[status];
                return true;
            }

            orderStatus = null;
            return false;
        }

        /// <summary>
        /// Used to register new order statues.
        /// </summary>
        /// <param name="status">Status to be registered.</param>
        public static void RegisterStatus(OrderStatus status)
        {
            // Both checks run before anything changes, so a clash on id or name leaves the
            // registry as it was.
            if (_statusesById.ContainsKey(status.Id))
            {
                throw new InvalidOperationException($"Status with id {status.Id} is already registered.");
            }
            if (_statusesByName.ContainsKey(status.Name))
            {
                throw new InvalidOperationException("Status with name " + status.Name + " is already registered.");
            }

            // The lookups are rebuilt from the full list rather than patched, so they stay in step
            // with the list after every call.
            Statuses.Add(status);
            _statusesByName = Statuses.ToDictionary(x => x.Name, x => x);
            _statusesById = Statuses.ToDictionary(x => x.Id, x => x);
        }

        /// <summary>
        /// List all registered statuses.
        /// </summary>
        public static IEnumerable<OrderStatus> RegisteredStatuses => Statuses;

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        public bool Equals(OrderStatus other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Two instances are equal only when both name and id match, so a status built with id
            // 4 and another name is not InProgress.
            return string.Equals(Name, other.Name) && Id == other.Id;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact type must match, so a subclass instance is never equal to a base-class
            // instance with the same values.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((OrderStatus)obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        ///   </returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying by the prime 397 before the XOR mixes name and id, so swapping
                // values between the two fields rarely gives the same hash; unchecked lets the
                // product wrap around instead of throwing.
                return ((Name != null ? Name.GetHashCode() : 0) * 397) ^ Id;
            }
        }
    }
}
