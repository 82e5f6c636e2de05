// Stand-in for ActiproSoftware.Drawing background fills: plain value holders that paint themselves.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ActiproSoftware.Drawing
{
    /// <summary>How a fill turns when it is drawn in a rotated (vertical) bar.</summary>
    public enum BackgroundFillRotationType
    {
        None,
        FlipY
    }

    /// <summary>A fill that paints a rectangle.</summary>
    public abstract class BackgroundFill
    {
        private BackgroundFillRotationType m_rotationType = BackgroundFillRotationType.None;

        public BackgroundFillRotationType RotationType
        {
            get { return m_rotationType; }
            set { m_rotationType = value; }
        }

        /// <summary>Paints the bounds; rotated is true for bars laid out vertically.</summary>
        public abstract void Draw(Graphics g, Rectangle bounds, bool rotated);
    }

    /// <summary>One colour over the whole area.</summary>
    public class SolidColorBackgroundFill : BackgroundFill
    {
        private Color m_color;

        public SolidColorBackgroundFill(Color color)
        {
            m_color = color;
        }

        public Color Color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public override void Draw(Graphics g, Rectangle bounds, bool rotated)
        {
            using (SolidBrush brush = new SolidBrush(m_color))
            {
                g.FillRectangle(brush, bounds);
            }
        }
    }

    /// <summary>A colour at a position (0 to 1) along a gradient.</summary>
    public class LinearGradientColorPosition
    {
        private Color m_color;
        private float m_position;

        public LinearGradientColorPosition(Color color, float position)
        {
            m_color = color;
            m_position = position;
        }

        public Color Color
        {
            get { return m_color; }
        }

        public float Position
        {
            get { return m_position; }
        }
    }

    /// <summary>A linear gradient from StartColor through IntermediateColors to EndColor.</summary>
    public class MultiColorLinearGradient : BackgroundFill
    {
        private Color m_startColor = SystemColors.Control;
        private Color m_endColor = SystemColors.Control;
        private LinearGradientColorPosition[] m_intermediateColors = new LinearGradientColorPosition[0];
        private float m_angle;

        public Color StartColor
        {
            get { return m_startColor; }
            set { m_startColor = value; }
        }

        public Color EndColor
        {
            get { return m_endColor; }
            set { m_endColor = value; }
        }

        public LinearGradientColorPosition[] IntermediateColors
        {
            get { return m_intermediateColors; }
            set { m_intermediateColors = value ?? new LinearGradientColorPosition[0]; }
        }

        /// <summary>Direction in degrees: 0 runs left to right, 90 top to bottom.</summary>
        public float Angle
        {
            get { return m_angle; }
            set { m_angle = value; }
        }

        public override void Draw(Graphics g, Rectangle bounds, bool rotated)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }
            float angle = m_angle;
            if (rotated)
            {
                // A vertical bar turns the gradient a quarter; FlipY turns it the other way.
                angle += RotationType == BackgroundFillRotationType.FlipY ? -90f : 90f;
            }
            using (LinearGradientBrush brush = new LinearGradientBrush(bounds, m_startColor, m_endColor, angle))
            {
                ColorBlend blend = new ColorBlend(m_intermediateColors.Length + 2);
                blend.Colors[0] = m_startColor;
                blend.Positions[0] = 0f;
                for (int i = 0; i < m_intermediateColors.Length; i++)
                {
                    blend.Colors[i + 1] = m_intermediateColors[i].Color;
                    blend.Positions[i + 1] = m_intermediateColors[i].Position;
                }
                blend.Colors[blend.Colors.Length - 1] = m_endColor;
                blend.Positions[blend.Positions.Length - 1] = 1f;
                brush.InterpolationColors = blend;
                g.FillRectangle(brush, bounds);
            }
        }
    }
}
