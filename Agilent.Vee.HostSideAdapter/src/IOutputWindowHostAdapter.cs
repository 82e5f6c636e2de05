/*
 * Adapts the output window between contract and view so either side can create, find, show, remove
 * and clear named panes. Every pane that passes through is converted by the pane adapter, so panes
 * keep their identity across a round trip, and the static pair here does the same for the window
 * itself. Pane names are passed through unchanged as plain strings.
 */
using System;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;
using System.AddIn.Pipeline;
using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    public class IOutputWindowHostAdapter
    {
        internal static IOutputWindow ContractToViewAdapter(IOutputWindowContract contract)
        {
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) && contract.GetType().Equals(typeof(IOutputWindowViewToContractHostAdapter)))
            {
                return ((IOutputWindowViewToContractHostAdapter)contract).GetSourceView();
            }
            return new IOutputWindowContractToViewHostAdapter(contract);
        }

        internal static IOutputWindowContract ViewToContractAdapter(IOutputWindow view)
        {
            if (view.GetType().Equals(typeof(IOutputWindowContractToViewHostAdapter)))
            {
                return ((IOutputWindowContractToViewHostAdapter)view).GetSourceContract();
            }
            return new IOutputWindowViewToContractHostAdapter(view);
        }
    }

    public class IOutputWindowContractToViewHostAdapter : IOutputWindow
    {
        IOutputWindowContract m_contract;
        ContractHandle m_handle;

        public IOutputWindowContractToViewHostAdapter(IOutputWindowContract contract)
        {
            m_contract = contract;
            m_handle = new ContractHandle(m_contract);
        }

        public IOutputWindowPane ActivePane
        {
            get
            {
                // Example: a pane the host set as active earlier comes back from the contract as
                // the host's own view-to-contract wrapper. It is unwrapped to that same pane
                // object.
                return IOutputWindowPaneHostAdapter.ContractToViewAdapter(m_contract.ActivePane);
            }
            set
            {
                // The pane adapter calls GetType on the value, so setting a null pane throws
                // before the contract is reached.
                m_contract.ActivePane = IOutputWindowPaneHostAdapter.ViewToContractAdapter(value);
            }
        }

        public IOutputWindowPane CreatePane(string name)
        {
            // A pane created on the contract side is converted like any other. A pane from another
            // domain gets a new view wrapper on each call.
            return IOutputWindowPaneHostAdapter.ContractToViewAdapter(m_contract.CreatePane(name));
        }

        public IOutputWindowPane GetPane(string name)
        {
            return IOutputWindowPaneHostAdapter.ContractToViewAdapter(m_contract.GetPane(name));
        }

        public void ShowPane(string name)
        {
            // Pane operations by name are forwarded as they are. What an unknown name does is left
            // to the contract.
            m_contract.ShowPane(name);
        }

        public void RemovePane(string name)
        {
            m_contract.RemovePane(name);
        }

        public void ClearAllPanes()
        {
            m_contract.ClearAllPanes();
        }

        internal IOutputWindowContract GetSourceContract()
        {
            return m_contract;
        }
    }

    public class IOutputWindowViewToContractHostAdapter : ContractBase, IOutputWindowContract
    {
        IOutputWindow m_view;

        public IOutputWindowViewToContractHostAdapter(IOutputWindow view)
        {
            m_view = view;
        }

        public IOutputWindowPaneContract ActivePane
        {
            get
            {
                return IOutputWindowPaneHostAdapter.ViewToContractAdapter(m_view.ActivePane);
            }
            set
            {
                // This mirrors the view-side setter: an incoming pane contract is converted to a
                // view before the host window stores it.
                m_view.ActivePane = IOutputWindowPaneHostAdapter.ContractToViewAdapter(value);
            }
        }

        public IOutputWindowPaneContract CreatePane(string name)
        {
            return IOutputWindowPaneHostAdapter.ViewToContractAdapter(m_view.CreatePane(name));
        }

        public IOutputWindowPaneContract GetPane(string name)
        {
            // The looked-up pane is converted on the way out, so a pane that first came from a
            // contract is handed back as that same contract.
            return IOutputWindowPaneHostAdapter.ViewToContractAdapter(m_view.GetPane(name));
        }

        public void ShowPane(string name)
        {
            m_view.ShowPane(name);
        }

        public void RemovePane(string name)
        {
            m_view.RemovePane(name);
        }

        public void ClearAllPanes()
        {
            m_view.ClearAllPanes();
        }

        internal IOutputWindow GetSourceView()
        {
            return m_view;
        }
    }
}
