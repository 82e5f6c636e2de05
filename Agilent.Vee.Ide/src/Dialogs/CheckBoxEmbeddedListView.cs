/*
 * A double-buffered ListView with static helpers for owner-drawing a check box at the left of an
 * item, with the item's text beside it. CalculateCheckBoxBounds derives a square from the item
 * rectangle, and the other helpers take that square as checkBoxBounds to paint the box, paint its
 * tick, place the text and hit-test mouse coordinates. A flag picks a gradient style with a green
 * tick or a grey system-colour style.
 */
namespace Agilent.Vee.Ide.Dialogs {
	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	internal class CheckBoxEmbeddedListView : ListView {
		public CheckBoxEmbeddedListView() {
			this.DoubleBuffered = true;
		}

		public void DrawItemTextAfterCheckBox(Graphics itemGraphics, Rectangle itemBounds,
		                                      Rectangle checkBoxBounds, string itemText) {
			float rightPadding = 2f;
			RectangleF actualTextBounds = itemBounds;
			// Text starts past the box plus 2 px: a 100-wide item with a 16-wide box gets an
			// 82-wide text area shifted 18 px right.
			actualTextBounds.Width = itemBounds.Width - checkBoxBounds.Width - rightPadding;
			actualTextBounds.Offset(checkBoxBounds.Width + rightPadding, 0f);

			StringFormat stringFormatWithEllipsis = new StringFormat();
			stringFormatWithEllipsis.FormatFlags = StringFormatFlags.NoWrap;
			stringFormatWithEllipsis.Trimming = StringTrimming.EllipsisCharacter;

			itemGraphics.DrawString(itemText, this.Font, Brushes.Black, actualTextBounds, stringFormatWithEllipsis);
		}

		public static Rectangle CalculateCheckBoxBounds(Rectangle itemBounds) {
			int padding = 2;

			Rectangle checkBoxBounds = itemBounds;
			// An item 20 high yields a 16x16 box inset 2 px from the item's top-left corner.
			checkBoxBounds.Height = itemBounds.Height - 2*padding;
			checkBoxBounds.Width = checkBoxBounds.Height; //square
			checkBoxBounds.Offset(padding, padding);

			return checkBoxBounds;
		}

		public static void DrawCheckBoxInItem(Graphics itemGraphics, Rectangle checkBoxBounds, bool drawWithModifiableColor) {
			if (drawWithModifiableColor) {
				using (LinearGradientBrush brush = new LinearGradientBrush(checkBoxBounds, SystemColors.ControlLightLight, SystemColors.Control, 225f)) {
					itemGraphics.FillRectangle(brush, checkBoxBounds);
					itemGraphics.DrawRectangle(Pens.MidnightBlue, checkBoxBounds);
				}
			} else {
				itemGraphics.FillRectangle(SystemBrushes.Control, checkBoxBounds);
				itemGraphics.DrawRectangle(SystemPens.ControlDark, checkBoxBounds);
			}
		}

		public static void DrawCheckedMarkInCheckBox(Graphics itemGraphics, Rectangle checkBoxBounds, bool drawWithModifiableColor) {
			Pen penForCheckedMark = null;
			if (drawWithModifiableColor) {
				penForCheckedMark = new Pen(Color.Green, 1f);
			} else {
				penForCheckedMark = new Pen(SystemColors.ControlDark, 1f);
			}

			// For a 16-wide box the tick starts 4 px in from the right and 4 px down, draws 5
			// two-pixel strokes moving down-left, then 4 moving up-left.
			int X = checkBoxBounds.Right - checkBoxBounds.Width/4;
			int Y = checkBoxBounds.Top + checkBoxBounds.Height/4;

			//first half
			for (int i = 0; i < checkBoxBounds.Width/3; i++) {
				itemGraphics.DrawLine(penForCheckedMark, X, Y, X, Y + checkBoxBounds.Width/6);
				X--; Y++;
			}

			//second half
			for (int i = 0; i < checkBoxBounds.Width/4; i++) {
				itemGraphics.DrawLine(penForCheckedMark, X, Y, X, Y + checkBoxBounds.Width/6);
				X--; Y--;
			}
		}

		public static bool InCheckBoXBounds(Rectangle checkBoxBounds, int X, int Y) {
			// Both edges are inclusive, so the right and bottom border pixels also count as hits.
			return (checkBoxBounds.X <= X
				   && X <= checkBoxBounds.X + checkBoxBounds.Width
				   && checkBoxBounds.Y <= Y
				   && Y <= checkBoxBounds.Y + checkBoxBounds.Height);
		}
	}
}
