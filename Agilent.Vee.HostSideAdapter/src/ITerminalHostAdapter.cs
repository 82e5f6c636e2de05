/*
 * Converts terminals between the host's ITerminal view and the ITerminalContract used across the
 * add-in boundary. The static converters unwrap an object that is already an adapter of the
 * opposite kind, so a terminal that goes out and comes back returns as the original object instead
 * of a wrapper of a wrapper. Both adapter classes are read-only and convert each property through
 * the matching type adapter on every read.
 */
using System;
using System.AddIn.Pipeline;
using IContract = System.AddIn.Contract.IContract;
using ObjectModel = Agilent.Vee.ObjectModel;
using Agilent.Vee.ObjectModel;
using Contracts = Agilent.Vee.Contract;
using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter {

	public class ITerminalHostAdapter {
		static internal ITerminal ContractToViewAdapter(Contracts.ITerminalContract contract) {
			// The type test runs only for objects in this AppDomain, so a proxy from elsewhere is
			// always wrapped. The match is on the exact type, so a subclass of the adapter is
			// wrapped too.
			if (!RemotingServices.IsObjectOutOfAppDomain(contract) && contract.GetType().Equals(typeof(ITerminalViewToContractHostAdapter)))
			{
				return ((ITerminalViewToContractHostAdapter)contract).GetSourceView();
			}

			return new ITerminalContractToViewHostAdapter(contract);
		}

		static internal Contracts.ITerminalContract ViewToContractAdapter(ITerminal view) {
			if (view.GetType().Equals(typeof(ITerminalContractToViewHostAdapter)))
			{
				return ((ITerminalContractToViewHostAdapter)view).GetSourceContract();
			}

			return new ITerminalViewToContractHostAdapter(view);
		}
	}

	public class ITerminalContractToViewHostAdapter : ITerminal {
		Contracts.ITerminalContract m_contract;
		ContractHandle m_handle;

		public ITerminalContractToViewHostAdapter(Contracts.ITerminalContract contract) {
			m_contract = contract;
			// Keeps a lifetime token on the contract while this view exists; the field is never
			// read but must stay referenced.
			m_handle = new System.AddIn.Pipeline.ContractHandle(m_contract);
		}

		public TerminalType TerminalType {
			get { return TerminalTypeHostAdapter.ContractToViewAdapter(m_contract.TerminalType); }
		}

		public Agilent.Vee.ObjectModel.DataType RequiredType {
			get { return DataTypeHostAdapter.ContractToViewAdapter(m_contract.RequiredType); }
		}

		public bool Optional {
			get { return m_contract.Optional; }
		}

		public Agilent.Vee.ObjectModel.IVeeObject HostVeeObject {
			get { return IVeeObjectHostAdapter.ContractToViewAdapter(m_contract.HostVeeObject); }
		}

		internal Contracts.ITerminalContract GetSourceContract() {
			return m_contract;
		}
	}

	public class ITerminalViewToContractHostAdapter : ContractBase, Contracts.ITerminalContract {
		ITerminal m_view;

		public ITerminalViewToContractHostAdapter(ITerminal view) {
			m_view = view;
		}

		public Contracts.TerminalTypeContract TerminalType {
			get { return TerminalTypeHostAdapter.ViewToContractAdapter(m_view.TerminalType); }
		}

		public Contracts.DataTypeContract RequiredType {
			get { return DataTypeHostAdapter.ViewToContractAdapter(m_view.RequiredType); }
		}

		public bool Optional {
			get { return m_view.Optional; }
		}

		public Contracts.IVeeObjectContract HostVeeObject {
			// The host object goes through IVeeObjectHostAdapter, so it follows the same
			// unwrap-or-wrap rule as the terminal itself.
			get { return IVeeObjectHostAdapter.ViewToContractAdapter(m_view.HostVeeObject); }
		}

		internal ITerminal GetSourceView() {
			return m_view;
		}
	}

}
