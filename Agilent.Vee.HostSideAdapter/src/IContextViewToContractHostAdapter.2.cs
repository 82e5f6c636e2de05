/*
 * Lets a host-side IContext view be used as an IContextContract across the add-in pipeline. Plain
 * properties read straight from the wrapped view. Object-valued properties are wrapped by the
 * matching host adapter's ViewToContractAdapter, and list properties by
 * CollectionAdapters.ToIListContract, which is given converters for both directions. Each event
 * add wraps the incoming contract handler in a view-side delegate, subscribes that delegate to the
 * view's event and records it under the contract in a per-event dictionary. The matching remove
 * looks that delegate up and unsubscribes it, so a handler must be added before it can be removed.
 */
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Collections.Generic;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
	public class IContextViewToContractHostAdapter :
		ContractBase,
		IContextContract
	{
		/// <summary>
		/// The wrapped view that every member reads from or forwards to; GetSourceView hands back
		/// this same object.
		/// </summary>
		private IContext m_view;

		//Keep track of the added aggregated event handlers so that they can be removed again.
		private Dictionary<IVeeObjectEventHandlerContract, System.EventHandler<VeeObjectEventArgs>> m_veeObjectAddedHandlers;
		private Dictionary<IVeeObjectEventHandlerContract, System.EventHandler<VeeObjectEventArgs>> m_veeObjectDeletedHandlers;
		private Dictionary<IVariableEventHandlerContract,  System.EventHandler<VariableEventArgs>>  m_contextVariableAddedHandlers;
		private Dictionary<IVariableEventHandlerContract,  System.EventHandler<VariableEventArgs>>  m_contextVariableDeletedHandlers;

		public IContextViewToContractHostAdapter(IContext view)
		{
			m_view = view;

			// All four maps start empty and are filled only by the ...EventAdd methods and emptied
			// only by the ...EventRemove methods.
			m_veeObjectAddedHandlers      = new Dictionary<IVeeObjectEventHandlerContract, EventHandler<VeeObjectEventArgs>>();
			m_veeObjectDeletedHandlers    = new Dictionary<IVeeObjectEventHandlerContract, EventHandler<VeeObjectEventArgs>>();
			m_contextVariableAddedHandlers   = new Dictionary<IVariableEventHandlerContract,  EventHandler<VariableEventArgs>>();
			m_contextVariableDeletedHandlers = new Dictionary<IVariableEventHandlerContract,  EventHandler<VariableEventArgs>>();
		}

		public IContextWindowContract ContextWindow
		{
			get { return IContextWindowHostAdapter.ViewToContractAdapter(m_view.ContextWindow); }
		}

		public bool IsSecured
		{
			get { return m_view.IsSecured; }
		}

		public IListContract<IVeeObjectContract> VeeObjects
		{
			get
			{
				// Both converters are passed so the returned list contract can turn view elements
				// into contracts when read and contracts back into views when written.
				return CollectionAdapters.ToIListContract
					(m_view.VeeObjects, IVeeObjectHostAdapter.ViewToContractAdapter, IVeeObjectHostAdapter.ContractToViewAdapter);
			}
		}

		public IListContract<IContextVariableContract> ContextVariables
		{
			get
			{
				return CollectionAdapters.ToIListContract
					(m_view.ContextVariables, IContextVariableHostAdapter.ViewToContractAdapter, IContextVariableHostAdapter.ContractToViewAdapter);
			}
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
			get { return IContextHostAdapter.ViewToContractAdapter(m_view.Context); }
		}

		public string Description
		{
			get { return m_view.Description; }
		}

		public void MakeVisible()
		{
			m_view.MakeVisible();
		}

		public void VeeObjectAddedEventAdd(IVeeObjectEventHandlerContract handler)
		{
			// Each call builds a fresh adapter and binds a new delegate to it. A delegate rebuilt
			// later would not equal this one, so it is stored to be reused on remove.
			EventHandler<VeeObjectEventArgs> hostSideHandler = new IVeeObjectEventHandlerContractToViewHostAdapter(handler).Handler;

			m_view.VeeObjectAdded += hostSideHandler;
			// The indexer replaces any earlier entry for the same contract. If one handler is
			// added twice, the view holds two delegates but only the second is recorded, so a
			// single remove detaches only that one.
			m_veeObjectAddedHandlers[handler] = hostSideHandler;
		}

		public void VeeObjectAddedEventRemove(IVeeObjectEventHandlerContract handler)
		{
			EventHandler<VeeObjectEventArgs> hostSideHandler;
			// A contract that was never added, or was already removed, is not found and the call
			// does nothing.
			if (m_veeObjectAddedHandlers.TryGetValue(handler, out hostSideHandler))
			{
				// Dropping the entry and detaching the stored delegate together keep the map and
				// the view's subscriptions in step.
				m_veeObjectAddedHandlers.Remove(handler);
				m_view.VeeObjectAdded -= hostSideHandler;
			}
		}

		public void VeeObjectDeletedEventAdd(IVeeObjectEventHandlerContract handler)
		{
			// Same pattern as VeeObjectAddedEventAdd, applied to the view's VeeObjectDeleted event
			// and its own map.
			EventHandler<VeeObjectEventArgs> hostSideHandler = new IVeeObjectEventHandlerContractToViewHostAdapter(handler).Handler;

			m_view.VeeObjectDeleted += hostSideHandler;
			m_veeObjectDeletedHandlers[handler] = hostSideHandler;
		}

		public void VeeObjectDeletedEventRemove(IVeeObjectEventHandlerContract handler)
		{
			EventHandler<VeeObjectEventArgs> hostSideHandler;
			if (m_veeObjectDeletedHandlers.TryGetValue(handler, out hostSideHandler))
			{
				m_veeObjectDeletedHandlers.Remove(handler);
				m_view.VeeObjectDeleted -= hostSideHandler;
			}
		}

		public void ContextVariableAddedEventAdd(IVariableEventHandlerContract handler)
		{
			// Variable events use IVariableEventHandlerContractToViewHostAdapter, whose Handler
			// converts VariableEventArgs before calling the contract.
			EventHandler<VariableEventArgs> hostSideHandler = new IVariableEventHandlerContractToViewHostAdapter(handler).Handler;

			m_view.ContextVariableAdded += hostSideHandler;
			m_contextVariableAddedHandlers[handler] = hostSideHandler;
		}

		public void ContextVariableAddedEventRemove(IVariableEventHandlerContract handler)
		{
			EventHandler<VariableEventArgs> hostSideHandler;
			if (m_contextVariableAddedHandlers.TryGetValue(handler, out hostSideHandler))
			{
				m_contextVariableAddedHandlers.Remove(handler);
				m_view.ContextVariableAdded -= hostSideHandler;
			}
		}

		public void ContextVariableDeletedEventAdd(IVariableEventHandlerContract handler)
		{
			// Same as ContextVariableAddedEventAdd, but for the view's ContextVariableDeleted
			// event.
			EventHandler<VariableEventArgs> hostSideHandler = new IVariableEventHandlerContractToViewHostAdapter(handler).Handler;

			m_view.ContextVariableDeleted += hostSideHandler;
			m_contextVariableDeletedHandlers[handler] = hostSideHandler;
		}

		public void ContextVariableDeletedEventRemove(IVariableEventHandlerContract handler)
		{
			EventHandler<VariableEventArgs> hostSideHandler;
			if (m_contextVariableDeletedHandlers.TryGetValue(handler, out hostSideHandler))
			{
				m_contextVariableDeletedHandlers.Remove(handler);
				m_view.ContextVariableDeleted -= hostSideHandler;
			}
		}

		/// <summary>
		/// Gives code in this assembly the exact view object this adapter was built on.
		/// </summary>
		internal IContext GetSourceView()
		{
			return m_view;
		}
	}
}
