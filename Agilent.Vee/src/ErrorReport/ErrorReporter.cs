using System.Windows.Forms;
using Agilent.Vee.Properties;

namespace Agilent.Vee.ErrorReport
{
    /// <summary>
    /// Window that tells the user an unexpected error occurred and shows the error text and the
    /// minidump files to report; Close dismisses it.
    /// </summary>
    public class ErrorReporter : Form
    {
        public ErrorReporter(string pathToMinidump, string pathToManageCallStackMinidump, string errorInfo)
        {
            Text = Resources.ErrorReporter_Title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new System.Drawing.Size(360, 210);

            Label message = new Label();
            message.Text = Resources.ErrorReporter_Message;
            message.SetBounds(12, 12, 336, 30);

            // The error text, then each minidump file given.
            TextBox details = new TextBox();
            details.Multiline = true;
            details.ReadOnly = true;
            details.ScrollBars = ScrollBars.Both;
            details.Text = string.Join(System.Environment.NewLine, System.Array.FindAll(
                new string[] { errorInfo, pathToMinidump, pathToManageCallStackMinidump }, text => !string.IsNullOrEmpty(text)));
            details.SetBounds(12, 45, 336, 120);

            Button close = new Button();
            close.Text = "Close";
            close.SetBounds(273, 175, 75, 23);
            close.Click += delegate { Close(); };

            Controls.Add(message);
            Controls.Add(details);
            Controls.Add(close);
            AcceptButton = close;
            CancelButton = close;
        }
    }
}
