using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using EPiServer.Commerce.ODP;
using EPiServer.Commerce.ODP.Internal;
using EPiServer.Commerce.ODP.Internal.Models;
using EPiServer.Framework.Localization;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Customers;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Xunit;

namespace Commerce.Tests.Part023
{
    /// <summary>
    /// The customer export, registered as AddODPIntegration does, on contacts made in memory (its paging methods are
    /// the exporter's own extension points), against the data-platform stand-in and s3rver.
    /// </summary>
    public class CustomerExportTests
    {
        private sealed class LoyaltyFields : ICustomerCustomFieldsHandler
        {
            public IEnumerable<SchemaObjectCreateField> CreateFields() => new[] { new SchemaObjectCreateField { Name = "loyalty_tier", DisplayName = "Loyalty tier", Type = "string" } };
        }

        internal static IServiceProvider Services(ODPJobOptions options)
        {
            var services = new ServiceCollection();
            services.AddLogging();
            services.AddODPIntegration();
            services.AddSingleton(options);
            services.AddSingleton(LocalizationService.Current);
            services.AddSingleton<ICustomerCustomFieldsHandler, LoyaltyFields>();
            return services.BuildServiceProvider();
        }

        [Fact]
        public void ContactsLandInS3AsCsvAndThePlatformGetsTheIdentifierAndFields()
        {
            var marketKey = OdpServers.NewMarketKey();
            var options = new ODPJobOptions { MarketKeys = { marketKey }, CustomerBatchSize = 2 };
            var provider = Services(options);
            var exporter = ActivatorUtilities.CreateInstance<InMemoryCustomerExporter>(provider);
            var ann = InMemoryCustomerExporter.Contact("Ann", "Lee, \"Jr\"", "ann@example.com");
            var bob = InMemoryCustomerExporter.Contact("Bob", "Ray", null);
            exporter.Contacts.AddRange(new[] { ann, InMemoryCustomerExporter.Contact("Eve", "Bad", "not an e-mail"), bob });
            var home = CustomerAddress.CreateInstance();
            home.PrimaryKeyId = new PrimaryKeyId(Guid.NewGuid());
            home.ContactId = ann.PrimaryKeyId;
            home.City = "Boston";
            home.CountryName = "United States";
            home.RegionName = "MA";
            home.Line1 = "1 Main St";
            home.PostalCode = "02101";
            exporter.Addresses.Add(home);

            var result = exporter.Export(null);

            Assert.Equal(0, result.ErrorCount);
            Assert.Equal(2, result.ExportedItemsCount);
            var file = Assert.Single(OdpServers.ReadFiles(marketKey.TrackingId, out var keys));
            Assert.Matches(@"^track-\w+/odp_customers_\d{17}\.csv$", keys[0]);
            Assert.Equal('\uFEFF', file[0]);
            Assert.Equal(new[]
            {
                "commerce_cloud_id,first_name,last_name,name,email,city,country,state,street1,street2,zip",
                $"\"{ann.PrimaryKeyId.Value}\",\"Ann\",\"Lee, \"\"Jr\"\"\",\"Ann Lee, \"\"Jr\"\"\",\"ann@example.com\",\"Boston\",\"United States\",\"MA\",\"1 Main St\",\"\",\"02101\"",
                $"\"{bob.PrimaryKeyId.Value}\",\"Bob\",\"Ray\",\"Bob Ray\",\"\",\"\",\"\",\"\",\"\",\"\",\"\""
            }, file.Substring(1).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));

            using (var client = new HttpClient { BaseAddress = new Uri(marketKey.EndpointUrl) })
            {
                client.DefaultRequestHeaders.Add("x-api-key", marketKey.AccessKey);
                var fields = client.GetFields(null, provider.GetRequiredService<ILogger<CustomerExporter>>(), "customers", out var errors).Select(f => f.Name).ToList();
                Assert.Equal(0, errors);
                Assert.Contains("commerce_cloud_id", fields);
                Assert.Contains("loyalty_tier", fields);
            }

            // A second run finds the identifier and field in place and creates neither again (the stand-in refuses repeats).
            exporter.Contacts.Clear();
            Assert.Equal(0, exporter.Export(null).ErrorCount);
        }

        [Fact]
        public void EachFailedSchemaCallToAnUnreachablePlatformCountsAndTheFileIsStillSent()
        {
            var marketKey = OdpServers.NewMarketKey();
            marketKey.EndpointUrl = "http://127.0.0.1:9/";
            var exporter = ActivatorUtilities.CreateInstance<InMemoryCustomerExporter>(Services(new ODPJobOptions { MarketKeys = { marketKey } }));
            exporter.Contacts.Add(InMemoryCustomerExporter.Contact("Ann", "Lee", "ann@example.com"));

            // The fields read, the identifier and the custom field each count once.
            Assert.Equal(3, exporter.Export(null).ErrorCount);
            Assert.Single(OdpServers.ReadFiles(marketKey.TrackingId, out _));
        }
    }
}
