/*
 * Exposes a host-side IWindowManager view as an IWindowManagerContract that can be handed across
 * the add-in boundary. Properties and CreateToolWindow forward to the view, converting tool
 * windows, collections and child controls through the other host adapters. For each of the six
 * events, a contract handler is wrapped in a contract-to-view handler adapter, and that adapter's
 * Handler delegate is subscribed to the view's event. A per-event dictionary maps each contract
 * handler to its delegate, so the matching Remove call can unsubscribe exactly the same delegate.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.AddIn.Pipeline;
using System.Runtime.Remoting.Lifetime;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter {

	public class IWindowManagerViewToContractHostAdapter : ContractBase, IWindowManagerContract {
		private IWindowManager m_view;

		/// <summary>
		/// Keys are the contract handlers passed to EventAdd, and values are the view delegates
		/// subscribed for them. Each Add builds a new adapter, so without this map EventRemove
		/// could not find the delegate to unsubscribe.
		/// </summary>
		private Dictionary<IToolWindowEventHandlerContract, EventHandler<ToolWindowEventArgs>> m_toolWindowInitializingHandlers;
		private Dictionary<IToolWindowEventHandlerContract, EventHandler<ToolWindowEventArgs>> m_toolWindowActivatedHandlers;
		private Dictionary<IToolWindowEventHandlerContract, EventHandler<ToolWindowEventArgs>> m_toolWindowActivatingHandlers;
		private Dictionary<IToolWindowCancelEventHandlerContract, EventHandler<ToolWindowCancelEventArgs>> m_toolWindowClosingHandlers;
		private Dictionary<IToolWindowEventHandlerContract, EventHandler<ToolWindowEventArgs>> m_toolWindowClosedHandlers;
		private Dictionary<IEventHandlerContract, EventHandler> m_toolWindowLayoutInitializedHandlers;
		public IWindowManagerViewToContractHostAdapter (IWindowManager view) {
			m_view = view;

			m_toolWindowInitializingHandlers = new Dictionary<IToolWindowEventHandlerContract, EventHandler<ToolWindowEventArgs>>();
			m_toolWindowActivatedHandlers = new Dictionary<IToolWindowEventHandlerContract, EventHandler<ToolWindowEventArgs>>();
			m_toolWindowActivatingHandlers = new Dictionary<IToolWindowEventHandlerContract, EventHandler<ToolWindowEventArgs>>();
			m_toolWindowClosingHandlers = new Dictionary<IToolWindowCancelEventHandlerContract, EventHandler<ToolWindowCancelEventArgs>>();
			m_toolWindowClosedHandlers = new Dictionary<IToolWindowEventHandlerContract, EventHandler<ToolWindowEventArgs>>();
			m_toolWindowLayoutInitializedHandlers = new Dictionary<IEventHandlerContract, EventHandler>();
		}
		public Form MainWindow { get { return m_view.MainWindow; } }

		public IToolWindowCollectionContract ToolWindows { get { return IToolWindowCollectionHostAdapter.ViewToContractAdapter(m_view.ToolWindows); } }

		public IToolWindowContract CreateToolWindow(Guid id, System.AddIn.Contract.INativeHandleContract childControl, string caption, Image image) {
			// Reverses the contract-to-view side: the native handle is turned back into a WPF
			// element and placed in a Windows Forms ElementHost, so it fits the view's Control
			// parameter; a null handle passes null.
			return IToolWindowHostAdapter.ViewToContractAdapter(m_view.CreateToolWindow(id, childControl != null ? new ElementHost { Child = FrameworkElementAdapters.ContractToViewAdapter(childControl) } : null, caption, image));
		}

		public void ToolWindowInitializingEventAdd(IToolWindowEventHandlerContract handler) {
			// A fresh handler adapter is built on each call, so its delegate differs from every
			// earlier one and only the stored copy can later be removed.
			EventHandler<ToolWindowEventArgs> d = new IToolWindowEventHandlerContractToViewHostAdapter(handler).Handler;
			m_view.ToolWindowInitializing += d;
			// Indexer assignment overwrites an existing entry. Adding the same handler twice
			// subscribes two delegates but keeps only the second, so one later Remove unsubscribes
			// just that one.
			m_toolWindowInitializingHandlers[handler] = d;
		}

		public void ToolWindowInitializingEventRemove(IToolWindowEventHandlerContract handler) {
			EventHandler<ToolWindowEventArgs> d;
			// An unknown handler is ignored; otherwise the entry is dropped and the stored
			// delegate is unsubscribed from the view.
			if (m_toolWindowInitializingHandlers.TryGetValue(handler, out d)) {
				m_toolWindowInitializingHandlers.Remove(handler);
				m_view.ToolWindowInitializing -= d;
			}
		}

		public void ToolWindowActivatedEventAdd(IToolWindowEventHandlerContract handler) {
			EventHandler<ToolWindowEventArgs> d = new IToolWindowEventHandlerContractToViewHostAdapter(handler).Handler;
			m_view.ToolWindowActivated += d;
			m_toolWindowActivatedHandlers[handler] = d;
		}

		public void ToolWindowActivatedEventRemove(IToolWindowEventHandlerContract handler) {
			EventHandler<ToolWindowEventArgs> d;
			if (m_toolWindowActivatedHandlers.TryGetValue(handler, out d)) {
				m_toolWindowActivatedHandlers.Remove(handler);
				m_view.ToolWindowActivated -= d;
			}
		}

		public void ToolWindowActivatingEventAdd(IToolWindowEventHandlerContract handler) {
			EventHandler<ToolWindowEventArgs> d = new IToolWindowEventHandlerContractToViewHostAdapter(handler).Handler;
			m_view.ToolWindowActivating += d;
			m_toolWindowActivatingHandlers[handler] = d;
		}

		public void ToolWindowActivatingEventRemove(IToolWindowEventHandlerContract handler) {
			EventHandler<ToolWindowEventArgs> d;
			if (m_toolWindowActivatingHandlers.TryGetValue(handler, out d)) {
				m_toolWindowActivatingHandlers.Remove(handler);
				m_view.ToolWindowActivating -= d;
			}
		}

		public void ToolWindowClosingEventAdd(IToolWindowCancelEventHandlerContract handler) {
			// Closing uses the cancel handler adapter, matching the view's cancel-argument event.
			EventHandler<ToolWindowCancelEventArgs> d = new IToolWindowCancelEventHandlerContractToViewHostAdapter(handler).Handler;
			m_view.ToolWindowClosing += d;
			m_toolWindowClosingHandlers[handler] = d;
		}

		public void ToolWindowClosingEventRemove(IToolWindowCancelEventHandlerContract handler) {
			EventHandler<ToolWindowCancelEventArgs> d;
			if (m_toolWindowClosingHandlers.TryGetValue(handler, out d)) {
				m_toolWindowClosingHandlers.Remove(handler);
				m_view.ToolWindowClosing -= d;
			}
		}

		public void ToolWindowClosedEventAdd(IToolWindowEventHandlerContract handler) {
			EventHandler<ToolWindowEventArgs> d = new IToolWindowEventHandlerContractToViewHostAdapter(handler).Handler;
			m_view.ToolWindowClosed += d;
			m_toolWindowClosedHandlers[handler] = d;
		}

		public void ToolWindowClosedEventRemove(IToolWindowEventHandlerContract handler) {
			EventHandler<ToolWindowEventArgs> d;
			if (m_toolWindowClosedHandlers.TryGetValue(handler, out d)) {
				m_toolWindowClosedHandlers.Remove(handler);
				m_view.ToolWindowClosed -= d;
			}
		}

		/// <summary>
		/// The layout event carries plain EventArgs, so it uses the non-generic EventHandler and
		/// the IEventHandlerContract adapter.
		/// </summary>
		public void ToolWindowLayoutInitializedEventAdd(IEventHandlerContract handler) {
			EventHandler d = new IEventHandlerContractToViewHostAdapter(handler).Handler;
			m_view.ToolWindowLayoutInitialized += d;
			m_toolWindowLayoutInitializedHandlers[handler] = d;
		}

		public void ToolWindowLayoutInitializedEventRemove(IEventHandlerContract handler) {
			EventHandler d;
			if (m_toolWindowLayoutInitializedHandlers.TryGetValue(handler, out d)) {
				m_toolWindowLayoutInitializedHandlers.Remove(handler);
				m_view.ToolWindowLayoutInitialized -= d;
			}
		}

		internal IWindowManager GetSourceView() {
			return m_view;
		}
	}
}
