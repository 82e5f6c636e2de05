// Stand-in for System.AddIn (not in Mono): see stubs/System.AddIn/System.AddIn.csproj.
using System.AddIn.Contract;
using System.Reflection;

namespace System.AddIn.Hosting
{
    /// <summary>
    /// One add-in with one pipeline that connects it to a host view, as FindAddIn found it; each
    /// Activate creates a new instance of the add-in through that pipeline.
    /// </summary>
    public sealed class AddInToken
    {
        private readonly string[] m_folders;
        private readonly AssemblyName m_assemblyName;
        private readonly PipelineSegment m_addIn;
        private readonly PipelineSegment m_addInView;
        private readonly PipelineSegment m_addInAdapter;
        private readonly PipelineSegment m_contract;
        private readonly PipelineSegment m_hostAdapter;

        internal AddInToken(string[] folders, AssemblyName assemblyName, PipelineSegment addIn, PipelineSegment addInView,
            PipelineSegment addInAdapter, PipelineSegment contract, PipelineSegment hostAdapter)
        {
            m_folders = folders;
            m_assemblyName = assemblyName;
            m_addIn = addIn;
            m_addInView = addInView;
            m_addInAdapter = addInAdapter;
            m_contract = contract;
            m_hostAdapter = hostAdapter;
        }

        /// <summary>The add-in's full type name.</summary>
        public string AddInFullName
        {
            get { return m_addIn.TypeName; }
        }

        /// <summary>The add-in's assembly; its code base is the path FindAddIn was given.</summary>
        public AssemblyName AssemblyName
        {
            get { return m_assemblyName; }
        }

        /// <summary>
        /// Activates the add-in in a new domain of its own, which its controller's Shutdown unloads.
        /// Mono enforces no code access security, so the trust level does not restrict the domain.
        /// </summary>
        public T Activate<T>(AddInSecurityLevel trustLevel)
        {
            AppDomain domain = PipelineLoader.CreateDomain(AddInFullName);
            try
            {
                return Activate<T>(domain, true);
            }
            catch
            {
                AppDomain.Unload(domain);
                throw;
            }
        }

        /// <summary>Activates the add-in in the given domain, which stays loaded after Shutdown.</summary>
        public T Activate<T>(AppDomain target)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            return Activate<T>(target, false);
        }

        /// <summary>
        /// The add-in and its adapter are created in the domain; the contract they give is handed
        /// to the host adapter here, and that adapter is the host view returned.
        /// </summary>
        private T Activate<T>(AppDomain domain, bool ownsDomain)
        {
            IContract contract = PipelineLoader.In(domain).ActivateAddIn(m_folders, m_addIn.File, m_addIn.TypeName,
                m_addInAdapter.File, m_addInAdapter.TypeName, m_addInView.TypeId);
            new PipelineLoader().AddProbeFolders(m_folders);
            Type hostAdapterType = PipelineLoader.LoadFile(m_hostAdapter.File).GetType(m_hostAdapter.TypeName, true);
            object hostView = PipelineLoader.Construct(hostAdapterType, m_contract.TypeId, contract);
            AddInController.Register(hostView, contract, ownsDomain ? domain : null);
            return (T)hostView;
        }
    }
}
