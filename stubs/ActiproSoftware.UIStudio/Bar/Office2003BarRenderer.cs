// Stand-in for the ActiproSoftware Office 2003 bar renderer: a tool strip renderer that paints bars,
// their buttons, option buttons and the menus' image column with the fills it is given.
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.Drawing;

namespace ActiproSoftware.UIStudio.Bar
{
    /// <summary>Paints bars with background fills; parts without a fill keep the professional look.</summary>
    public class Office2003BarRenderer : ToolStripProfessionalRenderer
    {
        /// <summary>
        /// In this stub the scheme is only stored and nothing in the painting reads it: parts whose
        /// fill is left null fall back to the professional renderer's colors. This is unlike the
        /// Actipro renderer, which takes its default Office 2003 colors from the chosen Windows
        /// color scheme.
        /// </summary>
        private readonly WindowsColorSchemeType m_colorScheme;

        public Office2003BarRenderer(WindowsColorSchemeType colorScheme)
        {
            m_colorScheme = colorScheme;
        }

        public WindowsColorSchemeType ColorScheme { get { return m_colorScheme; } }

        public BackgroundFill MenuDefaultImageColumnBackgroundFill { get; set; }
        public BackgroundFill ToolBarDefaultBackgroundFill { get; set; }
        public BackgroundFill ToolBarDefaultCommandLinkCheckedBackgroundFill { get; set; }
        public BackgroundFill ToolBarDefaultCommandLinkHotBackgroundFill { get; set; }
        public BackgroundFill ToolBarDefaultCommandLinkHotPressedBackgroundFill { get; set; }
        public BackgroundFill ToolBarDefaultCommandLinkSelectedBackgroundFill { get; set; }
        public BackgroundFill ToolBarDefaultOptionsButtonBackgroundFill { get; set; }
        public BackgroundFill ToolBarDefaultOptionsButtonHotBackgroundFill { get; set; }
        public BackgroundFill ToolBarDefaultOptionsButtonPressedBackgroundFill { get; set; }

        private static bool IsVertical(ToolStrip strip)
        {
            return strip.Orientation == Orientation.Vertical;
        }

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            ToolStrip strip = e.ToolStrip;
            if (ToolBarDefaultBackgroundFill != null && !(strip is ToolStripDropDown) && !(strip is MenuStrip) && !(strip is StatusStrip))
            {
                ToolBarDefaultBackgroundFill.Draw(e.Graphics, new Rectangle(Point.Empty, strip.Size), IsVertical(strip));
                return;
            }
            base.OnRenderToolStripBackground(e);
        }

        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            ToolStripButton button = e.Item as ToolStripButton;
            BackgroundFill fill = null;
            if (e.Item.Pressed || (button != null && button.Checked && e.Item.Selected))
            {
                fill = ToolBarDefaultCommandLinkHotPressedBackgroundFill;
            }
            else if (e.Item.Selected)
            {
                fill = ToolBarDefaultCommandLinkHotBackgroundFill;
            }
            else if (button != null && button.Checked)
            {
                fill = ToolBarDefaultCommandLinkCheckedBackgroundFill;
            }
            if (!PaintItem(e, fill))
            {
                base.OnRenderButtonBackground(e);
            }
        }

        protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
        {
            BackgroundFill fill = e.Item.Pressed ? ToolBarDefaultCommandLinkSelectedBackgroundFill
                : e.Item.Selected ? ToolBarDefaultCommandLinkHotBackgroundFill : null;
            if (!PaintItem(e, fill))
            {
                base.OnRenderDropDownButtonBackground(e);
            }
        }

        protected override void OnRenderOverflowButtonBackground(ToolStripItemRenderEventArgs e)
        {
            BackgroundFill fill = e.Item.Pressed ? ToolBarDefaultOptionsButtonPressedBackgroundFill
                : e.Item.Selected ? ToolBarDefaultOptionsButtonHotBackgroundFill : ToolBarDefaultOptionsButtonBackgroundFill;
            if (fill == null)
            {
                base.OnRenderOverflowButtonBackground(e);
                return;
            }
            fill.Draw(e.Graphics, new Rectangle(Point.Empty, e.Item.Size), IsVertical(e.ToolStrip));
            base.OnRenderArrow(new ToolStripArrowRenderEventArgs(e.Graphics, e.Item, new Rectangle(Point.Empty, e.Item.Size), SystemColors.ControlText, ArrowDirection.Down));
        }

        protected override void OnRenderImageMargin(ToolStripRenderEventArgs e)
        {
            if (MenuDefaultImageColumnBackgroundFill != null)
            {
                MenuDefaultImageColumnBackgroundFill.Draw(e.Graphics, e.AffectedBounds, false);
                return;
            }
            base.OnRenderImageMargin(e);
        }

        private bool PaintItem(ToolStripItemRenderEventArgs e, BackgroundFill fill)
        {
            if (fill == null)
            {
                return false;
            }
            Rectangle bounds = new Rectangle(Point.Empty, e.Item.Size);
            fill.Draw(e.Graphics, bounds, false);
            using (Pen pen = new Pen(ColorTable.ButtonSelectedBorder))
            {
                e.Graphics.DrawRectangle(pen, 0, 0, bounds.Width - 1, bounds.Height - 1);
            }
            return true;
        }
    }
}
