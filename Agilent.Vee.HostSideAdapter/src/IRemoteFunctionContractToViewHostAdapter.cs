/*
 * Presents a remote function contract from the other side of the add-in boundary as a host-side
 * remote function view. Every property reads straight through to the contract, and Library is
 * converted back to a view by ILibraryHostAdapter. GetSourceContract lets
 * IRemoteFunctionHostAdapter unwrap this object instead of wrapping it again.
 */
using System.AddIn.Pipeline;

namespace Agilent.Vee.HostSideAdapter
{
    public class IRemoteFunctionContractToViewHostAdapter : Agilent.Vee.ObjectModel.IRemoteFunction
    {
        private Agilent.Vee.Contract.IRemoteFunctionContract m_contract;
        /// <summary>
        /// A ContractHandle acquires a lifetime token on the contract, which keeps the contract
        /// alive while this adapter is reachable; the field is not read again.
        /// </summary>
        private ContractHandle m_handle;

        public IRemoteFunctionContractToViewHostAdapter(Agilent.Vee.Contract.IRemoteFunctionContract contract)
        {
            m_contract = contract;
            m_handle = new ContractHandle(m_contract);
        }
        
        public string Description
        {
            get
            {
                return m_contract.Description;
            }
        }
        
        public Agilent.Vee.ObjectModel.ILibrary Library
        {
            get
            {
                return Agilent.Vee.HostSideAdapter.ILibraryHostAdapter.ContractToViewAdapter(m_contract.Library);
            }
        }

        public bool IsUserFunction
        {
            get { return m_contract.IsUserFunction; }
        }
        public bool IsCompiledFunction
        {
            get { return m_contract.IsCompiledFunction; }
        }
        public bool IsRemoteFunction
        {
            get { return m_contract.IsRemoteFunction; }
        }

        public string Name
        {
            get { return m_contract.Name; }
        }

        public string CallingName
        {
            get { return m_contract.CallingName; }
        }

        public string CallingNameWithInputParameters
        {
            get { return m_contract.CallingNameWithInputParameters; }
        }

        internal Agilent.Vee.Contract.IRemoteFunctionContract GetSourceContract()
        {
            return m_contract;
        }
    }
}
