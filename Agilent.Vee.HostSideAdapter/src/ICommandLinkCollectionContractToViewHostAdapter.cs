/*
 * Presents a command link collection contract from the add-in side as an ordinary
 * ICommandLinkCollection view on the host. Every member forwards to the contract. Arguments going
 * in are turned into contracts with the matching host adapter's ViewToContractAdapter, and results
 * coming back are turned into views with ContractToViewAdapter. Lookups by index or command full
 * name, removal, adding and inserting all follow that pattern, so no link data is stored here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;
using System.AddIn.Pipeline;

namespace Agilent.Vee.HostSideAdapter
{
    public class ICommandLinkCollectionContractToViewHostAdapter : ICommandLinkCollection
    {
        private ICommandLinkCollectionContract m_contract;
        /// <summary>
        /// Holding a ContractHandle keeps a lifetime token on the contract for as long as this
        /// adapter is reachable, so the remote collection is not released while the host still uses
        /// it.
        /// </summary>
        private ContractHandle m_handle;

        public ICommandLinkCollectionContractToViewHostAdapter(ICommandLinkCollectionContract contract)
        {
            m_contract = contract;
            m_handle = new ContractHandle(m_contract);
        }

        public int Count
        {
            get { return (m_contract.Count); }
        }

        public ICommandLink this[int index]
        {
            // Each read adapts the returned contract afresh, so two reads of the same index can
            // give different view objects unless the contract is a local host wrapper that unwraps
            // to its existing view.
            get { return (ICommandLinkHostAdapter.ContractToViewAdapter(m_contract[index])); }
        }

        public ICommandLink this[string commandFullName]
        {
            get { return (ICommandLinkHostAdapter.ContractToViewAdapter(m_contract[commandFullName])); }
        }

        public bool Contains(string commandFullName)
        {
            return (m_contract.Contains(commandFullName));
        }

        public int IndexOf(string commandFullName)
        {
            return (m_contract.IndexOf(commandFullName));
        }

        public void Remove(ICommandLink commandLink)
        {
            // The link is converted back to a contract before removal. A view of type
            // ICommandLinkContractToViewHostAdapter yields its original contract, so the
            // collection receives an object it already holds; other views are wrapped anew.
            m_contract.Remove(ICommandLinkHostAdapter.ViewToContractAdapter(commandLink));
        }

        public void Remove(string commandFullName)
        {
            m_contract.Remove(commandFullName);
        }

        public void RemoveAt(int index)
        {
            m_contract.RemoveAt(index);
        }

        public ICommandLink AddCommandLink(ICommand command)
        {
            // The command is wrapped as a contract, the contract collection creates the link, and
            // the returned link contract is adapted back. Adapting through ICommandLinkHostAdapter
            // means a link that also offers a button contract comes back as the matching button
            // view.
            return (ICommandLinkHostAdapter.ContractToViewAdapter(m_contract.AddCommandLink(ICommandHostAdapter.ViewToContractAdapter(command))));
        }

        public ICommandLinkButton AddButtonCommandLink(ICommandButton buttonCommand)
        {
            // The button, popup and expander variants use their own host adapters, so the returned
            // view keeps its specific interface rather than only ICommandLink.
            return (ICommandLinkButtonHostAdapter.ContractToViewAdapter(m_contract.AddButtonCommandLink(ICommandButtonHostAdapter.ViewToContractAdapter(buttonCommand))));
        }

        public ICommandLinkPopupButton AddPopupButtonCommandLink(ICommandPopupButton popupButtonCommand)
        {
            return (ICommandLinkPopupButtonHostAdapter.ContractToViewAdapter(m_contract.AddPopupButtonCommandLink(ICommandPopupButtonHostAdapter.ViewToContractAdapter(popupButtonCommand))));
        }

        public ICommandLinkExpanderButton AddExpanderButtonCommandLink(ICommandExpanderButton expanderButtonCommand)
        {
            return (ICommandLinkExpanderButtonHostAdapter.ContractToViewAdapter(m_contract.AddExpanderButtonCommandLink(ICommandExpanderButtonHostAdapter.ViewToContractAdapter(expanderButtonCommand))));
        }

        public ICommandLink InsertCommandLink(int index, ICommand command)
        {
            // The index is passed through unchanged; its valid range and any error for a bad index
            // come from the contract.
            return (ICommandLinkHostAdapter.ContractToViewAdapter(m_contract.InsertCommandLink(index, ICommandHostAdapter.ViewToContractAdapter(command))));
        }

        public ICommandLinkButton InsertButtonCommandLink(int index, ICommandButton buttonCommand)
        {
            return (ICommandLinkButtonHostAdapter.ContractToViewAdapter(m_contract.InsertButtonCommandLink(index, ICommandButtonHostAdapter.ViewToContractAdapter(buttonCommand))));
        }

        public ICommandLinkPopupButton InsertPopupButtonCommandLink(int index, ICommandPopupButton popupButtonCommand)
        {
            return (ICommandLinkPopupButtonHostAdapter.ContractToViewAdapter(m_contract.InsertPopupButtonCommandLink(index, ICommandPopupButtonHostAdapter.ViewToContractAdapter(popupButtonCommand))));
        }

        public ICommandLinkExpanderButton InsertExpanderButtonCommandLink(int index, ICommandExpanderButton expanderButtonCommand)
        {
            return (ICommandLinkExpanderButtonHostAdapter.ContractToViewAdapter(m_contract.InsertExpanderButtonCommandLink(index, ICommandExpanderButtonHostAdapter.ViewToContractAdapter(expanderButtonCommand))));
        }

        public IEnumerator<ICommandLink> GetEnumerator()
        {
            // Iteration is lazy: each link contract is adapted only when the caller advances to
            // it.
            foreach (ICommandLinkContract cl in m_contract)
            {
                ICommandLink commandLink = ICommandLinkHostAdapter.ContractToViewAdapter(cl);
                yield return (commandLink);
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator reuses the generic one, so both yield the same adapted
            // views.
            return (((IEnumerable<ICommandLink>)this).GetEnumerator());
        }

        #region Adapter-specific functionality

        internal ICommandLinkCollectionContract GetSourceContract()
        {
            return (m_contract);
        }

        #endregion
    }
}
