/*
 * Hosts a Windows Forms drop-down list inside a native view and reports drop-down, selection,
 * focus and handle creation to the host through VeerunNativeMethods, using the view id given at
 * construction. WndProc decides which input the combo box keeps. Tab characters, listed Ctrl
 * shortcuts, F1/F5 and right-button messages go to the parent window. Left-button down goes to
 * both the parent and the control when modal behavior is off. Escape/Return become WM_CHAR to the
 * parent while the debugger runs with the list closed. Mouse messages sent to the parent are first
 * shifted by the control's Location.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VeerunInterop = Agilent.Vee.VeerunInterop;
using Win32Interop = Agilent.Vee.Win32Interop;

namespace Agilent.Vee.UIControls
{
    using Agilent.Vee.ObjectModel;
    using Agilent.Vee.Services;

    public class DotNetComboBox : ComboBox
    {
        /// <summary>
        /// These local Win32 codes are used only by the Tab check and the Escape/Return forwarding
        /// in WndProc.
        /// </summary>
        private const int WM_CHAR = 0x0102;
        private const int VK_TAB = 0x09;

        /// <summary>
        /// Identifies this control to the native host in every notification.
        /// </summary>
        IntPtr m_viewId = IntPtr.Zero;
        /// <summary>
        /// Window that receives every forwarded keyboard and mouse message.
        /// </summary>
        IntPtr m_parentHandle = IntPtr.Zero;
        /// <summary>
        /// a, b, c and d go straight to SetBounds as x, y, width and height.
        /// </summary>
        public DotNetComboBox(IntPtr viewId, IntPtr parentHandle, int a, int b, int c, int d)
            : base()
        {
            this.m_viewId = viewId;
            this.m_parentHandle = parentHandle;
            // DropDownList makes the text non-editable, so a value can only be chosen from Items.
            DropDownStyle = ComboBoxStyle.DropDownList;
            FlatStyle = FlatStyle.System;
            this.SetBounds(a, b, c, d);
        }

        public IntPtr ParentHandle
        {
            get { return m_parentHandle; }
        }

        protected override void OnDropDown(EventArgs e)
        {
            // The host is notified before base.OnDropDown raises DropDown, so host-side work
            // completes before any DropDown handlers run.
            VeerunInterop.VeerunNativeMethods.veeViewNofifyEnumFieldOnDropDown(m_viewId);
            base.OnDropDown(e);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            // The cast gives null when nothing is selected or the item is not a string, and that
            // null is passed on to the host.
            string strItem = SelectedItem as string;
            VeerunInterop.VeerunNativeMethods.veeViewNofifyEnumFieldSelectedValueChanged(m_viewId, strItem);
        }
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            VeerunInterop.VeerunNativeMethods.veeViewsNotifyFocusSetTo(m_viewId);
        }
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // Losing focus reports IntPtr.Zero rather than this view, so the host sees no focused
            // view until another control reports one.
            VeerunInterop.VeerunNativeMethods.veeViewsNotifyFocusSetTo(IntPtr.Zero);
        }
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Handle is read after base creates it, so the host gets the real window handle; this
            // runs again if the handle is recreated.
            VeerunInterop.VeerunNativeMethods.veeViewsNotifyWndHandleCreated(m_viewId, this.Handle);
        }

        /// <summary>
        /// Translate the origin of the message to VeeController and send the message to the host parent
        /// </summary>
        /// <param name="message">The message to translate and send the host</param>
        private void TranslateOriginAndSendMouseMessage(Message message)
        {
            Point pt;
            pt = Location;
            // Location is in parent client coordinates and is cut to short to match the 16-bit x
            // and y halves of a mouse lParam.
            short xNewOrigin = (short)pt.X;
            short yNewOrigin = (short)pt.Y;
            IntPtr lp = VeerunInterop.VeerunNativeMethods.lParamAddOrigin(xNewOrigin, yNewOrigin, message.LParam);
            // Message is a struct passed by value, so this change affects only the local copy and
            // not the caller's message.
            message.LParam = lp;
            // SendMessage is synchronous, so the parent has handled the click before this method
            // returns.
            Win32Interop.Win32NativeMethods.SendMessage(m_parentHandle, message.Msg, message.WParam, message.LParam);
        }

        protected override void WndProc(ref Message message)
        {
            // Queried for every message, but only the left-button branch uses it.
            bool veeModalBehavior = VeerunInterop.VeerunNativeMethods.isVeeModalBehavior();

            // Tab characters are posted to the parent and never reach the combo box.
            if ((message.Msg == WM_CHAR) && (message.WParam == (IntPtr)VK_TAB))
            {
                Win32Interop.Win32NativeMethods.PostMessage(m_parentHandle, message.Msg, (int)message.WParam, (int)message.LParam);
                return;
            }
            // GetKeyState returns a negative value while Ctrl is held down.
            if ((message.Msg == Win32Interop.Win32NativeMethods.WM_KEYDOWN) && (Win32Interop.Win32NativeMethods.GetKeyState(Win32Interop.Win32NativeMethods.VK_CONTROL) < 0))
            {
                // For the listed letters, a Ctrl key-down is posted first and then the original
                // key, so the parent sees a Ctrl+letter sequence.
                switch ((int)message.WParam)
                {
                    case Win32Interop.Win32NativeMethods.VK_E:
                    case Win32Interop.Win32NativeMethods.VK_F:
                    case Win32Interop.Win32NativeMethods.VK_G:
                    case Win32Interop.Win32NativeMethods.VK_H:
                    case Win32Interop.Win32NativeMethods.VK_M:
                    case Win32Interop.Win32NativeMethods.VK_N:
                    case Win32Interop.Win32NativeMethods.VK_O:
                    case Win32Interop.Win32NativeMethods.VK_R:
                    case Win32Interop.Win32NativeMethods.VK_S:
                    case Win32Interop.Win32NativeMethods.VK_T:
                    case Win32Interop.Win32NativeMethods.VK_U:
                    case Win32Interop.Win32NativeMethods.VK_W:
                        Win32Interop.Win32NativeMethods.PostMessage(m_parentHandle, Win32Interop.Win32NativeMethods.WM_KEYDOWN, Win32Interop.Win32NativeMethods.VK_CONTROL, 118784);
                        Win32Interop.Win32NativeMethods.PostMessage(m_parentHandle, message.Msg, message.WParam, message.LParam);
                        return;
                    // Returning here means no Ctrl-held key-down reaches the F1/F5, mouse or
                    // Escape/Return checks below.
                    default:
                        base.WndProc(ref message);
                        return;
                }
            }

            if (message.Msg == Win32Interop.Win32NativeMethods.WM_KEYDOWN)
            {
                // F5 and F1 key-downs go only to the parent and are withheld from the combo box.
                if (((int)message.WParam == Win32Interop.Win32NativeMethods.VK_F5) || ((int)message.WParam == Win32Interop.Win32NativeMethods.VK_F1))
                {
                    Win32Interop.Win32NativeMethods.PostMessage(m_parentHandle, message.Msg, message.WParam, message.LParam);
                    return;
                }
            }
            // The combo box never sees right-button down or up itself.
            if (message.Msg == Win32Interop.Win32NativeMethods.WM_RBUTTONDOWN || message.Msg == Win32Interop.Win32NativeMethods.WM_RBUTTONUP)
            {
                TranslateOriginAndSendMouseMessage(message);
                return;
            }
            // With modal behavior off, a left click is forwarded and then still processed here
            // after focus is set; under modal behavior it falls through to default handling.
            if (message.Msg == Win32Interop.Win32NativeMethods.WM_LBUTTONDOWN && !veeModalBehavior)
            {
                TranslateOriginAndSendMouseMessage(message);
                Win32Interop.Win32NativeMethods.SetFocus(this.Handle);
                base.WndProc(ref message);
                return;
            }
            if ((message.Msg == Win32Interop.Win32NativeMethods.WM_KEYDOWN) &&
                (((int)message.WParam == Win32Interop.Win32NativeMethods.VK_ESCAPE) ||
                ((int)message.WParam == Win32Interop.Win32NativeMethods.VK_RETURN)))
            {
                // Looked up on each such key press and assumes the service is registered as an
                // IDebugger.
                IDebugger debugger = (IDebugger)ServiceManager.Instance.GetService(typeof(SDebugger));
                if ((debugger.RunState == RunState.Running) && (DroppedDown == false))
                {
                    // SendMessage is used here, unlike the posted keys above, so the parent
                    // handles the character before WndProc returns.
                    Win32Interop.Win32NativeMethods.SendMessage(m_parentHandle, WM_CHAR, (int)message.WParam, (int)message.LParam);
                    return;
                }
            }
            // All remaining messages, including left-button down under modal behavior, get default
            // ComboBox handling.
            base.WndProc(ref message);
        }
    }
}
