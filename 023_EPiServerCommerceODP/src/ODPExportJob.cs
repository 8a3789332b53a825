/*
 * Runs the scheduled export of customers, catalog and orders to ODP, in that order, each only when
 * its option is on. Execute first checks every market key and throws one configuration error
 * listing all problems, so no export starts with bad settings. Each export sends either the window
 * since its last saved timestamp or, when delta is off or no timestamp exists, everything. It
 * saves the run's start time in a shared settings token in the dynamic data store only when it
 * reported no errors. S3 and HTTP failures end the job as configuration errors; any other failure
 * or reported error ends it with an error summary.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using EPiServer.Commerce.ODP.Internal;
using EPiServer.Commerce.ODP.Internal.Models;
using EPiServer.Data.Dynamic;
using EPiServer.Framework.Localization;
using EPiServer.Scheduler;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using Mediachase.Commerce;
using Mediachase.Commerce.Markets;
using Microsoft.Extensions.Logging;
using EPiServer.PlugIn;
using Microsoft.Extensions.DependencyInjection;
using System.Net.Http;

namespace EPiServer.Commerce.ODP
{
    /// <summary>
    /// Restartable lets the scheduler start the job again after an interrupted run; the delta
    /// timestamps are only advanced after each export finishes without errors, so a restarted run
    /// or the run after a failed one exports the same window again.
    /// </summary>
    [EPiServer.PlugIn.ScheduledPlugIn(DisplayName = "Export data To ODP", Description = "Export data to Episerver ODP.", LanguagePath = "/Commerce/scheduledjobs/odpexportjob", Restartable = true, GUID = "b52f3957-0f8c-4eb1-8518-d5c863a6a711")]
    [ServiceConfiguration]
    public class ODPExportJob : ScheduledJobBase
    {
        /// <summary>
        /// Supplies the export switches, the delta switch and the market keys read throughout the
        /// job.
        /// </summary>
        private readonly ODPJobOptions _options;

        private readonly EPiServer.Framework.Localization.LocalizationService _localizationService;
        private readonly IProductExporter _productExporter;
        private readonly IOrderExporter _orderExporter;
        private readonly ICustomerExporter _customerExporter;
        private readonly IMarketService _marketService;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly ILogger _logger;
        private readonly ISiteDefinitionRepository _siteDefinitionRepository;
        private readonly DynamicDataStoreFactory _storeFactory;

        public ODPExportJob(ISiteDefinitionRepository siteDefinitionRepository,
            ODPJobOptions options,
            EPiServer.Framework.Localization.LocalizationService localizationService,
            IProductExporter productExporter,
            IMarketService marketService,
            ILogger<ODPExportJob> logger,
            IOrderExporter orderExporter,
            ICustomerExporter customerExporter,
            IHttpClientFactory httpClientFactory,
            DynamicDataStoreFactory storeFactory)
        {
            _localizationService = localizationService;
            _options = options;
            _productExporter = productExporter;
            _marketService = marketService;
            _logger = logger;
            _orderExporter = orderExporter;
            _customerExporter = customerExporter;
            _httpClientFactory = httpClientFactory;
            _siteDefinitionRepository = siteDefinitionRepository;
            _storeFactory = storeFactory;
        }

        /// <summary>
        /// Looks the store up on every access and creates it when it does not exist yet, so the
        /// settings token has a place even on the first run.
        /// </summary>
        private DynamicDataStore ODPJobSettingTokenStore
        {
            get
            {
                var store = _storeFactory.GetStore(typeof(ODPJobSettingToken));
                return store ?? _storeFactory.CreateStore(typeof(ODPJobSettingToken));
            }
        }

        public override string Execute()
        {
            OnStatusChanged(string.Format("Starting execution of {0}", this.GetType()));
            // Throws before any export when a setting is wrong, so the run ends without touching
            // data or timestamps.
            ValidateJobSettings();

            var results = new List<ExportResult>();
            // One exception stops the remaining exports. If the customer export throws, catalog
            // and orders do not run in this execution; a timestamp saved by an export that already
            // finished stays saved.
            try
            {
                if (_options.ExportCustomers)
                {
                    results.Add(this.ExportCustomers());
                }

                if (_options.ExportCatalog)
                {
                    results.Add(this.ExportProducts());
                }
                
                if (_options.ExportOrders)
                {
                    results.Add(this.ExportOrders());
                }
            }
            catch (Exception e)
            {
                // S3 and HTTP failures become configuration errors. A message containing Access
                // Denied is replaced with a hint to check the credentials.
                if (e is HttpRequestException || e is Amazon.S3.AmazonS3Exception)
                {
                    var message = e.Message.Contains("Access Denied") ? "Access Denied. Please check ODP credential settings." : e.Message;
                    _logger.LogError(message);
                    throw new ConfigurationErrorsException(message);
                }

                _logger.LogError(e, e.Message);
                // Any other exception counts as one error, so the check below fails the run.
                results.Add(new ExportResult() { ErrorCount = 1 });
            }

            // Totals over all results. Customers with 0 errors and orders with 2 give a failure
            // reporting 2 errors, together with the summed exported and failed item counts.
            if (results.Sum(i => i.ErrorCount) > 0)
            {
                throw new InvalidOperationException(
                    $"The data was exported with {results.Sum(i => i.ErrorCount)} errors. There're {results.Sum(i => i.ExportedItemsCount)} items exported successfull, {results.Sum(i => i.ItemsWithErrors.Count)} items exported fail. See log file for details.");
            }

            // Reached only when every export that ran reported zero errors.
            return _localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/successmessage");
        }

        /// <summary>
        /// Collects every problem across all market keys before throwing once, so one run shows the
        /// full list.
        /// </summary>
        private void ValidateJobSettings()
        {
            var errorMessages = new List<string>();

            // A null list is reported too, and the loop below then runs over an empty sequence.
            if (_options.MarketKeys == null || !_options.MarketKeys.Any())
            {
                errorMessages.Add(_localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/nomarketkeys", "Valid endpoint and access key for market is required.  Please configure ODPJobOptions for scheduled job to function."));
            }

            // Sites and markets are loaded once and reused for every key.
            var sites = _siteDefinitionRepository.List();
            var markets = _marketService.GetAllMarkets();
            foreach (var marketKey in _options.MarketKeys ?? Enumerable.Empty<MarketKey>())
            {
                // One client per key, whose base address is the endpoint probed below.
                var http = _httpClientFactory.CreateClient();
                // A missing EndpointUrl is reported by the check below and not probed.
                http.BaseAddress = string.IsNullOrEmpty(marketKey.EndpointUrl) ? null : new Uri(marketKey.EndpointUrl);
                // SiteId is optional. When given, it must equal the text form of some site's Id.
                if (!string.IsNullOrWhiteSpace(marketKey.SiteId) &&
                    !sites.Any(x => x.Id.ToString() == marketKey.SiteId))
                {
                    errorMessages.Add(string.Format(
                        _localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/invalidsiteid",
                            "Site Id " + marketKey.SiteId + " is invalid."), marketKey.SiteId));
                }

                // The key-level checks sit inside this loop, so they repeat for each market id. A
                // key with two market ids and no access key adds two messages, and its endpoint is
                // probed twice.
                foreach (var marketId in marketKey.MarketIds)
                {
                    // The configured string is converted to MarketId for the comparison, and an id
                    // matching none of the markets is reported.
                    if (markets.FirstOrDefault(m => m.MarketId == (MarketId)marketId) == null)
                    {
                        errorMessages.Add(string.Format(
                            _localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/invalidmarket",
                                "Market " + marketId + " does not exists."), marketId));
                    }

                    // The messages name the market id being checked.
                    if (string.IsNullOrEmpty(marketKey.EndpointUrl))
                    {
                        errorMessages.Add(string.Format(
                            _localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/noendpoint",
                                $"Market {marketId} endpoint url is null"), marketId));
                    }

                    if (string.IsNullOrEmpty(marketKey.AccessKey))
                    {
                        errorMessages.Add(string.Format(
                            _localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/nokey",
                                $"Market {marketId} access key is null"), marketId));
                    }

                    if (string.IsNullOrEmpty(marketKey.TrackingId))
                    {
                        errorMessages.Add(string.Format(
                            _localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/notrackingid",
                                $"Market {marketId} tracking id is null"), marketId));
                    }

                    if (marketKey.S3Options == null)
                    {
                        errorMessages.Add(string.Format(
                            _localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/nos3options",
                                $"Market {marketId} S3 options is null"), marketId));
                    }
                    else
                    {
                        // The S3 fields are checked only when S3 options exist, so a missing block
                        // gives one message instead of three.
                        if (string.IsNullOrEmpty(marketKey.S3Options.BucketName))
                        {
                            errorMessages.Add(string.Format(
                                _localizationService.GetString(
                                    "/Commerce/scheduledjobs/odpexportjob/nos3bucketname",
                                    $"Market {marketId} S3 options bucket name is null"),
                                marketId));
                        }

                        if (string.IsNullOrEmpty(marketKey.S3Options.AccessKeyId))
                        {
                            errorMessages.Add(string.Format(
                                _localizationService.GetString(
                                    "/Commerce/scheduledjobs/odpexportjob/nos3accesskeyid",
                                    $"Market {marketId} S3 options access key id is null"),
                                marketId));
                        }

                        if (string.IsNullOrEmpty(marketKey.S3Options.SecretAccessKey))
                        {
                            errorMessages.Add(string.Format(
                                _localizationService.GetString(
                                    "/Commerce/scheduledjobs/odpexportjob/nos3secretaccesskey",
                                    $"Market {marketId} S3 options secret access key is null"),
                                marketId));
                        }
                    }

                    // Sends a GET to the endpoint root. Only HttpRequestException is recorded;
                    // GetAsync raises it for failed connections, not for error status codes. Other
                    // exceptions leave this method and end the run.
                    try
                    {
                        if (http.BaseAddress != null)
                            http.GetAsync("").GetAwaiter().GetResult();
                    }
                    catch (HttpRequestException)
                    {
                        errorMessages.Add("Error connecting to " + marketKey.EndpointUrl);
                    }
                }
            }

            // All messages are joined with newlines into one log entry and one exception.
            if (errorMessages.Any())
            {
                var message = string.Join("\n", errorMessages);
                _logger.LogError(message);
                throw new ConfigurationErrorsException(message);
            }
        }

        /// <summary>
        /// Runs a delta export from the last saved timestamp when one exists and delta is enabled;
        /// otherwise exports the whole catalog. Either way it records this run's start time when the
        /// export reported no errors.
        /// </summary>
        private ExportResult ExportProducts()
        {
            var settings = this.GetJobSettings();
            // Taken before the export starts, so changes made while it runs fall into the next
            // window.
            var now = DateTime.UtcNow;
            if (!_options.DisableDeltaExport && (settings.LastRunExportProduct != null))
            {
                OnStatusChanged(_localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/exportingcatalogs",
                     "Started export of catalog"));
                // The delta window in UTC runs from the saved timestamp to one tick before now,
                // and now becomes the next start. A run at 11:00 after one at 10:00 sends 10:00 to
                // 10:59:59.9999999 and saves 11:00.
                var deltaResult = _productExporter.Export(
                    settings.LastRunExportProduct.Value,
                    now.AddTicks(-1),
                    OnStatusChanged);
                OnStatusChanged(_localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/doneexportingcatalogs",
                    "Finished export of catalog"));

                // Saved only after a successful export; if the export throws or reports errors, the
                // timestamp stays unchanged and the next run exports the same window again.
                if (deltaResult.ErrorCount == 0)
                {
                    settings.LastRunExportProduct = now;
                    this.SaveJobSettings(settings);
                }
                // The delta result is returned whether or not the timestamp moved, and Execute
                // totals its errors.
                return deltaResult;
            }

            OnStatusChanged(_localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/exportingcatalogs",
                "Started export of catalog"));
            // Full export with no window, used when delta is disabled or no timestamp is stored.
            var result = _productExporter.Export(OnStatusChanged);
            OnStatusChanged(_localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/doneexportingcatalogs",
                "Finished export of catalog"));

            // Saving the time after a full export lets the next run start a delta from here when
            // delta is enabled.
            if (result.ErrorCount == 0)
            {
                settings.LastRunExportProduct = now;
                this.SaveJobSettings(settings);
            }
            return result;
        }

        /// <summary>
        /// Follows the same flow as the catalog export, with its own timestamp. The bounds handed
        /// to the order exporter are converted to local time, whereas the catalog export passes
        /// UTC.
        /// </summary>
        private ExportResult ExportOrders()
        {
            var settings = this.GetJobSettings();
            var now = DateTime.UtcNow;
            if (!_options.DisableDeltaExport && (settings.LastRunExportOrder != null))
            {
                OnStatusChanged(_localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/exportingorders",
                        "Started export of orders"));
                // ToLocalTime treats a value of unspecified kind as UTC, so the saved time and now
                // both move to the server's local clock. The end is again one tick before now.
                var deltaResult = _orderExporter.Export(
                    settings.LastRunExportOrder.Value.ToLocalTime(),
                    now.ToLocalTime().AddTicks(-1),
                    OnStatusChanged);
                OnStatusChanged(_localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/doneexportingorders",
                    "Finished export of orders"));

                // Only an error-free run moves the order timestamp, so a failed window is sent
                // again on the next run.
                if (deltaResult.ErrorCount == 0)
                {
                    settings.LastRunExportOrder = now;
                    this.SaveJobSettings(settings);
                }
                return deltaResult;
            }

            OnStatusChanged(_localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/exportingorders",
                "Started export of orders"));
            var result = _orderExporter.Export(OnStatusChanged);
            OnStatusChanged(_localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/doneexportingorders",
                "Finished export of orders"));

            if (result.ErrorCount == 0)
            {
                settings.LastRunExportOrder = now;
                this.SaveJobSettings(settings);
            }
            return result;
        }

        /// <summary>
        /// Follows the same flow as the order export, using the customer timestamp and bounds
        /// converted to local time.
        /// </summary>
        private ExportResult ExportCustomers()
        {
            var settings = this.GetJobSettings();
            var now = DateTime.UtcNow;
            if (!_options.DisableDeltaExport && (settings.LastRunExportCustomer != null))
            {
                OnStatusChanged(_localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/exportingcustomers",
                    "Started export of customers"));
                // The end bound is one tick before the value saved on success, so consecutive
                // customer windows do not both contain now.
                var deltaResult = _customerExporter.Export(
                    settings.LastRunExportCustomer.Value.ToLocalTime(),
                    now.ToLocalTime().AddTicks(-1),
                    OnStatusChanged);
                OnStatusChanged(_localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/doneexportingcustomers",
                    "Finished export of customers"));

                if (deltaResult.ErrorCount == 0)
                {
                    settings.LastRunExportCustomer = now;
                    this.SaveJobSettings(settings);
                }
                return deltaResult;
            }

            OnStatusChanged(_localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/exportingcustomers",
                "Started export of customers"));
            // A full customer export also records now on success, so later runs are deltas.
            var result = _customerExporter.Export(OnStatusChanged);
            OnStatusChanged(_localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/doneexportingcustomers",
                "Finished export of customers"));

            if (result.ErrorCount == 0)
            {
                settings.LastRunExportCustomer = now;

                this.SaveJobSettings(settings);
            }
            return result;
        }

        /// <summary>
        /// Each export saves the token it just read. Because GetJobSettings reads it anew, that
        /// token already holds the timestamps saved by the exports before it.
        /// </summary>
        private void SaveJobSettings(ODPJobSettingToken settings)
        {
            this.ODPJobSettingTokenStore.Save(settings);
        }

        /// <summary>
        /// Uses the first stored token, and a new token when none exists.
        /// </summary>
        private ODPJobSettingToken GetJobSettings()
        {
            return this.ODPJobSettingTokenStore.Items<ODPJobSettingToken>().FirstOrDefault() ?? new ODPJobSettingToken();
        }
    }
}
