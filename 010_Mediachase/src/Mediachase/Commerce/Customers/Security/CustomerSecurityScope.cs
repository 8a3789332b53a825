/*
 * Represents an organization as a security scope whose identity is the organization's primary key,
 * and exposes the organization tree for hierarchical data binding and for the provider's ancestor
 * walk. The organization record is loaded on first use and kept on the instance. Children are
 * wrapped as scopes on request, and the scope itself acts as the enumerable over them.
 */
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Security;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;

namespace Mediachase.Commerce.Customers.Security
{
    public class CustomerSecurityScope : SecurityScope, IHierarchyData, IHierarchicalEnumerable, IEnumerable
    {
        public string Owner { get; set; }

        public CustomerSecurityScope(PrimaryKeyId scopeIdentity) : base(scopeIdentity.ToString())
        {
        }

        public CustomerSecurityScope(string scopeIdentity) : base(scopeIdentity)
        {
        }

        public CustomerSecurityScope(SecurityScope scope) : base(scope.ScopeIdentity)
        {
        }

        #region Custom props, methods

        public PrimaryKeyId OrganizationId
        {
            // Parses ScopeIdentity on each read, so an identity that is not a primary key string
            // fails here and in anything using InnerOrganization.
            get { return PrimaryKeyId.Parse(ScopeIdentity); }
            set { ScopeIdentity = value.ToString(); }
        }

        private Organization _innerOrg = null;

        public Organization InnerOrganization
        {
            get
            {
                Organization ret = _innerOrg;

                // Loaded once and reused; a null lookup result is not cached, so the lookup
                // repeats on the next read.
                if (ret == default(Organization))
                {
                    ret = CustomerContext.Current.GetOrganizationById(OrganizationId);
                    _innerOrg = ret;
                }

                return ret;
            }
        }

        #endregion

        #region IHierarchyData Members

        private IEnumerable<CustomerSecurityScope> _childrens = null;

        public IHierarchicalEnumerable GetChildren()
        {
            if (_childrens == null)
            {
                // Built once per instance as a deferred query, so the child organizations are read
                // each time the sequence is enumerated.
                _childrens = InnerOrganization.ChildOrganizations.Select(x => new CustomerSecurityScope(x.PrimaryKeyId.Value.ToString()));
            }

            // Returns this scope rather than a new collection; enumeration goes through
            // GetEnumerator over the children built above.
            return this;
        }

        public IHierarchyData GetParent()
        {
            CustomerSecurityScope ret = null;

            if (InnerOrganization.ParentId.HasValue)
            {
                // A new scope carries only the parent's identity, so Owner is not passed up to
                // ancestors.
                ret = new CustomerSecurityScope(InnerOrganization.ParentId.Value);
            }

            return ret;
        }

        public bool HasChildren
        {
            get
            {
                GetChildren();
                // Calls GetChildren first so the child sequence exists before counting.
                return _childrens.Count() > 0;
            }
        }

        public object Item
        {
            get { return this; }
        }

        public virtual string Path
        {
            get
            {
                return OrganizationId.ToString();
            }
        }

        public string Type
        {
            get
            {
                return "Organization";
            }
        }
        #endregion

        #region IHierarchicalEnumerable Members

        public IHierarchyData GetHierarchyData(object enumeratedItem)
        {
            return enumeratedItem as IHierarchyData;
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Expects GetChildren or HasChildren to have run on this instance, because the children
        /// sequence is only assigned there.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return _childrens.GetEnumerator();
        }

        #endregion

        public override object Clone()
        {
            // Only the scope identity is copied; Owner and the loaded organization are not.
            return new CustomerSecurityScope(this.ScopeIdentity);
        }
    }
}
