/*
 * Exposes a function contract through the host's IFunction view; every property reads straight
 * through to the contract on each access, and Library is also converted into a view.
 * GetSourceContract lets IFunctionHostAdapter unwrap this adapter back to its contract instead of
 * wrapping it twice.
 */
using System;
using System.AddIn.Pipeline;

using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class IFunctionContractToViewHostAdapter : IFunction
    {
        private IFunctionContract m_contract;
        private ContractHandle m_handle;

        public IFunctionContractToViewHostAdapter(IFunctionContract contract)
        {
            this.m_contract = contract;
            // The ContractHandle holds a lifetime token on the contract for as long as this
            // adapter keeps it.
            this.m_handle = new ContractHandle(m_contract);
        }
        public ILibrary Library
        {
            get
            {
                // A new conversion runs on every read; if the library contract came from a local
                // host view, ILibraryHostAdapter hands back that original view.
                return ILibraryHostAdapter.ContractToViewAdapter(m_contract.Library);
            }
        }

        public bool IsUserFunction
        {
            get
            {
                return m_contract.IsUserFunction;
            }
        }

        public bool IsCompiledFunction
        {
            get
            {
                return m_contract.IsCompiledFunction;
            }
        }

        public bool IsRemoteFunction
        {
            get
            {
                return m_contract.IsRemoteFunction;
            }
        }

        public String Name
        {
            get
            {
                return m_contract.Name;
            }
        }

        public String CallingName
        {
            get
            {
                return m_contract.CallingName;
            }
        }

        public String CallingNameWithInputParameters
        {
            get
            {
                return m_contract.CallingNameWithInputParameters;
            }
        }

        internal Agilent.Vee.Contract.IFunctionContract GetSourceContract()
        {
            return this.m_contract;
        }
    }
}
