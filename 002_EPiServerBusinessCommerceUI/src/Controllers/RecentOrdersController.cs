namespace EPiServer.Business.Commerce.UI.Controllers
{
    using System.Web.Mvc;

    [Authorize(Roles = "CmsEditors")]//This controller should be protected since it is used in CMS/VisitorMode.
    public class RecentOrdersController : Controller
    {
        /// <summary>
        /// Edits the specified namingContainer.
        /// </summary>
        /// <param name="namingContainer">The namingContainer.</param>
        /// <param name="days"></param>
        /// <returns></returns>
        public ActionResult Edit(string namingContainer, int? days)
        {
            ViewData["NamingContainer"] = namingContainer;
            // When no day count is supplied the editor shows 0. Keys carry the namingContainer
            // prefix so rule editors on one page keep separate values.
            ViewData[namingContainer + "WithinDays"] = days ?? 0;
            return View();
        }
    }
}
