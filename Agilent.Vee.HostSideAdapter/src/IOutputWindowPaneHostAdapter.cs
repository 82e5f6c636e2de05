/*
 * Adapts an output window pane between contract and view. The static pair unwraps a wrapper it
 * created earlier and otherwise builds one. The contract-side wrapper forwards Name, Clear, Write
 * and WriteLine to the pane contract while holding a lifetime handle on it.
 */
using System;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;
using System.AddIn.Pipeline;
using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    public class IOutputWindowPaneHostAdapter
    {
        internal static IOutputWindowPane ContractToViewAdapter(IOutputWindowPaneContract contract)
        {
            // A pane contract from another AppDomain always gets a new view wrapper, so two reads
            // of one remote pane give two distinct view objects.
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) && contract.GetType().Equals(typeof(IOutputWindowPaneViewToContractHostAdapter)))
            {
                return ((IOutputWindowPaneViewToContractHostAdapter)contract).GetSourceView();
            }
            return new IOutputWindowPaneContractToViewHostAdapter(contract);
        }

        internal static IOutputWindowPaneContract ViewToContractAdapter(IOutputWindowPane view)
        {
            if (view.GetType().Equals(typeof(IOutputWindowPaneContractToViewHostAdapter)))
            {
                // A view that wraps a contract yields that contract, so a pane crossing back keeps
                // its identity. A null view throws at the type test.
                return ((IOutputWindowPaneContractToViewHostAdapter)view).GetSourceContract();
            }
            return new IOutputWindowPaneViewToContractHostAdapter(view);
        }
    }

    public class IOutputWindowPaneContractToViewHostAdapter : IOutputWindowPane
    {
        IOutputWindowPaneContract m_contract;
        ContractHandle m_handle;

        public IOutputWindowPaneContractToViewHostAdapter(IOutputWindowPaneContract contract)
        {
            m_contract = contract;
            // The handle holds a lifetime token on the pane contract for as long as this view
            // exists.
            m_handle = new ContractHandle(m_contract);
        }

        public string Name
        {
            get
            {
                return m_contract.Name;
            }
        }

        public void Clear()
        {
            m_contract.Clear();
        }

        public void Write(string text)
        {
            m_contract.Write(text);
        }

        public void WriteLine(string text)
        {
            m_contract.WriteLine(text);
        }

        internal IOutputWindowPaneContract GetSourceContract()
        {
            return m_contract;
        }
    }
}
