/*
 * Extends the credit card entity with a display name for its card type and with delete helpers
 * that go through BusinessManager by key. The Obsolete attribute flags every use of this class.
 */
using Mediachase.BusinessFoundation.Common;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using System;
namespace Mediachase.Commerce.Customers
{
    [Obsolete("Consider using PCI compliant alternatives for storing credit card data. More information can be found at https://www.pcisecuritystandards.org/")]
    public class CreditCard : CreditCardEntity
    {
        /// <summary>
        /// Values start at 1, so Visa is 1, MasterCard 2, AmericanExpress 3 and Discover 4. The
        /// attributes supply the display text.
        /// </summary>
        public enum eCreditCardType
        {
            [MetaEnumItemName("Visa")]
            Visa = 1,
            [MetaEnumItemName("MasterCard")]
            MasterCard,
            [MetaEnumItemName("American Express")]
            AmericanExpress,
            [MetaEnumItemName("Discover")]
            Discover
        }
        public string CreditCardTypeFriendlyName
        {
            get
            {
                string retVal = string.Empty;
                // If the current data context has no meta class of this name, the result stays an
                // empty string.
                MetaClass retClass = DataContext.Current.GetMetaClass(MetaClassName);
                if (retClass != null)
                {
                    retVal = MetaEnum.GetFriendlyName(retClass.Fields[FieldCardType].GetMetaType(), CardType);
                }
                return retVal;
            }
        }
        public static CreditCard CreateInstance()
        {
            return new CreditCard();
        }
        public static void Delete(PrimaryKeyId creditCardId)
        {
            BusinessManager.Delete(ClassName, creditCardId);
        }
        public void Delete()
        {
            // With a null key the method returns without calling BusinessManager.
            if (PrimaryKeyId != null)
            {
                BusinessManager.Delete(ClassName, PrimaryKeyId.Value);
            }
        }
    }
}
