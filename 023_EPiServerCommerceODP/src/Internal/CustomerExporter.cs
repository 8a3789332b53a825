/*
 * Exports Commerce customer contacts to ODP as CSV uploads, making one pass for each distinct pair
 * of access key and endpoint in the options. For each pair it builds an HttpClient and makes sure
 * the customers schema has the commerce_cloud_id identifier and any fields from the handler. It
 * then pages through contacts, fetches their addresses, drops contacts whose email will not parse,
 * and hands the collected rows to SendDataToS3 once 40000 build up or paging ends. The
 * _exportResult field is replaced at the start of each export and collects error and exported
 * counts from the schema step and the uploads, so one instance should run one export at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using EPiServer.Commerce.ODP.Internal.Models;
using EPiServer.Framework.Localization;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce.Customers;
using Microsoft.Extensions.Logging;

namespace EPiServer.Commerce.ODP.Internal
{
    public class CustomerExporter : ICustomerExporter
    {
        private readonly ODPJobOptions _options;
        /// <summary>
        /// The {0} placeholder is filled in SendDataToS3 with a 17-digit UTC timestamp that runs
        /// down to milliseconds.
        /// </summary>
        private readonly string _fileNameFormat = "odp_customers_{0}.csv";
        private readonly ICustomerCustomFieldsHandler _customerCustomFieldsHandler;
        private readonly ILogger _logger;
        private readonly LocalizationService _localizationService;
        private readonly IHttpClientFactory _httpClientFactory;

        /// <summary>
        /// Shared by ExportData, UpdateSchema's caller and SendDataToS3 during a run, and returned
        /// to the caller at the end.
        /// </summary>
        private ExportResult _exportResult;
        /// <summary>
        /// Checked only after a whole batch is added, so a file can overshoot: with a batch size of
        /// 3000, fourteen batches give 42000 rows before the upload fires, while a batch size of
        /// 1000 reaches exactly 40000.
        /// </summary>
        private const int MaxFileLines = 40000;

        public CustomerExporter(ODPJobOptions options, IServiceProvider serviceProvider, ILogger<CustomerExporter> logger, LocalizationService localizationService, IHttpClientFactory httpClientFactory)
        {
            _options = options;
            _logger = logger;

            // The handler is optional; when none is registered the field stays null, and
            // UpdateSchema then only ensures the identifier.
            serviceProvider.TryGetExistingInstance<ICustomerCustomFieldsHandler>(out _customerCustomFieldsHandler);
            _localizationService = localizationService;
            _httpClientFactory = httpClientFactory;
        }

        /// <summary>
        /// Export CSV.
        /// </summary>
        /// <param name="fromDate">The from date.</param>
        /// <param name="toDate">The to date.</param>
        /// <param name="uiNotifier">The UI notifier.</param>
        /// <returns>The export result.</returns>
        public ExportResult Export(DateTime fromDate, DateTime toDate, Action<string> uiNotifier)
        {
            return ExportData(fromDate, toDate, uiNotifier);
        }

        /// <summary>
        /// Export CSV.
        /// </summary>
        /// <param name="uiNotifier">The UI notifier.</param>
        /// <returns>The export result.</returns>
        public ExportResult Export(Action<string> uiNotifier)
        {
            // With no dates, the undated GetCustomers overload pages through every contact.
            return ExportData(null, null, uiNotifier);
        }

        private ExportResult ExportData(DateTime? fromDate, DateTime? toDate, Action<string> uiNotifier)
        {
            _exportResult = new ExportResult();
            // Markets that share both credentials and endpoint collapse into one entry, so the
            // schema update and upload happen once per target. The first market in each group is
            // the one passed on to SendDataToS3.
            List<MarketKey> distinctMarketsAccessKeys = _options.MarketKeys
                                                .GroupBy(p => (p.AccessKey, p.EndpointUrl)).Select(g => g.First()).ToList();
            int fieldErrorCount;
            foreach (var marketKey in distinctMarketsAccessKeys)
            {
                var httpClient = _httpClientFactory.CreateClient();
                httpClient.BaseAddress = new Uri(marketKey.EndpointUrl);
                httpClient.DefaultRequestHeaders.Add("x-api-key", marketKey.AccessKey);
                // Schema errors are counted, but the export still goes on to send customers
                // afterwards.
                UpdateSchema(httpClient, uiNotifier, out fieldErrorCount);
                _exportResult.Refresh(fieldErrorCount, 0);

                // Offset into the contact list, advanced by the batch size on each pass; the row
                // and address lists are kept across passes until they are uploaded.
                int index = 0;
                List<CustomerContact> toExportCustomers = new List<CustomerContact>();
                List<CustomerAddress> toExportAddresses = new List<CustomerAddress>();
                while (true)
                {
                    IEnumerable<CustomerContact> customers = null;
                    // Both dates must be present for the dated query; if only one is given, the
                    // code falls back to paging through all contacts.
                    if (fromDate.HasValue && toDate.HasValue)
                    {
                        customers = GetCustomers(fromDate.Value, toDate.Value, index, _options.CustomerBatchSize);
                    }
                    else
                    {
                        customers = GetCustomers(index, _options.CustomerBatchSize);
                    }
                    // Addresses are fetched for the whole batch, including contacts that fail
                    // validation next; SendDataToS3 only looks up addresses for the rows it
                    // writes.
                    toExportAddresses.AddRange(GetCustomerAddresses(customers));
                    // ValidateContacts is lazy, so its warning logs are written while this loop
                    // enumerates it.
                    foreach (var c in ValidateContacts(customers))
                    {
                        toExportCustomers.Add(c);
                    }
                    // avoid ODP limitations, 1 file is maximum 40.000 lines
                    if (toExportCustomers.Count >= MaxFileLines)
                    {
                        SendDataToS3(toExportCustomers, toExportAddresses, marketKey, uiNotifier);
                        toExportCustomers.Clear();
                        toExportAddresses.Clear();
                    }

                    // An empty page ends the pass; rows below the threshold are sent as a final,
                    // smaller file. If the last upload came at exactly the threshold, the lists
                    // are empty and no extra file is sent.
                    if (customers == null || !customers.Any())
                    {
                        if (toExportCustomers.Any())
                        {
                            SendDataToS3(toExportCustomers, toExportAddresses, marketKey, uiNotifier);
                        }
                        uiNotifier?.Invoke(_localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/doneexportingcustomers", "Done exporting customers as CSV."));
                        break;
                    }

                    // The range shown is nominal: with index 0 and a batch size of 500 it reads "1
                    // - 500" even if the page held fewer contacts.
                    uiNotifier?.Invoke(string.Format(_localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/exportingcustomers", "Exporting customers {0} as CSV..."), (index + 1) + " - " + (index + _options.CustomerBatchSize)));

                    index += _options.CustomerBatchSize;
                }
            }
            return _exportResult;
        }

        /// <summary>
        /// Gets the customers.
        /// </summary>
        /// <param name="index">The index that we start getting the customers from.</param>
        /// <param name="pageSize">The maximum number of customers to return.</param>
        /// <returns>The customers.</returns>
        protected virtual IEnumerable<CustomerContact> GetCustomers(int index, int pageSize)
        {
            return CustomerContext.Current.GetContacts(index, pageSize);
        }

        /// <summary>
        /// Gets the customers.
        /// </summary>
        /// <param name="fromDate">From created date.</param>
        /// <param name="toDate">To created date.</param>
        /// <param name="index">The index that we start getting the customers from.</param>
        /// <param name="pageSize">The maximum number of customers to return.</param>
        /// <returns>The customers.</returns>
        protected virtual IEnumerable<CustomerContact> GetCustomers(
            DateTime fromDate,
            DateTime toDate,
            int index,
            int pageSize)
        {
            return CustomerContext.Current.GetContacts(fromDate, toDate, index, pageSize);
        }

        /// <summary>
        /// Sends the data to S3.
        /// </summary>
        /// <param name="customers">The customers.</param>
        /// <param name="addresses">The customer addresses.</param>
        /// <param name="marketKey">Market keys.</param>
        /// <param name="uiNotifier">The UI notifier.</param>
        protected virtual void SendDataToS3(IEnumerable<CustomerContact> customers, IEnumerable<CustomerAddress> addresses, MarketKey marketKey, Action<string> uiNotifier)
        {
            var fileName = string.Format(_fileNameFormat, DateTime.UtcNow.ToString("yyyyMMddHHmmssfff"));
            // Groups the addresses by ContactId so each customer's addresses can be looked up by
            // key.
            var customerAddresses = addresses.GroupBy(x => x.ContactId).ToDictionary(x => x.Key, x => x.ToList());
            using (var stream = new MemoryStream())
            using (var streamWriter = new StreamWriter(stream, Encoding.UTF8))
            {
                streamWriter.WriteLine(GetCustomerCSVHeader());
                using (var customerEnumerator = customers.GetEnumerator())
                {
                    while (customerEnumerator.MoveNext())
                    {
                        var customer = customerEnumerator.Current;
                        CustomerAddress address = null;
                        // A contact with no addresses gets empty address columns.
                        var customerAddress = customerAddresses.ContainsKey(customer.PrimaryKeyId) ? customerAddresses[customer.PrimaryKeyId] : null;
                        if (customerAddress != null && customerAddress.Any())
                        {
                            // The preferred shipping address is used when it is among the
                            // contact's addresses; if no preferred id is set or none matches, the
                            // first address is used instead.
                            address = customerAddress.FirstOrDefault(x => x.PrimaryKeyId == customer.PreferredShippingAddressId.GetValueOrDefault());
                            if (address == null)
                            {
                                address = customerAddress.FirstOrDefault();
                            }
                        }
                        WriteContactModelToStream(streamWriter, customer, address);
                    }
                }

                // Flushing pushes the writer's buffered UTF-8 bytes into the MemoryStream; without
                // it the upload would miss the end of the file.
                streamWriter.Flush();
                uiNotifier?.Invoke(_localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/sendingfile", "Sending file..."));
                // A failed upload counts as one error and adds no exported customers; those rows
                // are not retried, because the caller clears its lists anyway.
                if (!AWSS3Helper.SendFile(stream, fileName, marketKey, uiNotifier, _localizationService, _logger, default(CancellationToken)))
                {
                    uiNotifier?.Invoke(_localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/sendfilefailed", "Send file failed."));
                    _exportResult.Refresh(1, 0);
                    return;
                }
                // Only a successful upload adds the number of rows sent to the exported count.
                _exportResult.Refresh(0, customers.Count());
                uiNotifier?.Invoke(_localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/sendfilesuccess", "Send file successfully."));
            }
        }

        /// <summary>
        /// Gets the customer addresses.
        /// </summary>
        /// <param name="customers">The customers.</param>
        /// <returns></returns>
        protected virtual IEnumerable<CustomerAddress> GetCustomerAddresses(IEnumerable<CustomerContact> customers)
        {
            // Loads the addresses for a whole batch in one query, using an In filter over the
            // contact ids.
            var filter = new FilterElement("ContactId", FilterElementType.In, customers.Select(x => x.PrimaryKeyId));
            return BusinessManager.List("Address", new[] { filter }).OfType<CustomerAddress>();
        }

        /// <summary>
        /// Passes through contacts that have no email or a parsable one; the others are logged with
        /// their name and id, then left out of the export.
        /// </summary>
        private IEnumerable<CustomerContact> ValidateContacts(IEnumerable<CustomerContact> contacts)
        {
            foreach (var contact in contacts)
            {
                if (HasValidEmail(contact))
                {
                    yield return contact;
                }
                else
                {
                    _logger.LogWarning($"Skipping contact {contact.FullName}, Id {contact.PrimaryKeyId} as '{contact.Email}' is invalid email address");
                }
            }
        }

        private bool HasValidEmail(CustomerContact contact)
        {
            // A missing or empty email counts as valid, so such contacts are exported with a blank
            // email column.
            if (string.IsNullOrEmpty(contact.Email))
            {
                return true;
            }

            try
            {
                // The MailAddress constructor throws on a malformed address; the catch-all below
                // turns any exception into false.
                _ = new System.Net.Mail.MailAddress(contact.Email);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns, through errorCount, the sum of the failures from fetching fields, creating the
        /// identifier and creating each missing custom field; each failed call adds one.
        /// </summary>
        private void UpdateSchema(HttpClient httpClient, Action<string> uiNotifier, out int errorCount)
        {
            // build schema fields
            errorCount = 0;
            // get fields
            uiNotifier?.Invoke(string.Format(_localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/updateschema", "Updating schema for object {0} in ODP if necessary..."), "customers"));
            try
            {
                // When fetching fails, GetFields returns null and an empty list is used instead,
                // so the identifier and every handler field are then attempted as new.
                var obtainedFields = httpClient.GetFields(uiNotifier, _logger, "customers", out errorCount) ?? new List<SchemaObjectField>();
                if (!obtainedFields.Any(x => x.Name.Equals("commerce_cloud_id")))
                {
                    httpClient.CreateIdentifier(new CreateIdentifier()
                    {
                        Name = "commerce_cloud_id",
                        DisplayName = "Last Seen Commerce Cloud Commerce ID",
                        PublicRead = false,
                        Messaging = false,
                        MergeConfidence = "high"
                    }, uiNotifier, _logger, out var idErrorCount);
                    errorCount += idErrorCount;
                }
                // Only fields whose names the schema does not already list are created; without a
                // handler, nothing is attempted here.
                foreach (var field in _customerCustomFieldsHandler?.CreateFields() ?? new List<SchemaObjectCreateField>())
                {
                    if (!obtainedFields.Any(x => x.Name == field.Name))
                    {
                        httpClient.CreateField(field, uiNotifier, _logger, "customers", out var fieldErrorCount);
                        errorCount += fieldErrorCount;
                    }
                }
            }
            catch (System.Net.Http.HttpRequestException exc)
            {
                // Any HttpRequestException that reaches here is logged and counted as one error,
                // and the rest of the schema steps are skipped.
                _logger.LogError(exc, exc.Message);
                errorCount += 1;
            }
            uiNotifier?.Invoke(string.Format(_localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/doneupdateschema", "Done updating schema for object {0} in ODP if necessary..."), "customers"));
        }

        private string GetCustomerCSVHeader()
        {
            // The column order must match the value order in WriteContactModelToStream.
            var header = new string[]
            {
                "commerce_cloud_id",
                "first_name",
                "last_name",
                "name",
                "email",
                "city",
                "country",
                "state",
                "street1",
                "street2",
                "zip"
            };

            return string.Join(",", header);
        }

        /// <summary>
        /// Requires the contact to have a PrimaryKeyId, because Value is read directly; address
        /// columns are empty when no address was chosen.
        /// </summary>
        private void WriteContactModelToStream(StreamWriter streamWriter, CustomerContact contact, CustomerAddress address)
        {
            var newLine = new string[]
            {
                contact.PrimaryKeyId.Value.ToString(),
                contact.FirstName,
                contact.LastName,
                contact.FullName,
                contact.Email,
                address != null ? address.City : string.Empty,
                address != null ? address.CountryName : string.Empty,
                address != null ? address.RegionName : string.Empty,
                address != null ? address.Line1 : string.Empty,
                address != null ? address.Line2 : string.Empty,
                address != null ? address.PostalCode : string.Empty
            };
            var conversionResult = new StringBuilder();
            conversionResult.Append(CsvConverter.FromStrings(newLine));
            //remove last comma
            conversionResult.Remove(conversionResult.Length - 1, 1);
            // WriteLine ends the row with the writer's own newline sequence.
            streamWriter.WriteLine(conversionResult.ToString());
        }
    }
}
