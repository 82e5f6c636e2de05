/*
 * Turns a contract-side user-object event handler into a view-side method with the EventHandler
 * shape. UserObjectEventHandler ignores the sender, converts the args with
 * IUserObjectEventHandlerArgsHostAdapter and forwards them to the contract's EventHandler. The
 * ContractHandle pins the contract's lifetime.
 */
using System;
using System.AddIn.Pipeline;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
	public class IUserObjectEventHandlerContractToViewHostAdapter
	{
		private IUserObjectEventHandlerContract m_contract;
		private ContractHandle m_handle;	 //keep aliave while this adapter is referenced.

		public IUserObjectEventHandlerContractToViewHostAdapter(IUserObjectEventHandlerContract contract)
		{
			m_contract = contract;
			m_handle = new ContractHandle(m_contract);
		}

		internal IUserObjectEventHandlerContract GetSourceContract()
		{
			return m_contract;
		}

		public void UserObjectEventHandler(System.Object sender, UserObjectEventHandlerArgs args)
		{
			m_contract.EventHandler(IUserObjectEventHandlerArgsHostAdapter.ViewToContractAdapter(args));
		}
	}
}
