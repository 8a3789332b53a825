using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Amazon.S3;
using Amazon.S3.Model;
using EPiServer.Commerce.ODP;

namespace Commerce.Tests.Part023
{
    /// <summary>
    /// Where the data-platform stand-in (stubs/ODP, ODP_PORT or 5090) and s3rver (S3_PORT or 4568, bucket
    /// odp-export) listen, and a market key that points at both under its own access key and tracking id.
    /// </summary>
    internal static class OdpServers
    {
        public static string EndpointUrl => "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("ODP_PORT") ?? "5090") + "/";

        public static string S3Url => "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("S3_PORT") ?? "4568");

        public const string Bucket = "odp-export";

        public static MarketKey NewMarketKey() => new MarketKey
        {
            MarketIds = new List<string> { "US" },
            AccessKey = "key-" + Guid.NewGuid().ToString("N"),
            EndpointUrl = EndpointUrl,
            TrackingId = "track-" + Guid.NewGuid().ToString("N"),
            S3Options = new S3Options { BucketName = Bucket, AccessKeyId = "S3RVER", SecretAccessKey = "S3RVER", ServiceUrl = S3Url }
        };

        /// <summary>Reads the text of every file uploaded under the tracking id, in key order.</summary>
        public static List<string> ReadFiles(string trackingId, out List<string> keys)
        {
            using (var client = new AmazonS3Client("S3RVER", "S3RVER", new AmazonS3Config { ServiceURL = S3Url, ForcePathStyle = true, AuthenticationRegion = "us-east-1" }))
            {
                var listed = client.ListObjectsV2Async(new ListObjectsV2Request { BucketName = Bucket, Prefix = trackingId + "/" }).GetAwaiter().GetResult();
                keys = (listed.S3Objects ?? new List<S3Object>()).Select(o => o.Key).OrderBy(k => k).ToList();
                return keys.Select(key =>
                {
                    using (var response = client.GetObjectAsync(Bucket, key).GetAwaiter().GetResult())
                    using (var memory = new MemoryStream())
                    {
                        response.ResponseStream.CopyTo(memory);
                        return System.Text.Encoding.UTF8.GetString(memory.ToArray());
                    }
                }).ToList();
            }
        }
    }
}
