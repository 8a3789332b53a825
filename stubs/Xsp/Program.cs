// Stand-in step for a working xsp4: writes a copy of Mono's xsp4.exe (from its GAC) into the folder given, with its
// type references into Mono.Security.Protocol.Tls pointed at this assembly's shim types, and copies this assembly
// beside it. Run the copy with MONO_PATH set to that folder, since xsp4's application domain loads xsp4 by name:
//   mono Xsp.exe DIR && MONO_PATH=DIR mono DIR/xsp4.exe --applications /:ROOT --port P --address 127.0.0.1 --nonstop
using System;
using System.IO;
using System.Linq;
using Mono.Cecil;

namespace Xsp
{
    public static class Program
    {
        public static int Main (string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: mono Xsp.exe OUTPUT_FOLDER [xsp4.exe]");
                return 2;
            }
            string output = Path.GetFullPath(args[0]);
            string source = args.Length > 1 ? args[1] : "/usr/lib/mono/4.5/xsp4.exe";
            Directory.CreateDirectory(output);

            string self = typeof(Program).Assembly.Location;
            var shim = AssemblyNameReference.Parse(typeof(Program).Assembly.FullName);
            var resolver = new DefaultAssemblyResolver();
            resolver.AddSearchDirectory(Path.GetDirectoryName(source));
            using (var module = ModuleDefinition.ReadModule(source, new ReaderParameters { AssemblyResolver = resolver }))
            {
                module.AssemblyReferences.Add(shim);
                foreach (var type in module.GetTypeReferences().Where(t => t.Namespace == "Mono.Security.Protocol.Tls"))
                    type.Scope = shim;
                module.Write(Path.Combine(output, "xsp4.exe"));
            }
            if (Path.GetDirectoryName(self) != output)
            {
                File.Copy(self, Path.Combine(output, Path.GetFileName(self)), true);
            }
            return 0;
        }
    }
}
