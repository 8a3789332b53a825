using System;
using EPiServer.Framework.Initialization;
using Mediachase.BusinessFoundation.Data.Initialization;
using Mediachase.Commerce.Initialization;

namespace EPiServer.Business.Commerce.Tools.ImportAsset
{
    /// <summary>
    /// The console start of the image importer: ImportAsset.exe mappingFile.csv imageDirectory
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("Usage: EPiServer.Business.Commerce.Tools.ImportAsset <mapping file (code,image)> <image directory with Small and Medium folders>");
                return 1;
            }

            // The commerce assemblies start as in any other host, with the settings of this program's config file.
            var engine = new InitializationEngine(new[] { typeof(Mediachase.Data.Provider.DataService).Assembly, typeof(Mediachase.MetaDataPlus.MetaDataContext).Assembly,
                typeof(CommerceInitialization).Assembly, typeof(TriggerInitialization).Assembly }, HostType.Service);
            engine.Initialize();
            try
            {
                var importer = new AssetImporter { Verbose = true };
                importer.Write += o => Print(o == null ? null : o.ToString());
                importer.WriteFormat += (format, formatArgs) => Print(formatArgs.Length == 0 ? format : string.Format(format, formatArgs));
                return importer.Run(args[0], args[1]) ? 0 : 1;
            }
            finally
            {
                engine.Uninitialize();
            }
        }

        private static string Print(string text)
        {
            Console.WriteLine(text);
            return text;
        }
    }
}
