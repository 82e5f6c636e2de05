// Stand-in for the ActiproSoftware dock containers: a site on a side of the host holds containers
// split by splitters; a container has a title bar with a close button and shows its windows alone
// or as tabs of a TabControl.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.Drawing;

namespace ActiproSoftware.UIStudio.Dock
{
    /// <summary>The containers docked on one side of the host.</summary>
    internal class DockSite : Panel
    {
        internal readonly List<DockContainer> Containers = new List<DockContainer>();
        internal readonly Splitter Splitter = new Splitter();
        private readonly DockStyle m_side;

        internal DockSite(DockStyle side)
        {
            m_side = side;
            Dock = side;
            Splitter.Dock = side;
            Extent = 220;
            Visible = false;
            Splitter.Visible = false;
        }

        private bool Vertical
        {
            get { return m_side == DockStyle.Left || m_side == DockStyle.Right; }
        }

        /// <summary>Width of a left or right site, height of a top or bottom one.</summary>
        internal int Extent
        {
            get { return Vertical ? Width : Height; }
            set
            {
                if (Vertical)
                {
                    Width = value;
                }
                else
                {
                    Height = value;
                }
            }
        }

        internal DockContainer ContainerOf(ToolWindow window)
        {
            foreach (DockContainer container in Containers)
            {
                if (container.Contains(window))
                {
                    return container;
                }
            }
            return null;
        }

        /// <summary>Lays the containers out in order along the site, the last one filling the rest.</summary>
        internal void Relayout()
        {
            SuspendLayout();
            Controls.Clear();
            DockStyle along = Vertical ? DockStyle.Top : DockStyle.Left;
            for (int i = Containers.Count - 1; i >= 0; i--)
            {
                DockContainer container = Containers[i];
                if (i == Containers.Count - 1)
                {
                    container.Dock = DockStyle.Fill;
                    Controls.Add(container);
                    continue;
                }
                container.Dock = along;
                container.Splitter.Dock = along;
                Controls.Add(container.Splitter);
                Controls.Add(container);
            }
            ResumeLayout(true);
            Visible = Containers.Count > 0;
            Splitter.Visible = Visible;
        }
    }

    /// <summary>One or more tool windows under a title bar, as tabs when there are several.</summary>
    internal class DockContainer : Panel
    {
        internal readonly Splitter Splitter = new Splitter();
        private readonly DockManager m_manager;
        private readonly List<ToolWindow> m_windows = new List<ToolWindow>();
        private readonly Panel m_titleBar = new Panel();
        private readonly Label m_title = new Label();
        private readonly Label m_closeButton = new Label();
        private readonly Panel m_body = new Panel();
        private TabControl m_tabs;
        private bool m_hot;
        private bool m_pressed;

        internal DockContainer(DockManager manager)
        {
            m_manager = manager;
            Size = new Size(200, 150);
            m_titleBar.Dock = DockStyle.Top;
            m_titleBar.Height = 20;
            m_titleBar.BackColor = SystemColors.ActiveCaption;
            m_title.Dock = DockStyle.Fill;
            m_title.ForeColor = SystemColors.ActiveCaptionText;
            m_title.TextAlign = ContentAlignment.MiddleLeft;
            m_title.Click += delegate { if (Selected != null) { Selected.Activate(true); } };
            m_closeButton.Dock = DockStyle.Right;
            m_closeButton.Width = 20;
            m_closeButton.Text = "x";
            m_closeButton.TextAlign = ContentAlignment.MiddleCenter;
            m_closeButton.ForeColor = SystemColors.ActiveCaptionText;
            m_closeButton.MouseEnter += delegate { m_hot = true; m_closeButton.Invalidate(); };
            m_closeButton.MouseLeave += delegate { m_hot = false; m_pressed = false; m_closeButton.Invalidate(); };
            m_closeButton.MouseDown += delegate { m_pressed = true; m_closeButton.Invalidate(); };
            m_closeButton.MouseUp += delegate { m_pressed = false; m_closeButton.Invalidate(); };
            m_closeButton.Paint += CloseButton_Paint;
            m_closeButton.Click += delegate
            {
                if (Selected != null)
                {
                    m_manager.CloseWindow(Selected, TabbedMdiWindowCloseReason.UserInterface);
                }
            };
            m_titleBar.Controls.Add(m_title);
            m_titleBar.Controls.Add(m_closeButton);
            m_body.Dock = DockStyle.Fill;
            Controls.Add(m_body);
            Controls.Add(m_titleBar);
        }

        internal int Count { get { return m_windows.Count; } }

        /// <summary>Height in a left or right site, width in a top or bottom one.</summary>
        internal int Extent
        {
            get { return Dock == DockStyle.Left ? Width : Height; }
            set
            {
                if (value > 0)
                {
                    Size = new Size(value, value);
                }
            }
        }

        internal ToolWindow Selected
        {
            get
            {
                if (m_tabs != null && m_tabs.SelectedTab != null)
                {
                    return (ToolWindow)m_tabs.SelectedTab.Tag;
                }
                return m_windows.Count > 0 ? m_windows[0] : null;
            }
        }

        internal bool Contains(ToolWindow window)
        {
            return m_windows.Contains(window);
        }

        internal void Add(ToolWindow window)
        {
            m_windows.Add(window);
            Rebuild();
            Select(window);
        }

        internal void Remove(ToolWindow window)
        {
            m_windows.Remove(window);
            if (window.Parent != null)
            {
                window.Parent.Controls.Remove(window);
            }
            Rebuild();
        }

        internal void Select(ToolWindow window)
        {
            if (m_tabs != null)
            {
                foreach (TabPage page in m_tabs.TabPages)
                {
                    if (page.Tag == window)
                    {
                        m_tabs.SelectedTab = page;
                    }
                }
            }
            UpdateCaptions();
        }

        internal void UpdateCaptions()
        {
            if (m_tabs != null)
            {
                foreach (TabPage page in m_tabs.TabPages)
                {
                    page.Text = ((ToolWindow)page.Tag).Text;
                }
            }
            m_title.Text = Selected != null ? Selected.Text : string.Empty;
        }

        /// <summary>Shows one window directly in the body, several as tabs at the bottom.</summary>
        private void Rebuild()
        {
            ToolWindow selected = Selected;
            if (m_tabs != null)
            {
                foreach (TabPage page in m_tabs.TabPages)
                {
                    page.Controls.Clear();
                }
                m_tabs.Dispose();
                m_tabs = null;
            }
            m_body.Controls.Clear();
            if (m_windows.Count == 1)
            {
                m_windows[0].Dock = DockStyle.Fill;
                m_body.Controls.Add(m_windows[0]);
            }
            else if (m_windows.Count > 1)
            {
                m_tabs = new TabControl();
                m_tabs.Dock = DockStyle.Fill;
                m_tabs.Alignment = TabAlignment.Bottom;
                foreach (ToolWindow window in m_windows)
                {
                    TabPage page = new TabPage(window.Text);
                    page.Tag = window;
                    window.Dock = DockStyle.Fill;
                    page.Controls.Add(window);
                    m_tabs.TabPages.Add(page);
                }
                m_tabs.SelectedIndexChanged += delegate
                {
                    UpdateCaptions();
                    if (Selected != null)
                    {
                        m_manager.OnWindowEntered(Selected);
                    }
                };
                m_body.Controls.Add(m_tabs);
                if (selected != null && m_windows.Contains(selected))
                {
                    Select(selected);
                }
            }
            UpdateCaptions();
        }

        private void CloseButton_Paint(object sender, PaintEventArgs e)
        {
            VisualStudio2005DockRenderer renderer = m_manager.DockRenderer;
            BackgroundFill fill = renderer == null ? null
                : m_pressed ? renderer.DockContainerTitleBarButtonHotPressedBackgroundFill
                : m_hot ? renderer.DockContainerTitleBarButtonHotBackgroundFill : null;
            if (fill != null)
            {
                fill.Draw(e.Graphics, m_closeButton.ClientRectangle, false);
                TextRenderer.DrawText(e.Graphics, m_closeButton.Text, m_closeButton.Font, m_closeButton.ClientRectangle, SystemColors.ControlText);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The windows outlive their containers.
                foreach (ToolWindow window in m_windows)
                {
                    if (window.Parent != null)
                    {
                        window.Parent.Controls.Remove(window);
                    }
                }
                Splitter.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
