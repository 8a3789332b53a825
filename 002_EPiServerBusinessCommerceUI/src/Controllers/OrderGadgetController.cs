/*
 * Serves a dashboard gadget that shows order and sales figures and keeps one UpdateInterval
 * setting per gadget instance. Index and Configure read the setting through LoadSettings, which
 * returns an unsaved default with UpdateInterval 30 when nothing is stored. StoreConfiguration
 * validates the posted value and saves it to the dynamic data store, and OnDeleted removes the
 * stored records for a gadget. ShowReport gets its figures from GetSalesSource, which runs two SQL
 * aggregates over completed orders since 1 January of the current UTC year and counts purchase
 * orders by Modified date in memory.
 */
using EPiServer.Business.Commerce.UI.Models.OrderGadget;
using EPiServer.Data.Dynamic;
using EPiServer.Framework.Localization;
using EPiServer.ServiceLocation;
using EPiServer.Shell.Composition;
using EPiServer.Shell.Gadgets;
using EPiServer.Shell.Web;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Search;
using Mediachase.Data.Provider;
using System;
using System.Data;
using System.Linq;
using System.Web.Mvc;

namespace EPiServer.Business.Commerce.UI.Controllers
{
    /// <summary>
    /// Only users in the CmsEditors role reach these actions; the Gadget attribute registers the
    /// controller with the shell, naming epi.orderGadget.init as the client init method alongside
    /// the listed script and stylesheet.
    /// </summary>
    [Authorize(Roles = "CmsEditors")]
    [ScriptResource("~/ClientResources/OrderGadget/OrderGadget.js")]
    [CssResource("~/ClientResources/OrderGadget/OrderGadget.css")]
    [Gadget(ClientScriptInitMethod = "epi.orderGadget.init", IconUrl = "~/ClientResources/OrderGadget/Icon.png")]
    public class OrderGadgetController : Controller, IGadgetNotify
    {
        private readonly DynamicDataStoreFactory _storeFactory;

        public OrderGadgetController(DynamicDataStoreFactory storeFactory)
        {
            _storeFactory = storeFactory;
        }

        /// <summary>
        /// Each read asks the factory for the store keyed by the Settings type and creates it on
        /// first use, so every action works against the same store.
        /// </summary>
        public DynamicDataStore Storage
        {
            get { return _storeFactory.GetOrCreateStore(typeof(Settings)); }
        }

        public ActionResult Index(Guid gadgetId)
        {
            var settings = LoadSettings(gadgetId);
            return View(settings);
        }

        private Sales GetSalesSource()
        {
            //order statistic report
            DataCommand cmdSales = OrderDataHelper.CreateTranDataCommand();
            // Totals SubTotal as gross and SubTotal minus DiscountAmount as net, per billing
            // currency, over this application's completed order forms created from 1 January of
            // the current UTC year up to now; "between" includes both ends.
            cmdSales.CommandText = @"select sum(F.SubTotal) GrossSales, sum(F.SubTotal - F.DiscountAmount) NetSales, G.BillingCurrency 
                  from OrderForm F inner join OrderFormEx FEX ON FEX.ObjectId = F.OrderFormId inner join OrderGroup G on G.OrderGroupId = F.OrderGroupId 
                  where G.Status = @Status and G.ApplicationId = @ApplicationId and FEX.Created between @StartDate and @EndDate GROUP BY G.BillingCurrency;";
            cmdSales.CommandType = CommandType.Text;
            // Status is matched as the enum name in text form, "Completed", produced by ToString.
            cmdSales.Parameters = new DataParameters()
            {
                new DataParameter("Status", OrderStatus.Completed.ToString(), DataParameterType.Char, 255),
                new DataParameter("ApplicationId", OrderConfiguration.Instance.ApplicationId, DataParameterType.Guid),
                new DataParameter("StartDate", new DateTime(DateTime.UtcNow.Year, 1, 1), DataParameterType.DateTime),
                new DataParameter("EndDate", DateTime.UtcNow, DataParameterType.DateTime),
            };

            // The mapping names the result table, which is later read back as
            // PerfDataSet.SalesTable.
            cmdSales.TableMapping = Mediachase.Commerce.Storage.DataHelper.MapTables("SalesTable");
            cmdSales.DataSet = new PerfDataSet();

            var salesResult = DataService.LoadDataSet(cmdSales);
            // The same command object is reused with its text, parameters, mapping and data set
            // all replaced; this query also groups by calendar month of FEX.Created, so a currency
            // with sales in January and March yields two rows.
            cmdSales.CommandText = @"select sum(F.SubTotal) GrossSales, sum(F.SubTotal - F.DiscountAmount) NetSales, G.BillingCurrency, month(FEX.Created) [Month] 
                  from OrderForm F inner join OrderFormEx FEX ON FEX.ObjectId = F.OrderFormId inner join OrderGroup G on G.OrderGroupId = F.OrderGroupId 
                  where G.Status = @Status and G.ApplicationId = @ApplicationId and FEX.Created between @StartDate and @EndDate GROUP BY G.BillingCurrency, month(FEX.Created);";
            cmdSales.CommandType = CommandType.Text;
            cmdSales.Parameters = new DataParameters()
            {
                new DataParameter("Status", OrderStatus.Completed.ToString(), DataParameterType.Char, 255),
                new DataParameter("ApplicationId", OrderConfiguration.Instance.ApplicationId, DataParameterType.Guid),
                new DataParameter("StartDate", new DateTime(DateTime.UtcNow.Year, 1, 1), DataParameterType.DateTime),
                new DataParameter("EndDate", DateTime.UtcNow, DataParameterType.DateTime),
            };

            cmdSales.TableMapping = Mediachase.Commerce.Storage.DataHelper.MapTables("SalesMonthlyTable");
            // Each load gets its own PerfDataSet, and each result is later cast back to
            // PerfDataSet to read its mapped table.
            cmdSales.DataSet = new PerfDataSet();
            var salesMonthlyResult = DataService.LoadDataSet(cmdSales);

            var salesSource = new Microsoft.Reporting.WebForms.ReportDataSource
            {
                Name = "SalesTable",
                Value = ((PerfDataSet)salesResult.DataSet).SalesTable
            };

            var salesMonthlySource = new Microsoft.Reporting.WebForms.ReportDataSource
            {
                Name = "SalesMonthlyTable",
                Value = ((PerfDataSet)salesMonthlyResult.DataSet).SalesMonthlyTable
            };

            OrderSearchParameters parameter = new OrderSearchParameters();
            OrderSearchOptions op = new OrderSearchOptions();
            op.Namespace = "Mediachase.Commerce.Orders";            
            op.Classes.Add("PurchaseOrder");
            
            // Empty search parameters with only the PurchaseOrder class apply no date filter; the
            // counts below filter the results in memory by Modified, not by creation date.
            var purchaseOrders = OrderContext.Current.FindPurchaseOrders(parameter, op);
            DateTime dateTimeNow = DateTime.UtcNow;
            // Today starts at midnight of the current UTC date; the month and year bounds work the
            // same way from day 1 and from 1 January.
            var ordersToday = purchaseOrders.Where(o => o.Modified >= new DateTime(dateTimeNow.Year, dateTimeNow.Month, dateTimeNow.Day));
            // An enum's hash code is its underlying value and DayOfWeek counts Sunday as 0, so
            // this steps back to the latest Sunday at midnight; on a Wednesday (3) it subtracts 3
            // days.
            var ordersThisWeek = purchaseOrders.Where(o => o.Modified >= dateTimeNow.Date.AddDays(-dateTimeNow.DayOfWeek.GetHashCode()));
            var ordersThisMonth = purchaseOrders.Where(o => o.Modified >= new DateTime(dateTimeNow.Year, dateTimeNow.Month, 1));
            var ordersThisYear = purchaseOrders.Where(o => o.Modified >= new DateTime(dateTimeNow.Year, 1, 1));
                       
            return new Sales()
            {
                SalesSource = salesSource,
                SalesMonthlySource = salesMonthlySource,
                NumberOfOrdersAll = purchaseOrders.Count(),
                NumberOfOrdersToday = ordersToday.Count(),
                NumberOfOrdersThisWeek = ordersThisWeek.Count(),
                NumberOfOrdersThisMonth = ordersThisMonth.Count(),
                NumberOfOrdersThisYear = ordersThisYear.Count()
            };
        }

        public ActionResult ShowReport()
        {
            var sales = GetSalesSource();
            return View(new OrderModel() { Sales = sales });
        }

        [GadgetAction(TextResourceKey = "/EPiServer/Shell/Resources/Texts/Edit")]
        public ActionResult Configure(Guid gadgetId)
        {
            var settings = LoadSettings(gadgetId);
            return View(settings);
        }

        private Settings LoadSettings(Guid gadgetId)
        {
            // Takes the first stored record for the gadget; with none, a new unsaved Settings is
            // returned, so reading never writes to the store.
            var settings = Storage.Find<Settings>("GadgetId", gadgetId).FirstOrDefault();
            if (settings == null)
            {
                settings = new Settings(gadgetId) { UpdateInterval = 30 };
            }
            return settings;
        }

        [AcceptVerbs(HttpVerbs.Post), ValidateAntiForgeryToken]
        public ActionResult StoreConfiguration(
            Guid gadgetId,
            [Bind(Exclude = "GadgetId, Id")] Settings newSettings)
        {
            // A missing model or an interval below 1 adds a localized error under UpdateInterval,
            // and the Configure view is shown again.
            if (newSettings == null || newSettings.UpdateInterval < 1)
            {
                ModelState.AddModelError("UpdateInterval", LocalizationService.GetString("/Commerce/Gadget/OrderGadget/errors/invalidUpdateInterval"));
            }

            if (!ModelState.IsValid)
            {
                return View("Configure", newSettings);
            }

            // Only UpdateInterval is copied onto the loaded record, so GadgetId and Id, which
            // binding excludes, come from the stored or default record; if none existed, the
            // default object is saved.
            Settings settings = LoadSettings(gadgetId);
            settings.UpdateInterval = newSettings.UpdateInterval;
            Storage.Save(settings);
            return View("Index", settings);
        }

        public void OnDeleted(Guid gadgetId)
        {
            // Every record matching the gadget id is deleted, duplicates included.
            foreach (Settings settings in Storage.Find("GadgetId", gadgetId))
            {
                Storage.Delete(settings);
            }
        }

        /// <summary>
        /// Title and Description are static and resolve the localization service through the
        /// service locator on each read.
        /// </summary>
        public static string Title
        {
            get { return LocalizationService.GetString("/Commerce/Gadget/OrderGadget/Title"); }
        }

        public static string Description
        {
            get { return LocalizationService.GetString("/Commerce/Gadget/OrderGadget/description"); }
        }

        private static LocalizationService LocalizationService
        {
            get { return ServiceLocator.Current.GetInstance<LocalizationService>(); }
        }
    }
}
