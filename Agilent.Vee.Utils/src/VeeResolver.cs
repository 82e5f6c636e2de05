/*
 * Sends failed assembly loads in the current application domain to two files: the assembly at the
 * constructor's path and evsatro.dll in the same folder. The two-argument constructor works out
 * both names and paths, then subscribes AssemblyResolveHandler, which loads the file whose name
 * prefixes the requested name.
 */
using System;
using System.Reflection;
using System.IO;

namespace Agilent.Vee.Utils
{
    public class VeeResolver : MarshalByRefObject
    {
        private string m_assemblyPathOfManaged2Vee;
        private string m_managed2VeeNameWithoutExtension;
        private string m_evsaTroAssemblyPath;
        private string m_evsaTroWithoutExtension;

        /// <summary>
        /// Registers no handler and leaves every field null.
        /// </summary>
        public VeeResolver() : base()
        {
        }

        /// <summary>
        /// veeRunNameWithoutExtension is never read; evsatro.dll is always expected beside the
        /// first assembly.
        /// </summary>
        public VeeResolver(string assemblyPathOfManaged2Vee, string veeRunNameWithoutExtension)
        {
            m_assemblyPathOfManaged2Vee = assemblyPathOfManaged2Vee;
            m_managed2VeeNameWithoutExtension = Path.GetFileNameWithoutExtension(m_assemblyPathOfManaged2Vee);
            m_evsaTroAssemblyPath = Path.Combine(Path.GetDirectoryName(m_assemblyPathOfManaged2Vee), "evsatro.dll");
            m_evsaTroWithoutExtension = "evsatro";
            // The runtime raises this only for assemblies it could not find itself, in the domain
            // where this constructor runs.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolveHandler);
        }

        public override object InitializeLifetimeService()
        {
            // A null lease means a remoting proxy to this object never expires.
            return null;
        }

        public Assembly AssemblyResolveHandler(object sender, ResolveEventArgs args)
        {
            Assembly resultAssembly = null;
            // Match is a case-insensitive prefix of the full display name, e.g. "evsatro,
            // Version=..." matches "evsatro".
            string resolveName = args.Name.ToLower();
            // Checked first, so a name matching both prefixes loads the managed assembly.
            if (resolveName.IndexOf(m_managed2VeeNameWithoutExtension.ToLower()) == 0)
            {
                resultAssembly = Assembly.LoadFrom(m_assemblyPathOfManaged2Vee);
            }
            else if (resolveName.IndexOf(m_evsaTroWithoutExtension) == 0)
            {
                resultAssembly = Assembly.LoadFrom(m_evsaTroAssemblyPath);
            }
            // Null tells the runtime this handler could not resolve the name.
            return resultAssembly;
        }
    }
}
