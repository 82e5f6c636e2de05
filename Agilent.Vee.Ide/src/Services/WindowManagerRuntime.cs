/*
 * Serves a runtime host that has a main form but no tool windows. Title updates write straight to
 * the held form. Tool-window creation and presenter calls throw NotSupportedException. Tool-window
 * events silently drop their subscribers. Only the title-changed and client-view-changed events
 * keep handlers, and they fire only through the two Raise methods.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Drawing;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Ide.Properties;

namespace Agilent.Vee.Ide.Services
{
    /// <summary>IWindowManager implementation for Runtime app.  Most features are not supported.</summary>
    internal class WindowManagerRuntime : SWindowManager, IWindowManager, IWindowManagerInternal
    {
        /// <summary>
        /// Set once from the constructor and never null-checked, so a null form fails only when
        /// MainWindow's caller or UpdateWindowsTitleFromPP uses it.
        /// </summary>
        private readonly Form m_mainForm;

        internal WindowManagerRuntime(Form mainForm)
        {
            m_mainForm = mainForm;
        }


        public Form MainWindow
        {
            get { return m_mainForm; }
        }

        public IToolWindowCollection ToolWindows
        {
            // Each read builds a new collection, so anything added through one instance is not
            // seen by a later read.
            get { return new ToolWindowCollection(); }
        }

        public IToolWindow CreateToolWindow(Guid id, Control childControl, string caption, Image image)
        {
            // Callers must avoid this in the runtime app; it throws the same resource message as
            // the three presenter methods.
            throw new NotSupportedException(Resources.WindowManagerRuntime_VeeRunDoesNotSupportToolWindow);
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Required by (C#) interface.")]
        event EventHandler<ToolWindowEventArgs> IWindowManager.ToolWindowInitializing
        {
            // Handlers given to any of these tool-window events are discarded, so subscribing
            // never fails but no handler is ever called.
            add { }
            remove { }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Required by (C#) interface.")]
        event EventHandler<ToolWindowEventArgs> IWindowManager.ToolWindowActivated
        {
            add { }
            remove { }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Required by (C#) interface.")]
        event EventHandler<ToolWindowEventArgs> IWindowManager.ToolWindowActivating
        {
            add { }
            remove { }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Required by (C#) interface.")]
        event EventHandler<ToolWindowCancelEventArgs> IWindowManager.ToolWindowClosing
        {
            add { }
            remove { }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Required by (C#) interface.")]
        event EventHandler<ToolWindowEventArgs> IWindowManager.ToolWindowClosed
        {
            add { }
            remove { }
        }
        
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Required by (C#) interface.")]
        event EventHandler IWindowManager.ToolWindowLayoutInitialized
        {
            add { }
            remove { }
        }

        public void UpdateWindowsTitleFromPP(string newTitle)
        {
            // Only sets the caption; it does not raise MainFormTitleChanged, so callers that want
            // listeners told must call RaiseMainFormTitleChangedEvent afterwards.
            m_mainForm.Text = newTitle;
        }

        public void AddPresenter(Guid toolWindowId, object presenter)
        {
            throw new NotSupportedException(Resources.WindowManagerRuntime_VeeRunDoesNotSupportToolWindow);
        }

        /// <summary>
        /// Throws rather than returning null for an unknown id, as RemovePresenter throws rather
        /// than returning false.
        /// </summary>
        public object GetPresenter(Guid toolWindowId)
        {
            throw new NotSupportedException(Resources.WindowManagerRuntime_VeeRunDoesNotSupportToolWindow);
        }

        public bool RemovePresenter(Guid toolWindowId)
        {
            throw new NotSupportedException(Resources.WindowManagerRuntime_VeeRunDoesNotSupportToolWindow);
        }

        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes",
            Justification = "Raising an event is something child types should be able to do.")]
        public void RaiseMainFormTitleChangedEvent()
        {
            // Copying the delegate to a local before the null check stops a handler removed
            // between check and call from causing a null dereference; sender is this manager with
            // empty args.
            EventHandler h = this.MainFormTitleChanged; if (h != null) { h(this, EventArgs.Empty); }
        }

        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes",
            Justification = "Raising an event is something child types should be able to do.")]
        public void RaiseClientViewChangedEvent()
        {
            EventHandler h = this.VeeMainClientViewChanged; if (h != null) { h(this, EventArgs.Empty); }
        }

        public event EventHandler VeeMainClientViewChanged;
        public event EventHandler MainFormTitleChanged;

        /// <summary>
        /// Unlike the public CreateToolWindow, this internal entry point returns quietly for any
        /// id, so internal callers continue with no window made.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Message only for internal code.")]
        void IWindowManagerInternal.CreateToolWindowById(Guid id)
        {
            // do nothing
        }
    }
}
