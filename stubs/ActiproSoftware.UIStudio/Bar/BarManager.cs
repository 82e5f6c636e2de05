// Stand-in for the ActiproSoftware bar manager: commands, toolbars, the menu bar and context menus
// of a host control, and the toolbar layout saved to and loaded from an XML file of its own:
//   <BarLayout>
//     <ToolBar Key="Standard" Text="Standard" Active="true" DockPosition="Top" Row="1" Column="1">
//       <Link Command="File.New" BeginGroup="true" Visible="true">  (a popup's child links nest inside)
//     </ToolBar>
//   </BarLayout>
// A ToolBar without Link elements keeps its links (loading a file restores the baseline first);
// attributes left out keep the current values.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace ActiproSoftware.UIStudio.Bar
{
    /// <summary>Holds the commands and bars of a host control.</summary>
    public class BarManager : Component, ISupportInitialize
    {
        private readonly BarCommandCollection m_commands;
        private readonly DockableToolBarCollection m_dockableToolBars;
        private readonly BarContextMenuCollection m_contextMenus = new BarContextMenuCollection();
        private readonly List<BarDockArea> m_dockAreas = new List<BarDockArea>();
        private Control m_hostContainerControl;
        private ToolStripRenderer m_renderer;
        private XmlDocument m_baseline;
        private bool m_initializing;

        /// <summary>Raised whenever a command brings its state up to date.</summary>
        public event BarCommandLinkEventHandler CommandUpdate;

        public BarManager()
        {
            m_commands = new BarCommandCollection(this);
            m_dockableToolBars = new DockableToolBarCollection(this);
        }

        public BarCommandCollection Commands { get { return m_commands; } }
        public DockableToolBarCollection DockableToolBars { get { return m_dockableToolBars; } }
        public BarContextMenuCollection ContextMenus { get { return m_contextMenus; } }

        /// <summary>The first menu bar among the toolbars, or null.</summary>
        public MenuBar MenuBar
        {
            get
            {
                foreach (DockableToolBar bar in m_dockableToolBars)
                {
                    if (bar is MenuBar)
                    {
                        return (MenuBar)bar;
                    }
                }
                return null;
            }
        }

        /// <summary>The control (usually the main form) whose sides the bars dock on.</summary>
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
                    // Floating bars wait for the host to be shown.
                    m_hostContainerControl.VisibleChanged += Host_VisibleChanged;
                }
                SetMainMenu();
                PlaceAll();
            }
        }

        /// <summary>Paints every bar; null keeps the tool strips' own look.</summary>
        public ToolStripRenderer Renderer
        {
            get { return m_renderer; }
            set
            {
                m_renderer = value;
                PlaceAll();
            }
        }

        void ISupportInitialize.BeginInit()
        {
            m_initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            m_initializing = false;
            PlaceAll();
        }

        private void Host_VisibleChanged(object sender, EventArgs e)
        {
            if (m_hostContainerControl.Visible)
            {
                PlaceAll();
            }
        }

        internal void OnCommandUpdate(BarCommandLinkEventArgs e)
        {
            if (CommandUpdate != null)
            {
                CommandUpdate(this, e);
            }
        }

        internal void RegisterDockArea(BarDockArea area)
        {
            if (!m_dockAreas.Contains(area))
            {
                m_dockAreas.Add(area);
            }
        }

        internal void UnregisterDockArea(BarDockArea area)
        {
            m_dockAreas.Remove(area);
        }

        /// <summary>The dock area on a side of the host, made when the host has none there.</summary>
        internal BarDockArea GetDockArea(DockStyle side)
        {
            foreach (BarDockArea area in m_dockAreas)
            {
                if (area.Dock == side)
                {
                    return area;
                }
            }
            BarDockArea added = new BarDockArea();
            added.Dock = side;
            added.BarManager = this;
            if (m_hostContainerControl != null)
            {
                m_hostContainerControl.Controls.Add(added);
            }
            return added;
        }

        internal void OnToolBarAdded(DockableToolBar bar)
        {
            bar.UpdateLayout();
            SetMainMenu();
        }

        internal void PlaceAll()
        {
            if (m_initializing)
            {
                return;
            }
            foreach (DockableToolBar bar in m_dockableToolBars)
            {
                bar.Place();
            }
        }

        private void SetMainMenu()
        {
            Form form = m_hostContainerControl as Form;
            MenuBar menuBar = MenuBar;
            if (form != null && menuBar != null)
            {
                form.MainMenuStrip = (MenuStrip)menuBar.ToolStrip;
            }
        }

        #region Layout

        /// <summary>Remembers the current layout; loading a layout starts from it.</summary>
        public void SetAsBaselineLayout()
        {
            m_baseline = WriteLayout(true);
        }

        /// <summary>Writes the bars' layout; with includeDefaultLinks false, bars showing their default links are written without links.</summary>
        public void SaveBarLayoutToFile(string path, bool includeDefaultLinks)
        {
            WriteLayout(includeDefaultLinks).Save(path);
        }

        /// <summary>Returns the bars to the baseline layout, then applies the layout in the file.</summary>
        public void LoadBarLayoutFromFile(string path)
        {
            XmlDocument doc = new XmlDocument();
            // Read through a stream: a path given to Load is taken as a URI, whose backslashes
            // name another file than the one written.
            using (System.IO.Stream stream = System.IO.File.OpenRead(path))
            {
                doc.Load(stream);
            }
            if (doc.DocumentElement.Name != "BarLayout")
            {
                throw new XmlException(path + " holds no bar layout.");
            }
            if (m_baseline != null)
            {
                ApplyLayout(m_baseline);
            }
            ApplyLayout(doc);
        }

        private XmlDocument WriteLayout(bool includeDefaultLinks)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("BarLayout");
            doc.AppendChild(root);
            foreach (DockableToolBar bar in m_dockableToolBars)
            {
                XmlElement element = doc.CreateElement("ToolBar");
                element.SetAttribute("Key", bar.Key);
                element.SetAttribute("Text", bar.Text);
                element.SetAttribute("Active", XmlConvert.ToString(bar.Active));
                element.SetAttribute("DockPosition", bar.DockPosition.ToString());
                element.SetAttribute("Row", XmlConvert.ToString(bar.DockedRow));
                element.SetAttribute("Column", XmlConvert.ToString(bar.DockedColumn));
                if (includeDefaultLinks || !SameLinks(bar.CommandLinks, bar.DefaultCommandLinks))
                {
                    WriteLinks(element, bar.CommandLinks);
                }
                root.AppendChild(element);
            }
            return doc;
        }

        private static bool SameLinks(BarCommandLinkCollection a, BarCommandLinkCollection b)
        {
            if (a.Count != b.Count)
            {
                return false;
            }
            for (int i = 0; i < a.Count; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }
            return true;
        }

        private static void WriteLinks(XmlElement parent, BarCommandLinkCollection links)
        {
            foreach (BarCommandLink link in links)
            {
                XmlElement element = parent.OwnerDocument.CreateElement("Link");
                element.SetAttribute("Command", link.CommandCore.FullName);
                element.SetAttribute("BeginGroup", XmlConvert.ToString(link.BeginAGroup));
                element.SetAttribute("Visible", XmlConvert.ToString(link.Visible));
                BarPopupButtonLink popup = link as BarPopupButtonLink;
                if (popup != null)
                {
                    WriteLinks(element, popup.CommandLinks);
                }
                parent.AppendChild(element);
            }
        }

        private void ApplyLayout(XmlDocument doc)
        {
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null || element.Name != "ToolBar")
                {
                    continue;
                }
                string key = element.GetAttribute("Key");
                DockableToolBar bar = m_dockableToolBars[key];
                if (bar == null)
                {
                    bar = new DockableToolBar(key);
                    m_dockableToolBars.Add(bar);
                }
                if (element.HasAttribute("Text"))
                {
                    bar.Text = element.GetAttribute("Text");
                }
                XmlElement[] links = LinkElements(element);
                if (links.Length > 0)
                {
                    ApplyLinks(bar.CommandLinks, links, bar.DefaultCommandLinks);
                }
                // Attributes left out keep the bar's current value.
                bar.DockTo(element.HasAttribute("DockPosition") ? (DockStyle)Enum.Parse(typeof(DockStyle), element.GetAttribute("DockPosition")) : bar.DockPosition,
                    Int(element, "Row", bar.DockedRow), Int(element, "Column", bar.DockedColumn), false);
                bar.Active = Bool(element, "Active", bar.Active);
            }
        }

        private static int Int(XmlElement element, string name, int value)
        {
            return element.HasAttribute(name) ? XmlConvert.ToInt32(element.GetAttribute(name)) : value;
        }

        private static bool Bool(XmlElement element, string name, bool value)
        {
            return element.HasAttribute(name) ? XmlConvert.ToBoolean(element.GetAttribute(name)) : value;
        }

        private static XmlElement[] LinkElements(XmlElement parent)
        {
            List<XmlElement> links = new List<XmlElement>();
            foreach (XmlNode node in parent.ChildNodes)
            {
                if (node is XmlElement && node.Name == "Link")
                {
                    links.Add((XmlElement)node);
                }
            }
            return links.ToArray();
        }

        /// <summary>Sets links to those named, reusing the links already there (with their children) by command.</summary>
        private void ApplyLinks(BarCommandLinkCollection links, XmlElement[] elements, BarCommandLinkCollection defaults)
        {
            List<BarCommandLink> pool = new List<BarCommandLink>(links);
            pool.AddRange(defaults);
            List<BarCommandLink> result = new List<BarCommandLink>();
            foreach (XmlElement element in elements)
            {
                string name = element.GetAttribute("Command");
                BarCommandLink link = pool.Find(delegate(BarCommandLink l) { return l.CommandCore.FullName == name; });
                if (link != null)
                {
                    pool.Remove(link);
                }
                else
                {
                    BarCommand command = m_commands[name];
                    if (command == null)
                    {
                        continue;
                    }
                    link = command.CreateLink();
                }
                link.BeginAGroup = Bool(element, "BeginGroup", link.BeginAGroup);
                link.Visible = Bool(element, "Visible", link.Visible);
                BarPopupButtonLink popup = link as BarPopupButtonLink;
                XmlElement[] children = LinkElements(element);
                if (popup != null && children.Length > 0)
                {
                    ApplyLinks(popup.CommandLinks, children, new BarCommandLinkCollection());
                }
                result.Add(link);
            }
            links.Clear();
            links.AddRange(result.ToArray());
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (DockableToolBar bar in m_dockableToolBars)
                {
                    bar.Dispose();
                }
                foreach (BarContextMenu menu in m_contextMenus)
                {
                    menu.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
