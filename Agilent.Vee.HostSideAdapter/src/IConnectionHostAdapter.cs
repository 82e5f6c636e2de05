/*
 * Adapts a connection between its contract and the IConnection view. Each side exposes its start
 * and end terminals by passing them through the terminal adapter on every read. The static pair
 * unwraps a wrapper it made earlier, so a connection sent across and returned is the original
 * object, not an adapter around an adapter.
 */
using System;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;
using System.AddIn.Pipeline;
using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    public class IConnectionHostAdapter
    {
        internal static IConnection ContractToViewAdapter(IConnectionContract contract)
        {
            // Example: a host connection wrapped as a contract and later handed back from the
            // add-in side is in this domain and of exactly the wrapper type, so the host gets its
            // own object again.
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) && contract.GetType().Equals(typeof(IConnectionViewToContractHostAdapter)))
            {
                return ((IConnectionViewToContractHostAdapter)contract).GetSourceView();
            }
            return new IConnectionContractToViewHostAdapter(contract);
        }

        internal static IConnectionContract ViewToContractAdapter(IConnection view)
        {
            // A null view throws at the type test, so callers must pass a real connection.
            if (view.GetType().Equals(typeof(IConnectionContractToViewHostAdapter)))
            {
                return ((IConnectionContractToViewHostAdapter)view).GetSourceContract();
            }
            return new IConnectionViewToContractHostAdapter(view);
        }
    }

    public class IConnectionContractToViewHostAdapter : IConnection
    {
        IConnectionContract m_contract;
        ContractHandle m_handle;

        public IConnectionContractToViewHostAdapter(IConnectionContract contract)
        {
            m_contract = contract;
            m_handle = new ContractHandle(m_contract);
        }

        public ITerminal StartTerminal
        {
            get
            {
                // Terminals are not cached. Each read asks the contract and converts the result
                // again.
                return ITerminalHostAdapter.ContractToViewAdapter(m_contract.StartTerminal);
            }
        }

        public ITerminal EndTerminal
        {
            get
            {
                return ITerminalHostAdapter.ContractToViewAdapter(m_contract.EndTerminal);
            }
        }

        internal IConnectionContract GetSourceContract()
        {
            return m_contract;
        }
    }

    public class IConnectionViewToContractHostAdapter : ContractBase, IConnectionContract
    {
        IConnection m_view;

        public IConnectionViewToContractHostAdapter(IConnection view)
        {
            m_view = view;
        }

        public ITerminalContract StartTerminal
        { 
            get 
            { 
                // The host's terminal goes out through the terminal adapter, so a terminal that
                // first came from a contract is handed back as that contract.
                return ITerminalHostAdapter.ViewToContractAdapter(m_view.StartTerminal); 
            } 
        }

        public ITerminalContract EndTerminal
        { 
            get 
            { 
                return ITerminalHostAdapter.ViewToContractAdapter(m_view.EndTerminal); 
            } 
        }

        internal IConnection GetSourceView()
        {
            return m_view;
        }
    }
}
