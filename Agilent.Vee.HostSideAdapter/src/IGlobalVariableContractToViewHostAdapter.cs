/*
 * Presents a global-variable contract as the host IGlobalVariable view, reading every property
 * from the contract on each access. CodeModel goes through ICodeModelHostAdapter, Scope and Type
 * go through their own converters, and ViewVariable is forwarded unchanged.
 */
using System;
using System.AddIn.Pipeline;

using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class IGlobalVariableContractToViewHostAdapter : IGlobalVariable
    {
        private IGlobalVariableContract m_contract;
        private ContractHandle m_handle;

        public IGlobalVariableContractToViewHostAdapter(IGlobalVariableContract contract)
        {
            this.m_contract = contract;
            // The ContractHandle holds a lifetime token on the contract while this adapter keeps
            // it.
            this.m_handle = new ContractHandle(this.m_contract);
        }

        public ICodeModel CodeModel
        {
            get
            {
                return ICodeModelHostAdapter.ContractToViewAdapter(m_contract.CodeModel);
            }
        }

        public bool IsDeclared
        {
            get
            {
                return m_contract.IsDeclared;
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
                // The contract's VariableTypeContract becomes the view's DataType through
                // VariableTypeHostAdapter.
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
        /// Used by IGlobalVariableHostAdapter to unwrap this adapter back to the contract it was
        /// built from.
        /// </summary>
        internal Agilent.Vee.Contract.IGlobalVariableContract GetSourceContract()
        {
            return this.m_contract;
        }
    }
}
