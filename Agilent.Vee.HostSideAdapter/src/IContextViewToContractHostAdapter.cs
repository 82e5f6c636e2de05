/*
 * Presents a host-side IContext view as an IContextContract that can be handed across the add-in
 * pipeline, forwarding each member and converting returned views through the sibling host
 * adapters. For each of five events, EventAdd wraps the incoming contract handler in a
 * contract-to-view handler adapter and subscribes that adapter's Handler to the view event. The
 * delegate is stored in a per-event dictionary keyed by the contract handler. EventRemove looks it
 * up there, because a newly built delegate would have a different target and would not match the
 * subscription.
 */
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Collections.Generic;
namespace Agilent.Vee.HostSideAdapter
{
    /// <summary>
    /// ContractBase supplies the IContract lifetime-token members that a contract handed to another
    /// app domain needs.
    /// </summary>
    public class IContextViewToContractHostAdapter: ContractBase, IContextContract
    {
        /// <summary>
        /// The wrapped view, which GetSourceView returns so a round trip can unwrap to it.
        /// </summary>
        private IContext m_view;
        
        /// <summary>
        /// Maps each contract handler to the delegate subscribed for it. There is one dictionary
        /// per event, so the same handler can be registered on several events independently.
        /// </summary>
        private Dictionary<IVeeObjectEventHandlerContract, EventHandler<VeeObjectEventArgs>> m_veeObjectAddedHandlers;
        private Dictionary<IVeeObjectEventHandlerContract, EventHandler<VeeObjectEventArgs>> m_veeObjectDeletedHandlers;
        private Dictionary<IVariableEventHandlerContract, EventHandler<VariableEventArgs>> m_contextVariableAddedHandlers;
        private Dictionary<IVariableEventHandlerContract, EventHandler<VariableEventArgs>> m_contextVariableDeletedHandlers;
        private Dictionary<IVeeObjectEventHandlerContract, EventHandler<VeeObjectEventArgs>> m_veeObjectTitleChangedHandlers;
	    /// <summary>
	    /// All five dictionaries are created here, so the EventRemove methods never meet a null
	    /// map.
	    /// </summary>
	    public IContextViewToContractHostAdapter(IContext view)
		{
			m_view = view;
			m_veeObjectAddedHandlers = new Dictionary<IVeeObjectEventHandlerContract, EventHandler<VeeObjectEventArgs>> ();
			m_veeObjectDeletedHandlers = new Dictionary<IVeeObjectEventHandlerContract, EventHandler<VeeObjectEventArgs>> ();
			m_contextVariableAddedHandlers = new Dictionary<IVariableEventHandlerContract, EventHandler<VariableEventArgs>> ();
			m_contextVariableDeletedHandlers = new Dictionary<IVariableEventHandlerContract, EventHandler<VariableEventArgs>> ();
			m_veeObjectTitleChangedHandlers = new Dictionary<IVeeObjectEventHandlerContract, EventHandler<VeeObjectEventArgs>> ();
		}
        
        public IContextWindowContract ContextWindow
        {
            get
			{
				return IContextWindowHostAdapter.ViewToContractAdapter (m_view.ContextWindow);
			}
        }
        
        public bool IsSecured
        {
            get
			{
				return (bool)m_view.IsSecured;
			}
        }
        
        public IListContract<IVeeObjectContract> VeeObjects
        {
            get
			{
				// Exposes the view's list as a list contract, converting view to contract on reads
				// through the contract and contract to view on writes.
				return CollectionAdapters.ToIListContract<IVeeObject, IVeeObjectContract> (m_view.VeeObjects, veeObject => (IVeeObjectContract)IVeeObjectHostAdapter.ViewToContractAdapter (veeObject), veeObjectContract => (IVeeObject)IVeeObjectHostAdapter.ContractToViewAdapter (veeObjectContract));
			}
        }
        
        public IListContract<IContextVariableContract> ContextVariables
        {
            get
			{
				// Same conversion for context variables through IContextVariableHostAdapter.
				return CollectionAdapters.ToIListContract<IContextVariable, IContextVariableContract> (m_view.ContextVariables, contextVariable => IContextVariableHostAdapter.ViewToContractAdapter (contextVariable), contextVariableContract => IContextVariableHostAdapter.ContractToViewAdapter (contextVariableContract));
			}
        }
        
        public IConnectionsContract Connections
        {
            get
			{
				return IConnectionsHostAdapter.ViewToContractAdapter (m_view.Connections);
			}
        }
        
        public string Id
        {
            get
            {
                return m_view.Id;
            }
        }
        
        public ICodeModelContract CodeModel
        {
            get
            {
                return ICodeModelHostAdapter.ViewToContractAdapter (m_view.CodeModel);
            }
        }
        
        public string Title
        {
            get
            {
                return m_view.Title;
            }
        }
        
        public string FullName
        {
            get
            {
                return m_view.FullName;
            }
        }
        
        public string DeviceName
        {
            get
            {
                return m_view.DeviceName;
            }
        }
        
        public IContextContract Context
        {
            get
			{
				return IContextHostAdapter.ViewToContractAdapter (m_view.Context);
			}
        }
        
        public string Description
        {
            get
            {
                return m_view.Description;
            }
        }
        
        public void MakeVisible()
        {
            m_view.MakeVisible();
        }
        
        /// <summary>
        /// Example: remote handler H arrives and a new handler adapter wraps it. Its Handler
        /// becomes delegate D, D is subscribed to VeeObjectAdded, and D is stored under H. Adding H
        /// again subscribes a second delegate, and the entry for H then holds only the newer one.
        /// </summary>
        public void VeeObjectAddedEventAdd(IVeeObjectEventHandlerContract handler)
        {
            EventHandler<VeeObjectEventArgs> eventHandler = new EventHandler<VeeObjectEventArgs>(new IVeeObjectEventHandlerContractToViewHostAdapter(handler).Handler);
            m_view.VeeObjectAdded += eventHandler;
            // Indexer assignment rather than Add, so a repeated handler replaces its entry instead
            // of throwing.
            m_veeObjectAddedHandlers[handler] = eventHandler;
        }
        
        public void VeeObjectAddedEventRemove(IVeeObjectEventHandlerContract handler)
        {
            EventHandler<VeeObjectEventArgs> eventHandler;
            // A handler that was never added, or was already removed, is ignored.
            if (m_veeObjectAddedHandlers.TryGetValue(handler, out eventHandler))
			{
                m_veeObjectAddedHandlers.Remove(handler);
                m_view.VeeObjectAdded -= eventHandler;
			}
        }
        
        /// <summary>
        /// Same pattern as the added pair, for VeeObjectDeleted.
        /// </summary>
        public void VeeObjectDeletedEventAdd(IVeeObjectEventHandlerContract handler)
        {
            EventHandler<VeeObjectEventArgs> eventHandler = new EventHandler<VeeObjectEventArgs>(new IVeeObjectEventHandlerContractToViewHostAdapter(handler).Handler);
            m_view.VeeObjectDeleted += eventHandler;
            m_veeObjectDeletedHandlers[handler] = eventHandler;
        }
        
        public void VeeObjectDeletedEventRemove(IVeeObjectEventHandlerContract handler)
        {
            EventHandler<VeeObjectEventArgs> eventHandler;
            if (m_veeObjectDeletedHandlers.TryGetValue(handler, out eventHandler))
			{
                m_veeObjectDeletedHandlers.Remove(handler);
                m_view.VeeObjectDeleted -= eventHandler;
			}
        }
        
        /// <summary>
        /// Variable events wrap handlers in IVariableEventHandlerContractToViewHostAdapter but
        /// otherwise match the VeeObject pairs.
        /// </summary>
        public void ContextVariableAddedEventAdd(IVariableEventHandlerContract handler)
        {
            EventHandler<VariableEventArgs> eventHandler = new EventHandler<VariableEventArgs>(new IVariableEventHandlerContractToViewHostAdapter(handler).Handler);
            m_view.ContextVariableAdded += eventHandler;
            m_contextVariableAddedHandlers[handler] = eventHandler;
        }
        
        public void ContextVariableAddedEventRemove(IVariableEventHandlerContract handler)
        {
            EventHandler<VariableEventArgs> eventHandler;
            if (m_contextVariableAddedHandlers.TryGetValue(handler, out eventHandler))
			{
                m_contextVariableAddedHandlers.Remove(handler);
                m_view.ContextVariableAdded -= eventHandler;
			}
        }
        
        public void ContextVariableDeletedEventAdd(IVariableEventHandlerContract handler)
        {
            EventHandler<VariableEventArgs> eventHandler = new EventHandler<VariableEventArgs>(new IVariableEventHandlerContractToViewHostAdapter(handler).Handler);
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
        
        /// <summary>
        /// Title changes follow the same add and remove pattern.
        /// </summary>
        public void VeeObjectTitleChangedEventAdd(IVeeObjectEventHandlerContract handler)
        {
            EventHandler<VeeObjectEventArgs> eventHandler = new EventHandler<VeeObjectEventArgs>(new IVeeObjectEventHandlerContractToViewHostAdapter(handler).Handler);
            m_view.VeeObjectTitleChanged += eventHandler;
            m_veeObjectTitleChangedHandlers[handler] = eventHandler;
        }
        
        public void VeeObjectTitleChangedEventRemove(IVeeObjectEventHandlerContract handler)
        {
            EventHandler<VeeObjectEventArgs> eventHandler;
            if (m_veeObjectTitleChangedHandlers.TryGetValue(handler, out eventHandler))
			{
                m_veeObjectTitleChangedHandlers.Remove(handler);
                m_view.VeeObjectTitleChanged -= eventHandler;
			}
        }
        
		/// <summary>
		/// Used when this contract comes back still in this app domain, so the original view is
		/// returned rather than a wrapper, as IContextVariableHostAdapter does for variables.
		/// </summary>
		internal IContext GetSourceView()
		{
			return m_view;
		}
    }
}
