using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration.Provider;
using System.Globalization;
using System.IO;
using Mediachase.Commerce.Engine.Template;
using Xunit;

namespace Commerce.Tests.Part010
{
#pragma warning disable 618
    public class FileTemplateProviderTests
    {
        /// <summary>
        /// A template is taken for the culture, else for its neutral culture, else from the folder itself, and filled with
        /// the context's objects by name (HTML-encoded, decimals with two places in the culture's format); a template of no culture
        /// is refused.
        /// </summary>
        [Fact]
        public void TheTemplateOfTheCultureOrItsParentIsFilledFromTheContext()
        {
            string folder = Path.Combine(Path.GetTempPath(), "templates" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "sv"));
            File.WriteAllText(Path.Combine(folder, "receipt.html"), "Order {{Order.Number}}:{{#each Order.Lines}} {{this}}{{/each}}, {{Order.Total}}");
            File.WriteAllText(Path.Combine(folder, "sv", "receipt.html"), "Order {{Order.Number}}, {{Order.Total}} kr");
            try
            {
                var provider = new FileTemplateProvider();
                provider.Initialize("files", new NameValueCollection { { "path", folder } });
                var context = new Dictionary<string, object> { { "Order", new { Number = "<PO1>", Lines = new[] { "shirt", "cap" }, Total = 40.5m } } };

                Assert.Equal("Order &lt;PO1&gt;, 40,50 kr", provider.Process("receipt", new CultureInfo("sv-SE"), context));
                Assert.Equal("Order &lt;PO1&gt;: shirt cap, 40.50", provider.Process("receipt", new CultureInfo("en-US"), context));
                Assert.Throws<ProviderException>(() => provider.Process("invoice", new CultureInfo("sv-SE"), context));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
#pragma warning restore 618
}
