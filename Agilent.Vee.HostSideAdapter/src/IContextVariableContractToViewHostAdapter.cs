/*
 * Wraps a context-variable contract as the host-side IContextVariable view. Name, Dimension and
 * ViewVariable are forwarded directly, while Context, Scope and Type are converted through their
 * host adapters, so callers only see view types.
 */
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Runtime.Remoting;
namespace Agilent.Vee.HostSideAdapter
{
    public class IContextVariableContractToViewHostAdapter: IContextVariable, IVariable
    {
        private IContextVariableContract m_contract;
        /// <summary>
        /// Holds a lifetime token on the contract through the System.AddIn pipeline for as long as
        /// this wrapper exists.
        /// </summary>
        private ContractHandle m_handle;
	    public IContextVariableContractToViewHostAdapter(IContextVariableContract contract)
		{
			m_contract = contract;
			m_handle = new ContractHandle (m_contract);
		}
        
        public IContext Context
        {
            get
			{
				return IContextHostAdapter.ContractToViewAdapter (m_contract.Context);
			}
        }
        
        public string Name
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
                return VariableScopeHostAdapter.ContractToViewAdapter (m_contract.Scope);
            }
        }
        
        public DataType Type
        {
            get
            {
                return VariableTypeHostAdapter.ContractToViewAdapter (m_contract.Type);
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
		/// IContextVariableHostAdapter.ViewToContractAdapter reads this to return the original
		/// contract instead of wrapping this wrapper.
		/// </summary>
		internal IContextVariableContract GetSourceContract()
		{
			return m_contract;
		}
    }
}
