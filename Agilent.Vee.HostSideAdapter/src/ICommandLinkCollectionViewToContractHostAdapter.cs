/*
 * Exposes a host-side ICommandLinkCollection view to the add-in side as an
 * ICommandLinkCollectionContract. Each contract member calls the same member on the view. Contract
 * arguments become views through the matching host adapter's ContractToViewAdapter, and the view's
 * results become contracts again through ViewToContractAdapter. Enumeration hands out a
 * RemotableEnumerator that converts each link as it is reached. GetSourceView lets
 * ICommandLinkCollectionHostAdapter return the original view when this object comes back from the
 * add-in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.AddIn.Pipeline;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class ICommandLinkCollectionViewToContractHostAdapter :
        ContractBase,
        Agilent.Vee.Contract.ICommandLinkCollectionContract
    {
        /// <summary>
        /// The wrapped collection; all state lives in it, and this adapter only translates types.
        /// </summary>
        private ICommandLinkCollection m_view;

        public ICommandLinkCollectionViewToContractHostAdapter(ICommandLinkCollection view)
        {
            m_view = view;
        }

        public int Count
        {
            get
            {
                return (m_view.Count);
            }
        }

        public Agilent.Vee.Contract.ICommandLinkContract this[int index]
        {
            get
            {
                // ICommandLinkHostAdapter checks whether the view is a popup, expander or plain
                // button link and builds the matching contract, so the add-in can query the
                // specific contract from the result.
                return (ICommandLinkHostAdapter.ViewToContractAdapter(m_view[index]));
            }
        }

        public Agilent.Vee.Contract.ICommandLinkContract this[string commandFullName]
        {
            get
            {
                return (ICommandLinkHostAdapter.ViewToContractAdapter(m_view[commandFullName]));
            }
        }

        public bool Contains(string commandFullName)
        {
            return (m_view.Contains(commandFullName));
        }

        public int IndexOf(string commandFullName)
        {
            return (m_view.IndexOf(commandFullName));
        }

        public void Remove(Agilent.Vee.Contract.ICommandLinkContract commandLink)
        {
            // The incoming link contract is turned back into a view. If it wraps a host view in
            // this app domain, that view is recovered, so the view collection can match it against
            // its own items.
            m_view.Remove(ICommandLinkHostAdapter.ContractToViewAdapter(commandLink));
        }

        public void Remove(string commandFullName)
        {
            m_view.Remove(commandFullName);
        }

        public void RemoveAt(int index)
        {
            m_view.RemoveAt(index);
        }

        public Agilent.Vee.Contract.ICommandLinkContract AddCommandLink(Agilent.Vee.Contract.ICommandContract command)
        {
            // Converting the command to a view, adding, then wrapping the new link keeps the
            // add-in working only with contracts and the view working only with views.
            return (ICommandLinkHostAdapter.ViewToContractAdapter(m_view.AddCommandLink(ICommandHostAdapter.ContractToViewAdapter(command))));
        }

        public Agilent.Vee.Contract.ICommandLinkButtonContract AddButtonCommandLink(Agilent.Vee.Contract.ICommandButtonContract buttonCommand)
        {
            // The button-specific adapter is used so the contract keeps the button type.
            return ICommandLinkButtonHostAdapter.ViewToContractAdapter(m_view.AddButtonCommandLink(Agilent.Vee.HostSideAdapter.ICommandButtonHostAdapter.ContractToViewAdapter(buttonCommand)));
        }

        public Agilent.Vee.Contract.ICommandLinkPopupButtonContract AddPopupButtonCommandLink(Agilent.Vee.Contract.ICommandPopupButtonContract popupButtonCommand)
        {
            // Popup and expander links go through their own host adapters, as the button case
            // does, so the returned contract keeps the specific link type.
            return ICommandLinkPopupButtonHostAdapter.ViewToContractAdapter(m_view.AddPopupButtonCommandLink(Agilent.Vee.HostSideAdapter.ICommandPopupButtonHostAdapter.ContractToViewAdapter(popupButtonCommand)));
        }

        public Agilent.Vee.Contract.ICommandLinkExpanderButtonContract AddExpanderButtonCommandLink(Agilent.Vee.Contract.ICommandExpanderButtonContract expanderButtonCommand)
        {
            return ICommandLinkExpanderButtonHostAdapter.ViewToContractAdapter(m_view.AddExpanderButtonCommandLink(Agilent.Vee.HostSideAdapter.ICommandExpanderButtonHostAdapter.ContractToViewAdapter(expanderButtonCommand)));
        }

        public Agilent.Vee.Contract.ICommandLinkContract InsertCommandLink(int index, Agilent.Vee.Contract.ICommandContract command)
        {
            // The index reaches the view unchanged; range checks and errors are the view's.
            return (ICommandLinkHostAdapter.ViewToContractAdapter(m_view.InsertCommandLink(index, ICommandHostAdapter.ContractToViewAdapter(command))));
        }

        public Agilent.Vee.Contract.ICommandLinkButtonContract InsertButtonCommandLink(int index, Agilent.Vee.Contract.ICommandButtonContract buttonCommand)
        {
            return ICommandLinkButtonHostAdapter.ViewToContractAdapter(m_view.InsertButtonCommandLink(index, Agilent.Vee.HostSideAdapter.ICommandButtonHostAdapter.ContractToViewAdapter(buttonCommand)));
        }

        public Agilent.Vee.Contract.ICommandLinkPopupButtonContract InsertPopupButtonCommandLink(int index, Agilent.Vee.Contract.ICommandPopupButtonContract popupButtonCommand)
        {
            return ICommandLinkPopupButtonHostAdapter.ViewToContractAdapter(m_view.InsertPopupButtonCommandLink(index, Agilent.Vee.HostSideAdapter.ICommandPopupButtonHostAdapter.ContractToViewAdapter(popupButtonCommand)));
        }

        public Agilent.Vee.Contract.ICommandLinkExpanderButtonContract InsertExpanderButtonCommandLink(int index, Agilent.Vee.Contract.ICommandExpanderButtonContract expanderButtonCommand)
        {
            return ICommandLinkExpanderButtonHostAdapter.ViewToContractAdapter(m_view.InsertExpanderButtonCommandLink(index, Agilent.Vee.HostSideAdapter.ICommandExpanderButtonHostAdapter.ContractToViewAdapter(expanderButtonCommand)));
        }

        public IEnumerator<Agilent.Vee.Contract.ICommandLinkContract> GetEnumerator()
        {
            // The enumerator is built from the view's generic enumerator and a converter that runs
            // ICommandLinkHostAdapter.ViewToContractAdapter on each link, so links are adapted one
            // at a time as the add-in moves through the collection.
            return (new Agilent.Vee.Contract.RemotableEnumerator<Agilent.Vee.Contract.ICommandLinkContract, ICommandLink>(((IEnumerable<ICommandLink>)m_view).GetEnumerator(), new Converter<Agilent.Vee.ObjectModel.ICommandLink, Agilent.Vee.Contract.ICommandLinkContract>(ICommandLinkHostAdapter.ViewToContractAdapter)));
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // The non-generic form reuses the generic enumerator.
            return (((IEnumerable<Agilent.Vee.Contract.ICommandLinkContract>)this).GetEnumerator());
        }

        #region Adapter-specific functionality

        internal ICommandLinkCollection GetSourceView()
        {
            return (m_view);
        }

        #endregion
    }
}
