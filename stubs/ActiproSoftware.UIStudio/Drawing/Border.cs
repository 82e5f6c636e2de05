// Stand-in for ActiproSoftware.Drawing borders and colour schemes: plain value holders.
using System.Drawing;

namespace ActiproSoftware.Drawing
{
    /// <summary>Look of a simple border.</summary>
    public enum SimpleBorderStyle
    {
        None,
        Flat,
        ThinRaised25DClassic
    }

    /// <summary>The Windows colour scheme a renderer takes its default colours from.</summary>
    public enum WindowsColorSchemeType
    {
        NormalColor
    }

    /// <summary>A border of one style and colour.</summary>
    public class SimpleBorder
    {
        private SimpleBorderStyle m_style;
        private Color m_color;

        public SimpleBorder(SimpleBorderStyle style, Color color)
        {
            m_style = style;
            m_color = color;
        }

        public SimpleBorderStyle Style
        {
            get { return m_style; }
        }

        public Color Color
        {
            get { return m_color; }
        }
    }
}
