using System.Windows.Forms;
using Agilent.Vee.Properties;

namespace Agilent.Vee.ErrorReport
{
    /// <summary>
    /// Window that tells the user an unexpected error occurred; Close dismisses it.
    /// </summary>
    public class ErrorReporter : Form
    {
        public ErrorReporter()
        {
            Text = Resources.ErrorReporter_Title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            // The label and button bounds below are laid out for this fixed 360 by 110 client
            // area.
            ClientSize = new System.Drawing.Size(360, 110);

            Label message = new Label();
            message.Text = Resources.ErrorReporter_Message;
            message.SetBounds(12, 12, 336, 50);

            Button close = new Button();
            close.Text = "Close";
            close.SetBounds(273, 75, 75, 23);
            close.Click += delegate { Close(); };

            Controls.Add(message);
            Controls.Add(close);
            // Close is both the accept and the cancel button, so Enter and Escape both dismiss the
            // window.
            AcceptButton = close;
            CancelButton = close;
        }
    }
}
