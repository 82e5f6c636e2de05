/*
 * A WinForms control that passes its window messages to a native display driver once the driver
 * reports that its window handle is set. Until then, every message gets default Control handling.
 * After that, the driver sees each message first, except a WM_CLOSE sent while the control is
 * hidden. When creating its window, the control clears WS_CLIPCHILDREN from its style.
 */
using System.Windows.Forms;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide
{
    public class DispDriverSite : System.Windows.Forms.Control
    {
        /// <summary>
        /// Latches to true: it is reassigned only while still false, so once set it stays set.
        /// </summary>
        private bool _isDispDriverHwndSet = false;

        protected override void WndProc(ref Message m)
        {
            if (!_isDispDriverHwndSet)
            {
                // Polled on each message until true. The message that first sees true is still
                // handled by base, not by the driver.
                _isDispDriverHwndSet = VeerunNativeMethods.dispDriverIsHwndSet();
                base.WndProc(ref m);
            }
            else
            {
                const int WM_CLOSE = 0x0010;
                // A close sent to a hidden control goes straight to default handling and never
                // reaches the driver.
                if ((m.Msg == WM_CLOSE) && !Visible)
                {
                    base.WndProc(ref m);
                }
                else if (VeerunNativeMethods.dispDriverWndProc(
                    Handle, m.Msg, m.WParam, m.LParam) == 0)
                {
                    // Default handling also runs only when the driver returns zero; any other
                    // return value suppresses it.
                    base.WndProc(ref m);
                }
            }
        }


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public DispDriverSite()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            this.Text = "DispDriverSite";
            this.BackColor = System.Drawing.SystemColors.AppWorkspace;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                const int WS_CLIPCHILDREN = 0x02000000;
                CreateParams cp = base.CreateParams;
                // With the flag cleared, this control's painting is not clipped around the areas
                // covered by its child windows.
                cp.Style = cp.Style & ~WS_CLIPCHILDREN;
                return cp;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }

}
