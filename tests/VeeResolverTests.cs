/*
 * Checks that VeeResolver's resolve handler loads evsatro from the folder of the path it was built
 * with, matching the name without regard to case, and returns null for any other assembly. A small
 * dynamic assembly saved to a temp folder serves as the file to find.
 */
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using Agilent.Vee.Utils;
using Xunit;

namespace Agilent.Vee.Tests
{
    public class VeeResolverTests
    {
        [Fact]
        public void ResolvesEvsatroFromTheGivenFolderAndIgnoresOtherNames()
        {
            string folder = Path.Combine(Path.GetTempPath(), "veeresolver-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // A stand-in written as evsatro.dll under a name of its own, so that the evsatro the
            // tests already loaded is not taken in its place.
            string probeName = "EvsatroProbe" + Guid.NewGuid().ToString("N");
            // Save access writes the assembly to disk in the folder; its identity is probeName
            // while its file is evsatro.dll, so a result named probeName proves it came from this
            // file.
            AssemblyBuilder builder = AppDomain.CurrentDomain.DefineDynamicAssembly(
                new AssemblyName(probeName), AssemblyBuilderAccess.Save, folder);
            builder.DefineDynamicModule(probeName, "evsatro.dll");
            builder.Save("evsatro.dll");

            // No Managed2Vee.dll exists; the test expects evsatro to be found in the same folder
            // as this path.
            VeeResolver resolver = new VeeResolver(Path.Combine(folder, "Managed2Vee.dll"), "test");
            try
            {
                // The handler is called directly, and the mixed-case EvsaTro name still matches
                // evsatro.dll.
                Assembly found = resolver.AssemblyResolveHandler(null, new ResolveEventArgs("EvsaTro, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
                Assert.Equal(probeName, found.GetName().Name);
                Assert.Equal(Path.Combine(folder, "evsatro.dll"), found.Location);
                // Any other name yields null, which leaves resolution to other handlers.
                Assert.Null(resolver.AssemblyResolveHandler(null, new ResolveEventArgs("Other.Assembly, Version=1.0.0.0")));
            }
            finally
            {
                // Unhooks the handler from the AppDomain so it stays inactive for later tests.
                AppDomain.CurrentDomain.AssemblyResolve -= resolver.AssemblyResolveHandler;
            }
        }
    }
}
