/*
 * Exposes a host-side IMainUserObject view as an IMainUserObjectContract. Property reads forward
 * to the view, and view-typed results are converted to contracts through the matching host
 * adapters. Each EventAdd call wraps the incoming handler contract in a delegate and subscribes
 * that delegate to the view's event. It also records the delegate in a per-event dictionary keyed
 * by the handler contract, so the matching EventRemove can find and detach the same delegate.
 * ContractBase supplies the contract lifetime support that System.AddIn expects.
 */
using System;
using System.Collections.Generic;
using System.AddIn.Pipeline;
using System.AddIn.Contract;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class IMainUserObjectViewToContractHostAdapter : ContractBase, IMainUserObjectContract
    {
        /// <summary>
        /// The wrapped view; every member forwards to it.
        /// </summary>
        IMainUserObject m_view;
        /// <summary>
        /// Maps each handler contract to the delegate built for it, because a fresh delegate is
        /// created on every add and unsubscribing needs that exact instance.
        /// </summary>
        Dictionary<IVeeObjectEventHandlerContract, EventHandler<VeeObjectEventArgs>> m_veeObjectAddedHandlers;
        Dictionary<IVeeObjectEventHandlerContract, EventHandler<VeeObjectEventArgs>> m_veeObjectDeletedHandlers;
        Dictionary<IVariableEventHandlerContract, EventHandler<VariableEventArgs>> m_contextVariableAddedHandlers;
        Dictionary<IVariableEventHandlerContract, EventHandler<VariableEventArgs>> m_contextVariableDeletedHandlers;
        Dictionary<IVeeObjectEventHandlerContract, EventHandler<VeeObjectEventArgs>> m_veeObjectTitleChangedHandlers;


        /// <summary>
        /// Starts all five handler dictionaries empty; the Remove methods depend on them never
        /// being null.
        /// </summary>
        public IMainUserObjectViewToContractHostAdapter(IMainUserObject view)
        {
            m_view = view;
            m_veeObjectAddedHandlers = new Dictionary<IVeeObjectEventHandlerContract, EventHandler<VeeObjectEventArgs>>();
            m_veeObjectDeletedHandlers = new Dictionary<IVeeObjectEventHandlerContract, EventHandler<VeeObjectEventArgs>>();
            m_contextVariableAddedHandlers = new Dictionary<IVariableEventHandlerContract, EventHandler<VariableEventArgs>>();
            m_contextVariableDeletedHandlers = new Dictionary<IVariableEventHandlerContract, EventHandler<VariableEventArgs>>();
            m_veeObjectTitleChangedHandlers = new Dictionary<IVeeObjectEventHandlerContract, EventHandler<VeeObjectEventArgs>>();
        }

        #region IContextContract Members

        public IContextWindowContract ContextWindow
        {
            get { return IContextWindowHostAdapter.ViewToContractAdapter(m_view.ContextWindow); }
        }

        public bool IsSecured 
        {
            get { return m_view.IsSecured; }
        }

        public System.AddIn.Contract.IListContract<IVeeObjectContract> VeeObjects
        {
            // Converters are passed in both directions, so the contract list hands out contracts
            // and turns incoming contracts back into views.
            get { return CollectionAdapters.ToIListContract(m_view.VeeObjects, IVeeObjectHostAdapter.ViewToContractAdapter, IVeeObjectHostAdapter.ContractToViewAdapter); }
        }

        public System.AddIn.Contract.IListContract<IContextVariableContract> ContextVariables
        {
            get { return CollectionAdapters.ToIListContract(m_view.ContextVariables, IContextVariableHostAdapter.ViewToContractAdapter, IContextVariableHostAdapter.ContractToViewAdapter); }
        }

        public IConnectionsContract Connections
        {
            get { return IConnectionsHostAdapter.ViewToContractAdapter(m_view.Connections); }
        }

        public string Id
        {
            get { return m_view.Id; }
        }

        public ICodeModelContract CodeModel
        {
            get { return ICodeModelHostAdapter.ViewToContractAdapter(m_view.CodeModel); }
        }

        public string Title
        {
            get { return m_view.Title; }
        }

        public string FullName
        {
            get { return m_view.FullName; }
        }

        public string DeviceName
        {
            get { return m_view.DeviceName; }
        }

        public IContextContract Context
        {
            // Converts the view's context to a contract on every read; nothing is cached.
            get { return IContextHostAdapter.ViewToContractAdapter(m_view.Context); }
        }

        public string Description
        {
            get { return m_view.Description; }
        }

        /// <summary>
        /// Subscribes to the view before recording the delegate under the handler key; storing by
        /// indexer replaces any earlier entry for the same handler.
        /// </summary>
        public void VeeObjectAddedEventAdd(IVeeObjectEventHandlerContract handler)
        {
            EventHandler<VeeObjectEventArgs> eventHandler = new IVeeObjectEventHandlerContractToViewHostAdapter(handler).Handler;
            m_view.VeeObjectAdded += eventHandler;
            m_veeObjectAddedHandlers[handler] = eventHandler;
        }

        /// <summary>
        /// A handler that was never added, or was already removed, fails TryGetValue and is
        /// ignored; otherwise its entry is dropped and the stored delegate is detached from the
        /// view.
        /// </summary>
        public void VeeObjectAddedEventRemove(IVeeObjectEventHandlerContract handler)
        {
            EventHandler<VeeObjectEventArgs> eventHandler;
            if (m_veeObjectAddedHandlers.TryGetValue(handler, out eventHandler))
            {
                m_veeObjectAddedHandlers.Remove(handler);
                m_view.VeeObjectAdded -= eventHandler;
            }
        }

        public void VeeObjectDeletedEventAdd(IVeeObjectEventHandlerContract handler)
        {
            // Same add pattern as VeeObjectAdded, recorded in the deleted-object dictionary.
            EventHandler<VeeObjectEventArgs> eventHandler = new IVeeObjectEventHandlerContractToViewHostAdapter(handler).Handler;
            m_view.VeeObjectDeleted += eventHandler;
            m_veeObjectDeletedHandlers[handler] = eventHandler;
        }

        public void VeeObjectDeletedEventRemove(IVeeObjectEventHandlerContract handler)
        {
            EventHandler<VeeObjectEventArgs> eventHandler;
            // Same lookup-then-detach as the other Remove methods; unknown handlers are ignored.
            if (m_veeObjectDeletedHandlers.TryGetValue(handler, out eventHandler))
            {
                m_veeObjectDeletedHandlers.Remove(handler);
                m_view.VeeObjectDeleted -= eventHandler;
            }
        }

        public void ContextVariableAddedEventAdd(IVariableEventHandlerContract handler)
        {
            // The variable events use IVariableEventHandlerContractToViewHostAdapter to build a
            // delegate typed for VariableEventArgs.
            EventHandler<VariableEventArgs> eventHandler = new IVariableEventHandlerContractToViewHostAdapter(handler).Handler;
            m_view.ContextVariableAdded += eventHandler;
            m_contextVariableAddedHandlers[handler] = eventHandler;
        }

        public void ContextVariableAddedEventRemove(IVariableEventHandlerContract handler)
        {
            EventHandler<VariableEventArgs> eventHandler;
            // Unknown handlers are ignored; a known one is removed from the dictionary and
            // detached from the view.
            if (m_contextVariableAddedHandlers.TryGetValue(handler, out eventHandler))
            {
                m_contextVariableAddedHandlers.Remove(handler);
                m_view.ContextVariableAdded -= eventHandler;
            }
        }

        public void ContextVariableDeletedEventAdd(IVariableEventHandlerContract handler)
        {
            // Same add pattern for ContextVariableDeleted.
            EventHandler<VariableEventArgs> eventHandler = new IVariableEventHandlerContractToViewHostAdapter(handler).Handler;
            m_view.ContextVariableDeleted += eventHandler;
            m_contextVariableDeletedHandlers[handler] = eventHandler;
        }

        public void ContextVariableDeletedEventRemove(IVariableEventHandlerContract handler)
        {
            EventHandler<VariableEventArgs> eventHandler;
            if (m_contextVariableDeletedHandlers.TryGetValue(handler, out eventHandler))
            {
                m_contextVariableDeletedHandlers.Remove(handler);
                m_view.ContextVariableDeleted -= eventHandler;
            }
        }

        #endregion

        #region IVeeObjectContract Members

        public void VeeObjectTitleChangedEventAdd(IVeeObjectEventHandlerContract handler)
        {
            // Same add pattern for the title-change event from the IVeeObjectContract part.
            EventHandler<VeeObjectEventArgs> eventHandler = new IVeeObjectEventHandlerContractToViewHostAdapter(handler).Handler;
            m_view.VeeObjectTitleChanged += eventHandler;
            m_veeObjectTitleChangedHandlers[handler] = eventHandler;
        }

        public void VeeObjectTitleChangedEventRemove(IVeeObjectEventHandlerContract handler)
        {
            EventHandler<VeeObjectEventArgs> eventHandler;
            // Same lookup-then-detach for title-change handlers.
            if (m_veeObjectTitleChangedHandlers.TryGetValue(handler, out eventHandler))
            {
                m_veeObjectTitleChangedHandlers.Remove(handler);
                m_view.VeeObjectTitleChanged -= eventHandler;
            }
        }

        #endregion

        #region ISecuredContractBase Members

        public void MakeVisible()
        {
            m_view.MakeVisible();
        }

        #endregion

        /// <summary>
        /// Returns the wrapped view, so a contract-to-view conversion can give back the original
        /// view instead of stacking another adapter.
        /// </summary>
        internal IMainUserObject GetSourceView()
        {
            return m_view;
        }
    }
}
