using System;
using System.Windows.Forms;
using System.Drawing;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.Ide.Properties;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// Presenter that mediates between an active BreakpointsControl object
    /// and the application data.
    /// </summary>
    internal class BreakpointsPresenter : ToolWindowPresenterInternal
    {
        private VeeDebugger m_debugger;
        private IBreakpointsView m_breakpointsView;

        /// <summary>
        /// Presenter hooks up message events and handlers.
        /// </summary>
        public BreakpointsPresenter()
        {
            // Touching VDebugger here may create and register the shared debugger service, and
            // touching BreakpointsView below creates the control. Both therefore exist from
            // construction on.
            VDebugger.UpdateBreakpointDisplay += VDebugger_UpdateBreakpointDisplay;
            VDebugger.UpdateBreakpointName += VDebugger_UpdateBreakpointName;
            VDebugger.UpdateBreakpointHitCount += VDebugger_UpdateBreakpointHitCount;
            VDebugger.UpdateBreakpointCondition += VDebugger_UpdateBreakpointCondition;
            VDebugger.UpdateBreakpointActivate += VDebugger_UpdateBreakpointActivate;
            VDebugger.UpdateBreakpointsActivate += VDebugger_UpdateBreakpointsActivate;
            BreakpointsView.ToolWindowActivated += BreakpointsView_ToolWindowActivated;
            BreakpointsView.ToolWindowClosed += BreakpointsView_ToolWindowClosed;
            BreakpointsView.CellDoubleClicked += BreakpointsView_CellDoubleClicked;
            BreakpointsView.BreakpointRemoved += BreakpointsView_BreakpointRemoved;
            BreakpointsView.AllBreakpointsCleared += BreakpointsView_AllBreakpointsCleared;
            BreakpointsView.AllBreakpointsActivated += BreakpointsView_AllBreakpointsActivated;
            BreakpointsView.ConditionClicked += BreakpointsView_ConditionClicked;
            BreakpointsView.ConditionMenuOpening += BreakpointsView_ConditionMenuOpening;
            BreakpointsView.CallF1Help += BreakpointsView_CallF1Help;
        }

        /// <summary>
        /// Event to update a row of the list of breakpoints view.
        /// </summary>
        private void VDebugger_UpdateBreakpointDisplay(object sender, IntEventArgs e)
        {
            BreakpointsView.UpdateBreakpointDisplay(e.IntNumber);
        }

        /// <summary>
        /// Event to update the "name" of a row in the breakpoints view.
        /// </summary>
        private void VDebugger_UpdateBreakpointName(object sender, IntEventArgs e)
        {
            BreakpointsView.UpdateBreakpointName(e.IntNumber);
        }

        /// <summary>
        /// Event to update the hit count of a row of the breakpoints view.
        /// </summary>
        private void VDebugger_UpdateBreakpointHitCount(object sender, IntEventArgs e)
        {
            BreakpointsView.UpdateBreakpointHitCount(e.IntNumber);
        }

        /// <summary>
        /// Event to update the condition column of a row in the breakpoints view.
        /// </summary>
        private void VDebugger_UpdateBreakpointCondition(object sender, IntEventArgs e)
        {
            BreakpointsView.UpdateBreakpointCondition(e.IntNumber);
        }

        /// <summary>
        /// Event to update the whether to activate the breakpoint in breakpoints view.
        /// </summary>
        private void VDebugger_UpdateBreakpointActivate(object sender, IntEventArgs e)
        {
            BreakpointsView.UpdateBreakpointActivate(e.IntNumber);
        }

        /// <summary>
        /// Event to update the whether to activate all breakpoints in breakpoints view.
        /// </summary>
        private void VDebugger_UpdateBreakpointsActivate(object sender, EventArgs e)
        {
            BreakpointsView.UpdateBreakpointsActivate();
        }

        /// <summary>
        /// Event handler when tool window closed.
        /// </summary>
        private void BreakpointsView_ToolWindowClosed(object sender, EventArgs e)
        {
            // Drop the results reference while the window is closed. Activation binds them again.
            BreakpointsView.BreakpointDataResults = null;
        }

        /// <summary>
        /// Event handler when tool window activated.
        /// </summary>
        private void BreakpointsView_ToolWindowActivated(object sender, EventArgs e)
        {
            // Bind the view to the debugger's current results each time the window is activated,
            // so it shows the latest breakpoints.
            BreakpointsView.BreakpointDataResults = VDebugger.BreakpointResults;
        }

        /// <summary>
        /// Event handler to handle cell double clicked event.
        /// </summary>
        private void BreakpointsView_CellDoubleClicked(object sender, IntEventArgs e)
        {
            // Navigates to the object that owns the breakpoint identified by IntNumber.
            VDebugger.FindBreakpointVeeObject(e.IntNumber);
        }

        /// <summary>
        /// Event handler to handle Delete breakpoint event.
        /// </summary>
        private void BreakpointsView_BreakpointRemoved(object sender, IntArrayEventArgs e)
        {
            // IntArray carries every breakpoint selected for deletion, and all are removed in one
            // call.
            VDebugger.RemoveBreakpoints(e.IntArray);
        }

        /// <summary>
        /// Event handler to handle Delete All breakpoints event.
        /// </summary>
        private void BreakpointsView_AllBreakpointsCleared(object sender, EventArgs e)
        {
            // Raised as a named command rather than calling the debugger directly. The name must
            // match the command registered with the command bar manager.
            ICommandBarManager commandBarManager = ServiceManager.Instance.GetService(typeof(SCommandBarManager)) as ICommandBarManager;
            commandBarManager.RaiseCommand(@"Debug.DeleteAllBreakpoints");
        }

        /// <summary>
        /// Event handler to handle Activate All breakpoints event.
        /// </summary>
        private void BreakpointsView_AllBreakpointsActivated(object sender, EventArgs e)
        {
            // Same pattern as Delete All: the command name must match the one registered with the
            // command bar manager.
            ICommandBarManager commandBarManager = ServiceManager.Instance.GetService(typeof(SCommandBarManager)) as ICommandBarManager;
            commandBarManager.RaiseCommand(@"Debug.ActivateAllBreakpoints");
        }

        /// <summary>
        /// Event handler to handle mouse clicked on condition link event.
        /// </summary>
        private void BreakpointsView_ConditionClicked(object sender, IntEventArgs e)
        {
            // Opens the condition editor for the breakpoint identified by IntNumber.
            VDebugger.EditBreakpointCondition(e.IntNumber);
        }

        /// <summary>
        /// The condition of a breakpoint in an imported library cannot be edited.
        /// </summary>
        private void BreakpointsView_ConditionMenuOpening(object sender, IntEventArgs e)
        {
            BreakpointsView.EnableConditionButton(!VDebugger.IsBreakpointImported(e.IntNumber));
        }

        private void BreakpointsView_CallF1Help(object sender, EventArgs e)
        {
            // CallF1Help is static, so it does not need the shared debugger instance.
            VeeDebugger.CallF1Help();
        }

        /// <summary>
        /// Gets the VeeDebugger instance to use for handling events and display.
        /// </summary>
        private VeeDebugger VDebugger
        {
            get
            {
                // Reuse the debugger registered under SDebugger so this window and other consumers
                // share one instance. If none exists, create one and register it so later lookups
                // find this same object.
                if (m_debugger == null)
                {
                    m_debugger = ServiceManager.Instance.GetService(typeof(SDebugger)) as VeeDebugger;
                }
                if (m_debugger == null)
                {
                    m_debugger = new VeeDebugger();
                    ServiceManager.Instance.AddService(typeof(SDebugger), m_debugger);
                }
                return m_debugger;
            }
        }

        /// <summary>
        /// Gets the IBreakpointsView instance to use for handling events and display.
        /// </summary>
        private IBreakpointsView BreakpointsView
        {
            get
            {
                // Created on first access, and after that the same view is returned for the
                // presenter's lifetime.
                if (m_breakpointsView == null)
                {
                    m_breakpointsView = new BreakpointsControl();
                }
                return m_breakpointsView;
            }
        }

        /// <summary>
        /// Creates the built-in tool window.
        /// </summary>
        public override Control CreateBuiltInToolWindow(IWindowManager windowManager)
        {
            // The view is handed to the window manager as a Control, so BreakpointsView must also
            // be a Control.
            Control breakpointsControl = BreakpointsView as Control;
            windowManager.CreateToolWindow(
                ToolWindowId.BreakpointsWindow,
                breakpointsControl,
                Resources.BreakpointsWindow_ToolWindowTitle,
                AppController.GetBitmapResourceByName(@"pngViewBreakpoints") as Image);
            return breakpointsControl;
        }

        /// <summary>
        /// Destroys the built-in tool window.
        /// </summary>
        /// <param name="windowManager"></param>
        public override void DestroyBuiltInToolWindow(IWindowManager windowManager)
        {
            // These must mirror the subscriptions in the constructor. The debugger service
            // outlives this window, so a handler left attached would keep the presenter alive and
            // push updates into a disposed view.
            VDebugger.UpdateBreakpointDisplay -= VDebugger_UpdateBreakpointDisplay;
            VDebugger.UpdateBreakpointName -= VDebugger_UpdateBreakpointName;
            VDebugger.UpdateBreakpointHitCount -= VDebugger_UpdateBreakpointHitCount;
            VDebugger.UpdateBreakpointCondition -= VDebugger_UpdateBreakpointCondition;
            VDebugger.UpdateBreakpointActivate -= VDebugger_UpdateBreakpointActivate;
            VDebugger.UpdateBreakpointsActivate -= VDebugger_UpdateBreakpointsActivate;
            BreakpointsView.ToolWindowActivated -= BreakpointsView_ToolWindowActivated;
            BreakpointsView.ToolWindowClosed -= BreakpointsView_ToolWindowClosed;
            BreakpointsView.CellDoubleClicked -= BreakpointsView_CellDoubleClicked;
            BreakpointsView.BreakpointRemoved -= BreakpointsView_BreakpointRemoved;
            BreakpointsView.AllBreakpointsCleared -= BreakpointsView_AllBreakpointsCleared;
            BreakpointsView.AllBreakpointsActivated -= BreakpointsView_AllBreakpointsActivated;
            BreakpointsView.ConditionClicked -= BreakpointsView_ConditionClicked;
            BreakpointsView.ConditionMenuOpening -= BreakpointsView_ConditionMenuOpening;
            BreakpointsView.CallF1Help -= BreakpointsView_CallF1Help;

            (windowManager as Services.IWindowManagerInternal).RemovePresenter(ToolWindowId.BreakpointsWindow);
            windowManager.ToolWindows.RemoveToolWindow(ToolWindowId.BreakpointsWindow);
            (m_breakpointsView as Control).Dispose();
            base.DestroyBuiltInToolWindow(windowManager);
        }
    }
}
