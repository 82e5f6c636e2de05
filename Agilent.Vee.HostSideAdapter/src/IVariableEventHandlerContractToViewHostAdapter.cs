/*
 * Turns a contract-side variable event handler into a view-side method with the EventHandler
 * shape. Handler drops the sender and passes contract-converted VariableEventArgs to the
 * contract's EventHandler, and the ContractHandle pins the contract.
 */
using System.AddIn.Pipeline;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
	public class IVariableEventHandlerContractToViewHostAdapter
	{
		private IVariableEventHandlerContract m_contract;
		private ContractHandle m_handle;	   //keep alive while this adapter is referenced.

		public IVariableEventHandlerContractToViewHostAdapter(IVariableEventHandlerContract contract)
		{
			m_contract = contract;
			m_handle = new ContractHandle(m_contract);
		}

		internal IVariableEventHandlerContract GetSourceContract()
		{
			return m_contract;
		}

		public void Handler(System.Object sender, VariableEventArgs args)
		{
			m_contract.EventHandler(VariableEventArgsHostAdapter.ViewToContractAdapter(args));
		}
	}
}
