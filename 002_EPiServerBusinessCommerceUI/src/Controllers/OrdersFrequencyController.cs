using System.Web.Mvc;

namespace EPiServer.Business.Commerce.UI.Controllers
{
    [Authorize(Roles = "CmsEditors")]
    public class OrdersFrequencyController : Controller
   {
        /// <summary>
        /// Returns a view where the user can specify the order frequency
        /// </summary>
        /// <param name="namingContainer">The naming container to use</param>
        public ActionResult Edit(string namingContainer, int? times, int? days)
        {
            ViewData["NamingContainer"] = namingContainer;
            ViewData[namingContainer + "OrderTimes"] = times ?? 0;
            ViewData[namingContainer + "NumberOfDays"] = days ?? 0;

            return View();
        }
    }
}
