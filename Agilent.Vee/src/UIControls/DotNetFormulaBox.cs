/*
 * Hosts an ActiproSoftware SyntaxEditor as a formula editing box inside a native parent window,
 * identified to the native side by a view id and a parent handle. WndProc filters window messages
 * first: shortcut chords, F1, F5, right clicks and, in the host's modal mode, every mouse button
 * message are handed to the parent instead of the editor. IntelliSense starts from trigger, key-up
 * and key-typed events and runs backward token scans that produce a dotted expression plus the
 * text before the last semicolon. These strings are passed to a native builder, which fills the
 * member list or parameter info; the builder behind an open member list is kept in
 * m_IntelliBuilder until that list closes. On focus loss the text is written back line by line
 * through UpdateVEEModel.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;

using Agilent.Vee.VeerunInterop;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.Win32Interop;
using Action = System.Action;

namespace Agilent.Vee.UIControls
{
    public class DotNetFormulaBox : SyntaxEditor
    {
        /// <summary>
        /// Message id sent to this control's own handle after Return, a punctuation character or
        /// '=' has been handled.
        /// </summary>
        private const int WM_RedrawLine = 1112;
        private const int WM_DESTROY = 0x0002;
        private const int WM_CHAR = 0x0102;
        private const int VK_F1 = 0x70;
        private const int VK_RETURN = 0x0D;

        /// <summary>
        /// Opaque view id passed to every native call, so that the builders and model updates act
        /// on this box's view.
        /// </summary>
        private IntPtr m_viewId;
        private IntPtr m_parentHandle;
        private bool m_isModal;
        /// <summary>
        /// When set, the ReadOnly setter can never clear read-only, which in turn disables
        /// IntelliSense and model updates.
        /// </summary>
        private bool m_ignoreInput;
        /// <summary>
        /// Document offsets where the open member list and parameter info start; OnSelectionChanged
        /// closes a popup once the caret moves before its offset.
        /// </summary>
        private int m_memberListStartOffset, m_infoTipsStartOffset;
        /// <summary>
        /// One image list is shared by every instance and built on first use by the imageList
        /// property.
        /// </summary>
        private static ImageList m_imageList;
        /// <summary>
        /// Native builder owned while a member list is open, or IntPtr.Zero when none is held; it
        /// is freed when the list closes.
        /// </summary>
        private IntPtr m_IntelliBuilder;

        /// <summary>
        /// Stores the host identifiers and flags first, then configures the editor: a, b, c and d
        /// go straight to SetBounds, then margins, scroll bars and splitting are turned off, and
        /// the shared images, the TextChanged handler, the formula language and the renderer are
        /// attached.
        /// </summary>
        public DotNetFormulaBox(IntPtr viewId, IntPtr parentHandle, int a, int b, int c, int d, bool showHScrollBar, bool textOnly, bool isModal, bool ignoreInput)
        {
            m_viewId = viewId;
            m_parentHandle = parentHandle;
            m_isModal = isModal;
            m_ignoreInput = ignoreInput;

            // Starts off the control, so the stored double-click point cannot match a real click
            // before any double-click has been recorded.
            m_currentMoustPt = new Point(-100, -100);
            this.SetBounds(a, b, c, d);
            this.Caret.InsertWidth = 1;
            this.SelectionMarginWidth = 0;
            this.IndicatorMarginVisible = false;
            // Tab is also cancelled in OnKeyTyping and used for completion in OnKeyUp, so it never
            // inserts a tab character.
            this.AcceptsTab = false;
            this.IndentationGuidesVisible = false;
            this.HideSelection = true;
            this.ScrollBarType = ScrollBarType.None;
            this.SplitType = SyntaxEditorSplitType.None;

            // OnGotFocus overrides this with the host setting, and OnLostFocus turns it off again.
            this.BracketHighlightingVisible = true;
            this.BracketHighlightingInclusive = true;

            // Item image indexes in the member list refer to positions in this shared list, so the
            // list's order matters.
            this.IntelliPrompt.MemberList.ImageList = imageList;
            this.IntelliPrompt.MemberList.CaseSensitiveMatch = false;
            // Every edit clears the error-tip span indicators, so stale error marks never outlive
            // a change.
            this.Document.TextChanged += new DocumentModificationEventHandler(Document_TextChanged);

            {
                // The token keys and trigger keys tested further down, such as IdentifierToken,
                // CloseParenthesisToken and MemberListTrigger, must match names this embedded
                // language definition produces.
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Agilent.Vee.FormulaIntellisenseFormat.xml"))
                {
                    this.Document.LoadLanguageFromXml(stream, 0);
                }
            }

            // The BackColor setter casts RendererResolved to this renderer type, so installing a
            // different renderer would make that cast throw.
            VisualStudio2005SyntaxEditorRenderer r = new VisualStudio2005SyntaxEditorRenderer();
            r.Border = new ActiproSoftware.Drawing.SimpleBorder(ActiproSoftware.Drawing.SimpleBorderStyle.Flat, SystemColors.Control);
            this.Renderer = r;
        }

        public bool ReadOnly
        {
            get
            {
                return this.Document.ReadOnly;
            }
            set
            {
                // The value written is OR-ed with m_ignoreInput; setting false while input is
                // ignored leaves the document read-only.
                this.Document.ReadOnly = value || m_ignoreInput;
            }
        }
        public bool IsModal { get { return m_isModal; } }
        public IntPtr ParentHandle { get { return m_parentHandle; } }
        public bool IgnoreInput { get { return m_ignoreInput; } }

        public bool CanUndo
        {
            get
            {
                return Document.UndoRedo.CanUndo;
            }
        }

        public bool CanRedo
        {
            get
            {
                return Document.UndoRedo.CanRedo;
            }
        }

        public string UndoActionName
        {
            get
            {
                if (CanUndo)
                {
                    // The newest undo entry is at the top of the stack (index Count - 1), so this
                    // names the action Undo would revert; null when nothing can be undone.
                    return Document.UndoRedo.UndoStack.GetName(Document.UndoRedo.UndoStack.Count - 1);
                }
                return null;
            }
        }

        public string RedoActionName
        {
            get
            {
                if (CanRedo)
                {
                    // Same rule as UndoActionName: the top entry of the redo stack names the
                    // action Redo would replay.
                    return Document.UndoRedo.RedoStack.GetName(Document.UndoRedo.RedoStack.Count - 1);
                }
                return null;
            }
        }

        /// <summary>
        /// Built once and shared by all instances. Order gives the index: 28 images, interface at 0
        /// through library variable at 27, with bmpPEMethod loaded twice, at indexes 4 and 14.
        /// </summary>
        public static ImageList imageList
        {
            get
            {
                if (m_imageList == null)
                {
                    m_imageList = new ImageList();
                    // Pixels in magenta are drawn as transparent, so the bitmaps need no separate
                    // mask.
                    m_imageList.TransparentColor = Color.Magenta;
                    m_imageList.Images.Add(GetBitmapByName("bmpInterface"));
                    m_imageList.Images.Add(GetBitmapByName("bmpMain"));
                    m_imageList.Images.Add(GetBitmapByName("bmpStruct"));
                    m_imageList.Images.Add(GetBitmapByName("bmpEnum"));
                    m_imageList.Images.Add(GetBitmapByName("bmpPEMethod"));
                    m_imageList.Images.Add(GetBitmapByName("bmpSmethod"));
                    m_imageList.Images.Add(GetBitmapByName("bmpField"));
                    m_imageList.Images.Add(GetBitmapByName("bmpSfield"));
                    m_imageList.Images.Add(GetBitmapByName("bmpViewProperties"));
                    m_imageList.Images.Add(GetBitmapByName("bmpOlesprop"));
                    m_imageList.Images.Add(GetBitmapByName("bmpConst"));
                    m_imageList.Images.Add(GetBitmapByName("bmpAssembly"));
                    m_imageList.Images.Add(GetBitmapByName("bmpNamespace"));
                    m_imageList.Images.Add(GetBitmapByName("bmpEventHandler"));
                    m_imageList.Images.Add(GetBitmapByName("bmpPEMethod"));  //override
                    m_imageList.Images.Add(GetBitmapByName("bmpGlobalVariable"));
                    m_imageList.Images.Add(GetBitmapByName("bmpContextVariable"));
                    m_imageList.Images.Add(GetBitmapByName("bmpInstrManager"));
                    m_imageList.Images.Add(GetBitmapByName("bmpKeyword"));
                    m_imageList.Images.Add(GetBitmapByName("IMInstrument"));
                    m_imageList.Images.Add(GetBitmapByName("bmpUO"));
                    m_imageList.Images.Add(GetBitmapByName("bmpTerminal"));
                    m_imageList.Images.Add(GetBitmapByName("bmpFunction"));
                    m_imageList.Images.Add(GetBitmapByName("bmpEventHandlerPrivate"));
                    m_imageList.Images.Add(GetBitmapByName("bmpPrivateUF"));
                    m_imageList.Images.Add(GetBitmapByName("bmpCompileUF"));
                    m_imageList.Images.Add(GetBitmapByName("bmpRemoteUF"));
                    m_imageList.Images.Add(GetBitmapByName("bmpLibraryVariable"));
                }
                return m_imageList;
            }
        }

        private static Bitmap GetBitmapByName(string imageName)
        {
            // The native host loads the named image and returns a bitmap handle, which
            // Image.FromHbitmap turns into a managed Bitmap.
            IntPtr hnd = VeerunNativeMethods.workspaceLoadManagedImageFromResource(imageName);
            return Image.FromHbitmap(hnd);
        }

        /// <summary>
        /// Key of the span indicator layer that Document_TextChanged clears on each edit.
        /// </summary>
        static public string ErrorTipsSpanIndicatorLayersName
        {
            get
            {
                return "ErrorTips";
            }
        }

        /// <summary>
        /// Only the setter is overridden: it fills the renderer's text area background rather than
        /// setting the control's own back color, and it does not call the base setter.
        /// </summary>
        public override System.Drawing.Color BackColor
        {
            set
            {
                ((VisualStudio2005SyntaxEditorRenderer)this.RendererResolved).TextAreaBackgroundFill =
                    new ActiproSoftware.Drawing.SolidColorBackgroundFill(value);
            }
        }

        // PR6466, Support for support FormulaBox paste
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if ((e.KeyData & Keys.Return) == Keys.Return)
            {
                // Runs after base handling, so the editor has already processed Return when the
                // redraw message arrives.
                Win32NativeMethods.SendMessage(this.Handle, WM_RedrawLine, IntPtr.Zero, IntPtr.Zero);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Exceptions from the editor's own key handling are swallowed, so the redraw request
            // below still runs.
            try
            {
            base.OnKeyPress(e);
            }
            catch
            {
            }
            
            // Char.IsPunctuation is false for '=', which is a math symbol, so it is tested
            // separately; '(' , ',' and '.' all pass the first test.
            if (Char.IsPunctuation(e.KeyChar) || e.KeyChar == '=')
            {
                Win32NativeMethods.SendMessage(this.Handle, WM_RedrawLine, IntPtr.Zero, IntPtr.Zero);
            }
        }


        // Match bracket is enabled only when the formulabox has focus. (PR6044)
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Bracket matching is shown only while focused, and only if the host setting allows
            // it.
            BracketHighlightingVisible = VeerunNativeMethods.isMatchBracketEnabled();
            // Tells the host this view holds focus; OnLostFocus reports IntPtr.Zero to clear it.
            VeerunNativeMethods.veeViewsNotifyFocusSetTo(m_viewId);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // Highlighting is cleared, the host is told no view has focus, and then the text is
            // pushed to the model; any exception is ignored so the focus change still completes.
            try
            {
                BracketHighlightingVisible = false;
                VeerunNativeMethods.veeViewsNotifyFocusSetTo(IntPtr.Zero);
                UpdateVEEModel();
            }
            catch
            {
                // ignore exceptions 
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // The host can only learn the window handle once it exists, which is why the notice is
            // sent here.
            VeerunNativeMethods.veeViewsNotifyWndHandleCreated(m_viewId, this.Handle);
        }

        protected override void WndProc(ref Message message)
        {
            #region hide parameter info
            // Hides the parameter info popup before the window is destroyed.
            if (message.Msg == WM_DESTROY && IntelliPrompt != null && IntelliPrompt.ParameterInfo != null)
            {
                IntelliPrompt.ParameterInfo.Hide();
            }
            #endregion

            #region give popup window focus if VEE has popup window

            // In the host's modal mode, a box that is not itself modal handles no mouse buttons:
            // each press, release or double click is posted to the parent and dropped here.
            if (VeerunNativeMethods.isVeeModalBehavior() && !IsModal)
            {
                switch (message.Msg)
                {

                    case Win32NativeMethods.WM_LBUTTONDOWN:
                    case Win32NativeMethods.WM_LBUTTONDBLCLK:
                    case Win32NativeMethods.WM_RBUTTONDOWN:
                    case Win32NativeMethods.WM_RBUTTONDBLCLK:
                    case Win32NativeMethods.WM_LBUTTONUP:
                    case Win32NativeMethods.WM_RBUTTONUP:
                    case Win32NativeMethods.WM_MBUTTONDOWN:
                    case Win32NativeMethods.WM_MBUTTONDBLCLK:
                    case Win32NativeMethods.WM_MBUTTONUP:
                        Win32NativeMethods.PostMessage(m_parentHandle, message.Msg, (int)message.WParam, (int)message.LParam);
                        return;

                }
            }
            #endregion

            // Because a formula box is a child window of its prent,
            // Some keyboard messages are not send to parnet window.
            // Save and Ctrl-n,o ... 

            if (message.Msg == Win32NativeMethods.WM_KEYDOWN &&
                Agilent.Vee.Win32Interop.Win32NativeMethods.GetKeyState(Win32NativeMethods.VK_CONTROL) < 0)
            {
                // GetKeyState is negative while Control is held. For Ctrl with E, F, G, H, M, N,
                // O, R, S, T, U or W, both popups close, focus moves to the parent, and a Control
                // key-down followed by the original key-down are posted there, so the parent sees
                // the whole chord and the editor never does.
                int VK = (int)message.WParam;
                switch (VK)
                {
                    case Win32NativeMethods.VK_E:
                    case Win32NativeMethods.VK_F:
                    case Win32NativeMethods.VK_G:
                    case Win32NativeMethods.VK_H:
                    case Win32NativeMethods.VK_M:
                    case Win32NativeMethods.VK_N:
                    case Win32NativeMethods.VK_O:
                    case Win32NativeMethods.VK_R:
                    case Win32NativeMethods.VK_S:
                    case Win32NativeMethods.VK_T:
                    case Win32NativeMethods.VK_U:
                    case Win32NativeMethods.VK_W:
                        IntelliPrompt.MemberList.Abort();
                        IntelliPrompt.ParameterInfo.Hide();
                        Win32NativeMethods.SetFocus(m_parentHandle);
                        // Posted before the letter, so the parent's queue holds Control first and
                        // the letter second.
                        Win32NativeMethods.PostMessage(m_parentHandle, Win32NativeMethods.WM_KEYDOWN, Win32NativeMethods.VK_CONTROL, 0x001D << 12);
                        Win32NativeMethods.PostMessage(m_parentHandle, message.Msg, message.WParam, message.LParam);
                        return;
                }
            }

            // => run, help (DT1929)
            if (message.Msg == Win32NativeMethods.WM_KEYDOWN && ((int)message.WParam == Win32NativeMethods.VK_F5 || (int)message.WParam == VK_F1))
            {
                // F5 and F1 are handled by the parent, which also takes focus so later keys go
                // there too.
                Win32NativeMethods.SetFocus(m_parentHandle);
                Win32NativeMethods.PostMessage(m_parentHandle, message.Msg, message.WParam, message.LParam);
                return;
            }

            if (message.Msg == Win32NativeMethods.WM_KEYDOWN && (int)message.WParam == Win32NativeMethods.VK_ESCAPE)
            {
                // SetFocus(IntPtr.Zero) removes focus from this window, which raises OnLostFocus
                // and so writes the text to the model before the editor itself handles Escape.
                Win32NativeMethods.SetFocus(IntPtr.Zero);

                base.WndProc(ref message);
                return;
            }

            if (message.Msg == Win32NativeMethods.WM_RBUTTONDOWN)
            {
                // Right-button down moves focus to the parent and goes there only, so the editor
                // neither moves the caret nor changes selection on a right click.
                Win32NativeMethods.SetFocus(m_parentHandle);
                Win32NativeMethods.PostMessage(m_parentHandle, message.Msg, message.WParam, message.LParam);
                return;
            }
            if (message.Msg == Win32NativeMethods.WM_RBUTTONUP)
            {
                // Right-button up goes to the parent without a focus change, to pair with the down
                // message above.
                Win32NativeMethods.PostMessage(m_parentHandle, message.Msg, message.WParam, message.LParam);
                return;  // PR6160, Can't select multi-cell in DotnetUF's FormulaBox
            }

            if (message.Msg == Win32NativeMethods.WM_LBUTTONDOWN && !IsModal)
            {
                // When not modal, the parent gets focus and the click synchronously, focus returns
                // to the box, and then the editor handles the click. The coordinates are not
                // changed, so the parent receives them relative to this box's client area.
                Win32NativeMethods.SetFocus(m_parentHandle);
                Win32NativeMethods.SendMessage(m_parentHandle, message.Msg, message.WParam, message.LParam);
                Win32NativeMethods.SetFocus(this.Handle);

                base.WndProc(ref message);
                return;
            }
            if (message.Msg == Win32NativeMethods.WM_LBUTTONUP && !IsModal)
            {
                // Left-button up is first passed through
                // DotNetEvent.TranslateOriginAndSendMouseMessage for the parent, then handled by
                // the editor.
                DotNetEvent.TranslateOriginAndSendMouseMessage(message, this, m_parentHandle);

                base.WndProc(ref message);
                return;
            }
            #region InfoTip


            if (message.Msg == Win32NativeMethods.WM_MOUSEWHEEL)
            {
                // The wheel delta is the high word of WParam; the arithmetic shift keeps its sign,
                // so one notch up gives 120 and one notch down gives -120. Only OnMouseWheel sees
                // it, at position 0,0, and the base window procedure does not.
                int delta = (int)message.WParam >> 16;
                MouseEventArgs e = new MouseEventArgs(MouseButtons.None, 0, 0, 0, delta);
                this.OnMouseWheel(e);
                return;
            }
            // The character codes for Escape (0x1B) and Return (0x0D) equal their virtual-key
            // values. While the debugger reports Running, these characters go to the parent and
            // are not handled here; in any other state they fall through to the editor.
            if (message.Msg == WM_CHAR && ((int)message.WParam == Win32NativeMethods.VK_ESCAPE || (int)message.WParam == VK_RETURN))
            {
                IDebugger debugger = (IDebugger)ServiceManager.Instance.GetService(typeof(SDebugger));
                if (debugger.RunState == RunState.Running)
                {
                    Win32NativeMethods.SendMessage(m_parentHandle, message.Msg, (int)message.WParam, (int)message.LParam);
                    return;
                }
            }
            #endregion

            // Every message not consumed above reaches the editor unchanged.
            base.WndProc(ref message);
        }

        #region Formula IntelliSense

        protected override void OnTriggerActivated(TriggerEventArgs e)
        {
            base.OnTriggerActivated(e);

            if (!IsFormulaIntellisenseEnabled())
            {
                return;
            }

            // The caret sits just after the trigger character, so Caret.Offset - 2 is the
            // character before the trigger; inside a comment or string no list is shown.
            IToken tmpToken = this.Document.Tokens.GetTokenAtOffset(this.Caret.Offset - 2);
            if (IsTokenCommentOrString(tmpToken))
                return;
            
            // Reads the chain that ends before the trigger character; for "x.y." with the caret at
            // 4 this yields "x.y".
            string expr = FindChainedExpr(this.Caret.Offset - 1);
            if (string.IsNullOrEmpty(expr))
            {
                return;
            }

            // The text up to the last semicolon before the caret is passed with the expression.
            string previousSentences = PreviousSentences();

            // Cleared before the native calls, so any items counted below came from this builder.
            IntelliPrompt.MemberList.Clear();
            IntPtr pBuilder = VeerunNativeMethods.buildIntelliBuilder(m_viewId, expr, previousSentences);

            if (pBuilder == IntPtr.Zero)
                return;

            // The trigger keys come from the language definition; an unknown key builds nothing
            // and the empty list frees the builder below.
            if (e.Trigger.Key == "MemberListTrigger")
            {
                VeerunNativeMethods.buildMemberList(pBuilder);
            }
            else if (e.Trigger.Key == "EquationTrigger")
            {
                VeerunNativeMethods.buildEquationList(pBuilder);
            }

            // With no items, the builder is freed at once and nothing is shown.
            if (IntelliPrompt.MemberList.Count == 0)
            {
                VeerunNativeMethods.freeBuilder(pBuilder);
                return;
            }

            // Set to the offset just after the trigger character, so moving the caret back over it
            // closes the list.
            m_memberListStartOffset = this.Caret.Offset;
            // Kept for description requests and freed in OnIntelliPromptMemberListClosed.
            m_IntelliBuilder = pBuilder;
            Focus();

            // Any list still open is aborted before the new one is shown.
            IntelliPrompt.MemberList.Abort();
            IntelliPrompt.MemberList.Show();
        }
        
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            if (!IsFormulaIntellisenseEnabled())
            {
                return;
            }

            // if there're selected text do not pop dropdown menu
            if (!string.IsNullOrEmpty(this.SelectedView.SelectedText))
            {
                return;
            }

            //
            // Autocompletion
            //
            if (e.KeyCode == Keys.Tab && IntelliPrompt.MemberList.Visible && IntelliPrompt.MemberList.SelectedItem != null)
            {
                // Tab only completes here because OnKeyTyping cancels it as typed text.
                IntelliPrompt.MemberList.Complete();
            }
                 
            //
            // Begin  list member completion
            //
            if(e.Control && !e.Shift && e.KeyCode == Keys.Space && !IntelliPrompt.MemberList.Visible)
            {
                // Ctrl+Space opens the list without the instant-completion restrictions of typed
                // letters.
                BuildMemberList(false);
                return;
            }

            //
            // Begin  parameter info
            //
            if (e.Control && e.Shift && e.KeyCode == Keys.Space && !IntelliPrompt.ParameterInfo.Visible)
            {
                // Ctrl+Shift+Space opens parameter info for the call around the caret.
                BuildInsightInfo();
                return;
            }
        }

        protected override void OnKeyTyping(KeyTypingEventArgs e)
        {
            if (e.KeyData == Keys.Tab)
            {
                e.Cancel = true;
            }
            // Char.IsPunctuation is true for '_', which is excluded so typing an identifier with
            // underscores keeps the list open; other punctuation such as '.', '(' or ',' closes
            // it.
            if( e.KeyChar != '_' && Char.IsPunctuation(e.KeyChar))
            {
                IntelliPrompt.MemberList.Abort();
            }
            
            base.OnKeyTyping(e);
        }

        protected override void OnKeyTyped(KeyTypedEventArgs e)
        {
            base.OnKeyTyped(e);

            if (!IsFormulaIntellisenseEnabled())
            {
                return;
            }

            // List member on typing only happens when nothing than caret is selected
            if (!string.IsNullOrEmpty(this.SelectedView.SelectedText))
            {
                return;
            }
            
            // '(' and ',' rebuild parameter info so the current parameter is bolded, ')' hides it,
            // and a letter may open the member list if none is visible.
            switch ( e.KeyChar)
            {
                case '(':
                    BuildInsightInfo();
                    break;
                case ')':
                    IntelliPrompt.ParameterInfo.Hide();
                    break;
                case ',':
                    BuildInsightInfo();
                    break;
                default:
                    if (!IntelliPrompt.MemberList.Visible && Char.IsLetter(e.KeyChar))
                    {
                        // Passing true shows the list only when the letter starts a new word that
                        // does not follow a dot; see BuildMemberList.
                        BuildMemberList(true);
                    }
                    break;
            }
        }

        protected override void OnSelectionChanged(SelectionEventArgs e)
        {
            base.OnSelectionChanged(e);

            // Any non-empty selection closes both popups.
            if (this.SelectedView.Selection.Length > 0)
            {
                IntelliPrompt.ParameterInfo.Hide();
                IntelliPrompt.MemberList.Abort();
                return;
            }
                
            // if there is memberList and the caret move out of the member list range, 
            // hide the member list.
            if (IntelliPrompt.MemberList.Visible &&
                this.SelectedView.Selection.StartOffset < m_memberListStartOffset)
            {
                IntelliPrompt.MemberList.Abort();
                return;
            }

            // if there is Parameter Info and the caret move out of the parameter info range,
            // hide the parameter info.
            if (IntelliPrompt.ParameterInfo.Visible &&
                this.SelectedView.Selection.StartOffset < m_infoTipsStartOffset)
            {
                IntelliPrompt.ParameterInfo.Hide();
                return;
            }

            // if parameter info appear, and press left or right key btw '(' and ')', refresh information. [DT1928]
            if (IntelliPrompt.ParameterInfo.Visible)
            {
                try
                {
                    // Indexing Document.Text at the caret throws at the document end or at offset
                    // 0; those exceptions are caught below and the popup is left as it is.
                    int lastCaretOffset = this.Document.PositionToOffset(e.LastCaretDocumentPosition);
                    // The caret moved one character left onto a bracket, or one character right
                    // past one, so it may have entered or left a call; parameter info is rebuilt
                    // from scratch.
                    if ((lastCaretOffset - this.Caret.Offset == 1 &&
                        (this.Document.Text[this.Caret.Offset] == '(' || this.Document.Text[this.Caret.Offset] == ')')) ||
                        (lastCaretOffset - this.Caret.Offset == -1 &&
                        (this.Document.Text[this.Caret.Offset - 1] == '(' || this.Document.Text[this.Caret.Offset - 1] == ')')))
                    {
                        BuildInsightInfo();
                        return;
                    }

                    // Otherwise only the current argument may have changed, so the commas are
                    // recounted and that parameter is bolded again.
                    int position = CountParameterCommas(this.Caret.Offset - 1);
                    if (position == -1)
                        return;

                    InfoTipsBoldParameterAt(position);
                    // Resized because bold markup changes the rendered width of the tips.
                    IntelliPrompt.ParameterInfo.MeasureAndResize(new Point());
                }
                catch (IndexOutOfRangeException)
                {
                    // ignore
                }
                catch (ArgumentOutOfRangeException)
                {
                    // ignore
                }
            }
        }

        void Document_TextChanged(object sender, DocumentModificationEventArgs e)
        {
            // The layer exists only once error tips have been added, hence the null check.
            if (this.Document.SpanIndicatorLayers[ErrorTipsSpanIndicatorLayersName] != null)
            {
                this.Document.SpanIndicatorLayers[ErrorTipsSpanIndicatorLayersName].Clear();
            }
        }

        #region code from WinForm formulaBox

        /// <summary>
        /// Time in milliseconds and the point of the last double click, used to detect a third
        /// click.
        /// </summary>
        private long m_currentTicks;
        private Point m_currentMoustPt;
        private bool m_tripleClick;

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            m_currentTicks = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            m_currentMoustPt = e.Location;

            base.OnMouseDoubleClick(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A press counts as a triple click when it comes within the system double-click time
            // and rectangle of the last double click. With a 500 ms time, a double click at 1000
            // ms and a press at 1400 ms qualifies, while one at 1600 ms does not.
            if (m_currentTicks + SystemInformation.DoubleClickTime >= DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond)
            {
                if (Math.Abs(e.X - m_currentMoustPt.X) <= SystemInformation.DoubleClickSize.Width)
                {
                    if (Math.Abs(e.Y - m_currentMoustPt.Y) <= SystemInformation.DoubleClickSize.Height)
                    {
                        m_tripleClick = true;
                    }
                }
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (m_tripleClick)
            {
                m_tripleClick = false;
                // Runs after the base handling, so the whole-line selection replaces whatever the
                // editor selected for the click.
                this.SelectedView.Selection.MoveToLineStart();
                this.SelectedView.Selection.SelectToLineEnd();
            }
        }

        protected override void OnIntelliPromptMemberListItemDescriptionRequested(EventArgs e)
        {
            base.OnIntelliPromptMemberListItemDescriptionRequested(e);
            IntelliPromptMemberListItem item = this.IntelliPrompt.MemberList.SelectedItem;
            // Items without a description are looked up by their text through the builder held for
            // the open list, so m_IntelliBuilder must still be live here.
            if (string.IsNullOrEmpty(item.Description))
            {
                string text = item.Text;
                VeerunNativeMethods.getMemberItemDescription(m_IntelliBuilder, text);
            }
        }

        protected override void OnIntelliPromptMemberListClosed(System.ComponentModel.CancelEventArgs e)
        {
            base.OnIntelliPromptMemberListClosed(e);
            if (m_IntelliBuilder != IntPtr.Zero)
            {
                // The pointer is reset to IntPtr.Zero, so a later close does not free the same
                // builder twice.
                VeerunNativeMethods.freeBuilder(m_IntelliBuilder);
                m_IntelliBuilder = IntPtr.Zero;
            }
        }
        #endregion

        private void BuildInsightInfo()
        {
            IntelliPrompt.ParameterInfo.Info.Clear();

            // Finds the unmatched '(' that encloses the caret. For "f(a, g(b), c" with the caret
            // at the end, the group "(b)" is skipped and offset 1 is returned; a result below 1
            // means no call name can precede it.
            int startOffset = FindBackwardMatchingBracket(")", this.Caret.Offset);
            if (startOffset < 1)
                return;
            
            // Zero-based index of the argument holding the caret; in the example above the commas
            // at 9 and 3 give 2.
            int position = CountParameterCommas(this.Caret.Offset - 1);
            if (position == -1)
                return;

            // The expression before '(' names the called member, for example "obj.Method".
            string expr = FindChainedExpr(startOffset);
            string previousSentences = PreviousSentences();

            IntPtr pBuilder = VeerunNativeMethods.buildIntelliBuilder(m_viewId, expr, previousSentences);

            if (pBuilder == IntPtr.Zero)
                return;

            // From here on startOffset points just after '(', where the popup is anchored.
            ++startOffset;// skip '('
            bool hasBuilt = false;
            // handle .NET create instance
            if (string.Compare(expr, "CreateInstance", true) == 0)
            {
                char[] delimiterChars = { ',' };

                string param = this.Document.GetSubstring(startOffset, this.Caret.Offset - startOffset);
                string[] words = param.Split(delimiterChars);
                if (words.Length >= 2)
                {
                    string typeName = words[0].Trim();
                    string args = words[1].Trim();
                    // assemble call format
                    if (args.StartsWith("\"") && args.EndsWith("\"") && typeName.StartsWith("\"") && typeName.EndsWith("\""))
                    {
                        char[] charsToTrim = { '"' };
                        typeName = typeName.Trim(charsToTrim);
                        args = args.Trim(charsToTrim);

                        VeerunNativeMethods.buildInsightInfoForDotNetConstructor(pBuilder, typeName, args);
                        hasBuilt = true;
                    }
                }
            }
            if (!hasBuilt)
            {
                // The general path builds the info and frees the builder right away, since
                // parameter info keeps no builder.
                VeerunNativeMethods.buildInsightInfo(pBuilder);
                VeerunNativeMethods.freeBuilder(pBuilder);
            }

            // No overloads found means no popup.
            if (IntelliPrompt.ParameterInfo.Info.Count == 0)
                return;

            // Moving the caret before the '(' hides the info through OnSelectionChanged.
            m_infoTipsStartOffset = startOffset;
            
            // The current parameter is bolded before showing, so the first display is already
            // marked.
            InfoTipsBoldParameterAt(position);
            IntelliPrompt.ParameterInfo.Show(m_infoTipsStartOffset);
        }

        private void BuildMemberList(bool instantCompletionFlag)
        {
            IntelliPrompt.MemberList.Clear();

            // Token just before the caret, usually the character just typed.
            IToken tmpToken = this.Document.Tokens.GetTokenAtOffset(this.Caret.Offset - 1);
            if (IsTokenCommentOrString(tmpToken))
                return;

            tmpToken = SkipSpaceAndLineTerminatorTokenBackward(tmpToken);

            string expr = "";
            bool equationFlag = false;
            // After an identifier, the token before it decides the mode: a '.' makes the chain
            // before the dot the expression, and '=' gives an empty expression with equation mode.
            if (tmpToken.Key == "IdentifierToken")
            {
                if (tmpToken.StartOffset != 0)
                {
                    TokenStream tokenStream = this.Document.GetTokenStream(tmpToken);
                    IToken prevToken = SkipSpaceAndLineTerminatorTokenBackward(tokenStream.ReadReverse());
                    
                    if (this.Document.GetTokenText(prevToken) == ".")
                    {
                        expr = FindChainedExpr(prevToken.StartOffset);
                    }
                    else if (this.Document.GetTokenText(prevToken) == "=")
                    {
                        expr = "";
                        equationFlag = true;
                    }
                }
            }
            else if (this.Caret.Offset > 0)
            {
                // The caret directly follows '.' or '=', so the chain before that token is the
                // expression.
                if (this.Document.GetTokenText(tmpToken) == "." || this.Document.GetTokenText(tmpToken) == "=")
                {
                    expr = FindChainedExpr(tmpToken.StartOffset);

                    if (this.Document.GetTokenText(tmpToken) == "=")
                    {
                        equationFlag = true;
                    }
                }
            }

            if (instantCompletionFlag)
            {
                // For typed letters, the list opens only when no chain was found and the
                // identifier starts at the letter just typed. Typing 'a' after "x = " opens the
                // equation list; typing 'b' to make "ab" does not, nor does typing after "obj.",
                // where the trigger already opened the list.
                if (!string.IsNullOrEmpty(expr) || tmpToken.StartOffset != this.Caret.Offset - 1)
                {
                    return;
                }
            }

            string previousSentences = PreviousSentences();

            IntPtr pBuilder = VeerunNativeMethods.buildIntelliBuilder(m_viewId, expr, previousSentences);

            if (pBuilder == IntPtr.Zero)
                return;

            if (equationFlag)
            {
                // Equation mode tries the equation list first; if it stays empty, the builder's
                // expression is cleared and the plain member list is built instead.
                VeerunNativeMethods.buildEquationList(pBuilder);
                if (IntelliPrompt.MemberList.Count == 0)
                {
                    VeerunNativeMethods.setBuilderExpr(pBuilder, "");
                    VeerunNativeMethods.buildMemberList(pBuilder);
                }
            }
            else
            {
                VeerunNativeMethods.buildMemberList(pBuilder);
            }

            if (IntelliPrompt.MemberList.Count == 0)
            {
                VeerunNativeMethods.freeBuilder(pBuilder);
                return;
            }

            // The list is tied to the start of the current token, so moving the caret before it
            // closes the list.
            m_memberListStartOffset = tmpToken.StartOffset;

            m_IntelliBuilder = pBuilder;
            Focus();

            IntelliPrompt.MemberList.Abort();
            if (tmpToken.Key == "IdentifierToken")
            {
                // After an identifier, its start and length are passed as the list's text range.
                IntelliPrompt.MemberList.Show(tmpToken.StartOffset, tmpToken.Length);
            }
            else
            {
                IntelliPrompt.MemberList.Show();
            }
        }

        private string PreviousSentences()
        {
            // Searches backward for ';' from one character before the selection end.
            FindReplaceOptions options = new FindReplaceOptions();
            options.FindText = ";";
            options.SearchUp = true;

            int startOffset = SelectedView.Selection.EndOffset-1 ; // -1 fix PR6651
            FindReplaceResultSet resultSet;
            FindReplaceResult result;
            do
            {
                resultSet = this.Document.FindReplace.Find(options, startOffset);
                if (resultSet.PastDocumentEnd || resultSet.Count == 0)
                    return "";
                result = resultSet[0];
                startOffset = result.StartOffset;
            } while( result.StartOffset != 0 && (IsTokenCommentOrString(Document.Tokens.GetTokenAtOffset(startOffset))) );

            // A semicolon at offset 0 has no text before it, so the result is empty.
            if (result == null || result.StartOffset == 0)
            {
                return "";
            }

            // Everything before the found semicolon, with '\n' turned into '\r'; for
            // "x=1;\ny=2;\nz." this gives "x=1;\ry=2".
            return this.Document.GetSubstring(0, result.StartOffset).Replace('\n', '\r');
        }

        /// <summary>
        /// Walks backward from offset - 1 and builds a dotted chain: identifiers are kept, a
        /// parenthesized group becomes "()" without its arguments, and a square-bracket group is
        /// dropped. For "a.b(1, 2)[0]." ending at the last dot it returns "a.b()"; an unmatched
        /// bracket returns "".
        /// </summary>
        private string FindChainedExpr(int offset)
        {
            if (offset < 1)
            {
                return "";
            }

            IToken readToken = this.Document.Tokens.GetTokenAtOffset(offset - 1);
            readToken = SkipSpaceAndLineTerminatorTokenBackward(readToken);

            string result = "";

            // The chain ends at any token that is not an identifier or closing bracket, such as an
            // operator or '('.
            while (readToken.Key == "IdentifierToken" || readToken.Key == "CloseParenthesisToken" || readToken.Key == "CloseSquareBraceToken")
            {
                string text = this.Document.GetTokenText(readToken);

                switch (readToken.Key)
                {
                    case "IdentifierToken":
                        result = text + result;
                        break;
                    case "CloseParenthesisToken":
                    case "CloseSquareBraceToken":
                        
                        offset = FindBackwardMatchingBracket(text, readToken.StartOffset);
                        if (offset < 1)
                        {
                            return "";
                        }
                        
                        if (text == ")") 
                        {
                            result = "()" + result;
                        }
                        // Continues from the opening bracket, whose preceding token is read next.
                        readToken = this.Document.Tokens.GetTokenAtOffset(offset);
                        break;
                    default:
                        break;
                }

                if (readToken.StartOffset == 0)
                    break;

                TokenStream tokenStream = this.Document.GetTokenStream(readToken);
                IToken prevToken = tokenStream.ReadReverse();
                prevToken = SkipSpaceAndLineTerminatorTokenBackward(prevToken);

                // Two identifiers in a row end the chain, so "x y" yields only "y".
                if (prevToken.Key == "IdentifierToken" && readToken.Key == "IdentifierToken")
                {
                    break;
                }

                readToken = prevToken;
                // Only a real dot, outside comments and strings, links the next part of the chain.
                if (!IsTokenCommentOrString(readToken) && this.Document.GetTokenText(readToken) == ".")
                {
                    result = "." + result;

                    if (readToken.StartOffset == 0)
                        break;
                    
                    tokenStream = this.Document.GetTokenStream(readToken);
                    readToken = tokenStream.ReadReverse();
                    readToken = SkipSpaceAndLineTerminatorTokenBackward(readToken);

                }
            }
            
            return result;
        }

        /// <summary>
        /// Takes the signature before the first "&lt;br /&gt;", splits its last '(' … ')' span on
        /// commas, wraps the target parameter in &lt;b&gt; and &lt;/b&gt;, and strips those tags
        /// from the others. For "f(int a, int b)&lt;br /&gt;desc" at position 1 the result is
        /// "f(int a,&lt;b&gt; int b&lt;/b&gt;)&lt;br /&gt;desc". isSuccessed is false and the tip
        /// is returned unchanged when there are no parameters or position is past the last one.
        /// </summary>
        private static string BoldParameterAt(string infoTip, int position, out bool isSuccessed)
        {
            string lpInfoTip = infoTip;
            string[] tipParts = lpInfoTip.Split(new String[] { "<br />" }, 2, StringSplitOptions.RemoveEmptyEntries);

            string values = tipParts[0];
            
            int idxLeftBracket = values.LastIndexOf('(');
            int idxRightBracket = values.LastIndexOf(')');

            string tmpParams = values.Substring(idxLeftBracket + 1, idxRightBracket - idxLeftBracket - 1);

            if (string.IsNullOrEmpty(tmpParams.Trim()))
            {
                isSuccessed = false;
                return infoTip;
            }

            string[] strParams = tmpParams.Split(new Char[] { ',' });
            if (position >= strParams.Length)
            {
                isSuccessed = false;
                return infoTip;
            }
            isSuccessed = true;

            for (int i = 0; i < strParams.Length; i++)
            {
                if (i == position)
                {
                    if (!strParams[i].StartsWith("<"))
                    {
                        strParams[i] = strParams[i].Insert(strParams[i].Length, "</b>");
                        strParams[i] = strParams[i].Insert(0, "<b>");
                    }
                }
                else
                {
                    // A bolded part starts with "<" and has the tags at both ends, so three
                    // leading characters ("<b>") and four trailing ones ("</b>") are removed.
                    if (strParams[i].StartsWith("<"))
                    {
                        strParams[i] = strParams[i].Remove(strParams[i].Length - 4, 4);
                        strParams[i] = strParams[i].Remove(0, 3);
                    }
                }
            }

            tmpParams = "";

            foreach(string s in strParams)
            {
                tmpParams += s + ',';
            }
            tmpParams = tmpParams.Remove(tmpParams.Length - 1);

            values = values.Substring(0, idxLeftBracket + 1) + tmpParams + ")";
            if (tipParts.Length == 1)
                return values;

            return values + "<br />" + tipParts[1];
        }
        
        /// <summary>
        /// Counts top-level commas backward from offset to the enclosing '(' and returns that count
        /// as the zero-based argument index; nested ( ) and [ ] groups are skipped whole. Reaching
        /// offset 0 or an unmatched bracket returns -1.
        /// </summary>
        private int CountParameterCommas(int offset)
        {
            int position = 0;
            IToken readToken = this.Document.Tokens.GetTokenAtOffset(offset);
            TokenStream tokenStream = this.Document.GetTokenStream(readToken);
            for (string text = this.Document.GetTokenText(readToken); text != "("; text = this.Document.GetTokenText(readToken))
            {
                switch (text)
                {
                    case ",":
                        ++position;
                        readToken = tokenStream.ReadReverse();
                        continue;
                    case ")":
                    case "]":
                        offset = FindBackwardMatchingBracket(this.Document.GetTokenText(readToken), readToken.StartOffset);
                        if (offset < 1)
                        {
                            return -1;
                        }
                        // Resumes at the token before the matched opener, so that opener is not
                        // taken for the enclosing '('.
                        readToken = this.Document.Tokens.GetTokenAtOffset(offset-1);
                        tokenStream = this.Document.GetTokenStream(readToken);
                        continue;
                    default:
                        if (readToken.StartOffset == 0)
                        {
                            return -1;
                        }
                        readToken = tokenStream.ReadReverse();
                        break;
                }
            }

            return position;
        }

        private void InfoTipsBoldParameterAt(int position)
        {
            // This is the live Info collection, so the rewritten tips are collected first and only
            // then copied back after clearing it.
            StringCollection origInfoTips = IntelliPrompt.ParameterInfo.Info;
            StringCollection newInfoTips = new StringCollection();
            bool[] hasParameterAt = new bool[origInfoTips.Count];

            int index = 0;
            foreach (string s in origInfoTips)
            {
                newInfoTips.Add(BoldParameterAt(s, position, out hasParameterAt[index++]));
            }

            IntelliPrompt.ParameterInfo.Info.Clear();
            foreach (string s in newInfoTips)
            {
                IntelliPrompt.ParameterInfo.Info.Add(s);
            }

            // If the selected overload lacks the current parameter, the first overload that has it
            // is selected. With overloads f(a) and f(a, b), index 0 selected and position 1, index
            // 1 becomes selected.
            if (IntelliPrompt.ParameterInfo.SelectedIndex < hasParameterAt.Length &&
                !hasParameterAt[IntelliPrompt.ParameterInfo.SelectedIndex])
            {
                for (index = 0; index < hasParameterAt.Length; ++index)
                {
                    if (hasParameterAt[index])
                    {
                        IntelliPrompt.ParameterInfo.SelectedIndex = index;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Scans backward from offset - 1 and returns the start offset of
        /// the opener matching bracket. The count starts at 1 for the closing bracket at offset,
        /// and nested pairs raise and lower it. Any bracket other than ")" is treated as "]".
        /// Returns -1 on reaching offset 0 first.
        /// </summary>
        private int FindBackwardMatchingBracket(string bracket, int offset)
        {
            int mismatchedBracket = 1;
            string bracketStart;
            if (bracket == ")")
            {
                bracketStart = "(";
            }
            else
            {
                bracketStart = "[";
            }

            IToken readToken = this.Document.Tokens.GetTokenAtOffset(offset - 1);
            TokenStream tokenStream = this.Document.GetTokenStream(readToken);
            // For the last ")" in "f(g(x))", the scan meets ")" (count 2), "(" at 3 (count 1),
            // then "(" at 1 (count 0) and returns 1.
            while (mismatchedBracket != 0)
            {
                string text = this.Document.GetTokenText(readToken);
                if (text == bracketStart)
                {
                    --mismatchedBracket;
                }
                else if (text == bracket)
                {
                    ++mismatchedBracket;
                }
                else
                {
                    if (readToken.StartOffset == 0)
                    {
                        return -1;
                    }
                }

                if (mismatchedBracket != 0)
                    readToken = tokenStream.ReadReverse();
            }

            return readToken.StartOffset;
        }

        private bool IsTokenCommentOrString(IToken token)
        {
            // Uses the default token key of the token's lexical state, so any token inside a
            // string, character or comment state counts.
            string tokenKey = token.LexicalState.DefaultTokenKey;
            // In a string definition, e.g. "<stuff you want to fool around with>"
            if (tokenKey == "CharacterDefaultToken" || tokenKey == "StringDefaultToken")
                return true;
            // in a comment definition, e.g. <stuff stuff stuff> ! It doesn't care about the break-lines!
            if (tokenKey == "CommentDefaultToken" && token.Key != "EndOfDocumentToken")
                return true;
            // in this case, this place should be a CommentLineTerminatorToken, however, it was EndOfDocumentToken
            // which shows that "this is in a single-line comment definition"
            if (tokenKey == "CommentDefaultToken" && token.Key == "EndOfDocumentToken")
            {
                if (token.StartOffset == 0)
                    return false; // no, it should not be!
                if (this.Document.Tokens.GetTokenAtOffset(token.StartOffset - 1).Key != "CommentLineTerminatorToken")
                    return true;// this is in a comment definition
            }
            return false;
        }

        /// <summary>
        /// Moves backward over whitespace, line terminators and the document
        /// end to the nearest meaningful token. It stops at offset 0.
        /// </summary>
        private IToken SkipSpaceAndLineTerminatorTokenBackward(IToken from)
        {
            IToken token = this.Document.Tokens.GetTokenAtOffset(from.StartOffset);

            while (token.IsWhitespace || token.IsDocumentEnd || token.Key == "LineTerminatorToken")
            {
                if (token.StartOffset == 0)
                    break;

                TokenStream tokenStream = this.Document.GetTokenStream(token);
                token = tokenStream.ReadReverse();
            }
            return token;
        }

        //DEI139875 for R2
        private bool IsFormulaIntellisenseEnabled()
        {
            // Every IntelliSense entry point returns early unless the host setting is on and the
            // box is editable.
            if (VeerunNativeMethods.isFormulaIntellisenseEnabled() && !ReadOnly)
                return true;

            return false;
        }
        #endregion

        /// <summary>
        /// Writes the editor text back to the host view: nothing happens when read-only; otherwise
        /// one native call starts, each line's text goes with its zero-based index, and a final
        /// call accepts the edits. OnLostFocus calls it on every focus loss.
        /// </summary>
        public void UpdateVEEModel()
        {
            if (ReadOnly)
                return;

            // and now set the string for each line
            try
            {
                VeerunNativeMethods.veeViewsMakeModelZEA(m_viewId);
                DocumentLineCollection lines = this.Document.Lines;
                int count = lines.Count;

                for (int i = 0; i < count; ++i)
                {
                    VeerunNativeMethods.veeViewsSetStrDotNet(m_viewId, lines[i].Text, i);
                }

                // now accept the edits and take the view out of edit mode
                VeerunNativeMethods.veeViewsDoFullAcceptDotNet(m_viewId);
            }
            catch (Exception)
            {
                // if the exception is 'connection error' when exiting VEE.
                // we just ignore it. (DT6430)
            }
        }
        
        #region undo redo
        /// <summary>
        /// Undo and Redo act on the document's own stack; UndoActionName and RedoActionName name
        /// the step each would take.
        /// </summary>
        public void Undo()
        {
            this.Document.UndoRedo.Undo();
        }
        public void Redo()
        {
            this.Document.UndoRedo.Redo();
        }
        #endregion
    }
}
