namespace EPiServer.Business.Commerce.UI.Controllers
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Mvc;

    using global::Mediachase.Commerce.Catalog;
    using global::Mediachase.Commerce.Catalog.Dto;
    using global::Mediachase.Commerce.Catalog.Managers;

    [Authorize(Roles = "CmsEditors")]//This controller should be protected since it is used in CMS/VisitorMode.
    public class RecentSpentController : Controller
    {
        /// <summary>
        /// Edits the specified namingContainer.
        /// </summary>
        /// <param name="namingContainer">The namingContainer.</param>
        /// <param name="total">The total.</param>
        /// <param name="currency">The currency.</param>
        /// <param name="days"></param>
        /// <returns></returns>
        public ActionResult Edit(string namingContainer, float? total, string currency, int? days)
        {
            //we always start with restore the old state
            ViewData[namingContainer + "Currencies"] = GetCurrencies(currency);
            ViewData["NamingContainer"] = namingContainer;
            // Missing values default to 0 so the view always receives a number. The
            // namingContainer prefix keeps each rule's values apart.
            ViewData[namingContainer + "Days"] = days ?? 0;
            ViewData[namingContainer + "Total"] = total ?? 0.0F;
            
            return View();
        }

        /// <summary>
        /// Gets the currencies.
        /// </summary>
        /// <param name="currency">The currency.</param>
        /// <returns></returns>
        private static List<SelectListItem> GetCurrencies(string currency)
        {
            var list = new List<SelectListItem>();
            CurrencyDto currencyDto = CurrencyManager.GetCurrencyDto();
            // Yields an empty list when no currency data exists.
            if (null != currencyDto && null != currencyDto.Currency && currencyDto.Currency.Count > 0)
            {
                // A currency is preselected only when its code equals the argument exactly, so an
                // unknown code leaves none selected.
                currencyDto.Currency.ToList().ForEach(r => list.Add(new SelectListItem { Text = r.Name, Value = r.CurrencyCode, Selected = currency == r.CurrencyCode }));
            }

            return list;
        }
    }
}
