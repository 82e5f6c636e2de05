/*
 * Presents an IVariableContract as an IVariable view. Name, Dimension and ViewVariable forward
 * directly, while Scope and Type are converted by their own host adapters. Subclasses such as the
 * library-variable adapter reach the contract through GetSourceContract.
 */
using System.AddIn.Pipeline;
using System.Runtime.Remoting;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
	public class IVariableContractToViewHostAdapter : IVariable
	{
		private IVariableContract m_contract;
		private ContractHandle m_handle;			//Keep ourselves from being collected

		public IVariableContractToViewHostAdapter(IVariableContract contract)
		{
			m_contract = contract;
			m_handle = new ContractHandle(m_contract);
		}

		public int Dimension
		{
			get { return m_contract.Dimension; }
		}

		public string Name
		{
			get { return m_contract.Name; }
		}

		public VariableScope Scope
		{
			// The contract's scope value has a contract-side type, so VariableScopeHostAdapter
			// maps it to the view's VariableScope.
			get { return VariableScopeHostAdapter.ContractToViewAdapter(m_contract.Scope); }
		}

		public DataType Type
		{
			get { return VariableTypeHostAdapter.ContractToViewAdapter(m_contract.Type); }
		}

		public void ViewVariable()
		{
			m_contract.ViewVariable();
		}

		internal IVariableContract GetSourceContract()
		{
			return m_contract;
		}
	}
}
