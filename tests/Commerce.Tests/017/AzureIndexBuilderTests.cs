using System;
using System.Collections.Generic;
using Mediachase.Search;
using Mediachase.Search.Extensions.Azure;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using Xunit;

namespace Commerce.Tests.Part017
{
    /// <summary>
    /// The Azure index builder keeps its build state in blob storage: azurite on port 10000, or
    /// AZURITE_PORT, reached with its well-known development account.
    /// </summary>
    public class AzureIndexBuilderTests
    {
        private static AzureIndexBuilder Builder(string applicationName)
        {
            string port = Environment.GetEnvironmentVariable("AZURITE_PORT") ?? "10000";
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                { "ConnectionStrings:SearchIndexStorage", "DefaultEndpointsProtocol=http;AccountName=devstoreaccount1;" +
                    "AccountKey=Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==;" +
                    "BlobEndpoint=http://127.0.0.1:" + port + "/devstoreaccount1;" }
            }).Build();
            var options = Options.Create(new SearchOptions { IndexerConnectionString = "SearchIndexStorage", IndexerBasePath = "search-index" });
            return new AzureIndexBuilder("unused", "catalog", applicationName, options, configuration);
        }

        [Fact]
        public void The_first_build_is_a_full_one_and_the_next_indexes_changes_since_it()
        {
            var builder = Builder("shop" + Guid.NewGuid().ToString("N"));
            var since = new List<DateTime?>();

            Build first = builder.BuildIndex(false, since.Add);
            Build second = builder.BuildIndex(false, since.Add);

            Assert.Null(since[0]);
            Assert.Equal(first.LastBuildDate, since[1]);
            Assert.Equal(Status.Completed, second.Status);
            Assert.True(second.LastBuildDate >= first.LastBuildDate);
        }

        [Fact]
        public void A_build_that_failed_is_followed_by_a_full_one()
        {
            var builder = Builder("shop" + Guid.NewGuid().ToString("N"));
            var since = new List<DateTime?>();

            builder.BuildIndex(false, since.Add);
            Assert.Throws<InvalidOperationException>(() => builder.BuildIndex(false, date => { throw new InvalidOperationException(); }));
            builder.BuildIndex(false, since.Add);

            Assert.Equal(new DateTime?[] { null, null }, since);
        }

        [Fact]
        public void A_rebuild_indexes_everything_again()
        {
            var builder = Builder("shop" + Guid.NewGuid().ToString("N"));
            var since = new List<DateTime?>();

            builder.BuildIndex(false, since.Add);
            builder.BuildIndex(true, since.Add);

            Assert.Equal(new DateTime?[] { null, null }, since);
        }
    }
}
