// Stand-in for the ActiproSoftware dockable toolbars and menu bar: each owns a Windows Forms
// ToolStrip (a MenuStrip for the menu bar) placed in a BarDockArea by row and column, or floating.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ActiproSoftware.UIStudio.Bar
{
    /// <summary>A toolbar of command links that docks on a side of the host, in a row and column.</summary>
    public class DockableToolBar : Component
    {
        private readonly string m_key;
        private readonly BarCommandLinkCollection m_commandLinks;
        private readonly BarCommandLinkCollection m_defaultCommandLinks = new BarCommandLinkCollection();
        private ToolStrip m_toolStrip;
        private Form m_floatingForm;
        private bool m_active = true;
        private DockStyle m_dockPosition = DockStyle.Top;
        private int m_dockedRow;
        private int m_dockedColumn;
        internal BarManager Manager;

        public DockableToolBar(string key)
        {
            m_key = key;
            m_commandLinks = new BarCommandLinkCollection(UpdateLayout);
        }

        public string Key { get { return m_key; } }

        public string Text
        {
            get { return ToolStrip.Text; }
            set { ToolStrip.Text = value; }
        }

        /// <summary>True while the bar is shown.</summary>
        public bool Active
        {
            get { return m_active; }
            set
            {
                m_active = value;
                Place();
            }
        }

        /// <summary>Side the bar docks on; None floats it in a window of its own.</summary>
        public DockStyle DockPosition
        {
            get { return m_dockPosition; }
            set
            {
                m_dockPosition = value == DockStyle.Fill ? DockStyle.Top : value;
                Place();
            }
        }

        public int DockedRow
        {
            get { return m_dockedRow; }
            set
            {
                m_dockedRow = value;
                Place();
            }
        }

        public int DockedColumn
        {
            get { return m_dockedColumn; }
            set
            {
                m_dockedColumn = value;
                Place();
            }
        }

        /// <summary>Shows the button that holds the links which do not fit.</summary>
        public bool HasOptionsButton
        {
            get { return ToolStrip.CanOverflow; }
            set { ToolStrip.CanOverflow = value; }
        }

        public BarCommandLinkCollection CommandLinks { get { return m_commandLinks; } }

        /// <summary>The links the bar starts with, kept for layouts that leave its links out.</summary>
        public BarCommandLinkCollection DefaultCommandLinks { get { return m_defaultCommandLinks; } }

        /// <summary>Docks the bar at a row and column of a side; requiresNewRow first moves that row and later ones down.</summary>
        public void DockTo(DockStyle dockPosition, int dockedRow, int dockedColumn, bool requiresNewRow)
        {
            if (requiresNewRow && Manager != null)
            {
                foreach (DockableToolBar bar in Manager.DockableToolBars)
                {
                    if (bar != this && bar.m_dockPosition == dockPosition && bar.m_dockedRow >= dockedRow)
                    {
                        bar.m_dockedRow++;
                    }
                }
            }
            m_dockPosition = dockPosition == DockStyle.Fill ? DockStyle.Top : dockPosition;
            m_dockedRow = dockedRow;
            m_dockedColumn = dockedColumn;
            if (Manager != null)
            {
                Manager.PlaceAll();
            }
        }

        /// <summary>Rebuilds the bar's items from its links.</summary>
        public void UpdateLayout()
        {
            BarCommandLink.Render(m_commandLinks, ToolStrip.Items, this is MenuBar);
            Place();
        }

        protected virtual ToolStrip CreateToolStrip()
        {
            return new ToolStrip();
        }

        internal ToolStrip ToolStrip
        {
            get
            {
                if (m_toolStrip == null)
                {
                    m_toolStrip = CreateToolStrip();
                    m_toolStrip.Dock = DockStyle.None;
                    m_toolStrip.AutoSize = false;
                    m_toolStrip.GripStyle = ToolStripGripStyle.Hidden;
                    m_toolStrip.Visible = false;
                }
                return m_toolStrip;
            }
        }

        /// <summary>Puts the strip where the bar's state says: in a dock area, in a floating window, or nowhere.</summary>
        internal void Place()
        {
            ToolStrip strip = ToolStrip;
            Control oldParent = strip.Parent;
            bool floating = m_active && Manager != null && m_dockPosition == DockStyle.None;
            if (!m_active || Manager == null)
            {
                strip.Visible = false;
                strip.Parent = null;
            }
            else if (floating)
            {
                if (m_floatingForm == null)
                {
                    m_floatingForm = new Form();
                    m_floatingForm.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                    m_floatingForm.ShowInTaskbar = false;
                    m_floatingForm.StartPosition = FormStartPosition.Manual;
                    m_floatingForm.FormClosing += FloatingForm_FormClosing;
                    Control hostControl = Manager.HostContainerControl;
                    m_floatingForm.Location = hostControl == null ? new Point(100, 100) : hostControl.PointToScreen(new Point(40, 40));
                }
                m_floatingForm.Text = Text;
                strip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
                strip.Parent = m_floatingForm;
                strip.Location = Point.Empty;
                strip.Size = strip.GetPreferredSize(Size.Empty);
                strip.Visible = true;
                m_floatingForm.ClientSize = strip.Size;
                // Before the host is shown the window waits for it (the manager places the bars again then).
                Form host = Manager.HostContainerControl == null ? null : Manager.HostContainerControl.FindForm();
                if (!m_floatingForm.Visible && host == null)
                {
                    m_floatingForm.Show();
                }
                else if (!m_floatingForm.Visible && host.Visible)
                {
                    m_floatingForm.Show(host);
                }
            }
            else
            {
                BarDockArea area = Manager.GetDockArea(m_dockPosition);
                bool vertical = m_dockPosition == DockStyle.Left || m_dockPosition == DockStyle.Right;
                strip.LayoutStyle = vertical ? ToolStripLayoutStyle.VerticalStackWithOverflow : ToolStripLayoutStyle.HorizontalStackWithOverflow;
                strip.Parent = area;
                strip.Visible = true;
                if (Manager.Renderer != null)
                {
                    strip.Renderer = Manager.Renderer;
                }
            }
            if (!floating && m_floatingForm != null)
            {
                m_floatingForm.Hide();
            }
            if (oldParent != null && oldParent != strip.Parent)
            {
                oldParent.PerformLayout();
            }
            if (strip.Parent is BarDockArea)
            {
                strip.Parent.PerformLayout();
            }
        }

        private void FloatingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing the floating window hides the bar.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Active = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_toolStrip != null)
                {
                    m_toolStrip.Dispose();
                }
                if (m_floatingForm != null)
                {
                    m_floatingForm.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>The host's menu bar: a dockable toolbar shown as a MenuStrip.</summary>
    public class MenuBar : DockableToolBar
    {
        public MenuBar()
            : base("MenuBar")
        {
            Text = "Menu Bar";
        }

        public MenuBar(string key)
            : base(key)
        {
        }

        protected override ToolStrip CreateToolStrip()
        {
            return new MenuStrip();
        }
    }

    /// <summary>A menu of command links shown at a point of a control.</summary>
    public class BarContextMenu : Component
    {
        private readonly string m_key;
        private readonly BarCommandLinkCollection m_commandLinks = new BarCommandLinkCollection();
        private readonly ContextMenuStrip m_menu = new ContextMenuStrip();

        public BarContextMenu(string key)
        {
            m_key = key;
        }

        public string Key { get { return m_key; } }
        public BarCommandLinkCollection CommandLinks { get { return m_commandLinks; } }

        /// <summary>Brings the link commands up to date and shows the menu at location in control's coordinates.</summary>
        public void Show(Control control, Point location)
        {
            BarCommandLink.UpdateStates(m_commandLinks);
            BarCommandLink.Render(m_commandLinks, m_menu.Items, true);
            m_menu.Show(control, location);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_menu.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>The toolbars of a bar manager, by key.</summary>
    public class DockableToolBarCollection : Collection<DockableToolBar>
    {
        private readonly BarManager m_manager;

        internal DockableToolBarCollection(BarManager manager)
        {
            m_manager = manager;
        }

        /// <summary>The bar with the key, or null.</summary>
        public DockableToolBar this[string key]
        {
            get
            {
                foreach (DockableToolBar bar in this)
                {
                    if (bar.Key == key)
                    {
                        return bar;
                    }
                }
                return null;
            }
        }

        protected override void InsertItem(int index, DockableToolBar item)
        {
            base.InsertItem(index, item);
            item.Manager = m_manager;
            m_manager.OnToolBarAdded(item);
        }

        protected override void RemoveItem(int index)
        {
            DockableToolBar bar = this[index];
            base.RemoveItem(index);
            bar.Manager = null;
            bar.Place();
        }

        protected override void SetItem(int index, DockableToolBar item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            while (Count > 0)
            {
                RemoveItem(Count - 1);
            }
        }
    }

    /// <summary>The commands of a bar manager, by full name.</summary>
    public class BarCommandCollection : Collection<BarCommand>
    {
        private readonly BarManager m_manager;

        internal BarCommandCollection(BarManager manager)
        {
            m_manager = manager;
        }

        /// <summary>The command with the full name, or null.</summary>
        public BarCommand this[string fullName]
        {
            get
            {
                int index = IndexOf(fullName);
                return index < 0 ? null : this[index];
            }
        }

        public int IndexOf(string fullName)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].FullName == fullName)
                {
                    return i;
                }
            }
            return -1;
        }

        public bool Contains(string fullName)
        {
            return IndexOf(fullName) >= 0;
        }

        protected override void InsertItem(int index, BarCommand item)
        {
            base.InsertItem(index, item);
            item.Manager = m_manager;
        }

        protected override void SetItem(int index, BarCommand item)
        {
            this[index].Manager = null;
            base.SetItem(index, item);
            item.Manager = m_manager;
        }

        protected override void RemoveItem(int index)
        {
            this[index].Manager = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (BarCommand command in this)
            {
                command.Manager = null;
            }
            base.ClearItems();
        }
    }

    /// <summary>The context menus of a bar manager, by key.</summary>
    public class BarContextMenuCollection : Collection<BarContextMenu>
    {
        /// <summary>The menu with the key, or null.</summary>
        public BarContextMenu this[string key]
        {
            get
            {
                foreach (BarContextMenu menu in this)
                {
                    if (menu.Key == key)
                    {
                        return menu;
                    }
                }
                return null;
            }
        }
    }
}
