// Stand-in for the ActiproSoftware dock manager, built on panels, splitters and TabControls of the
// host control. Tool windows dock in a site on each side of the host (a column or row of
// containers, each holding one window or several as tabs), float in their own windows, auto-hide
// behind buttons on a side, or become tabs of the tabbed MDI area that takes the host's fill
// control in. The layout is saved to and loaded from an XML file of its own:
//   <ToolWindowLayout>
//     <Site Side="Right" Extent="250" />
//     <ToolWindow Key="..." Text="..." State="Docked" LastState="Docked" Side="Right" Container="0"
//                 Extent="200" FloatingX="100" FloatingY="100" FloatingWidth="300" FloatingHeight="250" />
//   </ToolWindowLayout>
// Windows of one Side and Container are tabs of one container, in file order. Only Key is needed:
// State defaults to Docked, and other attributes left out keep the window's current values.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ActiproSoftware.UIStudio.TabStrip;

namespace ActiproSoftware.UIStudio.Dock
{
    /// <summary>Docks the tool windows of a host control.</summary>
    public class DockManager : Component, ISupportInitialize
    {
        private static readonly DockStyle[] s_sides = { DockStyle.Left, DockStyle.Right, DockStyle.Top, DockStyle.Bottom };

        private readonly DockToolWindowCollection m_toolWindows = new DockToolWindowCollection();
        private readonly Dictionary<DockStyle, DockSite> m_sites = new Dictionary<DockStyle, DockSite>();
        private readonly Dictionary<DockStyle, ToolStrip> m_autoHideStrips = new Dictionary<DockStyle, ToolStrip>();
        private readonly Timer m_autoHideTimer = new Timer();
        private Control m_hostContainerControl;
        private TabControl m_mdiTabs;
        private TabPage m_mdiHostPage;
        private ToolWindow m_activeWindow;
        private ToolWindow m_slidOut;
        private int m_busy;
        private bool m_autoCreateToolWindowsForLayoutLoad;
        private bool m_unknownToolWindowStatePreservationEnabled;
        private VisualStudio2005DockRenderer m_dockRenderer;
        private VisualStudio2005DocumentWindowTabStripRenderer m_tabbedMdiContainerTabStripRenderer;
        private VisualStudio2005ToolWindowTabStripRenderer m_toolWindowContainerTabStripRenderer;
        private int m_tabbedMdiMaximumTabExtent;

        public event TabbedMdiWindowEventHandler WindowInitializing;
        public event TabbedMdiWindowEventHandler WindowActivating;
        public event TabbedMdiWindowEventHandler WindowActivated;
        public event TabbedMdiWindowClosingEventHandler WindowClosing;
        public event TabbedMdiWindowEventHandler WindowClosed;
        public event EventHandler ToolWindowLayoutLoaded;

        public DockManager()
        {
            m_autoHideTimer.Interval = 500;
            m_autoHideTimer.Tick += AutoHideTimer_Tick;
        }

        #region Properties

        /// <summary>The control (usually the main form) whose sides the windows dock on.</summary>
        public Control HostContainerControl
        {
            get { return m_hostContainerControl; }
            set
            {
                if (m_hostContainerControl != null)
                {
                    m_hostContainerControl.VisibleChanged -= Host_VisibleChanged;
                }
                m_hostContainerControl = value;
                if (m_hostContainerControl != null)
                {
                    m_hostContainerControl.VisibleChanged += Host_VisibleChanged;
                }
            }
        }

        public DockToolWindowCollection ToolWindows { get { return m_toolWindows; } }

        /// <summary>When true a layout load makes placeholder windows (CreationMethod AutoCreate) for keys
        /// without a window; when false it makes them as loaded windows (CreationMethod Load).</summary>
        public bool AutoCreateToolWindowsForLayoutLoad
        {
            get { return m_autoCreateToolWindowsForLayoutLoad; }
            set { m_autoCreateToolWindowsForLayoutLoad = value; }
        }

        /// <summary>When true a saved layout keeps the state of placeholder windows too.</summary>
        public bool UnknownToolWindowStatePreservationEnabled
        {
            get { return m_unknownToolWindowStatePreservationEnabled; }
            set { m_unknownToolWindowStatePreservationEnabled = value; }
        }

        /// <summary>Milliseconds before an auto-hidden window that lost the focus slides back.</summary>
        public int AutoHideCloseDelay
        {
            get { return m_autoHideTimer.Interval; }
            set { m_autoHideTimer.Interval = Math.Max(1, value); }
        }

        /// <summary>Paints the close buttons of the container title bars.</summary>
        public VisualStudio2005DockRenderer DockRenderer
        {
            get { return m_dockRenderer; }
            set { m_dockRenderer = value; }
        }

        public VisualStudio2005DocumentWindowTabStripRenderer TabbedMdiContainerTabStripRenderer
        {
            get { return m_tabbedMdiContainerTabStripRenderer; }
            set { m_tabbedMdiContainerTabStripRenderer = value; }
        }

        public VisualStudio2005ToolWindowTabStripRenderer ToolWindowContainerTabStripRenderer
        {
            get { return m_toolWindowContainerTabStripRenderer; }
            set { m_toolWindowContainerTabStripRenderer = value; }
        }

        /// <summary>Widest tab of the tabbed MDI area in pixels; 0 for no limit.</summary>
        public int TabbedMdiMaximumTabExtent
        {
            get { return m_tabbedMdiMaximumTabExtent; }
            set
            {
                m_tabbedMdiMaximumTabExtent = value;
                ApplyMdiTabExtent();
            }
        }

        #endregion

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            ApplyMdiTabExtent();
        }

        #region Window operations

        internal void AddToolWindow(ToolWindow window)
        {
            m_toolWindows.Add(window);
            Raise(WindowInitializing, window);
        }

        internal void ActivateWindow(ToolWindow window, bool focus)
        {
            Raise(WindowActivating, window);
            if (window.StateCore == ToolWindowState.Hidden)
            {
                if (window.LastState == ToolWindowState.Docked && window.ContainerIndex < 0)
                {
                    // First showing: a tab of the last container on its side.
                    DockSite site = Site(window.Side);
                    window.ContainerIndex = Math.Max(0, site.Containers.Count - 1);
                    MoveWindow(window, ToolWindowState.Docked, window.Side, window.ContainerIndex, site.Containers.Count > 0 ? site.Containers[window.ContainerIndex] : null);
                }
                else
                {
                    MoveWindow(window, window.LastState, window.Side, window.ContainerIndex, null);
                }
            }
            m_activeWindow = window;
            m_busy++;
            try
            {
                BringToFront(window);
                if (focus)
                {
                    window.SelectNextControl(window, true, true, true, true);
                }
            }
            finally
            {
                m_busy--;
            }
            Raise(WindowActivated, window);
        }

        internal void CloseWindow(ToolWindow window, TabbedMdiWindowCloseReason reason)
        {
            if (window.StateCore == ToolWindowState.Hidden)
            {
                return;
            }
            TabbedMdiWindowClosingEventArgs e = new TabbedMdiWindowClosingEventArgs(window, reason);
            if (WindowClosing != null)
            {
                WindowClosing(this, e);
            }
            if (e.Cancel)
            {
                return;
            }
            MoveWindow(window, ToolWindowState.Hidden, window.Side, window.ContainerIndex, null);
            if (m_activeWindow == window)
            {
                m_activeWindow = null;
            }
            Raise(WindowClosed, window);
        }

        internal void DockWindow(ToolWindow window, ToolWindow target, DockOperationType operation)
        {
            if (target != null && target.StateCore != ToolWindowState.Docked)
            {
                // Beside a window that is not docked: as a tab takes its state, else dock on the host.
                if (operation == DockOperationType.Attach && target.StateCore != ToolWindowState.Hidden)
                {
                    MoveWindow(window, target.StateCore, target.Side, -1, null);
                    return;
                }
                target = null;
            }
            if (operation == DockOperationType.None)
            {
                MoveWindow(window, ToolWindowState.Docked, window.Side, window.ContainerIndex, null);
                return;
            }
            if (operation == DockOperationType.Attach)
            {
                if (target == null)
                {
                    MoveWindow(window, ToolWindowState.TabbedMdi, window.Side, -1, null);
                }
                else
                {
                    MoveWindow(window, ToolWindowState.Docked, target.Side, target.ContainerIndex, Site(target.Side).ContainerOf(target));
                }
                return;
            }
            string name = operation.ToString();
            DockStyle side = name.StartsWith("Left") ? DockStyle.Left : name.StartsWith("Right") ? DockStyle.Right
                : name.StartsWith("Top") ? DockStyle.Top : DockStyle.Bottom;
            if (target == null)
            {
                // On the host: inner sits next to the MDI area (last), outer at the host's edge (first).
                MoveWindow(window, ToolWindowState.Docked, side, name.EndsWith("Outer") ? 0 : int.MaxValue, null);
            }
            else
            {
                // Beside a docked target: left or top goes before its container, right or bottom after.
                int index = Site(target.Side).Containers.IndexOf(Site(target.Side).ContainerOf(target));
                bool before = side == DockStyle.Left || side == DockStyle.Top;
                MoveWindow(window, ToolWindowState.Docked, target.Side, before ? index : index + 1, null);
            }
        }

        /// <summary>Takes the window from where it is shown and shows it in the new state.
        /// Docked: as a tab of join, or in a new container at containerIndex of the side's site.</summary>
        internal void MoveWindow(ToolWindow window, ToolWindowState state, DockStyle side, int containerIndex, DockContainer join)
        {
            m_busy++;
            try
            {
                MoveWindowCore(window, state, side, containerIndex, join);
            }
            finally
            {
                m_busy--;
            }
        }

        private void MoveWindowCore(ToolWindow window, ToolWindowState state, DockStyle side, int containerIndex, DockContainer join)
        {
            RemoveFromView(window);
            if (side != DockStyle.Left && side != DockStyle.Right && side != DockStyle.Top && side != DockStyle.Bottom)
            {
                side = DockStyle.Right;
            }
            window.Side = side;
            window.StateCore = state;
            if (state != ToolWindowState.Hidden)
            {
                window.LastState = state;
            }
            switch (state)
            {
                case ToolWindowState.Docked:
                    DockSite site = Site(side);
                    if (join == null)
                    {
                        join = new DockContainer(this);
                        site.Containers.Insert(Math.Max(0, Math.Min(containerIndex, site.Containers.Count)), join);
                    }
                    join.Add(window);
                    site.Relayout();
                    window.ContainerIndex = site.Containers.IndexOf(join);
                    break;
                case ToolWindowState.Floating:
                    ShowFloating(window);
                    break;
                case ToolWindowState.AutoHide:
                    ToolStripButton button = new ToolStripButton(window.Text, window.Image);
                    button.Tag = window;
                    button.Click += delegate { SlideOut(window); };
                    AutoHideStrip(side).Items.Add(button);
                    AutoHideStrip(side).Visible = true;
                    break;
                case ToolWindowState.TabbedMdi:
                    TabPage page = new TabPage(window.Text);
                    page.Controls.Add(window);
                    MdiTabs().TabPages.Add(page);
                    break;
            }
            Reseat();
        }

        private void RemoveFromView(ToolWindow window)
        {
            if (m_slidOut == window)
            {
                SlideIn();
            }
            foreach (DockSite site in m_sites.Values)
            {
                DockContainer container = site.ContainerOf(window);
                if (container != null)
                {
                    window.Extent = container.Extent;
                    container.Remove(window);
                    if (container.Count == 0)
                    {
                        site.Containers.Remove(container);
                        container.Dispose();
                    }
                    site.Relayout();
                }
            }
            foreach (ToolStrip strip in m_autoHideStrips.Values)
            {
                foreach (ToolStripItem item in strip.Items)
                {
                    if (item.Tag == window)
                    {
                        strip.Items.Remove(item);
                        item.Dispose();
                        break;
                    }
                }
                strip.Visible = strip.Items.Count > 0;
            }
            if (window.FloatingForm != null)
            {
                window.FloatingForm.Controls.Remove(window);
                window.FloatingForm.Hide();
            }
            if (m_mdiTabs != null)
            {
                TabPage page = window.Parent as TabPage;
                if (page != null && page.Parent == m_mdiTabs)
                {
                    m_mdiTabs.TabPages.Remove(page);
                    page.Controls.Remove(window);
                    page.Dispose();
                }
                if (m_mdiTabs.TabPages.Count == (m_mdiHostPage != null ? 1 : 0))
                {
                    CloseMdiTabs();
                }
            }
            window.Parent = null;
        }

        private void BringToFront(ToolWindow window)
        {
            switch (window.StateCore)
            {
                case ToolWindowState.Docked:
                    DockContainer container = Site(window.Side).ContainerOf(window);
                    if (container != null)
                    {
                        container.Select(window);
                    }
                    break;
                case ToolWindowState.Floating:
                    window.FloatingForm.Activate();
                    break;
                case ToolWindowState.AutoHide:
                    SlideOut(window);
                    break;
                case ToolWindowState.TabbedMdi:
                    m_mdiTabs.SelectedTab = (TabPage)window.Parent;
                    break;
            }
        }

        internal void OnWindowChanged(TabbedMdiWindow window)
        {
            ToolWindow toolWindow = window as ToolWindow;
            if (toolWindow == null || !m_toolWindows.Contains(toolWindow))
            {
                return;
            }
            foreach (DockSite site in m_sites.Values)
            {
                DockContainer container = site.ContainerOf(toolWindow);
                if (container != null)
                {
                    container.UpdateCaptions();
                }
            }
            if (toolWindow.FloatingForm != null)
            {
                toolWindow.FloatingForm.Text = window.Text;
            }
            TabPage page = window.Parent as TabPage;
            if (page != null)
            {
                page.Text = window.Text;
            }
        }

        internal void OnWindowEntered(TabbedMdiWindow window)
        {
            // Focus moving while the manager rearranges windows is no activation by the user.
            ToolWindow toolWindow = window as ToolWindow;
            if (m_busy == 0 && toolWindow != null && toolWindow != m_activeWindow && toolWindow.Active)
            {
                Raise(WindowActivating, window);
                m_activeWindow = toolWindow;
                Raise(WindowActivated, window);
            }
            if (toolWindow == m_slidOut)
            {
                m_autoHideTimer.Stop();
            }
        }

        private void Raise(TabbedMdiWindowEventHandler handler, TabbedMdiWindow window)
        {
            if (handler != null)
            {
                handler(this, new TabbedMdiWindowEventArgs(window));
            }
        }

        #endregion

        #region Host controls

        private Form HostForm
        {
            get { return m_hostContainerControl == null ? null : m_hostContainerControl.FindForm(); }
        }

        internal DockSite Site(DockStyle side)
        {
            DockSite site;
            if (!m_sites.TryGetValue(side, out site))
            {
                site = new DockSite(side);
                m_sites.Add(side, site);
                if (m_hostContainerControl != null)
                {
                    m_hostContainerControl.Controls.Add(site);
                    m_hostContainerControl.Controls.Add(site.Splitter);
                }
            }
            return site;
        }

        private ToolStrip AutoHideStrip(DockStyle side)
        {
            ToolStrip strip;
            if (!m_autoHideStrips.TryGetValue(side, out strip))
            {
                strip = new ToolStrip();
                strip.Dock = side;
                strip.GripStyle = ToolStripGripStyle.Hidden;
                if (side == DockStyle.Left || side == DockStyle.Right)
                {
                    strip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
                    strip.TextDirection = ToolStripTextDirection.Vertical90;
                }
                m_autoHideStrips.Add(side, strip);
                if (m_hostContainerControl != null)
                {
                    m_hostContainerControl.Controls.Add(strip);
                }
            }
            return strip;
        }

        /// <summary>Orders the manager's controls so the host docks its own bars first, then the
        /// auto-hide strips, then the sites with their splitters, and the fill control last.</summary>
        private void Reseat()
        {
            if (m_hostContainerControl == null)
            {
                return;
            }
            List<Control> mine = new List<Control>();
            foreach (DockStyle side in s_sides)
            {
                ToolStrip strip;
                if (m_autoHideStrips.TryGetValue(side, out strip))
                {
                    mine.Add(strip);
                }
            }
            foreach (DockStyle side in s_sides)
            {
                DockSite site;
                if (m_sites.TryGetValue(side, out site))
                {
                    mine.Add(site);
                    mine.Add(site.Splitter);
                }
            }
            Control.ControlCollection controls = m_hostContainerControl.Controls;
            foreach (Control control in mine)
            {
                int fill = -1;
                for (int i = 0; i < controls.Count; i++)
                {
                    if (controls[i].Dock == DockStyle.Fill && controls[i] != control)
                    {
                        fill = i;
                        break;
                    }
                }
                int index = controls.GetChildIndex(control);
                controls.SetChildIndex(control, fill < 0 ? 0 : (index < fill ? fill : fill + 1));
            }
            m_hostContainerControl.PerformLayout();
        }

        /// <summary>The tabbed MDI area; made on first use, with the host's fill controls as its first tab.</summary>
        private TabControl MdiTabs()
        {
            if (m_mdiTabs != null)
            {
                return m_mdiTabs;
            }
            m_mdiTabs = new TabControl();
            m_mdiTabs.Dock = DockStyle.Fill;
            ApplyMdiTabExtent();
            if (m_hostContainerControl != null)
            {
                Control.ControlCollection controls = m_hostContainerControl.Controls;
                List<Control> fills = new List<Control>();
                foreach (Control control in controls)
                {
                    if (control.Dock == DockStyle.Fill)
                    {
                        fills.Add(control);
                    }
                }
                if (fills.Count > 0)
                {
                    int index = controls.GetChildIndex(fills[0]);
                    m_mdiHostPage = new TabPage(m_hostContainerControl.Text);
                    foreach (Control control in fills)
                    {
                        m_mdiHostPage.Controls.Add(control);
                    }
                    m_mdiTabs.TabPages.Add(m_mdiHostPage);
                    controls.Add(m_mdiTabs);
                    controls.SetChildIndex(m_mdiTabs, index);
                }
                else
                {
                    controls.Add(m_mdiTabs);
                    controls.SetChildIndex(m_mdiTabs, 0);
                }
            }
            return m_mdiTabs;
        }

        /// <summary>Gives the host its fill controls back and drops the MDI area.</summary>
        private void CloseMdiTabs()
        {
            Control.ControlCollection controls = m_mdiTabs.Parent != null ? m_mdiTabs.Parent.Controls : null;
            int index = controls != null ? controls.GetChildIndex(m_mdiTabs) : 0;
            Control[] fills = new Control[m_mdiHostPage != null ? m_mdiHostPage.Controls.Count : 0];
            if (m_mdiHostPage != null)
            {
                m_mdiHostPage.Controls.CopyTo(fills, 0);
            }
            if (controls != null)
            {
                controls.Remove(m_mdiTabs);
            }
            foreach (Control control in fills)
            {
                controls.Add(control);
                controls.SetChildIndex(control, index);
            }
            m_mdiTabs.Dispose();
            m_mdiTabs = null;
            m_mdiHostPage = null;
        }

        private void ApplyMdiTabExtent()
        {
            if (m_mdiTabs != null && m_tabbedMdiMaximumTabExtent > 0)
            {
                m_mdiTabs.SizeMode = TabSizeMode.Fixed;
                m_mdiTabs.ItemSize = new Size(m_tabbedMdiMaximumTabExtent, m_mdiTabs.ItemSize.Height);
            }
        }

        private void ShowFloating(ToolWindow window)
        {
            if (window.FloatingForm == null)
            {
                Form form = new Form();
                form.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                form.ShowInTaskbar = false;
                form.StartPosition = FormStartPosition.Manual;
                form.FormClosing += delegate(object sender, FormClosingEventArgs e)
                {
                    if (e.CloseReason == CloseReason.UserClosing)
                    {
                        e.Cancel = true;
                        CloseWindow(window, TabbedMdiWindowCloseReason.UserInterface);
                    }
                };
                form.Move += delegate { if (form.Visible) { window.FloatingLocation = form.Location; } };
                form.Resize += delegate { if (form.Visible) { window.FloatingSize = form.ClientSize; } };
                window.FloatingForm = form;
            }
            window.FloatingForm.Text = window.Text;
            window.FloatingForm.Location = window.FloatingLocation;
            window.FloatingForm.ClientSize = window.FloatingSize;
            window.FloatingForm.Controls.Add(window);
            // Before the host is shown the window waits for it (see Host_VisibleChanged).
            Form host = HostForm;
            if (host == null)
            {
                window.FloatingForm.Show();
            }
            else if (host.Visible)
            {
                window.FloatingForm.Show(host);
            }
        }

        private void Host_VisibleChanged(object sender, EventArgs e)
        {
            Form host = HostForm;
            if (host == null || !host.Visible)
            {
                return;
            }
            foreach (ToolWindow window in m_toolWindows)
            {
                if (window.StateCore == ToolWindowState.Floating && !window.FloatingForm.Visible)
                {
                    window.FloatingForm.Show(host);
                }
            }
        }

        /// <summary>Shows an auto-hidden window in its side's site until it loses the focus.</summary>
        private void SlideOut(ToolWindow window)
        {
            if (m_slidOut == window)
            {
                return;
            }
            SlideIn();
            DockSite site = Site(window.Side);
            DockContainer container = new DockContainer(this);
            container.Add(window);
            site.Containers.Insert(0, container);
            site.Relayout();
            Reseat();
            m_slidOut = window;
            window.Leave += SlidOut_Leave;
        }

        private void SlideIn()
        {
            ToolWindow window = m_slidOut;
            if (window == null)
            {
                return;
            }
            m_slidOut = null;
            m_autoHideTimer.Stop();
            window.Leave -= SlidOut_Leave;
            DockSite site = Site(window.Side);
            DockContainer container = site.ContainerOf(window);
            if (container != null)
            {
                container.Remove(window);
                site.Containers.Remove(container);
                container.Dispose();
                site.Relayout();
            }
        }

        private void SlidOut_Leave(object sender, EventArgs e)
        {
            m_autoHideTimer.Start();
        }

        private void AutoHideTimer_Tick(object sender, EventArgs e)
        {
            SlideIn();
        }

        #endregion

        #region Layout

        /// <summary>Writes the state and place of every window (placeholders only when preserving unknown state).</summary>
        public void SaveToolWindowLayoutToFile(string path)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("ToolWindowLayout");
            doc.AppendChild(root);
            foreach (DockStyle side in s_sides)
            {
                DockSite site;
                if (m_sites.TryGetValue(side, out site))
                {
                    XmlElement element = doc.CreateElement("Site");
                    element.SetAttribute("Side", side.ToString());
                    element.SetAttribute("Extent", XmlConvert.ToString(site.Extent));
                    root.AppendChild(element);
                }
            }
            foreach (ToolWindow window in m_toolWindows)
            {
                if (window.CreationMethod == TabbedMdiWindowCreationMethod.AutoCreate && !m_unknownToolWindowStatePreservationEnabled)
                {
                    continue;
                }
                DockContainer container = window.StateCore == ToolWindowState.Docked ? Site(window.Side).ContainerOf(window) : null;
                XmlElement element = doc.CreateElement("ToolWindow");
                element.SetAttribute("Key", window.Key);
                element.SetAttribute("Text", window.Text);
                element.SetAttribute("State", window.StateCore.ToString());
                element.SetAttribute("LastState", window.LastState.ToString());
                element.SetAttribute("Side", window.Side.ToString());
                element.SetAttribute("Container", XmlConvert.ToString(container != null ? Site(window.Side).Containers.IndexOf(container) : window.ContainerIndex));
                element.SetAttribute("Extent", XmlConvert.ToString(container != null ? container.Extent : window.Extent));
                element.SetAttribute("FloatingX", XmlConvert.ToString(window.FloatingLocation.X));
                element.SetAttribute("FloatingY", XmlConvert.ToString(window.FloatingLocation.Y));
                element.SetAttribute("FloatingWidth", XmlConvert.ToString(window.FloatingSize.Width));
                element.SetAttribute("FloatingHeight", XmlConvert.ToString(window.FloatingSize.Height));
                root.AppendChild(element);
            }
            doc.Save(path);
        }

        /// <summary>Shows the windows as the file says, making windows for keys that have none; the others are hidden.</summary>
        public void LoadToolWindowLayoutFromFile(string path)
        {
            XmlDocument doc = new XmlDocument();
            // Read through a stream: a path given to Load is taken as a URI, whose backslashes
            // name another file than the one written.
            using (System.IO.Stream stream = System.IO.File.OpenRead(path))
            {
                doc.Load(stream);
            }
            if (doc.DocumentElement.Name != "ToolWindowLayout")
            {
                throw new XmlException(path + " holds no tool window layout.");
            }
            List<XmlElement> windows = new List<XmlElement>();
            Dictionary<DockStyle, int> extents = new Dictionary<DockStyle, int>();
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element != null && element.Name == "ToolWindow")
                {
                    windows.Add(element);
                }
                else if (element != null && element.Name == "Site")
                {
                    extents[ParseSide(element)] = XmlConvert.ToInt32(element.GetAttribute("Extent"));
                }
            }
            m_busy++;
            try
            {
                LoadLayout(windows, extents);
            }
            finally
            {
                m_busy--;
            }
            if (ToolWindowLayoutLoaded != null)
            {
                ToolWindowLayoutLoaded(this, EventArgs.Empty);
            }
        }

        private void LoadLayout(List<XmlElement> windows, Dictionary<DockStyle, int> extents)
        {
            foreach (ToolWindow window in m_toolWindows)
            {
                RemoveFromView(window);
                window.StateCore = ToolWindowState.Hidden;
            }
            m_activeWindow = null;
            // Docked windows go in container order, so each container is made before it is joined.
            windows = windows.OrderBy(delegate(XmlElement e) { return Int(e, "Container", 0); }).ToList();
            Dictionary<string, DockContainer> containers = new Dictionary<string, DockContainer>();
            foreach (XmlElement element in windows)
            {
                string key = element.GetAttribute("Key");
                ToolWindow window = m_toolWindows[key];
                if (window == null)
                {
                    window = new ToolWindow(this, key, element.GetAttribute("Text"), null, null,
                        m_autoCreateToolWindowsForLayoutLoad ? TabbedMdiWindowCreationMethod.AutoCreate : TabbedMdiWindowCreationMethod.Load);
                }
                // Attributes left out keep the window's current value; State defaults to Docked.
                ToolWindowState state = element.HasAttribute("State") ? ParseState(element, "State") : ToolWindowState.Docked;
                window.LastState = element.HasAttribute("LastState") ? ParseState(element, "LastState") : state == ToolWindowState.Hidden ? window.LastState : state;
                window.Side = element.HasAttribute("Side") ? ParseSide(element) : window.Side;
                window.ContainerIndex = Int(element, "Container", 0);
                window.Extent = Int(element, "Extent", window.Extent);
                window.FloatingLocation = new Point(Int(element, "FloatingX", window.FloatingLocation.X), Int(element, "FloatingY", window.FloatingLocation.Y));
                window.FloatingSize = new Size(Int(element, "FloatingWidth", window.FloatingSize.Width), Int(element, "FloatingHeight", window.FloatingSize.Height));
                if (state == ToolWindowState.Hidden)
                {
                    continue;
                }
                string containerKey = window.Side + "/" + window.ContainerIndex;
                DockContainer join;
                containers.TryGetValue(containerKey, out join);
                MoveWindow(window, state, window.Side, int.MaxValue, join);
                if (state == ToolWindowState.Docked && join == null)
                {
                    join = Site(window.Side).ContainerOf(window);
                    join.Extent = window.Extent;
                    containers[containerKey] = join;
                }
            }
            foreach (KeyValuePair<DockStyle, int> extent in extents)
            {
                Site(extent.Key).Extent = extent.Value;
            }
            foreach (DockSite site in m_sites.Values)
            {
                site.Relayout();
            }
        }

        private static int Int(XmlElement element, string name, int value)
        {
            return element.HasAttribute(name) ? XmlConvert.ToInt32(element.GetAttribute(name)) : value;
        }

        private static ToolWindowState ParseState(XmlElement element, string name)
        {
            return (ToolWindowState)Enum.Parse(typeof(ToolWindowState), element.GetAttribute(name));
        }

        private static DockStyle ParseSide(XmlElement element)
        {
            return (DockStyle)Enum.Parse(typeof(DockStyle), element.GetAttribute("Side"));
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_autoHideTimer.Dispose();
                foreach (ToolWindow window in m_toolWindows)
                {
                    if (window.FloatingForm != null)
                    {
                        window.FloatingForm.Dispose();
                    }
                }
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>The tool windows of a dock manager, by key.</summary>
    public class DockToolWindowCollection : Collection<ToolWindow>
    {
        /// <summary>The window with the key, or null.</summary>
        public ToolWindow this[string key]
        {
            get
            {
                foreach (ToolWindow window in this)
                {
                    if (window.Key == key)
                    {
                        return window;
                    }
                }
                return null;
            }
        }

        public bool Contains(string key)
        {
            return this[key] != null;
        }
    }
}
