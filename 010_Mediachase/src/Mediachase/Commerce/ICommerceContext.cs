/*
 * Declares getters for default currency, catalog connection string, user name and customer group;
 * marked obsolete.
 */
using System;

namespace Mediachase.Commerce
{
    [Obsolete("This class is no longer used. Will remain at least until August 2020.")]
    public interface ICommerceContext
    {
        Currency GetDefaultCurrency();
        string GetCatalogConnectionString();
        string GetUserName();
        string GetCustomerGroup();
    }
}
