/*
 * Holds a warehouse's identity, audit stamps, flags and ordering values as a mutable record that
 * can be frozen in place. Every property setter calls ThrowIfReadOnly before storing its value, so
 * the read-only check comes before each field write. MakeReadOnly sets the flag and also freezes
 * the attached contact information. To change a frozen instance, callers use CreateWritableClone,
 * which runs the copy constructor and returns a new writable warehouse with its own separate
 * WarehouseContactInformation copy.
 */
using System;
using EPiServer.Data;
using EPiServer.Data.Entity;

namespace Mediachase.Commerce.Inventory
{
    /// <summary>
    /// The main object that encapsulates warehouse information.
    /// </summary>
    public class Warehouse : IWarehouse, IReadOnly<IWarehouse>, IReadOnly
    {
        private int? _warehouseId;
        private string _name;
        private string _creatorId;
        private DateTime _created;
        private string _modifierId;
        private DateTime _modified;
        private bool _isActive;
        private bool _isPrimary;
        private int _sortOrder;
        private string _code;
        /// <summary>
        /// May be null after the default constructor, which never sets it, so MakeReadOnly checks
        /// for null before freezing it; the copy constructor always replaces it with a new non-null
        /// copy.
        /// </summary>
        private IWarehouseContactInformation _contactInformation;
        private int _fulfillmentPriorityOrder;
        private bool _isFulfillmentCenter;
        private bool _isPickupLocation;
        private bool _isDeliveryLocation;

        public int? WarehouseId
        {
            get
            {
                return _warehouseId;
            }
            set
            {
                // The check runs before the assignment, in this setter and in every other one, so
                // a write the check rejects leaves the old value in place.
                ThrowIfReadOnly();
                _warehouseId = value;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                ThrowIfReadOnly();
                _name = value;
            }
        }

        public string CreatorId
        {
            get
            {
                return _creatorId;
            }
            set
            {
                ThrowIfReadOnly();
                _creatorId = value;
            }
        }

        public DateTime Created
        {
            get
            {
                return _created;
            }
            set
            {
                ThrowIfReadOnly();
                _created = value;
            }
        }

        public string ModifierId
        {
            get
            {
                return _modifierId;
            }
            set
            {
                ThrowIfReadOnly();
                _modifierId = value;
            }
        }

        public DateTime Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                ThrowIfReadOnly();
                _modified = value;
            }
        }

        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                ThrowIfReadOnly();
                _isActive = value;
            }
        }

        public bool IsPrimary
        {
            get
            {
                return _isPrimary;
            }
            set
            {
                ThrowIfReadOnly();
                _isPrimary = value;
            }
        }

        public int SortOrder
        {
             get
            {
                return _sortOrder;
            }
            set
            {
                ThrowIfReadOnly();
                _sortOrder = value;
            }          
        }

        public string Code
        {
             get
            {
                return _code;
            }
            set
            {
                ThrowIfReadOnly();
                _code = value;
            }      
        }

        public IWarehouseContactInformation ContactInformation
        {
             get
            {
                return _contactInformation;
            }
            set
            {
                ThrowIfReadOnly();
                _contactInformation = value;
            }     
        }

        public int FulfillmentPriorityOrder
        {
             get
            {
                return _fulfillmentPriorityOrder;
            }
            set
            {
                ThrowIfReadOnly();
                _fulfillmentPriorityOrder = value;
            }
        }

        public bool IsFulfillmentCenter
        {
             get
            {
                return _isFulfillmentCenter;
            }
            set
            {
                ThrowIfReadOnly();
                _isFulfillmentCenter = value;
            }
        }

        public bool IsPickupLocation
        {
             get
            {
                return _isPickupLocation;
            }
            set
            {
                ThrowIfReadOnly();
                _isPickupLocation = value;
            }
        }

        public bool IsDeliveryLocation
        {
             get
            {
                return _isDeliveryLocation;
            }
            set
            {
                ThrowIfReadOnly();
                _isDeliveryLocation = value;
            }
        }
        /// <summary>
        /// Starts false, which lets the constructors' own property writes pass the check. The
        /// private setter means only MakeReadOnly changes it, and nothing sets it back to false.
        /// </summary>
        public bool IsReadOnly { get; private set; } = false;

        public Warehouse()
        {
            WarehouseId = null; // Data field must be nullable
            // Chained assignments run right to left through the guarded setters, and IsReadOnly is
            // still false here, so each write passes.
            SortOrder = FulfillmentPriorityOrder = 0;
            // All four strings start empty rather than null; ContactInformation and the four bool
            // flags keep their defaults, null and false.
            ModifierId = Code = CreatorId = Name = string.Empty;
            // Chained, so both stamps hold the same UtcNow reading and Created equals Modified
            // exactly on a new warehouse.
            Created = Modified = DateTime.UtcNow;
        }

        /// <summary>
        /// Copies every value from copyFrom through the setters, and a null copyFrom throws
        /// NullReferenceException at the first read. The result is writable even when copyFrom is
        /// frozen, because IsReadOnly is not copied.
        /// </summary>
        public Warehouse(IWarehouse copyFrom)
        {
            WarehouseId = copyFrom.WarehouseId;
            Name = copyFrom.Name;
            CreatorId = copyFrom.CreatorId;
            Created = copyFrom.Created;
            ModifierId = copyFrom.ModifierId;
            Modified = copyFrom.Modified;
            IsActive = copyFrom.IsActive;
            IsPrimary = copyFrom.IsPrimary;
            SortOrder = copyFrom.SortOrder;
            Code = copyFrom.Code;
            // Builds a separate contact object instead of sharing the reference, so freezing or
            // editing one warehouse's contact leaves the other's alone; a null source contact
            // becomes an all-empty-string contact, not null.
            ContactInformation = new WarehouseContactInformation(copyFrom.ContactInformation);
            FulfillmentPriorityOrder = copyFrom.FulfillmentPriorityOrder;
            IsFulfillmentCenter = copyFrom.IsFulfillmentCenter;
            IsPickupLocation = copyFrom.IsPickupLocation;
            IsDeliveryLocation = copyFrom.IsDeliveryLocation;
        }

        public IWarehouse CreateWritableClone()
        {
            return new Warehouse(this);
        }

        public void MakeReadOnly()
        {
            IsReadOnly = true;

            // The flag is set first, then the contact is frozen; the cast requires the contact
            // object to implement IReadOnly, otherwise it throws InvalidCastException.
            if (ContactInformation != null)
            {
                ((IReadOnly)ContactInformation).MakeReadOnly();
            }
        }

        /// <summary>
        /// Explicit non-generic interface member that forwards to the typed clone, so both paths
        /// produce the same copy.
        /// </summary>
        object IReadOnly.CreateWritableClone()
        {
            return CreateWritableClone();
        }

        /// <summary>
        /// Shared guard for all fifteen setters; it hands this instance to
        /// Validator.ValidateNotReadOnly.
        /// </summary>
        private void ThrowIfReadOnly()
        {
            Validator.ValidateNotReadOnly(this);
        }
    }
}
