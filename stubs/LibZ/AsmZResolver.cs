// Stand-in for LibZ's injected AsmZResolver (LibZ is not served by any registry here). It resolves
// an assembly that the program carries as an embedded resource named after the assembly's file;
// it decodes nothing.
using System;
using System.IO;
using System.Reflection;

namespace LibZ.Injected
{
    internal static class AsmZResolver
    {
        public static void Initialize()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                var file = new AssemblyName(e.Name).Name + ".dll";
                var program = Assembly.GetExecutingAssembly();
                foreach (var name in program.GetManifestResourceNames())
                {
                    if (!name.EndsWith(file, StringComparison.OrdinalIgnoreCase))
                        continue;
                    using (var stream = program.GetManifestResourceStream(name))
                    using (var bytes = new MemoryStream())
                    {
                        stream.CopyTo(bytes);
                        return Assembly.Load(bytes.ToArray());
                    }
                }
                return null;
            };
        }
    }
}
