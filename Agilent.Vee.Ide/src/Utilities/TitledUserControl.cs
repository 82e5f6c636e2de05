using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.Vee.Ide.Utilities
{
    /// <summary>
    /// A container headed by a title and an etched line running from the title to the right edge,
    /// used to group the controls of a preference page. An empty title draws the line alone.
    /// </summary>
    public class TitledUserControl : UserControl
    {
        private string m_labelText = string.Empty;

        [Category("Appearance")]
        public string LabelText
        {
            get { return m_labelText; }
            set
            {
                m_labelText = value ?? string.Empty;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Size textSize = TextRenderer.MeasureText(e.Graphics, m_labelText, Font);
            if (m_labelText.Length > 0)
            {
                TextRenderer.DrawText(e.Graphics, m_labelText, Font, new Point(0, 0), ForeColor);
            }
            int lineLeft = m_labelText.Length > 0 ? textSize.Width + 2 : 0;
            int lineTop = textSize.Height / 2;
            if (lineLeft < Width)
            {
                ControlPaint.DrawBorder3D(e.Graphics, new Rectangle(lineLeft, lineTop, Width - lineLeft, 2), Border3DStyle.Etched, Border3DSide.Top);
            }
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }
    }
}
