/*
 * Turns a contract-side focus handler into a view-side method with the standard EventHandler
 * shape. EnterExitFocusHandler ignores the sender, converts the args to a contract and passes them
 * to the contract's EnterExitHandler. The ContractHandle taken at construction keeps the remote
 * contract alive.
 */
using System.AddIn.Pipeline;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
	public class IEnterExitFocusHandlerContractToViewHostAdapter
	{
		private IEnterExitFocusHandlerContract m_contract;
		private ContractHandle m_handle;	   //keep aliave while this adapter is referenced.

		public IEnterExitFocusHandlerContractToViewHostAdapter(IEnterExitFocusHandlerContract contract)
		{
			m_contract = contract;
			m_handle = new ContractHandle(m_contract);
		}

		internal IEnterExitFocusHandlerContract GetSourceContract()
		{
			return m_contract;
		}

		public void EnterExitFocusHandler(System.Object sender, EnterExitFocusEventArgs args)
		{
			m_contract.EnterExitHandler(IEnterExitFocusEventArgsHostAdapter.ViewToContractAdapter(args));
		}
	}
}
