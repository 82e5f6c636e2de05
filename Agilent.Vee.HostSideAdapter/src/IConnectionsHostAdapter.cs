/*
 * Adapts a connections collection between contract and view. Besides a start terminal and a list
 * of end terminals, each side enumerates its connections and converts every element through the
 * connection adapter. The static pair unwraps its own earlier wrappers, so round trips return the
 * original object.
 */
using System;
using System.Collections.Generic;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    public class IConnectionsHostAdapter
    {
        internal static IConnections ContractToViewAdapter(IConnectionsContract contract)
        {
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) && contract.GetType().Equals(typeof(IConnectionsViewToContractHostAdapter)))
            {
                return ((IConnectionsViewToContractHostAdapter)contract).GetSourceView();
            }
            return new IConnectionsContractToViewHostAdapter(contract);
        }

        internal static IConnectionsContract ViewToContractAdapter(IConnections view)
        {
            if (view.GetType().Equals(typeof(IConnectionsContractToViewHostAdapter)))
            {
                return ((IConnectionsContractToViewHostAdapter)view).GetSourceContract();
            }
            return new IConnectionsViewToContractHostAdapter(view);
        }
    }

    public class IConnectionsContractToViewHostAdapter : IConnections
    {
        IConnectionsContract m_contract;
        ContractHandle m_handle;

        public IConnectionsContractToViewHostAdapter(IConnectionsContract contract)
        {
            m_contract = contract;
            m_handle = new ContractHandle(m_contract);
        }

        public IList<ITerminal> GetEndTerminals
        {
            get
            {
                // The list wraps the contract list rather than copying it. Items are converted to
                // terminal views as they are read, and views written to it are converted back to
                // contracts, which is why both adapter methods are passed.
                return CollectionAdapters.ToIList<ITerminalContract, ITerminal>(m_contract.GetEndTerminals, ITerminalHostAdapter.ContractToViewAdapter, ITerminalHostAdapter.ViewToContractAdapter);
            }
        }

        public ITerminal GetStartTerminal
        {
            get
            {
                return ITerminalHostAdapter.ContractToViewAdapter(m_contract.GetStartTerminal);
            }
        }

        public IEnumerator<IConnection> GetEnumerator()
        {
            // This is an iterator, so nothing is read from the contract until the caller first
            // calls MoveNext. Each connection is converted only when reached.
            foreach (IConnectionContract connection in m_contract)
            {
                yield return IConnectionHostAdapter.ContractToViewAdapter(connection);
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // The non-generic form returns the same iterator, so both enumerations convert alike.
            return GetEnumerator();
        }

        internal IConnectionsContract GetSourceContract()
        {
            return m_contract;
        }
    }

    public class IConnectionsViewToContractHostAdapter : ContractBase, IConnectionsContract
    {
        IConnections m_view;

        public IConnectionsViewToContractHostAdapter(IConnections view)
        {
            m_view = view;
        }

        public IListContract<ITerminalContract> GetEndTerminals
        {
            get
            {
                // The reverse of the view-side list: terminal views are exposed as a contract
                // list, converting in each direction as items pass.
                return CollectionAdapters.ToIListContract<ITerminal, ITerminalContract>(m_view.GetEndTerminals, ITerminalHostAdapter.ViewToContractAdapter, ITerminalHostAdapter.ContractToViewAdapter);
            }
        }

        public ITerminalContract GetStartTerminal
        {
            get
            {
                return ITerminalHostAdapter.ViewToContractAdapter(m_view.GetStartTerminal);
            }
        }

        public IEnumerator<IConnectionContract> GetEnumerator()
        {
            // The view's enumerator is handed over together with the connection adapter, which
            // turns each connection view into a contract.
            return new RemotableEnumerator<IConnectionContract, IConnection>(m_view.GetEnumerator(), IConnectionHostAdapter.ViewToContractAdapter);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal IConnections GetSourceView()
        {
            return m_view;
        }
    }
}
