/*
 * Presents a remote function library contract as a host-side library view, and each property reads
 * through to the contract. CodeModel is converted back to a view by ICodeModelHostAdapter, and
 * Functions is exposed as a list whose elements are converted as they are accessed.
 * GetSourceContract lets IRemoteFunctionLibraryHostAdapter unwrap this adapter.
 */
using System.Collections.Generic;

using System.AddIn.Pipeline;

namespace Agilent.Vee.HostSideAdapter
{
    public class IRemoteFunctionLibraryContractToViewHostAdapter : Agilent.Vee.ObjectModel.IRemoteFunctionLibrary
    {
        private Agilent.Vee.Contract.IRemoteFunctionLibraryContract m_contract;
        /// <summary>
        /// Holds a lifetime token on the contract so the contract stays alive as long as this
        /// adapter does.
        /// </summary>
        private ContractHandle m_handle;

        public IRemoteFunctionLibraryContractToViewHostAdapter(Agilent.Vee.Contract.IRemoteFunctionLibraryContract contract)
        {
            m_contract = contract;
            m_handle = new ContractHandle(m_contract);
        }
        
        public Agilent.Vee.ObjectModel.ICodeModel CodeModel
        {
            get
            {
                return Agilent.Vee.HostSideAdapter.ICodeModelHostAdapter.ContractToViewAdapter(m_contract.CodeModel);
            }
        }

        public string Name
        {
            get { return m_contract.Name; }
        }
        public string FileName
        {
            get { return m_contract.FileName; }
        }

        public bool IsUserFunctionLibrary
        {
            get { return m_contract.IsUserFunctionLibrary; }
        }

        public bool IsCompiledFunctionLibrary
        {
            get { return m_contract.IsCompiledFunctionLibrary; }
        }

        public bool IsRemoteFunctionLibrary
        {
            get { return m_contract.IsRemoteFunctionLibrary; }
        }

        public IList<Agilent.Vee.ObjectModel.IFunction> Functions
        {
            get 
            {
                // The result wraps the contract's list rather than copying it. Items that are read
                // become views through IFunctionHostAdapter.ContractToViewAdapter, and items that
                // are written become contracts through ViewToContractAdapter. Each get builds a
                // new wrapper.
                return  CollectionAdapters.ToIList(
                    m_contract.Functions,
                    Agilent.Vee.HostSideAdapter.IFunctionHostAdapter.ContractToViewAdapter,
                    Agilent.Vee.HostSideAdapter.IFunctionHostAdapter.ViewToContractAdapter);
            }
        }

        internal Agilent.Vee.Contract.IRemoteFunctionLibraryContract GetSourceContract()
        {
            return m_contract;
        }
    }
}
