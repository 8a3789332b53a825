using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net.Http;
using Amazon.S3;
using EPiServer.Commerce.ODP;
using EPiServer.Commerce.ODP.Internal;
using EPiServer.Commerce.ODP.Internal.Models;
using EPiServer.Framework.Localization;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Commerce.Tests.Part023
{
    public class PlatformSchemaTests
    {
        [Fact]
        public void RefusedSchemaCallsAreCountedAndAFailedReadGivesNoFields()
        {
            using (var client = new HttpClient { BaseAddress = new Uri(OdpServers.EndpointUrl) })
            {
                client.DefaultRequestHeaders.Add("x-api-key", "key-" + Guid.NewGuid().ToString("N"));
                var messages = new System.Collections.Generic.List<string>();

                client.CreateField(new SchemaObjectCreateField { Name = "Bad Name", Type = "string" }, messages.Add, NullLogger.Instance, "products", out var badName);
                client.CreateField(new SchemaObjectCreateField { Name = "color", Type = "string" }, messages.Add, NullLogger.Instance, "products", out var created);
                var fields = client.GetFields(messages.Add, NullLogger.Instance, "products", out var read);
                var none = client.GetFields(messages.Add, NullLogger.Instance, "no_such_object", out var failed);

                Assert.Equal(new[] { 1, 0, 0, 1 }, new[] { badName, created, read, failed });
                Assert.Contains("color", fields.Select(f => f.Name));
                Assert.Null(none);
                Assert.Equal(2, messages.Count);
                Assert.StartsWith("Error connecting to " + OdpServers.EndpointUrl + "v3/schema/objects/", messages[0]);
            }
        }

        [Fact]
        public void AnUploadToAMissingBucketIsRethrown()
        {
            var marketKey = OdpServers.NewMarketKey();
            marketKey.S3Options.BucketName = "no-such-bucket";
            using (var data = new MemoryStream(new byte[] { 1, 2, 3 }))
            {
                Assert.ThrowsAny<AmazonS3Exception>(() => AWSS3Helper.SendFile(data, "odp_test.csv", marketKey, null, LocalizationService.Current, NullLogger.Instance, default));
            }
        }

        [Fact]
        public void AppSettingsGiveMarketKeysPerMarketAndPerCatalog()
        {
            var settings = new ODPExportJobSettings();
            ODPExportJobSettingsTransform.Transform(settings, new NameValueCollection
            {
                { "episerver:odp.ExportOrders", "false" },
                { "episerver:odp.CustomerBatchSize", "20" },
                { "episerver:odp.US.EndpointUrl", "https://us.example.com/" },
                { "episerver:odp.US.AccessKey", "us-key" },
                { "episerver:odp.EndpointUrl.eu", "https://eu.example.com/" },
                { "episerver:odp.AccessKey.eu", "eu-key" },
                { "episerver:odp.MarketIds.eu", "DE; FR" },
                { "episerver:odp.Catalogs.eu", "Fashion;;Home" },
                { "episerver:odp.EndpointUrl.all", "https://all.example.com/" },
                { "episerver:odp.AccessKey.all", "all-key" },
                { "episerver:odp.MarketIds.all", "SE" }
            });

            Assert.False(settings.ExportOrders);
            Assert.Equal(20, settings.CustomerBatchSize);
            Assert.Equal(new[] { "US:us-key:https://us.example.com/", "SE:all-key:https://all.example.com/" },
                settings.MarketKeys.Select(k => k.MarketId + ":" + k.AccessKey + ":" + k.EndpointUrl));
            Assert.Equal(new[] { "Fashion", "Home" }, settings.MarketKeysByCatalog.Keys);
            Assert.Equal(new[] { "DE", "FR" }, settings.MarketKeysByCatalog["Home"].Select(k => k.MarketId));
        }
    }
}
