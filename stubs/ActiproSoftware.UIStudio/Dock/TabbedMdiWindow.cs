// Stand-in for the ActiproSoftware dock windows: a tool window is a panel that the DockManager shows
// docked on a side (alone or as a tab), floating in a window of its own, auto-hidden behind a
// button on a side, or as a tab of the tabbed MDI area.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ActiproSoftware.UIStudio.Dock
{
    public enum ToolWindowState
    {
        Hidden,
        Docked,
        Floating,
        AutoHide,
        TabbedMdi
    }

    /// <summary>Where a window docks relative to a target window or the dock manager's MDI area.</summary>
    public enum DockOperationType
    {
        None,
        Attach,
        LeftInner,
        TopInner,
        RightInner,
        BottomInner,
        LeftOuter,
        TopOuter,
        RightOuter,
        BottomOuter
    }

    /// <summary>How a window came to be: made by code, read from a layout, or made as a placeholder by a layout load.</summary>
    public enum TabbedMdiWindowCreationMethod
    {
        Programmatic,
        Load,
        AutoCreate
    }

    public enum TabbedMdiWindowCloseReason
    {
        UserInterface,
        ProgrammaticallyHidden,
        ApplicationClosing
    }

    public class TabbedMdiWindowEventArgs : EventArgs
    {
        private readonly TabbedMdiWindow m_window;

        public TabbedMdiWindowEventArgs(TabbedMdiWindow window)
        {
            m_window = window;
        }

        public TabbedMdiWindow TabbedMdiWindow { get { return m_window; } }
    }

    public class TabbedMdiWindowClosingEventArgs : TabbedMdiWindowEventArgs
    {
        private readonly TabbedMdiWindowCloseReason m_reason;
        private bool m_cancel;

        public TabbedMdiWindowClosingEventArgs(TabbedMdiWindow window, TabbedMdiWindowCloseReason reason)
            : base(window)
        {
            m_reason = reason;
        }

        public TabbedMdiWindowCloseReason Reason { get { return m_reason; } }

        public bool Cancel
        {
            get { return m_cancel; }
            set { m_cancel = value; }
        }
    }

    public delegate void TabbedMdiWindowEventHandler(object sender, TabbedMdiWindowEventArgs e);
    public delegate void TabbedMdiWindowClosingEventHandler(object sender, TabbedMdiWindowClosingEventArgs e);

    /// <summary>A window of a dock manager, known by its key.</summary>
    public abstract class TabbedMdiWindow : Panel
    {
        private readonly DockManager m_dockManager;
        private readonly string m_key;
        private readonly TabbedMdiWindowCreationMethod m_creationMethod;
        private Image m_image;

        protected TabbedMdiWindow(DockManager dockManager, string key, string text, Image image, TabbedMdiWindowCreationMethod creationMethod)
        {
            m_dockManager = dockManager;
            m_key = key;
            m_image = image;
            m_creationMethod = creationMethod;
            Text = text;
            Dock = DockStyle.Fill;
        }

        public DockManager DockManager { get { return m_dockManager; } }
        public string Key { get { return m_key; } }
        public TabbedMdiWindowCreationMethod CreationMethod { get { return m_creationMethod; } }

        public Image Image
        {
            get { return m_image; }
            set
            {
                m_image = value;
                m_dockManager.OnWindowChanged(this);
            }
        }

        /// <summary>True while the window is shown (not hidden).</summary>
        public abstract bool Active { get; }

        /// <summary>Shows the window where it was last, brings it to the front and gives it the focus.</summary>
        public void Activate()
        {
            Activate(true);
        }

        public abstract void Activate(bool focus);

        /// <summary>Hides the window, unless a WindowClosing handler cancels.</summary>
        public abstract void Close();

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (m_dockManager != null)
            {
                m_dockManager.OnWindowChanged(this);
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            m_dockManager.OnWindowEntered(this);
        }
    }

    /// <summary>A dockable tool window holding one child control.</summary>
    public class ToolWindow : TabbedMdiWindow
    {
        private Point m_floatingLocation = new Point(100, 100);
        private Size m_floatingSize = new Size(300, 250);
        internal ToolWindowState StateCore = ToolWindowState.Hidden;
        internal ToolWindowState LastState = ToolWindowState.Docked;
        internal DockStyle Side = DockStyle.Right;
        internal int ContainerIndex = -1;
        internal int Extent;
        internal Form FloatingForm;

        public ToolWindow(DockManager dockManager, string key, string text, Image image, Control childControl)
            : this(dockManager, key, text, image, childControl, TabbedMdiWindowCreationMethod.Programmatic)
        {
        }

        internal ToolWindow(DockManager dockManager, string key, string text, Image image, Control childControl, TabbedMdiWindowCreationMethod creationMethod)
            : base(dockManager, key, text, image, creationMethod)
        {
            if (childControl != null)
            {
                childControl.Dock = DockStyle.Fill;
                Controls.Add(childControl);
            }
            dockManager.AddToolWindow(this);
        }

        public ToolWindowState State { get { return StateCore; } }

        public override bool Active
        {
            get { return StateCore != ToolWindowState.Hidden; }
        }

        public Point FloatingLocation
        {
            get { return m_floatingLocation; }
            set
            {
                m_floatingLocation = value;
                if (FloatingForm != null)
                {
                    FloatingForm.Location = value;
                }
            }
        }

        public Size FloatingSize
        {
            get { return m_floatingSize; }
            set
            {
                m_floatingSize = value;
                if (FloatingForm != null)
                {
                    FloatingForm.ClientSize = value;
                }
            }
        }

        public override void Activate(bool focus)
        {
            DockManager.ActivateWindow(this, focus);
        }

        public override void Close()
        {
            DockManager.CloseWindow(this, TabbedMdiWindowCloseReason.ProgrammaticallyHidden);
        }

        /// <summary>Collapses the window to a button on its side, shown while the button is used.</summary>
        public void AutoHide()
        {
            DockManager.MoveWindow(this, ToolWindowState.AutoHide, Side, -1, null);
        }

        /// <summary>Docks beside target, or as a tab with it for Attach.</summary>
        public void DockTo(ToolWindow target, DockOperationType operation)
        {
            DockManager.DockWindow(this, target, operation);
        }

        /// <summary>Docks on a side of the host, or as a tabbed MDI window for Attach.</summary>
        public void DockTo(DockManager dockManager, DockOperationType operation)
        {
            dockManager.DockWindow(this, null, operation);
        }

        /// <summary>Floats the window at FloatingLocation with FloatingSize.</summary>
        public void Undock()
        {
            DockManager.MoveWindow(this, ToolWindowState.Floating, Side, -1, null);
        }
    }
}
