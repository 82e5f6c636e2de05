/*
 * Presents a library contract as the host ILibrary view. Scalar properties read straight from the
 * contract on each access, while CodeModel and Functions are converted on each read, Functions
 * into a list adapter whose elements are translated as they are touched. GetSourceContract lets
 * ILibraryHostAdapter unwrap this adapter instead of stacking another.
 */
using System;
using System.Collections.Generic;
using System.AddIn.Pipeline;

using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class ILibraryContractToViewHostAdapter : ILibrary
    {
        private ILibraryContract m_contract;
        private ContractHandle m_handle;

        public ILibraryContractToViewHostAdapter(ILibraryContract contract)
        {
            this.m_contract = contract;
            // The ContractHandle keeps a lifetime token on the contract while this adapter holds
            // it.
            this.m_handle = new ContractHandle(m_contract);
        }

        public ICodeModel CodeModel
        {
            get
            {
                return ICodeModelHostAdapter.ContractToViewAdapter(m_contract.CodeModel);
            }
        }

        public String Name
        {
            get
            {
                return m_contract.Name;
            }
        }

        public String FileName
        {
            get
            {
                return m_contract.FileName;
            }
        }

        public bool IsUserFunctionLibrary
        {
            get
            {
                return m_contract.IsUserFunctionLibrary;
            }
        }

        public bool IsCompiledFunctionLibrary
        {
            get
            {
                return m_contract.IsCompiledFunctionLibrary;
            }
        }

        public bool IsRemoteFunctionLibrary
        {
            get
            {
                return m_contract.IsRemoteFunctionLibrary;
            }
        }

        public IList<IFunction> Functions
        {
            get
            {
                // ToIList wraps the contract list rather than copying it; items read are converted
                // with ContractToViewAdapter and items written back with ViewToContractAdapter, so
                // a remote or user function comes out as its specialised view.
                return CollectionAdapters.ToIList<IFunctionContract, IFunction>(
                    m_contract.Functions,
                    IFunctionHostAdapter.ContractToViewAdapter, IFunctionHostAdapter.ViewToContractAdapter);
            }
        }

        internal Agilent.Vee.Contract.ILibraryContract GetSourceContract()
        {
            return this.m_contract;
        }
    }
}
