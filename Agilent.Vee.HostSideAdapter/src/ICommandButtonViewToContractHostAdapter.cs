/*
 * Lets an ICommandButton view object cross the add-in contract boundary by wrapping it as an
 * ICommandButtonContract. Properties, Execute and UpdateState pass straight through to the wrapped
 * view. Event subscriptions from the other side arrive as paired Add/Remove calls carrying handler
 * contracts. Each Add wraps the contract in a view-side adapter, hooks that adapter's delegate
 * onto the matching view event, and records the delegate in a per-event dictionary keyed by the
 * handler contract, so the later Remove can unhook the very same delegate.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.ComponentModel;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
	public class ICommandButtonViewToContractHostAdapter : ContractBase, ICommandButtonContract
	{
		/// <summary>
		/// The wrapped view; it is stored without a null check, so a null view fails only on first
		/// member access.
		/// </summary>
		private ICommandButton m_view;

		// class-level dictionaries to hold delegate references
		private Dictionary<ICancelEventHandlerContract, CancelEventHandler> m_executingHandlers;
		/// <summary>
		/// Each event has its own dictionary because the same handler contract could be subscribed
		/// to more than one event, and each subscription has a different delegate to remove.
		/// </summary>
		private Dictionary<IEventHandlerContract, EventHandler> m_executedHandlers;
		private Dictionary<ICancelEventHandlerContract, CancelEventHandler> m_updatingStateHandlers;
		private Dictionary<IEventHandlerContract, EventHandler> m_updatedStateHandlers;
		private Dictionary<IPropertyChangedEventHandlerContract, PropertyChangedEventHandler> m_propertyChangedHandlers;

		
		
		/// <summary>
		/// All five dictionaries are created here, so the Add and Remove methods never see a null
		/// map.
		/// </summary>
		public ICommandButtonViewToContractHostAdapter(ICommandButton view)
		{
			m_view = view;

			m_executingHandlers = new Dictionary<ICancelEventHandlerContract, CancelEventHandler>();
			m_executedHandlers = new Dictionary<IEventHandlerContract, EventHandler>();
			m_updatingStateHandlers = new Dictionary<ICancelEventHandlerContract, CancelEventHandler>();
			m_updatedStateHandlers = new Dictionary<IEventHandlerContract, EventHandler>();
			m_propertyChangedHandlers = new Dictionary<IPropertyChangedEventHandlerContract, PropertyChangedEventHandler>();
		}

		public bool Checkable
		{
			get
			{
				return m_view.Checkable;
			}
			set
			{
				m_view.Checkable = value;
			}
		}
		
		public bool Checked
		{
			get
			{
				return m_view.Checked;
			}
			set
			{
				m_view.Checked = value;
			}
		}
		
		public string Category
		{
			get
			{
				return m_view.Category;
			}
		}
		
		public string Name
		{
			get
			{
				return m_view.Name;
			}
		}
		
		public string FullName
		{
			get
			{
				return m_view.FullName;
			}
		}
		
		public string Caption
		{
			get
			{
				return m_view.Caption;
			}
			set
			{
				m_view.Caption = value;
			}
		}
		
		public string ToolTipText
		{
			get
			{
				return m_view.ToolTipText;
			}
			set
			{
				m_view.ToolTipText = value;
			}
		}
		
		public bool ToolTipEnabled
		{
			get
			{
				return m_view.ToolTipEnabled;
			}
			set
			{
				m_view.ToolTipEnabled = value;
			}
		}
		
		public bool Enabled
		{
			get
			{
				return m_view.Enabled;
			}
			set
			{
				m_view.Enabled = value;
			}
		}
		
		public Image Image
		{
			get
			{
				return m_view.Image;
			}
			set
			{
				m_view.Image = value;
			}
		}
		
		public Keys KeyBinding
		{
			get
			{
				return m_view.KeyBinding;
			}
			set
			{
				m_view.KeyBinding = value;
			}
		}


		public void Execute()
		{
			m_view.Execute();
		}
		
		public void UpdateState()
		{
			m_view.UpdateState();
		}

		/// <summary>
		/// A new adapter is built on every call, so its Handler delegate is a fresh instance;
		/// keeping it in the dictionary is the only way ExecutingEventRemove can later pass the
		/// same delegate to -=.
		/// </summary>
		public void ExecutingEventAdd(ICancelEventHandlerContract handler)
		{
			CancelEventHandler veeDelegate = new ICancelEventHandlerContractToViewHostAdapter(handler).Handler;
			m_view.Executing += veeDelegate;
			// Indexer assignment overwrites: adding the same handler contract twice subscribes two
			// delegates but the map keeps only the second, so one Remove unhooks just that one.
			m_executingHandlers[handler] = veeDelegate;
		}

		/// <summary>
		/// A handler contract never added, or already removed, finds no entry and the call does
		/// nothing.
		/// </summary>
		public void ExecutingEventRemove(ICancelEventHandlerContract handler)
		{
			CancelEventHandler veeDelegate;
			if (m_executingHandlers.TryGetValue(handler, out veeDelegate))
			{
				m_executingHandlers.Remove(handler);
				m_view.Executing -= veeDelegate;
			}
		}

		/// <summary>
		/// Same add pattern as ExecutingEventAdd, using the plain EventHandler adapter for
		/// Executed.
		/// </summary>
		public void ExecutedEventAdd(IEventHandlerContract handler)
		{
			EventHandler veeDelegate = new IEventHandlerContractToViewHostAdapter(handler).Handler;
			m_view.Executed += veeDelegate;
			m_executedHandlers[handler] = veeDelegate;
		}

		public void ExecutedEventRemove(IEventHandlerContract handler)
		{
			EventHandler veeDelegate;
			if (m_executedHandlers.TryGetValue(handler, out veeDelegate))
			{
				m_executedHandlers.Remove(handler);
				m_view.Executed -= veeDelegate;
			}
		}

		/// <summary>
		/// Same pattern for UpdatingState, which shares the cancelable handler adapter with
		/// Executing but keeps its own map.
		/// </summary>
		public void UpdatingStateEventAdd(ICancelEventHandlerContract handler)
		{
			CancelEventHandler veeDelegate = new ICancelEventHandlerContractToViewHostAdapter(handler).Handler;
			m_view.UpdatingState += veeDelegate;
			m_updatingStateHandlers[handler] = veeDelegate;
		}

		public void UpdatingStateEventRemove(ICancelEventHandlerContract handler)
		{
			CancelEventHandler veeDelegate;
			if (m_updatingStateHandlers.TryGetValue(handler, out veeDelegate))
			{
				m_updatingStateHandlers.Remove(handler);
				m_view.UpdatingState -= veeDelegate;
			}
		}

		public void UpdatedStateEventAdd(IEventHandlerContract handler)
		{
			EventHandler veeDelegate = new IEventHandlerContractToViewHostAdapter(handler).Handler;
			m_view.UpdatedState += veeDelegate;
			m_updatedStateHandlers[handler] = veeDelegate;
		}

		public void UpdatedStateEventRemove(IEventHandlerContract handler)
		{
			EventHandler veeDelegate;
			if (m_updatedStateHandlers.TryGetValue(handler, out veeDelegate))
			{
				m_updatedStateHandlers.Remove(handler);
				m_view.UpdatedState -= veeDelegate;
			}
		}

		/// <summary>
		/// Same pattern for PropertyChanged, using the property-changed handler adapter.
		/// </summary>
		public void PropertyChangedEventAdd(IPropertyChangedEventHandlerContract handler)
		{
			PropertyChangedEventHandler veeDelegate = new IPropertyChangedEventHandlerContractToViewHostAdapter(handler).Handler;
			m_view.PropertyChanged += veeDelegate;
			m_propertyChangedHandlers[handler] = veeDelegate;
		}

		public void PropertyChangedEventRemove(IPropertyChangedEventHandlerContract handler)
		{
			PropertyChangedEventHandler veeDelegate;
			if (m_propertyChangedHandlers.TryGetValue(handler, out veeDelegate))
			{
				m_propertyChangedHandlers.Remove(handler);
				m_view.PropertyChanged -= veeDelegate;
			}
		}

		
		/// <summary>
		/// Returns the original view so code in this assembly can unwrap the adapter instead of
		/// wrapping it again.
		/// </summary>
		internal ICommandButton GetSourceView()
		{
			return m_view;
		}
		
	}
}
