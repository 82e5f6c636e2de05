/*
 * Presents a window-manager contract from across the add-in boundary as the host-side
 * IWindowManager view. Properties and CreateToolWindow forward to the contract, converting
 * collections, tool windows and child controls through the other host adapters. Each of the six
 * events keeps a local multicast delegate and registers with the contract through one handler
 * adapter created in the constructor. The first local subscriber registers that adapter with the
 * contract, and removing the last one unregisters it. Each handler adapter receives this instance
 * and a MethodInfo for the matching protected Fire method, looked up once by the static
 * constructor; the Fire methods raise the local events.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter {

	public class IWindowManagerContractToViewHostAdapter : IWindowManager {
		private IWindowManagerContract m_contract;
		/// <summary>
		/// Held only to keep the contract's lifetime token for as long as this adapter lives.
		/// </summary>
		private ContractHandle m_handle;

		/// <summary>
		/// One adapter per event, created once in the constructor, so the same object is passed to
		/// both the EventAdd and the EventRemove call on the contract.
		/// </summary>
		private IToolWindowEventHandlerViewToContractHostAdapter m_toolWindowInitializingHandler;
		private IToolWindowEventHandlerViewToContractHostAdapter m_toolWindowActivatedHandler;
		private IToolWindowEventHandlerViewToContractHostAdapter m_toolWindowActivatingHandler;
		private IToolWindowCancelEventHandlerViewToContractHostAdapter m_toolWindowClosingHandler;
		private IToolWindowEventHandlerViewToContractHostAdapter m_toolWindowClosedHandler;
		private IEventHandlerViewToContractHostAdapter m_toolWindowLayoutInitializedHandler;

		/// <summary>
		/// Reflection handles for the protected Fire methods, shared by all instances and filled by
		/// the static constructor.
		/// </summary>
		private static MethodInfo s_toolWindowInitializingEventAddFire;
		private static MethodInfo s_toolWindowActivatedEventAddFire;
		private static MethodInfo s_toolWindowActivatingEventAddFire;
		private static MethodInfo s_toolWindowClosingEventAddFire;
		private static MethodInfo s_toolWindowClosedEventAddFire;
		private static MethodInfo s_toolWindowLayoutInitializedEventAddFire;

		/// <summary>
		/// Private backing events holding the view-side subscribers; null means no subscriber,
		/// which the accessors below use to decide when to call the contract.
		/// </summary>
		private event EventHandler<ToolWindowEventArgs> m_toolWindowInitializing;
		private event EventHandler<ToolWindowEventArgs> m_toolWindowActivated;
		private event EventHandler<ToolWindowEventArgs> m_toolWindowActivating;
		private event EventHandler<ToolWindowCancelEventArgs> m_toolWindowClosing;
		private event EventHandler<ToolWindowEventArgs> m_toolWindowClosed;
		private event EventHandler m_toolWindowLayoutInitialized;

		public event EventHandler<ToolWindowEventArgs> ToolWindowInitializing {
			add {
				// The contract is called only on the change from zero subscribers to one; for
				// example, three subscribers cause a single EventAdd call.
				if (m_toolWindowInitializing == null)
					m_contract.ToolWindowInitializingEventAdd(m_toolWindowInitializingHandler);
				m_toolWindowInitializing += value;
			}
			remove {
				// Removal comes first so the null check sees the remaining list; removing from an
				// already empty list leaves it null and calls EventRemove again.
				m_toolWindowInitializing -= value;
				if (m_toolWindowInitializing == null)
					m_contract.ToolWindowInitializingEventRemove(m_toolWindowInitializingHandler);
			}
		}

		public event EventHandler<ToolWindowEventArgs> ToolWindowActivated {
			add {
				if (m_toolWindowActivated == null)
					m_contract.ToolWindowActivatedEventAdd(m_toolWindowActivatedHandler);
				m_toolWindowActivated += value;
			}
			remove {
				m_toolWindowActivated -= value;
				if (m_toolWindowActivated == null)
					m_contract.ToolWindowActivatedEventRemove(m_toolWindowActivatedHandler);
			}
		}

		public event EventHandler<ToolWindowEventArgs> ToolWindowActivating {
			add {
				if (m_toolWindowActivating == null)
					m_contract.ToolWindowActivatingEventAdd(m_toolWindowActivatingHandler);
				m_toolWindowActivating += value;
			}
			remove {
				m_toolWindowActivating -= value;
				if (m_toolWindowActivating == null)
					m_contract.ToolWindowActivatingEventRemove(m_toolWindowActivatingHandler);
			}
		}

		public event EventHandler<ToolWindowCancelEventArgs> ToolWindowClosing {
			add {
				if (m_toolWindowClosing == null)
					m_contract.ToolWindowClosingEventAdd(m_toolWindowClosingHandler);
				m_toolWindowClosing += value;
			}
			remove {
				m_toolWindowClosing -= value;
				if (m_toolWindowClosing == null)
					m_contract.ToolWindowClosingEventRemove(m_toolWindowClosingHandler);
			}
		}

		public event EventHandler<ToolWindowEventArgs> ToolWindowClosed {
			add {
				if (m_toolWindowClosed == null)
					m_contract.ToolWindowClosedEventAdd(m_toolWindowClosedHandler);
				m_toolWindowClosed += value;
			}
			remove {
				m_toolWindowClosed -= value;
				if (m_toolWindowClosed == null)
					m_contract.ToolWindowClosedEventRemove(m_toolWindowClosedHandler);
			}
		}

		public event EventHandler ToolWindowLayoutInitialized {
			add {
				if (m_toolWindowLayoutInitialized == null)
					m_contract.ToolWindowLayoutInitializedEventAdd(m_toolWindowLayoutInitializedHandler);
				m_toolWindowLayoutInitialized += value;
			}
			remove {
				m_toolWindowLayoutInitialized -= value;
				if (m_toolWindowLayoutInitialized == null)
					m_contract.ToolWindowLayoutInitializedEventRemove(m_toolWindowLayoutInitializedHandler);
			}
		}

		/// <summary>
		/// Finds the Fire methods by name with the Instance and NonPublic flags, which match
		/// protected members; renaming a Fire method makes GetMethod return null for it.
		/// </summary>
		static IWindowManagerContractToViewHostAdapter() {
			s_toolWindowInitializingEventAddFire = typeof(IWindowManagerContractToViewHostAdapter).GetMethod("FireToolWindowInitializing", BindingFlags.Instance | BindingFlags.NonPublic);
			s_toolWindowActivatedEventAddFire = typeof(IWindowManagerContractToViewHostAdapter).GetMethod("FireToolWindowActivated", BindingFlags.Instance | BindingFlags.NonPublic);
			s_toolWindowActivatingEventAddFire = typeof(IWindowManagerContractToViewHostAdapter).GetMethod("FireToolWindowActivating", BindingFlags.Instance | BindingFlags.NonPublic);
			s_toolWindowClosingEventAddFire = typeof(IWindowManagerContractToViewHostAdapter).GetMethod("FireToolWindowClosing", BindingFlags.Instance | BindingFlags.NonPublic);
			s_toolWindowClosedEventAddFire = typeof(IWindowManagerContractToViewHostAdapter).GetMethod("FireToolWindowClosed", BindingFlags.Instance | BindingFlags.NonPublic);
			s_toolWindowLayoutInitializedEventAddFire = typeof(IWindowManagerContractToViewHostAdapter).GetMethod("FireToolWindowLayoutInitialized", BindingFlags.Instance | BindingFlags.NonPublic);
		}

		public IWindowManagerContractToViewHostAdapter(IWindowManagerContract contract) {
			m_contract = contract;
			m_handle = new ContractHandle(m_contract);

			// The handler adapters are built from the static MethodInfo values, which the runtime
			// fills by running the static constructor before any instance constructor.
			m_toolWindowInitializingHandler = new IToolWindowEventHandlerViewToContractHostAdapter(this, s_toolWindowInitializingEventAddFire);
			m_toolWindowActivatedHandler = new IToolWindowEventHandlerViewToContractHostAdapter(this, s_toolWindowActivatedEventAddFire);
			m_toolWindowActivatingHandler = new IToolWindowEventHandlerViewToContractHostAdapter(this, s_toolWindowActivatingEventAddFire);
			m_toolWindowClosingHandler = new IToolWindowCancelEventHandlerViewToContractHostAdapter(this, s_toolWindowClosingEventAddFire);
			m_toolWindowClosedHandler = new IToolWindowEventHandlerViewToContractHostAdapter(this, s_toolWindowClosedEventAddFire);
			m_toolWindowLayoutInitializedHandler = new IEventHandlerViewToContractHostAdapter(this, s_toolWindowLayoutInitializedEventAddFire);
		}

		public Form MainWindow { get { return m_contract.MainWindow; } }

		public IToolWindowCollection ToolWindows { get { return IToolWindowCollectionHostAdapter.ContractToViewAdapter(m_contract.ToolWindows); } }

		/// <summary>
		/// A Windows Forms control is placed in a WPF WindowsFormsHost and turned into an
		/// INativeHandleContract with FrameworkElementAdapters so it can be passed to the contract;
		/// a null control sends a null handle.
		/// </summary>
		public IToolWindow CreateToolWindow(Guid id, Control childControl, string caption, Image image) {
			INativeHandleContract nativeHandle = null;
			if (childControl != null) {
				WindowsFormsHost host = new WindowsFormsHost();
				host.Child = childControl;
				// Paints the host with the system control colour.
				host.Background = System.Windows.SystemColors.ControlBrush;
				nativeHandle = FrameworkElementAdapters.ViewToContractAdapter(host);
			}
			// The tool window contract the call returns is wrapped as an IToolWindow view through
			// IToolWindowHostAdapter.
			return IToolWindowHostAdapter.ContractToViewAdapter(m_contract.CreateToolWindow(id, nativeHandle, caption, image));
		}

		/// <summary>
		/// Raises the local event with this adapter as sender and does nothing when there are no
		/// subscribers. Its MethodInfo is what the handler adapter receives, so the name must stay
		/// in step with the static constructor.
		/// </summary>
		protected void FireToolWindowInitializing(ToolWindowEventArgs args) {
			if (m_toolWindowInitializing != null)
				m_toolWindowInitializing(this, args);
		}

		protected void FireToolWindowActivated(ToolWindowEventArgs args) {
			if (m_toolWindowActivated != null)
				m_toolWindowActivated(this, args);
		}

		protected void FireToolWindowActivating(ToolWindowEventArgs args) {
			if (m_toolWindowActivating != null)
				m_toolWindowActivating(this, args);
		}

		/// <summary>
		/// All subscribers receive the same cancel-argument object, so a change made by one is
		/// visible to later subscribers and to the caller.
		/// </summary>
		protected void FireToolWindowClosing(ToolWindowCancelEventArgs args) {
			if (m_toolWindowClosing != null)
				m_toolWindowClosing(this, args);
		}

		protected void FireToolWindowClosed(ToolWindowEventArgs args) {
			if (m_toolWindowClosed != null)
				m_toolWindowClosed(this, args);
		}

		protected void FireToolWindowLayoutInitialized(EventArgs args) {
			if (m_toolWindowLayoutInitialized != null)
				m_toolWindowLayoutInitialized(this, args);
		}

		internal IWindowManagerContract GetSourceContract() {
			return m_contract;
		}
	}
}
