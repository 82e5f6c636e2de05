// Stand-in for the ActiproSoftware bar dock areas and status bar: a side of the host control that
// lays out the strips of its toolbars in rows (or columns) by DockedRow and DockedColumn.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ActiproSoftware.UIStudio.Bar
{
    /// <summary>A side of the host where toolbars dock.</summary>
    public class BarDockArea : Control
    {
        private BarManager m_barManager;
        private bool m_layingOut;

        public BarDockArea()
        {
            SetStyle(ControlStyles.Selectable, false);
        }

        public BarManager BarManager
        {
            get { return m_barManager; }
            set
            {
                if (m_barManager != null)
                {
                    m_barManager.UnregisterDockArea(this);
                }
                m_barManager = value;
                if (m_barManager != null)
                {
                    m_barManager.RegisterDockArea(this);
                }
            }
        }

        protected override void OnDockChanged(EventArgs e)
        {
            base.OnDockChanged(e);
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (m_layingOut || m_barManager == null)
            {
                return;
            }
            m_layingOut = true;
            try
            {
                LayoutBars();
            }
            finally
            {
                m_layingOut = false;
            }
        }

        private void LayoutBars()
        {
            bool vertical = Dock == DockStyle.Left || Dock == DockStyle.Right;
            List<DockableToolBar> bars = new List<DockableToolBar>();
            foreach (DockableToolBar bar in m_barManager.DockableToolBars)
            {
                if (bar.Active && bar.ToolStrip.Parent == this)
                {
                    bars.Add(bar);
                }
            }
            // Stable order: by row, then column, then the order the bars were added.
            List<DockableToolBar> ordered = new List<DockableToolBar>(bars);
            ordered.Sort(delegate(DockableToolBar a, DockableToolBar b)
            {
                int c = a.DockedRow.CompareTo(b.DockedRow);
                if (c == 0)
                {
                    c = a.DockedColumn.CompareTo(b.DockedColumn);
                }
                return c != 0 ? c : bars.IndexOf(a).CompareTo(bars.IndexOf(b));
            });
            int across = 0;
            int index = 0;
            int length = vertical ? Height : Width;
            while (index < ordered.Count)
            {
                int row = ordered[index].DockedRow;
                int along = 0;
                int thickness = 0;
                for (; index < ordered.Count && ordered[index].DockedRow == row; index++)
                {
                    ToolStrip strip = ordered[index].ToolStrip;
                    Size size = StripSize(strip, vertical);
                    int extent = vertical ? size.Height : size.Width;
                    int breadth = vertical ? size.Width : size.Height;
                    bool lastInRow = index + 1 == ordered.Count || ordered[index + 1].DockedRow != row;
                    if (strip is MenuStrip && lastInRow)
                    {
                        extent = Math.Max(extent, length - along);
                    }
                    strip.Bounds = vertical ? new Rectangle(across, along, breadth, extent) : new Rectangle(along, across, extent, breadth);
                    along += extent;
                    thickness = Math.Max(thickness, breadth);
                }
                across += thickness;
            }
            if (vertical)
            {
                Width = across;
            }
            else
            {
                Height = across;
            }
        }

        /// <summary>Room the strip's items take, laid along the area.</summary>
        private static Size StripSize(ToolStrip strip, bool vertical)
        {
            int along = 0;
            int breadth = 0;
            foreach (ToolStripItem item in strip.Items)
            {
                if (!item.Available)
                {
                    continue;
                }
                Size size = item.GetPreferredSize(Size.Empty);
                Padding margin = item.Margin;
                along += vertical ? size.Height + margin.Vertical : size.Width + margin.Horizontal;
                breadth = Math.Max(breadth, vertical ? size.Width + margin.Horizontal : size.Height + margin.Vertical);
            }
            breadth = Math.Max(breadth, strip.Font.Height + 8);
            Padding padding = strip.Padding;
            return vertical ? new Size(breadth + padding.Horizontal, along + padding.Vertical + 4)
                : new Size(along + padding.Horizontal + 4, breadth + padding.Vertical);
        }
    }

    /// <summary>The host's status bar: a StatusStrip whose items are its panels.</summary>
    public class StatusBar : StatusStrip
    {
    }
}
