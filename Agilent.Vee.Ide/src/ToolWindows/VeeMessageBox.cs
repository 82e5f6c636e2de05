/*
 * Resizable tool-window dialog that shows text read-only in a rich text box with both scroll bars
 * and no word wrap, titled "Details - " plus the caption.
 */
using System.Windows.Forms;
using System.Drawing;


namespace Agilent.Vee.Ide.ToolWindows
{
	/// <summary>
	/// Summary description for VeeMessageBox.
	/// </summary>
	internal class VeeMessageBox: Form
	{
		private RichTextBox m_textBox;

		public VeeMessageBox(string text, string caption)
		{
			// 
			// m_textBox
			//
			m_textBox = new RichTextBox();
			m_textBox.Multiline = true;
			m_textBox.WordWrap = false;
			m_textBox.ScrollBars = RichTextBoxScrollBars.Both;

			// assign text
			m_textBox.Text = text;
			m_textBox.ReadOnly = true;

			// add control to form
			Controls.Add(m_textBox);
			//
			// VeeMessageBox
			//
			ShowInTaskbar = false;
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			Text = "Details - " + caption;
			Icon = SystemIcons.Information;
		}

		protected override void OnSizeChanged(System.EventArgs e)
		{
			base.OnSizeChanged(e);
			// Keeps the text box filling the whole client area after each resize.
			m_textBox.Bounds = ClientRectangle;
		}
	}
}
