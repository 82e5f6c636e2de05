/*
 * Fills an owner-drawn combo box with the engine's standard colors, reading each color's name and
 * channels from native code once, and converts between list positions and engine color indexes in
 * both directions.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.UIControls
{
    /// <summary>
    /// Lists the engine's standard colors, each drawn as a swatch beside its name. Color indexes
    /// are engine indexes: the first standard color has propTrueIndexFirstStandardColor.
    /// </summary>
    public class DotNetVeeColorComboBox : ComboBox
    {
        /// <summary>
        /// List position i stands for engine index i + m_firstColorIndex.
        /// </summary>
        private int m_firstColorIndex;
        /// <summary>
        /// An engine index, not a list position.
        /// </summary>
        private int m_defaultColorIndex;
        /// <summary>
        /// Parallel to Items: m_colors[i] is the swatch color of Items[i].
        /// </summary>
        private Color[] m_colors;

        /// <summary>
        /// A colorIndex that is not a standard color selects defaultColorIndex.
        /// </summary>
        public DotNetVeeColorComboBox(int colorIndex, int defaultColorIndex)
        {
            // DropDownList stops typing, and OwnerDrawFixed makes OnDrawItem draw each row.
            DropDownStyle = ComboBoxStyle.DropDownList;
            DrawMode = DrawMode.OwnerDrawFixed;
            m_firstColorIndex = VeerunNativeMethods.propTrueIndexFirstStandardColor();
            m_defaultColorIndex = defaultColorIndex;

            int count = VeerunNativeMethods.propNumStandardColors();
            // One more than the longest name, used both as the StringBuilder capacity and as the
            // buffer length passed to native code.
            int maxNameLength = VeerunNativeMethods.propMaxNameLengthStandardColors() + 1;
            m_colors = new Color[count];
            for (int i = 0; i < count; i++)
            {
                StringBuilder name = new StringBuilder(maxNameLength);
                Int16 red, green, blue;
                // Casting to UInt16 before the shift makes a channel of -1 (0xFFFF) give 255
                // instead of a negative value.
                VeerunNativeMethods.propGetStdColorInfoAt(i, maxNameLength, name, out red, out green, out blue);
                // Channels come as 16-bit values; the high byte is the 8-bit channel.
                m_colors[i] = Color.FromArgb((UInt16)red >> 8, (UInt16)green >> 8, (UInt16)blue >> 8);
                Items.Add(name.ToString());
            }
            // Done after every item is added, so the range check in the setter sees the full
            // count.
            SelectedColorIndex = colorIndex;
        }

        public int SelectedColorIndex
        {
            // With nothing selected SelectedIndex is -1, so this returns m_firstColorIndex - 1.
            get { return SelectedIndex + m_firstColorIndex; }
            set
            {
                // With first index 2 and 10 colors, 5 selects position 3, while 15 is out of range
                // and falls back to the default. A default that is also out of range makes
                // ComboBox throw ArgumentOutOfRangeException.
                int index = value - m_firstColorIndex;
                if (index < 0 || index >= Items.Count)
                {
                    index = m_defaultColorIndex - m_firstColorIndex;
                }
                SelectedIndex = index;
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            // Index is -1 when the box draws without an item, so only the background and focus are
            // painted.
            if (e.Index >= 0)
            {
                // The swatch is 20 pixels wide and inset 2 pixels, and the name starts 4 pixels to
                // its right.
                Rectangle swatch = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 2, 20, e.Bounds.Height - 4);
                using (Brush brush = new SolidBrush(m_colors[e.Index]))
                {
                    e.Graphics.FillRectangle(brush, swatch);
                }
                // Pens.Black is a shared system pen, so it is not disposed like the brush.
                e.Graphics.DrawRectangle(Pens.Black, swatch);
                TextRenderer.DrawText(e.Graphics, (string)Items[e.Index], e.Font,
                    new Point(swatch.Right + 4, e.Bounds.Y), e.ForeColor);
            }
            e.DrawFocusRectangle();
        }
    }
}
