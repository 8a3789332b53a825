/*
 * Serves an overview dashboard gadget whose only stored setting is a refresh interval per gadget
 * instance. Index and Configure read it through LoadSettings, which returns an unsaved default of
 * 30 when nothing is stored. StoreConfiguration validates and saves the posted interval, then
 * renders the Index view directly. OnDeleted clears the stored records when the gadget is removed.
 * The interval reaches the view through ViewData, while the model is an empty Summary.
 */
using EPiServer.Business.Commerce.UI.Models.Overview;
using EPiServer.Data.Dynamic;
using EPiServer.Shell.Composition;
using EPiServer.Shell.Gadgets;
using EPiServer.Shell.Web;
using System;
using System.Linq;
using System.Web.Mvc;
using EPiServer.Framework.Localization;
using EPiServer.ServiceLocation;

namespace EPiServer.Business.Commerce.UI.Controllers
{
    [Authorize(Roles = "CmsEditors")]
    [CssResource("~/ClientResources/Overview/dashboard.css")]
    [Gadget(Name = "Overview", IconUrl = "~/ClientResources/Overview/Icon.png")]
    public class OverviewController : Controller, IGadgetNotify
    {
        public OverviewController(DynamicDataStoreFactory storeFactory)
        {
            StoreFactory = storeFactory;
        }

        public ActionResult Index(Guid gadgetId)
        {
            var settings = LoadSettings(gadgetId);

            // The view takes the interval from ViewData rather than from the model.
            ViewData["RefreshInterval"] = settings.RefreshInterval;
            var summary = new Summary();
            return View("Index", summary);
        }

        [GadgetAction(TextResourceKey = "/EPiServer/Shell/Resources/Texts/Edit")]
        public ActionResult Configure(Guid gadgetId)
        {
            var settings = LoadSettings(gadgetId);
            return View(settings);
        }

        private Settings LoadSettings(Guid gadgetId)
        {
             // The first match wins; with none, an unsaved default is returned, so only
             // StoreConfiguration writes records.
             var settings = Storage.Find<Settings>("GadgetId", gadgetId).FirstOrDefault();
            if (settings == null)
            {
                settings = new Settings(gadgetId) {RefreshInterval = 30};
            }

            return settings;
        }

        public DynamicDataStore Storage
        {
            get { return StoreFactory.GetOrCreateStore(typeof (EPiServer.Business.Commerce.UI.Models.Overview.Settings)); }
        }

        /// <summary>
        /// Set by the constructor; Storage reads it on each access.
        /// </summary>
        public DynamicDataStoreFactory StoreFactory { get; set; }

        private static LocalizationService LocalizationService
        {
            get { return ServiceLocator.Current.GetInstance<LocalizationService>(); }
        }

        public static string Title
        {
            get { return LocalizationService.GetString("/Commerce/Gadget/OverviewGadget/Title"); }
        }

        [AcceptVerbs(HttpVerbs.Post), ValidateAntiForgeryToken]
        public ActionResult StoreConfiguration(
            Guid gadgetId,
            [Bind(Exclude = "gadgetId, Id")] Settings overviewSettings)
        {
            // An interval of 0 or below adds an error keyed RefreshIntervalGreaterThanZero, and
            // the Configure view is shown again.
            if (overviewSettings.RefreshInterval < 1)
            {
                ModelState.AddModelError("RefreshIntervalGreaterThanZero", LocalizationService.GetString("/Commerce/Gadget/OverviewGadget/GreaterThanZero"));
            }

            if (!ModelState.IsValid)
            {
                return View("Configure", overviewSettings);
            }

            
            // Only RefreshInterval is copied onto the loaded or default record, so the stored
            // record keeps the gadget id from the request.
            Settings settings = LoadSettings(gadgetId);
            settings.RefreshInterval = overviewSettings.RefreshInterval;
            Storage.Save(settings);

            // After saving, this builds the same ViewData entry and empty Summary as Index does,
            // so the gadget shows the new interval at once.
            ViewData["RefreshInterval"] = settings.RefreshInterval;
            var summary = new Summary();
            return View("Index", summary);
        }

        public void OnDeleted(Guid gadgetId)
        {
            // Deletes all records matching the gadget id, duplicates included.
            foreach (Settings settings in Storage.Find("GadgetId", gadgetId))
            {
                Storage.Delete(settings);
            }
        }
    }
}
