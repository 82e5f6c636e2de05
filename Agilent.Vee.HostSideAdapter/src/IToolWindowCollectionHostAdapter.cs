/*
 * Adapts tool window collections between the host's IToolWindowCollection view and its contract in
 * both directions. Every tool window passed in or returned goes through IToolWindowHostAdapter, so
 * each side sees its own type, and a window that already came across is unwrapped rather than
 * wrapped again. The static converters apply the same round-trip rule to the collection itself.
 * Enumeration adapts items one at a time as they are read.
 */
using System;
using System.AddIn.Pipeline;
using System.Collections.Generic;
using IContract = System.AddIn.Contract.IContract;
using ObjectModel = Agilent.Vee.ObjectModel;
using Contracts = Agilent.Vee.Contract;
using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    public class IToolWindowCollectionHostAdapter {
        static internal ObjectModel.IToolWindowCollection ContractToViewAdapter(Contracts.IToolWindowCollectionContract contract) {
	        // Only a local adapter of exactly this type is unwrapped. An out-of-domain proxy skips
	        // the type test and is wrapped.
	        if (!RemotingServices.IsObjectOutOfAppDomain(contract) && contract.GetType().Equals(typeof(IToolWindowCollectionViewToContractHostAdapter)))
	        {
		        return ((IToolWindowCollectionViewToContractHostAdapter)contract).GetSourceView();
	        }

	        return new IToolWindowCollectionContractToViewHostAdapter(contract);
        }

        static internal Contracts.IToolWindowCollectionContract ViewToContractAdapter(ObjectModel.IToolWindowCollection view) {
	        if (view.GetType().Equals(typeof(IToolWindowCollectionContractToViewHostAdapter)))
	        {
		        return ((IToolWindowCollectionContractToViewHostAdapter)view).GetSourceContract();
	        }

	        return new IToolWindowCollectionViewToContractHostAdapter(view);
        }
    }

    public class IToolWindowCollectionContractToViewHostAdapter : ObjectModel.IToolWindowCollection
    {
        Contracts.IToolWindowCollectionContract m_contract;
        /// <summary>
        /// Lifetime token on the contract, held for this view's life. It is never read but must
        /// stay referenced.
        /// </summary>
        ContractHandle m_handle;

        public IToolWindowCollectionContractToViewHostAdapter(Contracts.IToolWindowCollectionContract contract)
        {
            m_contract = contract;
            m_handle = new ContractHandle(m_contract);
        }

        public ObjectModel.IToolWindow this[Guid toolWindowId]
        {
            get { return IToolWindowHostAdapter.ContractToViewAdapter(m_contract[toolWindowId]); }
        }


        public ObjectModel.IToolWindow RemoveToolWindow(ObjectModel.IToolWindow toolWindow)
        {
            // The argument is converted to a contract first, so a window obtained from this
            // collection is sent back as its original contract. The removed window then returns
            // converted to a view.
            return IToolWindowHostAdapter.ContractToViewAdapter(m_contract.RemoveToolWindow(IToolWindowHostAdapter.ViewToContractAdapter(toolWindow)));
        }

        public ObjectModel.IToolWindow RemoveToolWindow(Guid toolWindowId)
        {
            return IToolWindowHostAdapter.ContractToViewAdapter(m_contract.RemoveToolWindow(toolWindowId));
        }


        public bool Contains(Guid toolWindowId)
        {
            return m_contract.Contains(toolWindowId);
        }

        public bool Contains(ObjectModel.IToolWindow toolWindow)
        {
            // Conversion unwraps a window that came from this collection to its source contract,
            // so the far side tests the same object it handed out.
            return m_contract.Contains(IToolWindowHostAdapter.ViewToContractAdapter(toolWindow));
        }

        public IEnumerator<ObjectModel.IToolWindow> GetEnumerator()
        {
            // Lazy: each contract is converted only when the caller advances. A new view wrapper
            // is therefore built for each item on every enumeration.
            foreach (Contracts.IToolWindowContract toolWindowContract in m_contract)
            {
                ObjectModel.IToolWindow toolWindow = IToolWindowHostAdapter.ContractToViewAdapter(toolWindowContract);
                yield return toolWindow;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator reuses the generic one, so both yield the same converted
            // items.
            return this.GetEnumerator();
        }

        #region IHostAdapter Members

        internal Contracts.IToolWindowCollectionContract GetSourceContract()
        {
            return m_contract;
        }


        #endregion
    }

    public class IToolWindowCollectionViewToContractHostAdapter : ContractBase, Contracts.IToolWindowCollectionContract
    {
        ObjectModel.IToolWindowCollection m_view;

        public IToolWindowCollectionViewToContractHostAdapter(ObjectModel.IToolWindowCollection view)
        {
            m_view = view;
        }

        public Contracts.IToolWindowContract this[Guid toolWindowId]
        {
            get { return IToolWindowHostAdapter.ViewToContractAdapter(m_view[toolWindowId]); }
        }


        public Contracts.IToolWindowContract RemoveToolWindow(Contracts.IToolWindowContract toolWindow)
        {
            // Mirror of the contract-to-view removal: an incoming contract that is a local adapter
            // is unwrapped to its source view before the host sees it.
            return IToolWindowHostAdapter.ViewToContractAdapter(m_view.RemoveToolWindow(IToolWindowHostAdapter.ContractToViewAdapter(toolWindow)));
        }

        public Contracts.IToolWindowContract RemoveToolWindow(Guid toolWindowId)
        {
            return IToolWindowHostAdapter.ViewToContractAdapter(m_view.RemoveToolWindow(toolWindowId));
        }


        public bool Contains(Guid toolWindowId)
        {
            return m_view.Contains(toolWindowId);
        }

        public bool Contains(Contracts.IToolWindowContract toolWindow)
        {
            return m_view.Contains(IToolWindowHostAdapter.ContractToViewAdapter(toolWindow));
        }

        public System.Collections.Generic.IEnumerator<Contracts.IToolWindowContract> GetEnumerator()
        {
            // Hands the view's enumerator and ViewToContractAdapter, as the per-item converter, to
            // a RemotableEnumerator typed to yield contracts. The host's own enumerator is not
            // exposed directly.
            return new Contracts.RemotableEnumerator<Contracts.IToolWindowContract, ObjectModel.IToolWindow>(m_view.GetEnumerator(), IToolWindowHostAdapter.ViewToContractAdapter);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #region IHostAdapter Members

        internal ObjectModel.IToolWindowCollection GetSourceView()
        {
            return m_view;
        }

        #endregion
    }

}
