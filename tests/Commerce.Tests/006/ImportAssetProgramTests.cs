using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Commerce.Tests.Part010;
using EPiServer.Business.Commerce.Tools.ImportAsset;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Managers;
using Xunit;

namespace Commerce.Tests.Part006
{
    /// <summary>
    /// The image importer, a console program: run from its command line on the database stand-in, and the checks it
    /// makes before it touches the commerce database.
    /// </summary>
    [Collection("ServiceLocator")]
    public class ImportAssetProgramTests
    {
        [Fact]
        public void The_program_imports_the_images_of_a_mapping_file_as_assets_of_the_entries_and_ignores_a_missing_image()
        {
            using (var host = SmallCatalog.StartHost())
            {
                var c = SmallCatalog.Create(host);
                // The program's build folder, with its config file pointed at the stand-in's port.
                var program = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "importasset-" + c.Suffix)).FullName;
                var build = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../006_EPiServerBusinessCommerceToolsIm/bin/Debug/net48");
                foreach (var file in Directory.GetFiles(build))
                    File.Copy(file, Path.Combine(program, Path.GetFileName(file)));
                var config = Path.Combine(program, "EPiServer.Business.Commerce.Tools.ImportAsset.exe.config");
                File.WriteAllText(config, Regex.Replace(File.ReadAllText(config), @"127\.0\.0\.1,\d+", "127.0.0.1," + (Environment.GetEnvironmentVariable("SQLSERVER_PORT") ?? "1433")));
                var images = Path.Combine(program, "images");
                foreach (var size in new[] { "Small", "Medium" })
                {
                    Directory.CreateDirectory(Path.Combine(images, size));
                    File.WriteAllText(Path.Combine(images, size, "label.png"), size + " label");
                    File.WriteAllText(Path.Combine(images, size, "bottle.png"), size + " bottle");
                }
                File.WriteAllText(Path.Combine(program, "map.csv"), $"code,image\n{c.ProductCode},label.png\n{c.VariationCode},bottle.png\n{c.CrossSellCode},missing.png\n");

                var start = new ProcessStartInfo("mono", "EPiServer.Business.Commerce.Tools.ImportAsset.exe map.csv images")
                {
                    WorkingDirectory = program, UseShellExecute = false, RedirectStandardOutput = true
                };
                string output;
                using (var process = Process.Start(start))
                {
                    output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    Assert.True(process.ExitCode == 0, output);
                }
                Assert.Contains($"Successfully attach productCode <{c.VariationCode}> with asset <{c.VariationCode}/Medium/bottle.png>", output);
                Assert.Contains("Record<3>: SMALL: Ignored (Inputs are null)", output);

                var system = host.Get<ICatalogSystem>();
                CatalogEntryResponseGroup assets = new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.Assets);
                var product = system.GetCatalogEntryDto(c.ProductCode, assets).CatalogItemAsset.Where(a => a.AssetType == "file").ToList();
                Assert.Equal(new[] { "Medium", "Small" }, product.Select(a => a.GroupName).OrderBy(g => g));
                Assert.Equal(2, system.GetCatalogEntryDto(c.VariationCode, assets).CatalogItemAsset.Count);
                Assert.Empty(system.GetCatalogEntryDto(c.CrossSellCode, assets).CatalogItemAsset);
                Assert.Equal(2, Directory.GetFiles(Path.Combine(program, "blobs"), "label.png", SearchOption.AllDirectories).Length);
                Directory.Delete(program, true);
            }
        }

        [Fact]
        public void Without_a_mapping_file_and_an_image_folder_the_program_prints_its_usage_and_fails()
        {
            var output = new StringWriter();
            var original = Console.Out;
            Console.SetOut(output);
            try
            {
                Assert.Equal(1, Program.Main(new[] { "map.csv" }));
            }
            finally
            {
                Console.SetOut(original);
            }
            Assert.StartsWith("Usage:", output.ToString());
        }

        [Fact]
        public void A_missing_mapping_file_or_image_folder_stops_the_run_before_any_import()
        {
            var directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            var mapping = Path.Combine(directory, "map.csv");
            File.WriteAllText(mapping, "code,image\n");
            var importer = new AssetImporter();

            Assert.Throws<NullReferenceException>(() => importer.Run(mapping, ""));
            Assert.Throws<FileNotFoundException>(() => importer.Run(Path.Combine(directory, "none.csv"), directory));
            var missingFolder = Assert.Throws<FileNotFoundException>(() => importer.Run(mapping, Path.Combine(directory, "none")));
            Assert.EndsWith("none", missingFolder.Message);
        }
    }
}
