/*
 * Connects the debugger, a call stack service and the CallStackWindowControl view. When the run
 * state becomes Running or Paused, it clears the view and asks the service for data. The service
 * hands entries back through OnAddOneItem, which is forwarded to the view's AddOneItem, and then
 * the top row is marked. Stopped only clears the view. Row selections and F1 help requests from
 * the view are passed to the service. Service and view are created lazily by their properties, and
 * DestroyBuiltInToolWindow unhooks the events, drops the service registration and disposes the
 * view.
 */
using System;
using System.Windows.Forms;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.Ide.Services;

namespace Agilent.Vee.Ide.ToolWindows
{
    internal class CallStackWindowPresenter : ToolWindowPresenterInternal
    {
        // Call Stack Window Services.
        ICallStackWindow m_callStackWindowService;

        // Call Stack Window View
        ICallStackWindowView m_callStackWindowView;

        #region Constructor

        /// <summary>
        /// Reading both properties here creates the view and finds or registers the service as soon
        /// as the presenter is built.
        /// </summary>
        public CallStackWindowPresenter()
        {
            // subscribe to program running state changes.  When debugging ends we want to clear the call stack window.
            IDebugger debugger = (IDebugger)ServiceManager.Instance.GetService(typeof(SDebugger));
            // Without a debugger service nothing refreshes on run-state changes; the list then
            // changes only through CreateBuiltInToolWindow or the service.
            if (debugger != null)
            {
                debugger.RunStateChanged += HandleRunStateChanged;
            }
            CallStackWindowService.OnAddOneItem += OnRequestAddOneItem;
            CallStackWindowView.SelectElement += HandleSelectElement;
            CallStackWindowView.RequireHelp += HandleRequireHelp;
        }

        #endregion // Constructor

        #region private methods

        /// <summary>
        /// Clearing first keeps a new stack from being appended to the old rows. SetItemIcon runs
        /// last so it marks whatever is row 0 at that point; on an empty list it does nothing.
        /// </summary>
        private void DisplayCallStackData()
        {
            CallStackWindowView.ClearAll();
            CallStackWindowService.GetCallStackData();
            CallStackWindowView.SetItemIcon();
        }

        #endregion // private methods

        #region Properties

        public ICallStackWindow CallStackWindowService
        {
            get
            {
                // An already registered service is reused first.
                if (m_callStackWindowService == null)
                {
                    m_callStackWindowService = ServiceManager.Instance.GetService(typeof(SCallStackWindow)) as ICallStackWindow;
                }

                // Otherwise a new one is created and registered, so later lookups through
                // ServiceManager find this same instance.
                if (m_callStackWindowService == null)
                {
                    m_callStackWindowService = new CallStackWindow();
                    ServiceManager.Instance.AddService(typeof(SCallStackWindow), m_callStackWindowService);
                }

                return m_callStackWindowService;
            }
        }

        public ICallStackWindowView CallStackWindowView
        {
            get
            {
                // After DestroyBuiltInToolWindow sets the field to null, the next read builds a
                // fresh control.
                if (m_callStackWindowView == null)
                {
                    m_callStackWindowView = new CallStackWindowControl();
                }
                return m_callStackWindowView;
            }
        }

        #endregion // Properties

        #region Event Handlers

        private void HandleRunStateChanged(object sender, RunStateChangedEventArgs e)
        {
            // Any other run state leaves the list unchanged.
            switch (e.NewState)
            {
                case RunState.Paused:
                case RunState.Running:
                    DisplayCallStackData();
                    break;
                case RunState.Stopped:
                    CallStackWindowView.ClearAll();
                    break;
            }
        }

        private void HandleSelectElement(object sender, CallStackArg e)
        {
            // The device point is the Tag of the row the user double-clicked.
            CallStackWindowService.SelectOneItem(e.devicePoint);
        }

        private void HandleRequireHelp(object sender, EventArgs e)
        {
            CallStackWindowService.CallHelp();
        }

        #endregion // Event Handlers

        private void OnRequestAddOneItem(object sender, CallStackArg e)
        {
            CallStackWindowView.AddOneItem(e);
        }

        public override Control CreateBuiltInToolWindow(IWindowManager windowManager)
        {
            // The field is only ever given a CallStackWindowControl, a UserControl, so this cast
            // yields the control.
            Control control = CallStackWindowView as Control;

            windowManager.CreateToolWindow(ToolWindowId.CallStackWindow,
                                            control,
                                            Properties.Resources.CallStackWindow_ToolWindowTitle,
                                            AppController.GetBitmapResourceByName("bmpViewCallStack"));
            IDebugger debugger = (IDebugger)ServiceManager.Instance.GetService(typeof(SDebugger));
            if (debugger != null)
            {
                // A window opened in the middle of a run gets no run-state event for the current
                // state, so it is filled here directly.
                if (debugger.RunState == RunState.Running || debugger.RunState == RunState.Paused)
                {
                    DisplayCallStackData();
                }
            }
            return control;
        }

        public override void DestroyBuiltInToolWindow(IWindowManager windowManager)
        {
            // remove our callstack service.
            if (m_callStackWindowService != null)
            {
                // Unsubscribing before the service is unregistered stops further entries from
                // reaching a view that is about to be disposed; clearing the field lets the
                // property find or create a service again later.
                m_callStackWindowService.OnAddOneItem -= OnRequestAddOneItem;
                ServiceManager.Instance.RemoveService(typeof(SCallStackWindow));
                m_callStackWindowService = null;
            }
            ((IWindowManagerInternal)windowManager).RemovePresenter(ToolWindowId.CallStackWindow);
            windowManager.ToolWindows.RemoveToolWindow(ToolWindowId.CallStackWindow);

            IDebugger debugger = (IDebugger)ServiceManager.Instance.GetService(typeof(SDebugger));
            if (debugger != null)
            {
                debugger.RunStateChanged -= HandleRunStateChanged;
            }

            // Destroy The CallStackWindowView
            if (m_callStackWindowView != null)
            {
                Control control = m_callStackWindowView as Control;
                // The control leaves its parent before being disposed. The event handlers are
                // detached and the field is cleared before Dispose, so no stale view is reused.
                control.Parent.Controls.Remove(control);
                m_callStackWindowView.SelectElement -= HandleSelectElement;
                m_callStackWindowView.RequireHelp -= HandleRequireHelp;
                m_callStackWindowView = null;
                control.Dispose();
            }
        }
    }
}
