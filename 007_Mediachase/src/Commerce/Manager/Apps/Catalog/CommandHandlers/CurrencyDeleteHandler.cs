/*
 * Deletes the currencies selected in a list view, one primary key at a time, but refuses when a
 * currency is still in use by a market. For each item it loads the currency record, copies it, and
 * checks every market's default currency and currency list against its code. It then marks the row
 * deleted and saves the copy through CurrencyManager.
 */
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Markets;
using Mediachase.Web.Console.Controls;
using System;
using System.Data;
using System.Linq;

namespace Mediachase.Commerce.Manager.Apps.Catalog.CommandHandlers
{
    /// <summary>
    /// Summary description for CurrencyDeleteHandler
    /// </summary>
    public class CurrencyDeleteHandler : CalretecListViewSelectionHandlerBase
    {
        IMarketService _marketService;

        public CurrencyDeleteHandler(IMarketService marketService)
        {
            _marketService = marketService;
        }

        /// <summary>
        /// Parameterless constructor resolves the market service from the service locator, so the
        /// handler can be created without arguments.
        /// </summary>
        public CurrencyDeleteHandler() : this(ServiceLocator.Current.GetInstance<IMarketService>())
        {
        }
        
        #region ProcessSelectedItems
        /// <summary>
        /// Processes the selected items.
        /// </summary>
        /// <param name="items">The items.</param>
        protected override void ProcessSelectedItems(string[] items)
        {
            for (int i = 0; i < items.Length; i++)
            {
                string[] pkid = CalretecListView.GetPrimaryKeyIdStringItems(items[i]);

                if (pkid != null)
                {
                    var currencyDs = CurrencyManager.GetCurrencyByCurrencyId(int.Parse(pkid[0]));
                    // A missing currency ends the whole loop here, so items after it are not
                    // processed, while items already deleted stay deleted.
                    if (currencyDs == null || currencyDs.Currency.Count == 0)
                        return;

                    CurrencyDto dstemp = (CurrencyDto)currencyDs.Copy();
                    var currencyCode = dstemp.Currency[0].CurrencyCode;

                    // A market counts as using the currency when its default currency or any of
                    // its listed currencies has the same code, ignoring case; for example "usd"
                    // matches "USD".
                    var markets = _marketService.GetAllMarkets().Where (m => m.DefaultCurrency.CurrencyCode.Equals(currencyCode, StringComparison.InvariantCultureIgnoreCase) || m.Currencies.Any(c => c.CurrencyCode.Equals(currencyCode, StringComparison.InvariantCultureIgnoreCase))).ToList();
                    if (markets.Any())
                    {
                        // Throwing stops the loop, so currencies earlier in the selection are
                        // already saved as deleted while later ones are left alone.
                        throw new InvalidOperationException(string.Format(Resources.CommerceManager.CURRENCY_IS_BEING_USED, string.Join(", ", markets.Select(m => m.MarketName))));
                    }
                    // delete
                    dstemp.Currency[0].Delete();
                    // save
                    CurrencyManager.SaveCurrency(dstemp);
                }
            }
        }
        #endregion
    }
}
