using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce.Customers.Common;
using System;
using System.Collections.Generic;

namespace Mediachase.Commerce.Customers
{
    /// <summary>
    /// NOTE: Object being received - object is defined in internal EF and turned to 'object' over interface to prevent type resolution problems.
    /// As a result it is an KeyValuePair of &lt;string, PrimaryKeyId&gt;.
    /// </summary>
    public class CustomerEntityFactory : AbstractFactory, IFactoryMethod<EntityObject>
    {
        /// <summary>
        /// Builds an entity from a key/value pair whose key is the type name and whose value is an
        /// optional primary key. An unknown type name returns null rather than throwing.
        /// </summary>
        EntityObject IFactoryMethod<EntityObject>.Create(object obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            // The cast throws if obj is any other type, including a pair whose value is a
            // non-nullable PrimaryKeyId.
            var args = (KeyValuePair<string, PrimaryKeyId?>)obj;

            EntityObject newObj = null;
            switch (args.Key)
            {
                case "Contact":
                    newObj = CustomerContact.CreateInstance();
                    break;
                case "Address":
                    newObj = CustomerAddress.CreateInstance();
                    break;
                case "Organization":
                    newObj = Organization.CreateInstance();
                    break;
                case "CreditCard":
                    newObj = CreditCard.CreateInstance();
                    break;
            }

            if (newObj != null)
            {
                // With no key supplied, the new object keeps whatever key CreateInstance gave it,
                // so it is treated as not yet saved.
                if (args.Value != null)
                    newObj.PrimaryKeyId = args.Value.Value;
            }

            return newObj;
        }
    }
}
