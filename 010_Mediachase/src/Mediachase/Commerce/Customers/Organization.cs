using Mediachase.BusinessFoundation.Common;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Commerce.Customers.Handlers;
using Mediachase.Commerce.Customers.Request;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mediachase.Commerce.Customers
{
    /// <summary>
    /// This class wraps OrganizationEntity (row from Organization table) and is used as BusinessObject in Customers module
    ///
    /// Data of organization units in the organization tree can be accessed by methods located in Organization class. These methods
    /// don't allow user to modify organization data. Proper class method should be used to change organization tree.
    /// </summary>
    public class Organization : OrganizationEntity
    {
        #region Public Static class methods

        /// <summary>
        /// Property names treated as free text for this class; the array is shared, and callers
        /// must not replace it.
        /// </summary>
        public static IEnumerable<string> TextProperties = new[]{ "Name", "Description" };

        public Organization()
        {
        }

        public static Organization CreateInstance()
        {
            return new Organization();
        }

        /// <summary>
        /// Valid only when the parent is neither this organization itself nor one of its
        /// descendants.
        /// </summary>
        public bool IsParentOrganizationValid()
        {
            return !OrganizationRequestHandler.CheckSelfLoopBackReferense(this)
                && !OrganizationRequestHandler.CheckCycleReferense(this);

        }

        /// <summary>
        /// Same check as IsParentOrganizationValid, done on keys so that it works before an entity
        /// is loaded.
        /// </summary>
        public static bool CheckParentOrganizationValid(PrimaryKeyId orgId, PrimaryKeyId parentId)
        {
            return !OrganizationRequestHandler.CheckSelfLoopBackReferense(orgId, parentId)
               && !OrganizationRequestHandler.CheckCycleReferense(orgId, parentId);
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the <see cref="CustomerContact"/>s which are associated with this <see cref="Organization"/>
        /// </summary>
        /// <value>The contacts in organization.</value>
        public IEnumerable<CustomerContact> Contacts
        {
            get { return CustomerContext.Current.GetCustomerContactsInOrganization(this); }
        }

        /// <summary>
        /// Gets the <see cref="CustomerAddress"/>s which are associated with this <see cref="Organization"/>
        /// </summary>
        /// <value>The addresses in organization.</value>
        public IEnumerable<CustomerAddress> Addresses
        {
            get { return CustomerContext.Current.GetAddressesInOrganization(this); }
        }

        /// <summary>
        /// Gets the <see cref="CreditCard"/>s which are associated with this <see cref="Organization"/>
        /// </summary>
        /// <value>The credit cards in organization.</value>
        public IEnumerable<CreditCard> CreditCards
        {
            get { return CustomerContext.Current.GetOrganizationCreditCards(this); }
        }

        /// <summary>
        /// Gets or sets the organization's type, availibale types are Enterprise, ShipTo and BillTo
        /// </summary>
        /// <value>The type of the organization.</value>
        public string OrganizationType
        {
            get
            {
                return EntityObjectHelper.GetStringEntityEnumProperyValue(this, FieldOrganizationType);
            }
            set
            {
                EntityObjectHelper.SetStringEntityEnumProperty(this, FieldOrganizationType, value);
            }
        }

        /// <summary>
        /// Gets or sets the organization's customer group
        /// </summary>
        /// <value>The organization's customer group.</value>
        public string OrgCustomerGroup
        {
            get
            {
                return EntityObjectHelper.GetStringEntityEnumProperyValue(this, FieldOrgCustomerGroup);
            }
            set
            {
                EntityObjectHelper.SetStringEntityEnumProperty(this, FieldOrgCustomerGroup, value);
            }
        }

        /// <summary>
        /// Gets or sets the organization's business category.
        /// </summary>
        /// <value>The business category.</value>
        public string BusinessCategory
        {
            get
            {
                return EntityObjectHelper.GetStringEntityEnumProperyValue(this, FieldBusinessCategory);
            }
            set
            {
                EntityObjectHelper.SetStringEntityEnumProperty(this, FieldBusinessCategory, value);
            }
        }

        /// <summary>
        /// Hides the stored Parent field and looks up the parent's name on each read. It returns an
        /// empty string when there is no parent or the parent is not found.
        /// </summary>
        public string Parent
        {
            get
            {
                Organization parentOrg = null;
                if (ParentId.HasValue) parentOrg = CustomerContext.Current.GetOrganizationById(ParentId.Value);

                return parentOrg?.Name ?? "";
            }
        }

        /// <summary>
        /// Hides the stored PrimaryContact field. It returns an empty string when there is no
        /// contact id or no matching contact.
        /// </summary>
        public string PrimaryContact
        {
            get
            {
                CustomerContact contact = null;
                if (PrimaryContactId.HasValue) contact = CustomerContext.Current.GetContactById((Guid)PrimaryContactId.Value);

                return contact?.FullName ?? "";
            }
        }

        /// <summary>
        /// Gets all child organizations for this <see cref="Organization"/> instance
        /// </summary>
        /// <value>The child organizations.</value>
        public IEnumerable<Organization> ChildOrganizations
        {
            get
            {
                // Loaded once and then cached for the life of this instance. Children added or
                // moved after the first read are not seen, and a key change does not refresh the
                // list.
                if (_childrens == null)
                {
                    FilterElement filterByParentId = new FilterElement(FieldParentId, FilterElementType.Equal, PrimaryKeyId);
                    _childrens = BusinessManager.List(ClassName, new[] { filterByParentId }).Cast<Organization>();
                }
                return _childrens;
            }
        }
        #endregion

        #region Private Fields
        private IEnumerable<Organization> _childrens;

        #endregion

        #region Public Methods

        /// <summary>
        /// Deletes organization together with all dependent entities.
        /// </summary>
        public void DeleteWithAllDepends()
        {
            // Throws InvalidOperationException if the organization has never been saved, since
            // PrimaryKeyId has no value.
            DeleteOrganization(PrimaryKeyId.Value, eRelatedEntityDeleteMode.Delete);
        }

        /// <summary>
        /// Deletes organization and relocates all child organizations to the parent organization.
        /// </summary>
        public void DeleteOrganizationOnly()
        {
            // Detach mode keeps the related entities instead of deleting them. Like
            // DeleteWithAllDepends, it needs a saved key.
            DeleteOrganization(PrimaryKeyId.Value, eRelatedEntityDeleteMode.Detach);
        }

        private void DeleteOrganization(PrimaryKeyId orgId, eRelatedEntityDeleteMode deleteMode)
        {
            BusinessManager.Execute(new DeleteEntityWithDependsRequest(ClassName, orgId, deleteMode));
        }

        /// <summary>
        /// Saves the changes
        /// </summary>
        /// <returns></returns>
        public Organization SaveChanges()
        {
            Organization returnValue = this;
            // A key that is set but has no stored row also goes down the create path, so an object
            // built with a chosen key is inserted under that key.
            if (PrimaryKeyId == null || CustomerContext.Current.GetOrganizationById(PrimaryKeyId.Value) == null)
            {
                // The key the store returns replaces the current one, so after the call this
                // object refers to the stored row.
                returnValue.PrimaryKeyId = BusinessManager.Create(this);
            }
            else
            {
                BusinessManager.Update(this);
            }
            return returnValue;
        }
        #endregion

        #region Inner Class

        /// <summary>
        /// The numbers stored in the enum field; the MetaEnumItemName values are the display names
        /// matched to them.
        /// </summary>
        public enum eOrganizationType
        {
            [MetaEnumItemName("Organization")]
            Organization = 1,

            [MetaEnumItemName("Organization Unit")]
            OrganizationUnit = 2
        }
        #endregion
    }
}
