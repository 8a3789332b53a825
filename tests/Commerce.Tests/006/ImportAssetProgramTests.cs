using System;
using System.IO;
using EPiServer.Business.Commerce.Tools.ImportAsset;
using Xunit;

namespace Commerce.Tests.Part006
{
    /// <summary>
    /// The importer's start and the checks it makes before it touches the commerce database. The import itself
    /// (folders, elements and catalog assets) needs the catalog and asset tables of the "Database" issues.
    /// </summary>
    public class ImportAssetProgramTests
    {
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
