/*
 * Adapts execution-mode event arguments between the ExecutionModeEventArgs view and
 * IExecutionModeEventArgsContract, using the same unwrap-or-wrap pattern as the plain
 * event-argument adapters. Neither wrapper stores its own copy of the mode that callers read. Each
 * reads ExecutionMode from the object it wraps and converts it through ExecutionModeHostAdapter on
 * every access.
 */
using System;
using System.AddIn.Pipeline;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter {
	public class ExecutionModeEventArgsHostAdapter {
		internal static ExecutionModeEventArgs ContractToViewAdapter (IExecutionModeEventArgsContract contract) {
			if (!System.Runtime.Remoting.RemotingServices.IsObjectOutOfAppDomain(contract) && contract.GetType().Equals(typeof(ExecutionModeEventArgsViewToContractHostAdapter)))
				return ((ExecutionModeEventArgsViewToContractHostAdapter)contract).GetSourceView();
			return new ExecutionModeEventArgsContractToViewHostAdapter(contract);
		}

		internal static IExecutionModeEventArgsContract ViewToContractAdapter (ExecutionModeEventArgs view) {
			if (view.GetType().Equals(typeof(ExecutionModeEventArgsContractToViewHostAdapter)))
				return ((ExecutionModeEventArgsContractToViewHostAdapter)view).GetSourceContract();
			return new ExecutionModeEventArgsViewToContractHostAdapter(view);
		}
	}
	public class ExecutionModeEventArgsContractToViewHostAdapter : ExecutionModeEventArgs {
		private IExecutionModeEventArgsContract m_contract;
		private ContractHandle m_handle;

		/// <summary>
		/// The base constructor gets a converted snapshot of the mode, but the override below
		/// queries the contract again on each get, so a later change on the contract side is still
		/// seen.
		/// </summary>
		public ExecutionModeEventArgsContractToViewHostAdapter(IExecutionModeEventArgsContract contract) : base(ExecutionModeHostAdapter.ContractToViewAdapter(contract.ExecutionMode)) { 
			m_contract = contract;
			// ContractHandle holds a lifetime token on the contract, so a remote contract stays
			// alive while this wrapper exists.
			m_handle = new ContractHandle(m_contract);
		}
		public override ExecutionMode ExecutionMode { get { return ExecutionModeHostAdapter.ContractToViewAdapter(m_contract.ExecutionMode); } }
		internal IExecutionModeEventArgsContract GetSourceContract() { return m_contract; }
	}

	public class ExecutionModeEventArgsViewToContractHostAdapter : ContractBase, IExecutionModeEventArgsContract {
		private ExecutionModeEventArgs m_view;
		public ExecutionModeEventArgsViewToContractHostAdapter(ExecutionModeEventArgs view) {
			m_view = view;
		}
		public ExecutionModeContract ExecutionMode { get { return ExecutionModeHostAdapter.ViewToContractAdapter(m_view.ExecutionMode); } }
		internal ExecutionModeEventArgs GetSourceView() {
			return m_view;
		}
	}
}
