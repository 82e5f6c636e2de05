/*
 * Exposes a host-side remote function view as a remote function contract for the add-in side. Each
 * property forwards to the view. Library is converted to a contract by ILibraryHostAdapter, and
 * the strings and flags pass through unchanged. IRemoteFunctionHostAdapter calls GetSourceView to
 * hand back the original view when this adapter returns to the host.
 */
using System.AddIn.Pipeline;

namespace Agilent.Vee.HostSideAdapter
{
    public class IRemoteFunctionViewToContractHostAdapter : 
                System.AddIn.Pipeline.ContractBase, 
                   Agilent.Vee.Contract.IRemoteFunctionContract
    {
        /// <summary>
        /// Set once in the constructor; if it is null, the error appears only when a member is
        /// first read, as a NullReferenceException.
        /// </summary>
        private Agilent.Vee.ObjectModel.IRemoteFunction m_view;
        
        public IRemoteFunctionViewToContractHostAdapter(Agilent.Vee.ObjectModel.IRemoteFunction view)
        {
            m_view = view;
        }
        
        public string Description
        {
            get
            {
                return m_view.Description;
            }
        }
        
        public Agilent.Vee.Contract.ILibraryContract Library
        {
            get
            {
                return Agilent.Vee.HostSideAdapter.ILibraryHostAdapter.ViewToContractAdapter(m_view.Library);
            }
        }
        public bool IsUserFunction
        {
            get { return m_view.IsUserFunction; }
        }
        public bool IsCompiledFunction
        {
            get { return m_view.IsCompiledFunction; }
        }
        public bool IsRemoteFunction
        {
            get { return m_view.IsRemoteFunction; }
        }

        public string Name
        {
            get { return m_view.Name; }
        }

        public string CallingName
        {
            get { return m_view.CallingName; }
        }

        public string CallingNameWithInputParameters
        {
            get { return m_view.CallingNameWithInputParameters; }
        }

        internal Agilent.Vee.ObjectModel.IRemoteFunction GetSourceView()
        {
            return m_view;
        }
    }
}
