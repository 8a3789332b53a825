/*
 * Runs a dashboard gadget for managing monitor records, each pairing a product or catalog node
 * code with a remote service URL and application key, and forwards view and order events to those
 * services. The gadget actions list, add, edit and delete records in a dynamic data store for
 * MonitorData. Before anything is saved, required fields and duplicates are checked through
 * ModelState. The static IncreaseView and IncreaseOrder methods load every record of the matching
 * type, keep those tied to the product or to one of its catalog node ancestors, and start a remote
 * increase call for each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using EPiServer.Business.Commerce.UI.Models.CmoGadget;
using EPiServer.Business.Commerce.UI.Controllers;
using EPiServer.Configuration;
using EPiServer.Core;
using EPiServer.Data;
using EPiServer.Data.Dynamic;
using EPiServer.Framework.Localization;
using EPiServer.Shell.Composition;
using EPiServer.Shell.Gadgets;
using EPiServer.Shell.Web;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Objects;
using log4net;

namespace EPiServer.Business.Commerce.UI.Controllers
{
    [Gadget(
        ResourceType = typeof(CmoGadgetController),
        ClientScriptInitMethod = "epi.CmoGadget.init",
        IconUrl = "~/ClientResources/CmoGadget/Icon.png"
        )]
    [ScriptResource("~/ClientResources/CmoGadget/CmoGadget.js")]
    [CssResource("~/ClientResources/CmoGadget/dashboard.css")]
    [Authorize(Roles = "CmsEditors")]
    public class CmoGadgetController : Controller, IGadgetNotify
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(CmoGadgetController));

        public CmoGadgetController(DynamicDataStoreFactory storeFactory)
        {
            StoreFactory = storeFactory;
        }

        public ActionResult Index(Guid gadgetId)
        {
            var viewData = new ViewData { TableRows = GetAllMonitors()};

            return View("Index", viewData);
        }

        [AcceptVerbs(HttpVerbs.Post)]
        [ValidateAntiForgeryToken]
        public ActionResult Delete(Guid gadgetId, ViewData viewData)
        {
            // Only rows posted back as selected are removed, by Id. Index is then called directly,
            // so the response is the refreshed list rendered under the Delete request.
            viewData.TableRows.Where(m => m.IsSelected).ToList().ForEach(m => Storage.Delete(m.Id));
            return Index(gadgetId);
        }

        [AcceptVerbs(HttpVerbs.Get)]
        public ActionResult Add(Guid gadgetId)
        {
            var viewData = new MonitorData();

            return View("Add", viewData);
        }

        [AcceptVerbs(HttpVerbs.Post)]
        [ValidateAntiForgeryToken]
        public ActionResult Add(Guid gadgetId, MonitorData monitorData)
        {
            ValidateInput(monitorData);
            if (!ModelState.IsValid)
            {
                return View();
            }

            Storage.Save(monitorData);

            return Index(gadgetId);
        }

        private static LocalizationService LocalizationService
        {
            get { return ServiceLocator.Current.GetInstance<LocalizationService>(); }
        }

        private void ValidateInput(MonitorData monitorData)
        {
            if (string.IsNullOrEmpty(monitorData.Code))
            {
                ModelState.AddModelError("Name", LocalizationService.GetString("/Commerce/Gadget/CMO/requiredproduct"));
            }

            if (string.IsNullOrEmpty(monitorData.ApplicationKey))
            {
                ModelState.AddModelError("ApplicationKey", LocalizationService.GetString("/Commerce/Gadget/CMO/requiredapplicationkey"));
            }
            if (string.IsNullOrEmpty(monitorData.Url))
            {
                ModelState.AddModelError("Url", LocalizationService.GetString("/Commerce/Gadget/CMO/requiredurl"));
            }

            if (IsDuplicate(monitorData))
            {
                ModelState.AddModelError("Name, ApplicationKey, Url, Type", LocalizationService.GetString("/Commerce/Gadget/CMO/requirednotexisted"));
            }
        }

        /// <summary>
        /// A record is a duplicate when another record with a different Id has the same code, key,
        /// URL, category flag and type. Excluding the same Id lets an edit save a record without
        /// clashing with itself.
        /// </summary>
        private bool IsDuplicate(MonitorData monitorData)
        {
            return GetAllMonitors().Exists(m => m.Id != monitorData.Id 
                && m.Code.Equals(monitorData.Code)
                && m.ApplicationKey.Equals(monitorData.ApplicationKey)
                && m.Url.Equals(monitorData.Url)
                && m.IsCategory == monitorData.IsCategory
                && m.Type == monitorData.Type
            );
        }

        [AcceptVerbs(HttpVerbs.Get)]
        public ActionResult Edit(Guid gadgetId, Guid monitorId)
        {
            return View("Edit", GetAllMonitors().FirstOrDefault(m => m.Id == monitorId)); 
        }
        
        [ValidateAntiForgeryToken]
        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult Edit(Guid gadgetId, MonitorData monitorData)
        {
            ValidateInput(monitorData);
            if (!ModelState.IsValid)
            {
                return View();
            }

            // A record is saved only when one with the posted Id already exists, so Edit never
            // creates records. An unknown Id is ignored and the list is shown again.
            var monitor = GetAllMonitors().FirstOrDefault(m => m.Id == monitorData.Id);
            if (monitor != null)
            {
                Storage.Save(monitorData);
            }

            return Index(gadgetId);
        }

        private List<MonitorData> GetAllMonitors()
        {
            return Storage.LoadAll<MonitorData>().ToList();
        }

        /// <summary>
        /// Each access asks the injected factory for the MonitorData store and creates it on first
        /// use. Records are not keyed by gadgetId, so every gadget instance shares the same store.
        /// </summary>
        public DynamicDataStore Storage
        {
            get { return StoreFactory.GetOrCreateStore(typeof(MonitorData)); }
        }

        public DynamicDataStoreFactory StoreFactory
        {
            get;
            set;
        }

        public static string Title
        {
           get { return LocalizationService.GetString("/Commerce/Gadget/CMO/title"); }
        }

        #region IGadgetNotify 

        /// <summary>
        /// Nothing is removed here, so deleting a gadget leaves its shared monitor records in the
        /// store.
        /// </summary>
        public void OnDeleted(Guid gadgetId)
        {
        }

        #endregion

        #region proxy CMO

        public static void IncreaseView(string productCode)
        {
            Increase(productCode, CommerceMonitorType.View);            
        }

        public static void IncreaseOrder(string productCode)
        {
            Increase(productCode, CommerceMonitorType.Order);            
        }

        /// <summary>
        /// An empty product code returns before any catalog lookup. Node ids are gathered once per
        /// call and reused for every monitor.
        /// </summary>
        private static void Increase(string productCode, CommerceMonitorType type)
        {
            if (string.IsNullOrEmpty(productCode))
            {
                return;
            }
            var proxy = new CmoProxyServices();
            var catalogNodeCodes = GetCatalogNodeCodes(productCode);

            foreach (var monitor in GetStore().LoadAll<MonitorData>().Where(m => m.Type == type))
            {
                // A product monitor passes only when its Code equals the product code. A category
                // monitor passes only when its Code appears among the product's node ids. For
                // example, a monitor with Code "5" matches a product placed in node 12 whose
                // parent is node 5.
                if (monitor.IsCategory || !monitor.Code.Equals(productCode))
                {
                    if (!monitor.IsCategory)
                    {
                        continue;
                    }

                    if (!catalogNodeCodes.Exists(code => code.Equals(monitor.Code)))
                    {
                        continue;
                    }
                }

                try
                {
                    // One proxy is reused, and its Url is reassigned for each monitor. The
                    // begin-style call starts an increase of 1 without waiting for the result.
                    // Exceptions thrown while starting the call are logged, and the loop continues
                    // with the next monitor.
                    proxy.Url = monitor.Url;
                    proxy.BeginIncrease(monitor.ApplicationKey, 1, false, null, null);
                }
                catch (Exception ex)
                {
                    Logger.Error(LocalizationService.GetString("/Commerce/Gadget/CMO/serviceerror"), ex);
                }
            }
        }

        /// <summary>
        /// For each node the entry is related to, the node's id and all its ancestors' ids are
        /// collected. A product in two nodes contributes both chains, so ids can repeat.
        /// </summary>
        private static List<string> GetCatalogNodeCodes(string productCode)
        {
            var codes = new List<string>();
            var entry = CatalogContext.Current.GetCatalogEntry(productCode);
            var catalogRelationDto = CatalogContext.Current.GetCatalogRelationDto(0, 0, entry.CatalogEntryId, string.Empty, new Mediachase.Commerce.Catalog.Managers.CatalogRelationResponseGroup(Mediachase.Commerce.Catalog.Managers.CatalogRelationResponseGroup.ResponseGroup.NodeEntryRelation));
            foreach (var catalogNode in catalogRelationDto.NodeEntryRelation.Select(relation => CatalogContext.Current.GetCatalogNode(relation.CatalogNodeId)))
            {
                codes.AddRange(GetCatalogNodeCodes(catalogNode));
            }
            return codes;
        }

        private static IEnumerable<string> GetCatalogNodeCodes(CatalogNode catalogNode)
        {
            var codes = new List<string>();
            var node = catalogNode;
            // Ids are written with the invariant culture so they compare exactly with stored
            // monitor codes. For example, node 12 with parent 5, where node 5 has parent 0, gives
            // ["12", "5"]: a ParentNodeId of 0 ends the walk.
            codes.Add(node.CatalogNodeId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            while (node.ParentNodeId > 0)
            {
                node = CatalogContext.Current.GetCatalogNode(node.ParentNodeId);
                codes.Add(node.CatalogNodeId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            return codes;
        }

        private static DynamicDataStore GetStore()
        {
            // Static members have no injected factory, so this uses the shared factory instance
            // and creates the store when GetStore finds none.
            return DynamicDataStoreFactory.Instance.GetStore(typeof(MonitorData)) ??
                   DynamicDataStoreFactory.Instance.CreateStore(typeof(MonitorData));
        }
        #endregion
    }
}
