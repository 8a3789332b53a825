/*
 * Builds commerce reports and publishes them as media content. Each export method creates a new
 * ReportingMediaData item and writes a zip blob holding one CSV entry. The entry gets a UTF-8
 * header, then the records from ReportingDataLoader, buffered and written in batches of BatchSize
 * lines. The method then deletes any report of the same name under the target folder, publishes
 * the new item and returns its reference. The aggregated sales query passes the server's current
 * UTC offset to the loader. The service is a singleton, so it keeps no per-call state in fields.
 */
using EPiServer.Commerce.Marketing;
using EPiServer.Commerce.Reporting.Order.Internal.DataAccess;
using EPiServer.Commerce.Reporting.Order.ReportingModels;
using EPiServer.Core;
using EPiServer.DataAccess;
using EPiServer.Framework.Blobs;
using EPiServer.Security;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace EPiServer.Commerce.Reporting.Order.Internal
{
    [ServiceConfiguration(ServiceType = typeof(IReportingService), Lifecycle = ServiceInstanceScope.Singleton)]
    public class DefaultReportingService : IReportingService
    {
        private readonly IBlobFactory _blobFactory;
        private readonly IContentRepository _contentRepository;
        private readonly IUrlSegmentGenerator _urlSegmentGenerator;
        private readonly ReportingDataLoader _reportingDataLoader;
        /// <summary>
        /// Number of records buffered before they are written to the zip entry. For example, 1,203
        /// records are written as two batches of 500 inside the loop and a final batch of 203 after
        /// it.
        /// </summary>
        private const int BatchSize = 500;

        public DefaultReportingService(
            IBlobFactory blobFactory,
            IContentRepository contentRepository,
            IUrlSegmentGenerator urlSegmentGenerator,
            ReportingDataLoader reportingDataLoader)
        {
            _blobFactory = blobFactory;
            _contentRepository = contentRepository;
            _urlSegmentGenerator = urlSegmentGenerator;
            _reportingDataLoader = reportingDataLoader;
        }

        /// <summary>
        /// Create and save order data commerce reporting for defined period
        /// </summary>
        public virtual ContentReference ExportOrderDataAsCsv(DateTime fromDate, DateTime toDate)
        {
            // The new media item is created under the order reporting root. It is not saved until
            // its blob has been fully written and the item has been named.
            var reportContent = _contentRepository.GetDefault<ReportingMediaData>(CommerceReportingFolder.ReportingRoot);

            var blob = _blobFactory.CreateBlob(reportContent.BinaryDataContainer, ".commercereport");
            // Dates use the dd-MMM-yyyy pattern in the invariant culture, so the name and the
            // duplicate lookup don't change with the server culture. Only the day is kept, so two
            // exports over the same days give the same name, and the later export replaces the
            // earlier one.
            var reportName = $"OrderData-from-{fromDate.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture)}-to-{toDate.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture)}";

            using (var stream = blob.OpenWrite())
            {

                // leaveOpen is false, so disposing the archive also closes the blob stream. The
                // nested using disposes the entry stream first, and the archive writes its central
                // directory when it is disposed, so the blob is complete only after both using
                // blocks end.
                using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, false))
                using (var zipFileEntryStream = archive.CreateEntry($"{reportName}.csv").Open())
                {
                    // write header
                    var headerByte = Encoding.UTF8.GetBytes(LineItemReportingModel.GetOrderCSVHeader() + Environment.NewLine);
                    zipFileEntryStream.Write(headerByte, 0, headerByte.Length);
                    // Both dates are converted to UTC before the query. ToUniversalTime treats a
                    // DateTime of unspecified kind as local time.
                    var models = _reportingDataLoader.GetReportingData(fromDate.ToUniversalTime(), toDate.ToUniversalTime());
                    var batchItems = new List<LineItemReportingModel>();

                    foreach (var model in models)
                    {
                        batchItems.Add(model);
                        if (batchItems.Count == BatchSize)
                        {
                            WriteReportingModelToStream(zipFileEntryStream, batchItems);
                            batchItems.Clear();
                        }
                    }

                    // Writes the remainder that is smaller than BatchSize. When the loader returns
                    // nothing, the entry holds only the header line.
                    if (batchItems.Any())
                    {
                        WriteReportingModelToStream(zipFileEntryStream, batchItems);
                    }
                }
            }

            // Assigned after the using blocks, so the content points at a blob whose zip data has
            // been fully written and closed.
            reportContent.BinaryData = blob;
            // Delete any existing report with the same name
            reportContent.Name = $"{reportName}.zip";
            // Runs before Save, so the item published next is the only one left with this name
            // under the folder.
            DeleteDuplicatedReport(CommerceReportingFolder.ReportingRoot, reportContent.Name);

            // Passes NoAccess as the required access level, so the save does not depend on the
            // current user's rights.
            return _contentRepository.Save(reportContent, SaveAction.Publish, AccessLevel.NoAccess);
        }

        /// <summary>
        /// Create and save subscription data commerce reporting for defined period
        /// </summary>
        public ContentReference ExportSubscriptionDataAsCsv(DateTime fromDate, DateTime toDate)
        {
            // Same flow as the order export, but it uses the subscription reporting root, the
            // subscription header and the subscription loader query. The duplicate check is
            // limited to this folder.
            var reportContent = _contentRepository.GetDefault<ReportingMediaData>(CommerceReportingFolder.SubscriptionReportingRoot);

            var blob = _blobFactory.CreateBlob(reportContent.BinaryDataContainer, ".commercereport");
            var reportName = $"SubscriptionData-from-{fromDate.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture)}-to-{toDate.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture)}";

            using (var stream = blob.OpenWrite())
            {
                using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, false))
                using (var zipFileEntryStream = archive.CreateEntry($"{reportName}.csv").Open())
                {
                    // write header
                    var headerByte = Encoding.UTF8.GetBytes(LineItemSubscriptionReportingModel.GetSubscriptionCSVHeader() + Environment.NewLine);
                    zipFileEntryStream.Write(headerByte, 0, headerByte.Length);
                    var models = _reportingDataLoader.GetSubscriptionReportingData(fromDate.ToUniversalTime(), toDate.ToUniversalTime());
                    var batchItems = new List<LineItemSubscriptionReportingModel>();

                    foreach (var model in models)
                    {
                        batchItems.Add(model);
                        if (batchItems.Count == BatchSize)
                        {
                            WriteReportingModelToStream(zipFileEntryStream, batchItems);
                            batchItems.Clear();
                        }
                    }

                    if (batchItems.Any())
                    {
                        WriteReportingModelToStream(zipFileEntryStream, batchItems);
                    }
                }
            }

            reportContent.BinaryData = blob;
            // Delete any existing report with the same name
            reportContent.Name = $"{reportName}.zip";
            DeleteDuplicatedReport(CommerceReportingFolder.SubscriptionReportingRoot, reportContent.Name);

            return _contentRepository.Save(reportContent, SaveAction.Publish, AccessLevel.NoAccess);
        }

        /// <summary>
        /// Get the sales report aggregated by day
        /// </summary>
        public virtual IEnumerable<SalesByDayReportingModel> GetAggregatedReportingData()
        {
            // UTC offset = Local Server time - UTC time (in minutes)
            var timeZoneOffset = TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow);

            // The offset is in minutes and positive east of UTC, so a server at UTC+2 passes 120
            // and one at UTC-5 passes -300. It is the offset in effect at this moment, including
            // any daylight saving that is currently active.
            return _reportingDataLoader.GetAggregatedReportingData((decimal)timeZoneOffset.TotalMinutes);
        }

        private void WriteReportingModelToStream(Stream entryStream, IEnumerable<LineItemReportingModel> models)
        {
            foreach (var model in models)
            {
                // Each line is the model's string form followed by Environment.NewLine, so line
                // endings follow the server platform, as they do for the header.
                var entryBytes = Encoding.UTF8.GetBytes(model + Environment.NewLine);
                entryStream.Write(entryBytes, 0, entryBytes.Length);
            }
        }

        /// <summary>
        /// Deletes the <see cref="IContentMedia"/> found by URL segment for the given parent.
        /// </summary>
        private void DeleteDuplicatedReport(ContentReference parentLink, string reportName)
        {
            // Looks the report up by the URL segment generated from its name, not by the name
            // itself, and only in the invariant culture. Content found there that is not
            // IContentMedia is treated as absent, and nothing is deleted.
            var content = _contentRepository
                .GetBySegment(parentLink, _urlSegmentGenerator.Create(reportName), CultureInfo.InvariantCulture)
                as IContentMedia
                ;

            if (content == null)
            {
                return;
            }

            // The blob container is deleted before the content item, so the stored zip data is
            // removed along with it. The true argument is the force-delete flag.
            _blobFactory.Delete(content.BinaryDataContainer);
            _contentRepository.Delete(content.ContentLink, true, AccessLevel.NoAccess);
        }
    }
}
