/*
 * Lets a host IUserObject view be used as an IUserObjectContract. Members reach the view through
 * casts to IContext for context-level data and to IVeeObject for object-level data, wrapping
 * results with the matching host adapters. Event subscriptions follow one pattern across five
 * events, the four context events plus VeeObjectTitleChanged. Add wraps the contract handler in a
 * view-side delegate, subscribes it and records it under the contract. Remove looks that delegate
 * up, drops the record and unsubscribes it, so each remove needs an earlier add of the same
 * contract.
 */
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Collections.Generic;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
	public class IUserObjectViewToContractHostAdapter :
		ContractBase,
		IUserObjectContract
	{
		/// <summary>
		/// Held as IUserObject; members cast it to IContext or IVeeObject, so the view must
		/// implement whichever interface a member uses or the cast throws.
		/// </summary>
		private IUserObject m_view;

		//Keep track of the added aggregated event handlers so that they can be removed again.
		private Dictionary<IVeeObjectEventHandlerContract, System.EventHandler<VeeObjectEventArgs>> m_veeObjectAddedHandlers;
		private Dictionary<IVeeObjectEventHandlerContract, System.EventHandler<VeeObjectEventArgs>> m_veeObjectDeletedHandlers;
		private Dictionary<IVariableEventHandlerContract,  System.EventHandler<VariableEventArgs>>  m_contextVariableAddedHandlers;
		private Dictionary<IVariableEventHandlerContract,  System.EventHandler<VariableEventArgs>>  m_contextVariableDeletedHandlers;
		/// <summary>
		/// Exists only in this adapter because the title-changed event is on IVeeObject, not
		/// IContext.
		/// </summary>
		private Dictionary<IVeeObjectEventHandlerContract, System.EventHandler<VeeObjectEventArgs>> m_veeObjectTitleChangedHandlers;

		public IUserObjectViewToContractHostAdapter(IUserObject view)
		{
			m_view = view;

			m_veeObjectAddedHandlers      = new Dictionary<IVeeObjectEventHandlerContract, EventHandler<VeeObjectEventArgs>>();
			m_veeObjectDeletedHandlers    = new Dictionary<IVeeObjectEventHandlerContract, EventHandler<VeeObjectEventArgs>>();
			m_contextVariableAddedHandlers   = new Dictionary<IVariableEventHandlerContract,  EventHandler<VariableEventArgs>>();
			m_contextVariableDeletedHandlers = new Dictionary<IVariableEventHandlerContract,  EventHandler<VariableEventArgs>>();
			m_veeObjectTitleChangedHandlers = new Dictionary<IVeeObjectEventHandlerContract, EventHandler<VeeObjectEventArgs>>();
		}

		public IContextWindowContract ContextWindow
		{
			// Context-level members such as ContextWindow, VeeObjects, ContextVariables and
			// Connections all go through the IContext cast.
			get { return IContextWindowHostAdapter.ViewToContractAdapter(((IContext)m_view).ContextWindow); }
		}

		public bool IsSecured
		{
			get { return ((IContext)m_view).IsSecured; }
		}

		public IListContract<IVeeObjectContract> VeeObjects
		{
			get
			{
				return CollectionAdapters.ToIListContract
					(((IContext)m_view).VeeObjects, IVeeObjectHostAdapter.ViewToContractAdapter, IVeeObjectHostAdapter.ContractToViewAdapter);
			}
		}

		public IListContract<IContextVariableContract> ContextVariables
		{
			get
			{
				return CollectionAdapters.ToIListContract
					(((IContext)m_view).ContextVariables, IContextVariableHostAdapter.ViewToContractAdapter, IContextVariableHostAdapter.ContractToViewAdapter);
			}
		}

		public IConnectionsContract Connections
		{
			get { return IConnectionsHostAdapter.ViewToContractAdapter(((IContext)m_view).Connections); }
		}

		public string Id
		{
			// Object-level members from Id through MakeVisible go through the IVeeObject cast.
			get { return ((IVeeObject)m_view).Id; }
		}

		public ICodeModelContract CodeModel
		{
			get { return ICodeModelHostAdapter.ViewToContractAdapter(((IVeeObject)m_view).CodeModel); }
		}

		public string Title
		{
			get { return ((IVeeObject)m_view).Title; }
		}

		public string FullName
		{
			get { return ((IVeeObject)m_view).FullName; }
		}

		public string DeviceName
		{
			get { return ((IVeeObject)m_view).DeviceName; }
		}

		public IContextContract Context
		{
			get { return IContextHostAdapter.ViewToContractAdapter(((IVeeObject)m_view).Context); }
		}

		public string Description
		{
			get { return ((IVeeObject)m_view).Description; }
		}

		public void MakeVisible()
		{
			((IVeeObject)m_view).MakeVisible();
		}

		public void VeeObjectAddedEventAdd(IVeeObjectEventHandlerContract handler)
		{
			// A fresh adapter and delegate are made per call; only the stored delegate can later
			// be unsubscribed, because a newly built one would not match it.
			EventHandler<VeeObjectEventArgs> hostSideHandler = new IVeeObjectEventHandlerContractToViewHostAdapter(handler).Handler;

			((IContext)m_view).VeeObjectAdded += hostSideHandler;
			// Indexer assignment overwrites an earlier entry for the same contract, leaving a
			// repeated add with one extra subscription that no remove can reach.
			m_veeObjectAddedHandlers[handler] = hostSideHandler;
		}

		public void VeeObjectAddedEventRemove(IVeeObjectEventHandlerContract handler)
		{
			EventHandler<VeeObjectEventArgs> hostSideHandler;
			// An unknown contract is ignored, so removing twice or removing without an add is
			// harmless.
			if (m_veeObjectAddedHandlers.TryGetValue(handler, out hostSideHandler))
			{
				m_veeObjectAddedHandlers.Remove(handler);
				((IContext)m_view).VeeObjectAdded -= hostSideHandler;
			}
		}

		public void VeeObjectDeletedEventAdd(IVeeObjectEventHandlerContract handler)
		{
			EventHandler<VeeObjectEventArgs> hostSideHandler = new IVeeObjectEventHandlerContractToViewHostAdapter(handler).Handler;

			((IContext)m_view).VeeObjectDeleted += hostSideHandler;
			m_veeObjectDeletedHandlers[handler] = hostSideHandler;
		}

		public void VeeObjectDeletedEventRemove(IVeeObjectEventHandlerContract handler)
		{
			EventHandler<VeeObjectEventArgs> hostSideHandler;
			if (m_veeObjectDeletedHandlers.TryGetValue(handler, out hostSideHandler))
			{
				m_veeObjectDeletedHandlers.Remove(handler);
				((IContext)m_view).VeeObjectDeleted -= hostSideHandler;
			}
		}

		public void ContextVariableAddedEventAdd(IVariableEventHandlerContract handler)
		{
			EventHandler<VariableEventArgs> hostSideHandler = new IVariableEventHandlerContractToViewHostAdapter(handler).Handler;

			((IContext)m_view).ContextVariableAdded += hostSideHandler;
			m_contextVariableAddedHandlers[handler] = hostSideHandler;
		}

		public void ContextVariableAddedEventRemove(IVariableEventHandlerContract handler)
		{
			EventHandler<VariableEventArgs> hostSideHandler;
			if (m_contextVariableAddedHandlers.TryGetValue(handler, out hostSideHandler))
			{
				m_contextVariableAddedHandlers.Remove(handler);
				((IContext)m_view).ContextVariableAdded -= hostSideHandler;
			}
		}

		public void ContextVariableDeletedEventAdd(IVariableEventHandlerContract handler)
		{
			EventHandler<VariableEventArgs> hostSideHandler = new IVariableEventHandlerContractToViewHostAdapter(handler).Handler;

			((IContext)m_view).ContextVariableDeleted += hostSideHandler;
			m_contextVariableDeletedHandlers[handler] = hostSideHandler;
		}

		public void ContextVariableDeletedEventRemove(IVariableEventHandlerContract handler)
		{
			EventHandler<VariableEventArgs> hostSideHandler;
			if (m_contextVariableDeletedHandlers.TryGetValue(handler, out hostSideHandler))
			{
				m_contextVariableDeletedHandlers.Remove(handler);
				((IContext)m_view).ContextVariableDeleted -= hostSideHandler;
			}
		}

		/// <summary>
		/// Unlike the other four adds, this subscribes to the IVeeObject event
		/// VeeObjectTitleChanged rather than an IContext event.
		/// </summary>
		public void VeeObjectTitleChangedEventAdd(IVeeObjectEventHandlerContract handler)
		{
			EventHandler<VeeObjectEventArgs> hostSideHandler = new IVeeObjectEventHandlerContractToViewHostAdapter(handler).Handler;

			((IVeeObject)m_view).VeeObjectTitleChanged += hostSideHandler;
			m_veeObjectTitleChangedHandlers[handler] = hostSideHandler;
		}

		public void VeeObjectTitleChangedEventRemove(IVeeObjectEventHandlerContract handler)
		{
			EventHandler<VeeObjectEventArgs> hostSideHandler;
			if (m_veeObjectTitleChangedHandlers.TryGetValue(handler, out hostSideHandler))
			{
				m_veeObjectTitleChangedHandlers.Remove(handler);
				((IVeeObject)m_view).VeeObjectTitleChanged -= hostSideHandler;
			}
		}

		/// <summary>
		/// Returns the exact view this adapter wraps, for use by other code in this assembly.
		/// </summary>
		internal IUserObject GetSourceView()
		{
			return m_view;
		}
	}
}
