/*
 * Presents a library-variable contract as the host ILibraryVariable view, reading from the
 * contract on every access. Library is converted as a user function library, Scope and Type go
 * through their converters, and ViewVariable is forwarded unchanged.
 */
using System;
using System.AddIn.Pipeline;

using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class ILibraryVariableContractToViewHostAdapter : ILibraryVariable
    {
        private ILibraryVariableContract m_contract;
        private ContractHandle m_handle;

        public ILibraryVariableContractToViewHostAdapter(ILibraryVariableContract contract)
        {
            this.m_contract = contract;
            // The ContractHandle keeps a lifetime token on the contract while this adapter holds
            // it.
            this.m_handle = new ContractHandle(this.m_contract);
        }

        public IUserFunctionLibrary Library
        {
            get
            {
                // The owning library is converted through IUserFunctionLibraryHostAdapter, not the
                // general ILibraryHostAdapter.
                return IUserFunctionLibraryHostAdapter.ContractToViewAdapter(m_contract.Library);
            }
        }

        public String Name
        {
            get
            {
                return m_contract.Name;
            }
        }

        public VariableScope Scope
        {
            get
            {
                return VariableScopeHostAdapter.ContractToViewAdapter(m_contract.Scope);
            }
        }

        public DataType Type
        {
            get
            {
                return VariableTypeHostAdapter.ContractToViewAdapter(m_contract.Type);
            }
        }

        public int Dimension
        {
            get
            {
                return m_contract.Dimension;
            }
        }

        public void ViewVariable()
        {
            m_contract.ViewVariable();
        }

        /// <summary>
        /// Used by ILibraryVariableHostAdapter to unwrap this adapter to its contract.
        /// </summary>
        internal Agilent.Vee.Contract.ILibraryVariableContract GetSourceContract()
        {
            return this.m_contract;
        }
    }
}
