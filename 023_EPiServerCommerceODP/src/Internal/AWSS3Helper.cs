/*
 * Uploads one stream to an S3 bucket, or to an S3-compatible server when the market key names a
 * service URL, under the key's tracking id as folder. SendFile builds the client configuration
 * from the key's S3 options and wraps the stream in one upload request that reports progress to
 * the caller's notifier. It then tries the upload up to three times. S3 and HTTP errors go
 * straight to the caller; other failures are logged and retried, and the returned flag tells
 * whether any try succeeded.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Amazon;
using EPiServer.Framework.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Amazon.S3;
using Amazon.S3.Transfer;
using Amazon.S3.Model;
using System.Net.Http;

namespace EPiServer.Commerce.ODP.Internal
{
    public class AWSS3Helper
    {
        public static bool SendFile(
            Stream data,
            string fileName,
            MarketKey marketKey,
            Action<string> uiNotifier,
            LocalizationService localizationService,
            ILogger _logger,
            CancellationToken cancellationToken
            )
        {
            string trackingId = marketKey.TrackingId;
            string bucketName = marketKey.S3Options.BucketName;
            string accessKeyId = marketKey.S3Options.AccessKeyId;
            string secretAccessKey = marketKey.S3Options.SecretAccessKey;
            // A blank or whitespace Region falls back to us-east-1. That value serves both for the
            // regional endpoint and for signing requests against a service URL.
            string region = string.IsNullOrWhiteSpace(marketKey.S3Options.Region) ? "us-east-1" : marketKey.S3Options.Region;

            // Counts down only on failures that are retried, and is also the success signal
            // returned at the end.
            int numberOfRetry = 3;

            // A service URL takes the place of the region's host; the region then only signs the requests,
            // and the file goes whole rather than in signed chunks (see UnchunkedServiceUrlUploads).
            UnchunkedServiceUrlUploads.Register();
            var config = string.IsNullOrWhiteSpace(marketKey.S3Options.ServiceUrl)
                ? new AmazonS3Config
                {
                    RegionEndpoint = RegionEndpoint.GetBySystemName(region)
                }
                : new AmazonS3Config { ServiceURL = marketKey.S3Options.ServiceUrl, AuthenticationRegion = region, ForcePathStyle = true, RequestChecksumCalculation = Amazon.Runtime.RequestChecksumCalculation.WHEN_REQUIRED };
            using var client = new AmazonS3Client(
                accessKeyId,
                secretAccessKey,
                config
                );
            using TransferUtility utility = new(client);
            // The object key puts the file under the tracking id: tracking id abc and file
            // orders.csv give abc/orders.csv. AutoCloseStream is false, so the stream stays open
            // after the upload and the caller still owns and disposes it.
            TransferUtilityUploadRequest request = new()
            {
                BucketName = bucketName,
                Key = trackingId + "/" + fileName,
                InputStream = data,
                AutoCloseStream = false
            };

            // Each progress event pushes a localized sending message with the percent done, such
            // as 40%; the fallback text is used when the resource is missing.
            request.UploadProgressEvent += delegate (object sender, UploadProgressArgs e)
            {
                uiNotifier?.Invoke(localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/sendingfile",
                    $"Sending file... {e.PercentDone}%"));
            };

            while (numberOfRetry > 0)
            {
                try
                {
                    // The async upload is blocked on synchronously, so SendFile returns only after
                    // the upload has finished or thrown.
                    utility.UploadAsync(request, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();

                    _logger.LogInformation($"File successfully uploaded to S3 bucket: {bucketName}/{trackingId}/{fileName}");
                    break;
                }
                catch (Exception e)
                {
                    // S3 service errors and HTTP failures are rethrown at once and not retried, so
                    // the caller sees them unchanged.
                    if (e is AmazonS3Exception || e is HttpRequestException)
                    {
                        throw;
                    }

                    numberOfRetry--;

                    _logger.LogError(e, e.Message);
                }
            }

            // True after a success. After three retried failures numberOfRetry is 0 and the method
            // returns false.
            return numberOfRetry > 0;
        }
    }
}
