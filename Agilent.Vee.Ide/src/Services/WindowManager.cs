using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using Agilent.Vee.ObjectModel;
using ActiproSoftware.UIStudio.Dock;
using Agilent.Vee.Services;
using Agilent.Vee.Ide.ToolWindows;
using Agilent.Vee.Ide.Properties;
using System.Drawing;


namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// Implements the Vee IDE <see cref="IWindowManager"/> service.
	/// </summary>
	/// <remarks>
	/// This class holds the top-level UI components (Main Form, Tool Windows, Tool Bars,
	/// Menus) of the Vee IDE and provides methods for manipulating them and related services.
	/// </remarks>
	internal class WindowManager : SWindowManager, IWindowManager, IWindowManagerInternal
	{
		private Form m_mainForm;

		/// <summary>
		/// Stays null after construction only if the constructor was not used; every handler below
		/// assumes it was set there.
		/// </summary>
		private DockManager m_dockManager = null;

		private event EventHandler mainFormTitleChanged;

		private Dictionary<Guid, object> m_presenters;

		private ToolWindowCollection m_toolWindows;

		/// <summary>
		/// Last known run state.
		/// </summary>
		private RunState m_lastRunState;

		/// <summary>
		/// Raised when the IDE's main form's <see cref="Control.Text"/> changes.
		/// </summary>
		public event System.EventHandler MainFormTitleChanged
		{
			add { mainFormTitleChanged += value; }
			remove { mainFormTitleChanged -= value; }
		}

		/// <summary>
		/// Raised when Vee programming page should have its client area view changed
		/// to the client view that suits the current Vee page
		/// </summary>
		public event System.EventHandler VeeMainClientViewChanged;


		/// <summary>
		/// Initializes a new instance of the <see cref="WindowManager"/> class.
		/// </summary>
		/// <param name="mainForm">The IDE main window.</param>
		/// <param name="dockManager">The dock manager.</param>
		internal WindowManager(Form mainForm, DockManager dockManager)
		{
			m_mainForm = mainForm;
            m_mainForm.FormClosing += HandleMainFormClosing;

			m_dockManager = dockManager;
			m_dockManager.WindowInitializing += HandleWindowInitializing;
			m_dockManager.WindowActivating += HandleWindowActivating;
			m_dockManager.WindowActivated += HandleWindowActivated;
			m_dockManager.WindowClosing += HandleWindowClosing;
			m_dockManager.WindowClosed += HandleWindowClosed;
			m_dockManager.ToolWindowLayoutLoaded += HandleToolWindowLayoutLoaded;
			// With auto-creation off, the layout load does not build windows itself;
			// HandleWindowInitializing creates the IDE wrapper or presenter for each window it
			// loads.
			m_dockManager.AutoCreateToolWindowsForLayoutLoad = false;
			
			//this should, by default, always be set to TRUE.
			//Newer versions of Vee are backwards compatible with older versions,
			//but it would be a mistake to set this to false in an update to Vee.
			m_dockManager.UnknownToolWindowStatePreservationEnabled = true;

			// Delay is in milliseconds before an auto-hidden tool window slides closed.
			m_dockManager.AutoHideCloseDelay = 150;

			m_toolWindows = new ToolWindowCollection();
			m_presenters = new Dictionary<Guid, object>();

			// The debugger may not be registered yet; then run-state changes are never seen and
			// tool windows keep their initial enabled state.
			IDebugger debugger = ServiceManager.Instance.GetService(typeof(SDebugger)) as IDebugger;

			// Starting from NotRunning means the first Running or Ready event always notifies the
			// tool windows.
			m_lastRunState = RunState.Stopped;
			if (debugger != null)
			{
				debugger.RunStateChanged += new EventHandler<RunStateChangedEventArgs>(debugger_RunStateChanged);
			}
		}

		/// <summary>
		/// Raised when a new tool window has been initialized.
		/// </summary>
		public event EventHandler<ToolWindowEventArgs> ToolWindowInitializing;

		/// <summary>
		/// Raised after a tool window has been activated.
		/// </summary>
		public event EventHandler<ToolWindowEventArgs> ToolWindowActivated;

		/// <summary>
		/// Raised when a tool window is about to be activated but before it has
		/// been activated.
		/// </summary>
		public event EventHandler<ToolWindowEventArgs> ToolWindowActivating;

		/// <summary>
		/// Raised when a tool window is about to be closed but before it is closed.
		/// </summary>
		public event EventHandler<ToolWindowCancelEventArgs> ToolWindowClosing;
		
		/// <summary>
		/// Raised after a tool window has been closed.
		/// </summary>
		public event EventHandler<ToolWindowEventArgs> ToolWindowClosed;

        /// <summary>
        /// Raised after tool window layout has been loaded.
        /// </summary>
        public event EventHandler ToolWindowLayoutInitialized;

		/// <summary>
		/// Returns the main window of the IDE.
		/// </summary>
		public Form MainWindow
		{
			get { return m_mainForm; }
		}

		/// <summary>
		/// Returns a collection of tool windows.
		/// </summary>
		public IToolWindowCollection ToolWindows
		{
			get
			{
				return m_toolWindows;
			}
		}

		/// <summary>
		/// Creates a tool window in the IDE with the given magic number, child control,
		/// caption, and image. 
		/// </summary>
		/// <param name="id">The ID of the tool window to create.</param>
		/// <param name="childControl">The control to be shown in the tool window.</param>
		/// <param name="caption">The caption text that will be shown in the dockable window tab.</param>
		/// <param name="image">An image to be shown in the tool window tab.</param>
		/// <returns>An <see cref="T:Agilent.Vee.ObjectModel.IToolWindow"/> representing the created tool window.</returns>
		public IToolWindow CreateToolWindow(Guid id, Control childControl, string caption, Image image)
		{
			// Only null is rejected here; an empty caption is accepted despite the message text.
			if (caption == null)
			{
				throw new ArgumentNullException(Resources.Generic_NonNullAndNonEmptyStringRequired, "caption");
			}

			ActiproSoftware.UIStudio.Dock.ToolWindow dockToolWindow = null;
			// The dock key is the Guid string, so a window restored from a saved layout is reused
			// rather than duplicated.
			if (!m_dockManager.ToolWindows.Contains(id.ToString()))
			{
				dockToolWindow = new ActiproSoftware.UIStudio.Dock.ToolWindow(m_dockManager, id.ToString(), caption, image, childControl);
			} 
			else
			{
				dockToolWindow = m_dockManager.ToolWindows[id.ToString()];
				// A null image keeps the existing dock window's image instead of clearing it.
				if (image != null)
				{
					dockToolWindow.Image = image;
				}
			}

			// The IDE wrapper is created at most once per id, so calling this again with the same
			// id returns the same object.
			IToolWindow toolWindow = m_toolWindows[id];
			if (toolWindow == null)
			{
				toolWindow = new Agilent.Vee.Ide.Services.ToolWindow(m_dockManager, dockToolWindow, childControl, id);
				m_toolWindows.AddToolWindow(toolWindow);
			}

			// A null control leaves any control already attached in place.
			if (childControl != null)
			{
				toolWindow.ChildControl = childControl;
			}

			return toolWindow;
		}


		public void UpdateWindowsTitleFromPP(string newTitle)
		{
			m_mainForm.Text = newTitle;
		}


		#region IWindowManagerInternal Members

		public void AddPresenter(Guid toolWindowId, object presenter)
		{
			// Throws if a presenter is already registered for this id; remove it first to replace
			// it.
			m_presenters.Add(toolWindowId, presenter);
		}

		public object GetPresenter(Guid toolWindowId)
		{

			// Unknown ids give null instead of the dictionary's KeyNotFoundException.
			if (m_presenters.ContainsKey(toolWindowId) == false) return null;
			return m_presenters[toolWindowId];
		}

		public bool RemovePresenter(Guid toolWindowId)
		{
			return m_presenters.Remove(toolWindowId);
		}

		public void RaiseMainFormTitleChangedEvent()
		{
			if (mainFormTitleChanged != null)
			{
				mainFormTitleChanged(this, EventArgs.Empty);
			}
		}

		public void RaiseClientViewChangedEvent()
		{
			if (VeeMainClientViewChanged != null)
			{
				VeeMainClientViewChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Creates a tool window given its Guid id.
		/// </summary>
		/// <param name="toolWindowId">Tool window id.</param>
		public void CreateToolWindowById(Guid toolWindowId)
		{
			//create presenter using association
			Type TheTypeOfPresenterToCreate = PresenterToolWindowDic[toolWindowId] as Type;
			// The id must be a key in PresenterToolWindowDic and the type must have a public
			// parameterless constructor and derive from ToolWindowPresenterInternal, or this
			// throws.
			ToolWindowPresenterInternal presenter = (ToolWindowPresenterInternal)Activator.CreateInstance(TheTypeOfPresenterToCreate);
			// CreateBuiltInToolWindow is expected to register the tool window, since the indexer
			// below returns null for an unknown id.
			Control childControl = presenter.CreateBuiltInToolWindow(this);
			//associate created dock tool window with its view
			this.ToolWindows[toolWindowId].ChildControl = childControl;
			
			//associate created dock tool window with its presenter
			m_presenters.Add(toolWindowId, presenter);
		}

		#endregion

		#region Event Handlers

		private void HandleWindowInitializing(object sender, TabbedMdiWindowEventArgs e)
		{
			// Every dock window key must be a Guid string; any other key makes the Guid
			// constructor throw.
			Guid toolWindowId = new Guid(e.TabbedMdiWindow.Key);

			// Only windows coming from a saved layout load are handled here; windows created in
			// code already have their wrapper from CreateToolWindow.
			if (e.TabbedMdiWindow.CreationMethod == TabbedMdiWindowCreationMethod.Load
				&& !this.ToolWindows.Contains(toolWindowId))
			{
				// Known built-in windows get their presenter and view; unknown ones get a bare
				// wrapper with no child control so the layout entry is still tracked.
				if (PresenterToolWindowDic.Contains(toolWindowId))
				{
					CreateToolWindowById(toolWindowId);
				}
				else
				{
					//Create a new IDE tool window for this tabbed  MDI tool window
					ActiproSoftware.UIStudio.Dock.ToolWindow toolWindow = (ActiproSoftware.UIStudio.Dock.ToolWindow)e.TabbedMdiWindow;
					m_toolWindows.AddToolWindow(new Services.ToolWindow(m_dockManager, toolWindow, null, toolWindowId));
				}
			}

			RaiseWindowEvent(ToolWindowInitializing, e.TabbedMdiWindow);
		}

		private void HandleWindowActivating(object sender, TabbedMdiWindowEventArgs e)
		{
			Guid toolWindowId = new Guid(e.TabbedMdiWindow.Key);
			// Built-in windows that were closed and destroyed are rebuilt lazily when reactivated.
			if (PresenterToolWindowDic.Contains(toolWindowId) && !this.ToolWindows.Contains(toolWindowId))
			{
				CreateToolWindowById(toolWindowId);
			}

			// Windows not tracked in m_toolWindows raise no Activating event.
			if (GetToolWindowId(e.TabbedMdiWindow, out toolWindowId) == false) return;

			RaiseWindowEvent(ToolWindowActivating, e.TabbedMdiWindow);
		}

		private void HandleWindowActivated(object sender, TabbedMdiWindowEventArgs e)
		{
			RaiseWindowEvent(ToolWindowActivated, e.TabbedMdiWindow);
		}

		private void HandleWindowClosing(object sender, TabbedMdiWindowClosingEventArgs e)
		{
			Guid toolWindowId;
			if (GetToolWindowId(e.TabbedMdiWindow, out toolWindowId) == false) return;

			ToolWindowCancelEventArgs twe = new ToolWindowCancelEventArgs(toolWindowId);
			if (ToolWindowClosing != null)
			{
				ToolWindowClosing(this, twe);
			}
			// Subscribers can veto the close through the Cancel flag.
			e.Cancel = twe.Cancel;

            // Presenters are kept when the app is exiting or the window is only hidden, so a
            // hidden window can return with its state; a user close tears the presenter down. This
            // is skipped if a subscriber cancelled the close.
            if (!e.Cancel &&
                e.Reason != TabbedMdiWindowCloseReason.ApplicationClosing &&
                e.Reason != TabbedMdiWindowCloseReason.ProgrammaticallyHidden)
            {
                DestroyToolWindow(toolWindowId);
            }
		}

		private void HandleWindowClosed(object sender, TabbedMdiWindowEventArgs e)
		{
			Guid toolWindowId;
			if (GetToolWindowId(e.TabbedMdiWindow, out toolWindowId) == false) return;

			RaiseWindowEvent(ToolWindowClosed, e.TabbedMdiWindow);
		}

		/// <summary>
		/// Raise a window event--one of ToolWindowInitializing, ToolWindowActivating,
		/// ToolWindowActivated, and ToolWindowClosed.
		/// </summary>
		private void RaiseWindowEvent(EventHandler<ToolWindowEventArgs> eventHandler, TabbedMdiWindow tabbedMdiWindow)
		{
			if (eventHandler != null)
			{
				// Parses the key again rather than looking it up, so this also fires for windows
				// not in m_toolWindows.
				Guid toolWindowId = new Guid(tabbedMdiWindow.Key);
				eventHandler(this, new ToolWindowEventArgs(toolWindowId));
			}
		}

		private void HandleToolWindowLayoutLoaded(object sender, EventArgs e)
		{
			//Alert any subscribers that we're finished loading the tool window layout from disk.
			if (ToolWindowLayoutInitialized != null)
			{
				ToolWindowLayoutInitialized(this, EventArgs.Empty);
			}
		}

		#endregion

		/// <summary>
		/// Retrieves the PWUI ID associated with an IDE tool window.
		/// </summary>
		/// <param name="actiproTabbedMdiWindow">The window to retrieve the ID for.</param>
		/// <param name="toolWindowId">Returns the tool window's ID.</param>
		/// <returns>True if the specified tool window has a corresponding ID.</returns>
		private bool GetToolWindowId(
			ActiproSoftware.UIStudio.Dock.TabbedMdiWindow actiproTabbedMdiWindow,
			out Guid toolWindowId)
		{
			toolWindowId = Guid.Empty;

			foreach(IToolWindow toolWindow in m_toolWindows)
			{
				// Every collection entry is assumed to be this assembly's ToolWindow; any other
				// IToolWindow makes the cast throw.
				if (((ToolWindow)toolWindow).ActiProToolWindow == actiproTabbedMdiWindow)
				{
					toolWindowId = toolWindow.Id;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// This method is subscribed to the IDebugger.RunStateChanged event,
		/// so when the state of the program changes, this method will be called.
		/// This handler is responsible for determining if it is necessary to enable/disable
		/// tool windows based on the current run state.
		/// </summary>
		private void debugger_RunStateChanged(object sender, RunStateChangedEventArgs e)
		{
			bool isEnabled = false;
			bool notifyNow = false;

			// Transitions not listed, such as Ready to Ready or any move into another state, leave
			// tool windows unchanged but still update m_lastRunState.
			switch (e.NewState)
			{

				case RunState.Running:
					// For example NotRunning then Running enables tool windows; Running then
					// Running does nothing.
					if (m_lastRunState == RunState.Stopped ||
						m_lastRunState == RunState.Paused ||
						m_lastRunState == RunState.Errored)
					{
						isEnabled = true;
						notifyNow = true;
					}
					break;

				case RunState.Stopped:
					if (m_lastRunState == RunState.Running ||
						m_lastRunState == RunState.Paused ||
						m_lastRunState == RunState.Errored)
					{
						isEnabled = false;
						notifyNow = true;
					}
					break;

				// Undefined to Ready is not listed, so it does not notify.
				case RunState.Paused:
					if (m_lastRunState == RunState.Stopped ||
						m_lastRunState == RunState.Running)
					{
						isEnabled = true;
						notifyNow = true;
					}
					break;

			}

			m_lastRunState = e.NewState;

			if (notifyNow)
			{
				foreach (IToolWindow toolWindow in m_toolWindows)
				{
					// A tool window not implementing IToolWindowInternal makes the as-cast null
					// and the call throw.
					IToolWindowInternal toolWindowInternal = toolWindow as IToolWindowInternal;
					toolWindowInternal.OnStateChanged(isEnabled);
				}
			}
		}

        void HandleMainFormClosing(object sender, FormClosingEventArgs e)
        {
            // Detaches dock events so no window callbacks reach this manager while the form shuts
            // down its docked windows.
            if (e.Cancel) return;
            m_dockManager.WindowInitializing -= HandleWindowInitializing;
            m_dockManager.WindowActivating -= HandleWindowActivating;
            m_dockManager.WindowActivated -= HandleWindowActivated;
            m_dockManager.WindowClosing -= HandleWindowClosing;
            m_dockManager.WindowClosed -= HandleWindowClosed;
            m_dockManager.ToolWindowLayoutLoaded -= HandleToolWindowLayoutLoaded;
        }

        #region private functions and objects

        ListDictionary m_presenterToolWindowDic = null;

        /// <summary>
        /// Variable used to associate presenter and tool window for various presenters 
        /// with Gui ids
        /// </summary>
        private ListDictionary PresenterToolWindowDic
        {
            get
            {
                // Built on first use; maps each built-in tool window id to the presenter type
                // CreateToolWindowById instantiates.
                if (m_presenterToolWindowDic == null)
                {
                    m_presenterToolWindowDic = new ListDictionary();
                    m_presenterToolWindowDic.Add(ToolWindowId.InstrumentManagerWindow, typeof(InstrumentManagerPresenter));
                    m_presenterToolWindowDic.Add(ToolWindowId.MiniMapWindow, typeof(MiniMapPresenter));
                    m_presenterToolWindowDic.Add(ToolWindowId.FunctionAndObjectBrowserWindow, typeof(FOBWindowPresenter));
                    m_presenterToolWindowDic.Add(ToolWindowId.OutputWindow, typeof(OutputWindowPresenter));
                    m_presenterToolWindowDic.Add(ToolWindowId.PropertiesWindow, typeof(PropertiesWindowPresenter));
                    m_presenterToolWindowDic.Add(ToolWindowId.LxiWebBrowserWindow, typeof(LxiWebBrowserPresenter));
                    m_presenterToolWindowDic.Add(ToolWindowId.CallStackWindow, typeof(CallStackWindowPresenter));
                    m_presenterToolWindowDic.Add(ToolWindowId.ProfilerWindow, typeof(ProfilerWindowPresenter));
                    m_presenterToolWindowDic.Add(ToolWindowId.FindResultsWindow, typeof(FindResultsPresenter));
                    m_presenterToolWindowDic.Add(ToolWindowId.BreakpointsWindow, typeof(BreakpointsPresenter));
                    m_presenterToolWindowDic.Add(ToolWindowId.GlobalWatchWindow, typeof(WatchGlobalsPresenter));
                    m_presenterToolWindowDic.Add(ToolWindowId.LocalWatchWindow, typeof(WatchLocalsPresenter));
                    m_presenterToolWindowDic.Add(ToolWindowId.TerminalWatchWindow, typeof(WatchTerminalsPresenter));
                    m_presenterToolWindowDic.Add(ToolWindowId.VariableWatchWindow, typeof(WatchVariablesPresenter));
                }
                return m_presenterToolWindowDic;
            }
        }
        
        /// <summary>
        /// Destroy the tool window given its Guid id
        /// </summary>
        /// <param name="toolWindowId">Tool window id</param>
        void DestroyToolWindow(Guid toolWindowId)
        {
            // Windows without a registered presenter, such as ones created directly by
            // CreateToolWindow, are left alone.
            object presenter = GetPresenter(toolWindowId);
            if (presenter == null)
            {
                return;
            }

            ToolWindowPresenterInternal presenterInt = presenter as ToolWindowPresenterInternal;
            if (presenterInt == null)
            {
                return;
            }


            // The presenter stays in m_presenters here; CreateToolWindowById adds again on reopen,
            // so the presenter must remove itself or Add throws on a duplicate.
            presenterInt.DestroyBuiltInToolWindow(this);
        }
        #endregion


    }
}
