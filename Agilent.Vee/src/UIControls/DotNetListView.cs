/*
 * An owner-drawn, multi-select WinForms ListBox that sits inside a native parent window and
 * reports to a native runtime through a view id. It starts with one default text line fetched from
 * that runtime. WndProc filters every window message: read-only mode swallows input, modal
 * behavior relays mouse clicks to the parent, and many keys and clicks are posted to the parent
 * instead of being handled here. UpdateColors stores palette indices, and BuildColors turns them
 * into colors that OnDrawItem and the read-only path use. Selection is saved and cleared on focus
 * loss and restored on focus gain, and the line-movement methods wrap at either end.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Collections.ObjectModel;
using Agilent.Vee.VeerunInterop;
using Agilent.Vee.Win32Interop;

namespace Agilent.Vee.UIControls
{
    /// <summary>
    /// Selection state lives in the base ListBox; this class adds remembered selection,
    /// palette-based colors and message routing to m_parentHandle.
    /// </summary>
    public class DotNetListView : ListBox
    {
        /// <summary>
        /// Identifies this view to the native runtime; it is passed to every VeerunNativeMethods
        /// call that reports handle, focus or double-click events.
        /// </summary>
        IntPtr m_viewId;
        /// <summary>
        /// Window that receives the relayed mouse and keyboard messages and that gets focus for F1,
        /// F5, F10 and F11.
        /// </summary>
        IntPtr m_parentHandle;
        /// <summary>
        /// When false, mouse button messages are relayed to the parent whenever the native side
        /// reports modal behavior, and left-button down/up are forwarded before normal handling.
        /// </summary>
        private bool m_isModal;
        /// <summary>
        /// Only read by WndProc and BuildColors; the setter triggers no redraw or color change by
        /// itself.
        /// </summary>
        private bool m_isReadOnly;
        /// <summary>
        /// First selected index at the last focus loss; it starts at 0, so the first focus gain
        /// with nothing selected selects item 0.
        /// </summary>
        int m_lastSelectedIndex;
        /// <summary>
        /// Width of the most recently drawn item; HorizontalExtent is raised to it when it is
        /// larger.
        /// </summary>
        int m_currentHorzExtent;

        /// <summary>
        /// Palette indices stored by UpdateColors and resolved into real colors by BuildColors; the
        /// plain back/fore indices are used only when the list is not read-only.
        /// </summary>
        int m_backColorIndex;
        int m_foreColorIndex;
        int m_highlightedBackColorIndex;
        int m_highlightedForeColorIndex;
        int m_runningBackColorIndex;
        int m_runningForeColorIndex;

        /// <summary>
        /// Resolved colors; these stay Color.Empty until BuildColors runs.
        /// </summary>
        Color m_highlightedBackColor;
        Color m_highlightedForeColor;
        Color m_runningBackColor;
        Color m_runningForeColor;

        /// <summary>
        /// Creates the control at the given bounds for the native view viewId, with parentHandle as
        /// the window that receives relayed input.
        /// </summary>
        public DotNetListView(
            IntPtr viewId,
            IntPtr parentHandle,
            int left,
            int top,
            int width,
            int height,
            bool showHScrollBar)
        {
            m_viewId = viewId;
            m_parentHandle = parentHandle;
            m_highlightedBackColor = Color.Empty;
            m_highlightedForeColor = Color.Empty;
            m_runningBackColor = Color.Empty;
            m_runningForeColor = Color.Empty;
            // OwnerDrawFixed hands all item painting to OnDrawItem, and IntegralHeight false keeps
            // the exact height passed to SetBounds instead of rounding it to whole items.
            this.BorderStyle = BorderStyle.Fixed3D;
            this.DoubleBuffered = true;
            if (showHScrollBar)
            {
                this.HorizontalScrollbar = true;
            }
            this.DrawMode = DrawMode.OwnerDrawFixed;
            this.SelectionMode = SelectionMode.MultiExtended;
            this.IntegralHeight = false;
            this.SetBounds(left, top, width, height);
            // Two pixels of padding over the font height; a 13-pixel font gives 15-pixel rows.
            this.ItemHeight = this.Font.Height + 2;
            // The list starts with exactly one line, the runtime's default text for this view,
            // converted from an ANSI pointer.
            this.Items.Add(Marshal.PtrToStringAnsi(VeerunNativeMethods.VeeGetDefaultTransText(m_viewId)));
        }

        /// <summary>
        /// Changes only in OnLostFocus, so it reports the line that was selected when focus last
        /// left, not the live selection.
        /// </summary>
        public int LastHighlightItem
        {
            get
            {
                return m_lastSelectedIndex;
            }
        }

        /// <summary>
        /// Index of the last item, or -1 when the list is empty.
        /// </summary>
        public int DefaultItemIndex
        {
            get
            {
                return this.Items.Count - 1;
            }
        }

        public IntPtr ParentHandle
        {
            get
            {
                return m_parentHandle;
            }
        }

        public bool ReadOnly
        {
            get
            {
                return m_isReadOnly;
            }
            set
            {
                m_isReadOnly = value;
            }
        }

        /// <summary>
        /// Returns the selected indices followed by a -1 terminator; selecting items 2 and 5 gives
        /// [2, 5, -1], and no selection gives [-1].
        /// </summary>
        public ReadOnlyCollection<int> CurrentSelectedItems
        {
            get
            {
                int count = this.SelectedIndices.Count;
                int[] selectedItemsArray = new int[count + 1];
                selectedItemsArray[count] = -1;
                this.SelectedIndices.CopyTo(selectedItemsArray, 0);
                return new ReadOnlyCollection<int>(selectedItemsArray);
            }
        }

        public Color HighlightedBackColor
        {
            get
            {
                return m_highlightedBackColor;
            }
            set
            {
                m_highlightedBackColor = value;
            }
        }

        public Color HighlightedForeColor
        {
            get
            {
                return m_highlightedForeColor;
            }
            set
            {
                m_highlightedForeColor = value;
            }
        }

        public Color RunningBackColor
        {
            get
            {
                return m_runningBackColor;
            }
            set
            {
                m_runningBackColor = value;
            }
        }

        public Color RunningForeColor
        {
            get
            {
                return m_runningForeColor;
            }
            set
            {
                m_runningForeColor = value;
            }
        }

        public bool IsModal
        {
            get
            {
                return m_isModal;
            }
            set
            {
                m_isModal = value;
            }
        }

        

        /// <summary>
        /// e.Index is negative when there is no item to paint, for example in an empty list.
        /// Selected rows use the Highlighted colors, and other rows use the colors the event
        /// supplies from the control.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0)
            {
                return;
            }
            // ItemHeight is reset from the drawing font on every paint, so it follows font changes
            // made after construction.
            this.ItemHeight = e.Font.Height + 2;
            Color backColor;
            Color foreColor;
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                backColor = this.HighlightedBackColor;
                foreColor = this.HighlightedForeColor;
            }
            else
            {
                backColor = e.BackColor;
                foreColor = e.ForeColor;
            }
            e.Graphics.FillRectangle(new SolidBrush(backColor), e.Bounds);
            SolidBrush brush = new SolidBrush(foreColor);
            StringFormat format = new StringFormat();
            format.LineAlignment = StringAlignment.Center;

            e.Graphics.DrawString(this.Items[e.Index].ToString(), e.Font, brush, e.Bounds, format);
            // The horizontal extent only grows: a row 120.6 pixels wide gives 123, and removing
            // that row later does not lower HorizontalExtent.
            m_currentHorzExtent = (int)e.Graphics.MeasureString(Items[e.Index].ToString(), e.Font).Width + 3;
            if (m_currentHorzExtent > this.HorizontalExtent)
            {
                this.HorizontalExtent = m_currentHorzExtent;
            }
        }

        #region window and handle related
        /// <summary>
        /// The native runtime is told about each new window handle, including any handle created
        /// again after a style change.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            VeerunNativeMethods.veeViewsNotifyWndHandleCreated(m_viewId, this.Handle);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Selection is cleared on focus loss, so the line remembered then is restored here
            // when it is still within Items.Count.
            if (this.SelectedIndex < 0
                && m_lastSelectedIndex >= 0
                && m_lastSelectedIndex < this.Items.Count)
            {
                this.SelectedIndex = m_lastSelectedIndex;
            }
            // Tells the runtime this view now has focus; OnLostFocus sends IntPtr.Zero to clear
            // it.
            VeerunNativeMethods.veeViewsNotifyFocusSetTo(m_viewId);
        }

        /// <summary>
        /// Keeps the previous m_lastSelectedIndex when nothing is selected, then clears the
        /// selection so an unfocused list shows no highlight.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            if (this.SelectedIndices.Count != 0)
            {
                m_lastSelectedIndex = this.SelectedIndices[0];
            }
            this.SelectedItems.Clear();
            VeerunNativeMethods.veeViewsNotifyFocusSetTo(IntPtr.Zero);
        }
        #endregion

        /// <summary>
        /// The checks run in order, and the first match ends processing, so read-only blocking
        /// takes effect before the modal relay and both take effect before the Ctrl-click, keyboard
        /// and mouse handling below.
        /// </summary>
        protected override void WndProc(ref Message message)
        {
            
            #region readonly window selection
            //Do not process key messages when read only
            //This will prevent expXL from changing selection when pressed the arrow keys
            if (this.ReadOnly)
            {
                // In read-only mode the running colors are applied again on every message, which
                // overrides any other colors set while read-only.
                this.BackColor = this.RunningBackColor;
                this.ForeColor = this.RunningForeColor;
                switch (message.Msg)
                {
                    case (int)Win32Enum.WindowsMessage.WM_LBUTTONDOWN:
                    case (int)Win32Enum.WindowsMessage.WM_RBUTTONUP:
                        {
                            //As expXL change the sizer1.right, normal window may not handle
                            //mouse move at left and right scroll arrow. Since they are read only window,
                            //any mouse messages could route to expXL are purly uninitiative.
                            //In consequence, only window display origin change could affect
                            //the proper user experience
                            //
                            DotNetEvent.TranslateOriginAndSendMouseMessage(
                                message, this, this.m_parentHandle);
                            return;
                        }
                    // These keys and button messages are swallowed. WM_SYSKEYDOWN, WM_CHAR and
                    // mouse moves are not listed, so they still reach the checks below; for
                    // example, F10 still reaches the parent.
                    case (int)Win32Enum.WindowsMessage.WM_KEYDOWN:
                    case (int)Win32Enum.WindowsMessage.WM_LBUTTONUP:
                    case (int)Win32Enum.WindowsMessage.WM_LBUTTONDBLCLK:
                    case (int)Win32Enum.WindowsMessage.WM_RBUTTONDOWN:
                    case (int)Win32Enum.WindowsMessage.WM_RBUTTONDBLCLK:
                    case (int)Win32Enum.WindowsMessage.WM_MBUTTONDOWN:
                    case (int)Win32Enum.WindowsMessage.WM_MBUTTONUP:
                    case (int)Win32Enum.WindowsMessage.WM_MBUTTONDBLCLK:
                        return;
                    default:
                        break;
                }
            }
            #endregion
            #region modal behavior
            // Applies only when the runtime reports modal behavior and this view is not modal.
            // Unlike TranslateOriginAndSendMouseMessage, the message is posted unchanged, with its
            // client coordinates untouched.
            if (VeerunNativeMethods.isVeeModalBehavior() && !this.IsModal)
            {
                switch (message.Msg)
                {
                    case (int)Win32Enum.WindowsMessage.WM_LBUTTONDOWN:
                    case (int)Win32Enum.WindowsMessage.WM_LBUTTONUP:
                    case (int)Win32Enum.WindowsMessage.WM_LBUTTONDBLCLK:
                    case (int)Win32Enum.WindowsMessage.WM_RBUTTONDOWN:
                    case (int)Win32Enum.WindowsMessage.WM_RBUTTONUP:
                    case (int)Win32Enum.WindowsMessage.WM_RBUTTONDBLCLK:
                    case (int)Win32Enum.WindowsMessage.WM_MBUTTONDOWN:
                    case (int)Win32Enum.WindowsMessage.WM_MBUTTONUP:
                    case (int)Win32Enum.WindowsMessage.WM_MBUTTONDBLCLK:
                        //If Modal setting is enabled and current Veeproject is not modal
                        //Relay the mouse messages to parent window
                        //Prevent the current window getting focus
                        Win32NativeMethods.PostMessage(this.m_parentHandle,
                            message.Msg,
                            (int)message.WParam,
                            (int)message.LParam);
                        return;
                    default:
                        //ignore any other messages
                        break;
                }
            }
            #endregion
            #region control, mouse
            // Ctrl+left-click goes straight to the ListBox so extended selection toggles the item,
            // skipping the branch below that notifies the parent and forces focus.
            if (message.Msg == (int)Win32Enum.WindowsMessage.WM_LBUTTONDOWN
               && Win32NativeMethods.GetKeyState((int)Win32Enum.VirtualKeyStates.VK_CONTROL) < 0)
            {
                base.WndProc(ref message);
                return;
            }
            #endregion
            #region Ctrl+Tab
            // WM_CHAR carrying the VK_CANCEL code, which is the character a Ctrl+C keystroke
            // produces, is dropped so the list does not act on it.
            if (message.Msg == (int)Win32Enum.WindowsMessage.WM_CHAR
              && (int)message.WParam == (int)Win32Enum.VirtualKeyStates.VK_CANCEL)
            {
                return;
            }
            // Tab characters are posted to the parent instead of being used by the list.
            if (message.Msg == (int)Win32Enum.WindowsMessage.WM_CHAR
             && (int)message.WParam == (int)Win32Enum.VirtualKeyStates.VK_TAB)
            {
                Win32NativeMethods.PostMessage(this.m_parentHandle, message.Msg, (int)message.WParam, (int)message.LParam);
                return;
            }
            #endregion

            #region keyboard
            // Every Ctrl+key press ends here without reaching the ListBox, so Ctrl+Up/Down never
            // move the selection. The listed keys are relayed to the parent, and the rest, such as
            // Ctrl+Right or Ctrl+D, are discarded.
            if (message.Msg == (int)Win32Enum.WindowsMessage.WM_KEYDOWN
               && Win32NativeMethods.GetKeyState((int)Win32Enum.VirtualKeyStates.VK_CONTROL) < 0)
            {
                switch ((int)message.WParam)
                {

                    case (int)Win32Enum.VirtualKeyStates.VK_UP:
                    case (int)Win32Enum.VirtualKeyStates.VK_DOWN:

                    case (int)Win32Enum.VirtualKeyStates.VK_C:
                    case (int)Win32Enum.VirtualKeyStates.VK_E:
                    case (int)Win32Enum.VirtualKeyStates.VK_F:
                    case (int)Win32Enum.VirtualKeyStates.VK_G:
                    case (int)Win32Enum.VirtualKeyStates.VK_H:
                    case (int)Win32Enum.VirtualKeyStates.VK_M:
                    case (int)Win32Enum.VirtualKeyStates.VK_N:
                    case (int)Win32Enum.VirtualKeyStates.VK_O:
                    case (int)Win32Enum.VirtualKeyStates.VK_R:
                    case (int)Win32Enum.VirtualKeyStates.VK_S:
                    case (int)Win32Enum.VirtualKeyStates.VK_T:
                    case (int)Win32Enum.VirtualKeyStates.VK_U:
                    case (int)Win32Enum.VirtualKeyStates.VK_V:
                    case (int)Win32Enum.VirtualKeyStates.VK_W:
                    case (int)Win32Enum.VirtualKeyStates.VK_X:
                    case (int)Win32Enum.VirtualKeyStates.VK_Y:
                    case (int)Win32Enum.VirtualKeyStates.VK_Z:
                        // A Ctrl key-down is posted ahead of the original message so the parent
                        // receives the modifier first and the letter or arrow second.
                        Win32NativeMethods.PostMessage(m_parentHandle,
                            (int)Win32Enum.WindowsMessage.WM_KEYDOWN,
                            (int)Win32Enum.VirtualKeyStates.VK_CONTROL,
                            0x1D000);
                        Win32NativeMethods.PostMessage(m_parentHandle,
                            message.Msg,
                            message.WParam,
                            message.LParam);
                        break;
                    case (int)Win32Enum.VirtualKeyStates.VK_RIGHT:
                    case (int)Win32Enum.VirtualKeyStates.VK_D:
                    case (int)Win32Enum.VirtualKeyStates.VK_I:
                    case (int)Win32Enum.VirtualKeyStates.VK_J:
                    case (int)Win32Enum.VirtualKeyStates.VK_K:
                    case (int)Win32Enum.VirtualKeyStates.VK_L:
                    case (int)Win32Enum.VirtualKeyStates.VK_P:
                    case (int)Win32Enum.VirtualKeyStates.VK_Q:
                        break;
                    default:
                        break;
                }
                return;
            }
            else if (message.Msg == (int)Win32Enum.WindowsMessage.WM_KEYDOWN
                && (int)message.WParam == (int)Win32Enum.VirtualKeyStates.VK_DELETE)
            {
                // Delete and Insert are passed to the parent for editing and are not handled by
                // the list.
                Win32NativeMethods.PostMessage(
                   this.m_parentHandle, 
                   message.Msg, 
                   message.WParam, 
                   message.LParam);
                return;
            }
            else if (message.Msg == (int)Win32Enum.WindowsMessage.WM_KEYDOWN
                && (int)message.WParam == (int)Win32Enum.VirtualKeyStates.VK_INSERT)
            {
                Win32NativeMethods.PostMessage(
                   this.m_parentHandle, 
                   message.Msg, 
                   message.WParam, 
                   message.LParam);
                return;
            }
            else if ((message.Msg == (int)Win32Enum.WindowsMessage.WM_KEYDOWN
                    && ((Int32)message.WParam == (Int32)Win32Enum.VirtualKeyStates.VK_F1
                        || (Int32)message.WParam == (Int32)Win32Enum.VirtualKeyStates.VK_F5))
                // F10 comes as a system key.
                || ((message.Msg == (int)Win32Enum.WindowsMessage.WM_KEYDOWN || message.Msg == (int)Win32Enum.WindowsMessage.WM_SYSKEYDOWN)
                    && ((Int32)message.WParam == (Int32)Win32Enum.VirtualKeyStates.VK_F10
                        || (Int32)message.WParam == (Int32)Win32Enum.VirtualKeyStates.VK_F11)))
            {
                    // Focus moves to the parent before the key is posted, so these function keys
                    // are handled there and the list no longer has focus.
                    Win32NativeMethods.SetFocus(m_parentHandle);
                    Win32NativeMethods.PostMessage(
                       this.m_parentHandle, 
                       message.Msg, 
                       message.WParam, 
                       message.LParam);
                return;
            }
            #region mouse message
            else if (message.Msg == (int)Win32Enum.WindowsMessage.WM_RBUTTONDOWN)
            {
                // Uses the current cursor position rather than the message's lParam, and gets
                // ListBox.NoMatches (-1) when the click lands below the last item.
                int mousePosIndex = this.IndexFromPoint(
                    this.PointToClient(
                              new Point(
                                 System.Windows.Forms.Cursor.Position.X,
                                 System.Windows.Forms.Cursor.Position.Y)));
                // Right-clicking an item that is already selected keeps a multi-selection intact,
                // for example for a context action on several lines.
                if (this.SelectedIndices.Contains(mousePosIndex))
                {
                    return;
                }
                else
                {
                    this.SelectedIndices.Clear();
                    // Otherwise only the clicked item becomes selected; with -1 from a click on
                    // empty space, the selection ends up cleared.
                    this.SelectedIndex = mousePosIndex;
                    return;
                }
            }
            else if (message.Msg == (int)Win32Enum.WindowsMessage.WM_RBUTTONUP)
            {
                // Right-button release is only sent to the parent with translated coordinates; the
                // ListBox never sees it.
                DotNetEvent.TranslateOriginAndSendMouseMessage(message,
                    this,
                    this.m_parentHandle);
                return;
            }
            else if ((message.Msg == (int)Win32Enum.WindowsMessage.WM_LBUTTONDOWN)
                    && !this.IsModal)
            {
                // The parent is told about the click first, then the list takes focus, and then
                // the base ListBox performs the selection. When IsModal is true, the message
                // instead falls through to the final base call.
                DotNetEvent.TranslateOriginAndSendMouseMessage(message,
                    this,
                    this.m_parentHandle);
                Win32NativeMethods.SetFocus(this.Handle);
                base.WndProc(ref message);
                return;
            }
            else if ((message.Msg == (int)Win32Enum.WindowsMessage.WM_LBUTTONUP)
                    && !IsModal)
            {
                // Same forwarding as the press, but focus is not changed.
                DotNetEvent.TranslateOriginAndSendMouseMessage(message, 
                                            this,
                                            this.m_parentHandle);
                base.WndProc(ref message);
                return;
            }
            else if (message.Msg == (int)Win32Enum.WindowsMessage.WM_LBUTTONDBLCLK)
            {
                // Double-clicks go only to the runtime's line-select call, so the ListBox's own
                // double-click handling does not run.
                VeerunNativeMethods.VeeViewsListViewSelectLine(m_viewId);
                return;
            }
            #endregion

            #endregion

            // Anything not matched above gets default ListBox processing.
            base.WndProc(ref message);
        }

        /// <summary>
        /// True only when two or more items are selected; a single selection or none returns false.
        /// </summary>
        public bool IsMultiSelected()
        {
            if (this.SelectedIndices.Count > 1)
            {
                return true;
            }
            return false;
        }

        public void SetFocusToSelf()
        {
            this.Focus();
        }

        /// <summary>
        /// Arguments are palette indices, not colors. Refresh repaints right away so OnDrawItem
        /// picks up the new highlight colors.
        /// </summary>
        public void UpdateColors(int bc, int fc, int hlbc, int hlfc, int runbc, int runfc)
        {
            m_backColorIndex = bc;
            m_foreColorIndex = fc;
            m_highlightedBackColorIndex = hlbc;
            m_highlightedForeColorIndex = hlfc;
            m_runningBackColorIndex = runbc;
            m_runningForeColorIndex = runfc;
            this.BuildColors();
            this.Refresh();
        }

        /// <summary>
        /// Bounds is moved to (0,0) so the control is drawn at the bitmap's origin in a bitmap the
        /// size of the control.
        /// </summary>
        public Bitmap RenderToBitmap()
        {
            Bitmap bmp = new Bitmap(this.Width, this.Height, this.CreateGraphics());
            Rectangle rc = this.Bounds;
            rc.Location = new Point(0, 0);
            this.DrawToBitmap(bmp, rc);
            return bmp;
        }

        /// <summary>
        /// Acts only when exactly one item is selected; with no selection or a multi-selection,
        /// nothing changes.
        /// </summary>
        public void MoveToTopLine()
        {
            if (this.Items.Count <= 0)
            {
                return;
            }
            if (this.SelectedItems.Count <= 0
                || this.SelectedItems.Count > 1)
            {
                return;
            }
            this.SelectedIndex = 0;
        }

        /// <summary>
        /// Same single-selection guard as MoveToTopLine; otherwise the selection moves down by one.
        /// With 3 items and item 2 selected, it wraps to item 0.
        /// </summary>
        public void MoveToNextLine()
        {
            if (this.Items.Count <= 0)
            {
                return;
            }
            if (this.SelectedItems.Count <= 0
                || this.SelectedItems.Count > 1)
            {
                return;
            }
            if (this.SelectedIndex == this.Items.Count - 1)
            {
                // Moving past the last line wraps to the first, replacing the current selection.
                this.SelectedItems.Clear();
                this.SetSelected(0, true);
                return;
            }
            this.HighlightAtLine(this.SelectedIndex + 1);
        }

        /// <summary>
        /// Mirror of MoveToNextLine: with 3 items and item 0 selected, the selection wraps to item
        /// 2; otherwise it moves up by one.
        /// </summary>
        public void MoveToPreLine()
        {
            if (this.Items.Count <= 0)
            {
                return;
            }
            if (this.SelectedItems.Count <= 0
                || this.SelectedItems.Count > 1)
            {
                return;
            }
            if (this.SelectedIndex == 0)
            {
                // Moving above the first line wraps to the last, replacing the current selection
                // as at the other end.
                this.SelectedItems.Clear();
                this.SetSelected(this.Items.Count - 1, true);
                return;
            }
            this.HighlightAtLine(this.SelectedIndex - 1);
        }

        /// <summary>
        /// Indices outside 0..Count-1 are ignored; with 4 items, only 0 to 3 act. Clearing first
        /// leaves exactly one selected line.
        /// </summary>
        public void HighlightAtLine(int line)
        {
            if (line < 0
                || line > this.Items.Count - 1)
            {
                return;
            }
            this.SelectedItems.Clear();
            this.SetSelected(line, true);
        }

        /// <summary>
        /// An index outside the item range throws ArgumentOutOfRangeException from the Items
        /// indexer.
        /// </summary>
        public string GetItemTextAt(int index)
        {
            return this.Items[index].ToString();
        }

        #region listbox edit related
        /// <summary>
        /// An out-of-range index is silently ignored, while index == Count appends. The new line is
        /// selected only when the list has focus, which matches OnLostFocus keeping unfocused lists
        /// unselected.
        /// </summary>
        public void InsertItemAtPos(int index, object strContent)
        {
            try
            {
                this.Items.Insert(index, strContent);
                this.SelectedItems.Clear();
                if (this.Focused)
                {
                    this.SelectedIndex = index;
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                //not hanlde the excpetion
            }
        }

        /// <summary>
        /// An out-of-range index is silently ignored. m_lastSelectedIndex is not adjusted, but
        /// OnGotFocus checks it against Items.Count before using it.
        /// </summary>
        public void DeleteItemAtIndex(int index)
        {
            try
            {
                this.Items.RemoveAt(index);
            }
            catch (ArgumentOutOfRangeException)
            {
            }
        }

        /// <summary>
        /// Non-string content, including null, leaves the item unchanged. Unlike insert and delete,
        /// an out-of-range index is not caught here.
        /// </summary>
        public void EditItemContent(int index, object newContent)
        {
            //Any new content should be in string format
            string contentString = newContent as string;
            if (contentString != null)
            {
                this.Items[index] = contentString;
            }
        }
        #endregion
        #region helper method
        /// <summary>
        /// The ReadOnly setter does not call this, so clearing ReadOnly brings the normal back/fore
        /// colors back only on the next BuildColors or UpdateColors call.
        /// </summary>
        public void BuildColors()
        {
            this.HighlightedBackColor = BuildColorOnIndex(this.m_highlightedBackColorIndex);
            this.HighlightedForeColor = BuildColorOnIndex(this.m_highlightedForeColorIndex);
            this.RunningBackColor = BuildColorOnIndex(this.m_runningBackColorIndex);
            this.RunningForeColor = BuildColorOnIndex(this.m_runningForeColorIndex);

            if (ReadOnly)
            {
                this.BackColor = this.RunningBackColor;
                this.ForeColor = this.RunningForeColor;
            }
            else
            {
                this.BackColor = BuildColorOnIndex(this.m_backColorIndex);
                this.ForeColor = BuildColorOnIndex(this.m_foreColorIndex);
            }
        }

        /// <summary>
        /// The runtime fills r, g and b for the palette index, and Color.FromArgb makes an opaque
        /// color from them; a component outside 0..255 makes FromArgb throw ArgumentException.
        /// </summary>
        private static Color BuildColorOnIndex(int index)
        {
            short r, g, b;
            VeerunNativeMethods.propGetRgbOfColorIndex(index, out r, out g, out b);
            return Color.FromArgb(r, g, b);
        }
        #endregion
    }
}
