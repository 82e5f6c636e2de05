/*
 * Converts event-argument objects in both directions between the host view type EventArgs and
 * IEventArgsContract, which is used across the add-in boundary. Each direction first checks
 * whether its input is already a wrapper from the other direction. If it is, the wrapped object is
 * returned, so a round trip gives back the original rather than a wrapper of a wrapper.
 */
using System;
using System.AddIn.Pipeline;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter {
	public class EventArgsHostAdapter {
		internal static EventArgs ContractToViewAdapter(IEventArgsContract contract) {
			// Unwrapping happens only for a contract in this app domain whose exact type is the
			// host wrapper; a remote proxy or a subclass gets a new wrapper.
			if (!System.Runtime.Remoting.RemotingServices.IsObjectOutOfAppDomain(contract) && contract.GetType().Equals(typeof(EventArgsViewToContractHostAdapter)))
				return ((EventArgsViewToContractHostAdapter)contract).GetSourceView();
			return new EventArgsContractToViewHostAdapter(contract);
		}
		internal static IEventArgsContract ViewToContractAdapter (EventArgs view) {
			if (view.GetType().Equals(typeof(EventArgsContractToViewHostAdapter)))
				return ((EventArgsContractToViewHostAdapter)view).GetSourceContract();
			return new EventArgsViewToContractHostAdapter(view);
		}
	}
	public class EventArgsContractToViewHostAdapter : EventArgs {
		private IEventArgsContract m_contract;
		private ContractHandle m_handle;

		public EventArgsContractToViewHostAdapter(IEventArgsContract contract) {
			m_contract = contract;
			m_handle = new ContractHandle(m_contract);
		}
		internal IEventArgsContract GetSourceContract() {
			return m_contract;
		}
	}

	public class EventArgsViewToContractHostAdapter : ContractBase, IEventArgsContract {
		private EventArgs m_view;
		public EventArgsViewToContractHostAdapter(EventArgs view) {
			m_view = view;
		}
		internal EventArgs GetSourceView() {
			return m_view;
		}
	}
}
