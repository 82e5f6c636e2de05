// Stand-in for the ActiproSoftware SyntaxEditor control, built on Windows Forms' RichTextBox: the
// document, caret, selection, typing events, triggers, member list and parameter tip the callers use.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.Drawing;

namespace ActiproSoftware.SyntaxEditor
{
    /// <summary>A code editor over a RichTextBox.</summary>
    public class SyntaxEditor : RichTextBox
    {
        private const int WM_CHAR = 0x0102;

        private readonly Document m_document;
        private readonly Caret m_caret;
        private readonly EditorView m_view;
        private readonly IntelliPrompt m_intelliPrompt;
        private VisualStudio2005SyntaxEditorRenderer m_renderer;
        private string m_lastText = string.Empty;
        private int m_lastCaretOffset;
        private Keys m_lastKeyData;
        private KeyTypingEventArgs m_typing;
        private int m_selectionMarginWidth;
        private bool m_indicatorMarginVisible = true;
        private bool m_indentationGuidesVisible = true;
        private bool m_bracketHighlightingVisible;
        private bool m_bracketHighlightingInclusive;
        private SyntaxEditorSplitType m_splitType = SyntaxEditorSplitType.None;
        private bool m_colouring;
        private ScrollBarType m_scrollBarType = ScrollBarType.Both;

        public event KeyTypingEventHandler KeyTyping;
        public event KeyTypedEventHandler KeyTyped;
        public event TriggerEventHandler TriggerActivated;
        public event CancelEventHandler IntelliPromptMemberListClosed;
        public event EventHandler IntelliPromptMemberListItemDescriptionRequested;

        public SyntaxEditor()
        {
            m_document = new Document(this);
            m_caret = new Caret(this);
            m_view = new EditorView(this);
            m_intelliPrompt = new IntelliPrompt(this);
            m_lastText = Text;
            DetectUrls = false;
        }

        #region Properties

        public Document Document { get { return m_document; } }
        public Caret Caret { get { return m_caret; } }
        public EditorView SelectedView { get { return m_view; } }
        public IntelliPrompt IntelliPrompt { get { return m_intelliPrompt; } }

        /// <summary>Width asked for the selection margin at the left; 0 hides the text box's margin.</summary>
        public int SelectionMarginWidth
        {
            get { return m_selectionMarginWidth; }
            set
            {
                m_selectionMarginWidth = value;
                // A positive value only turns on the text box's own selection margin, whose size
                // the text box sets, so the number is stored but not used for drawing; Actipro's
                // control draws its selection margin at the width given.
                ShowSelectionMargin = value > 0;
            }
        }

        /// <summary>The text box takes the horizontal and vertical bits; other bits of a value are kept only here.</summary>
        public ScrollBarType ScrollBarType
        {
            get { return m_scrollBarType; }
            set
            {
                m_scrollBarType = value;
                ScrollBars = (RichTextBoxScrollBars)((int)value & (int)ScrollBarType.Both);
            }
        }

        // The following are kept for the callers; the text box has no indicator margin, indentation
        // guides, split views or bracket highlighting of its own.
        public bool IndicatorMarginVisible
        {
            get { return m_indicatorMarginVisible; }
            set { m_indicatorMarginVisible = value; }
        }

        public bool IndentationGuidesVisible
        {
            get { return m_indentationGuidesVisible; }
            set { m_indentationGuidesVisible = value; }
        }

        public bool BracketHighlightingVisible
        {
            get { return m_bracketHighlightingVisible; }
            set { m_bracketHighlightingVisible = value; }
        }

        public bool BracketHighlightingInclusive
        {
            get { return m_bracketHighlightingInclusive; }
            set { m_bracketHighlightingInclusive = value; }
        }

        public SyntaxEditorSplitType SplitType
        {
            get { return m_splitType; }
            set { m_splitType = value; }
        }

        /// <summary>The renderer set, or null.</summary>
        public VisualStudio2005SyntaxEditorRenderer Renderer
        {
            get { return m_renderer; }
            set
            {
                if (m_renderer != null)
                {
                    m_renderer.Changed -= Renderer_Changed;
                }
                m_renderer = value;
                if (m_renderer != null)
                {
                    m_renderer.Changed += Renderer_Changed;
                    ApplyRenderer();
                }
            }
        }

        /// <summary>The renderer in use: the one set, or a default one.</summary>
        public VisualStudio2005SyntaxEditorRenderer RendererResolved
        {
            get
            {
                if (m_renderer == null)
                {
                    Renderer = new VisualStudio2005SyntaxEditorRenderer();
                }
                return m_renderer;
            }
        }

        #endregion

        #region Overridable events

        protected virtual void OnKeyTyping(KeyTypingEventArgs e)
        {
            if (KeyTyping != null)
            {
                KeyTyping(this, e);
            }
        }

        protected virtual void OnKeyTyped(KeyTypedEventArgs e)
        {
            if (KeyTyped != null)
            {
                KeyTyped(this, e);
            }
        }

        protected virtual void OnTriggerActivated(TriggerEventArgs e)
        {
            if (TriggerActivated != null)
            {
                TriggerActivated(this, e);
            }
        }

        /// <summary>Raised through the text box's SelectionChanged event, with the caret's last position.</summary>
        protected virtual void OnSelectionChanged(SelectionEventArgs e)
        {
            base.OnSelectionChanged(e);
        }

        protected virtual void OnIntelliPromptMemberListClosed(CancelEventArgs e)
        {
            if (IntelliPromptMemberListClosed != null)
            {
                IntelliPromptMemberListClosed(this, e);
            }
        }

        protected virtual void OnIntelliPromptMemberListItemDescriptionRequested(EventArgs e)
        {
            if (IntelliPromptMemberListItemDescriptionRequested != null)
            {
                IntelliPromptMemberListItemDescriptionRequested(this, e);
            }
        }

        internal void RaiseMemberListClosed(CancelEventArgs e)
        {
            OnIntelliPromptMemberListClosed(e);
        }

        internal void RaiseMemberListItemDescriptionRequested()
        {
            OnIntelliPromptMemberListItemDescriptionRequested(EventArgs.Empty);
        }

        #endregion

        #region Text box overrides

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (m_document == null)
            {
                return;
            }
            string text = Text;
            string last = m_lastText;
            m_lastText = text;
            // The change is the part between the common start and the common end.
            int prefix = 0;
            int max = Math.Min(text.Length, last.Length);
            while (prefix < max && text[prefix] == last[prefix])
            {
                prefix++;
            }
            int suffix = 0;
            while (suffix < max - prefix && text[text.Length - 1 - suffix] == last[last.Length - 1 - suffix])
            {
                suffix++;
            }
            if (prefix == text.Length && text.Length == last.Length)
            {
                return;
            }
            DocumentModificationEventArgs change = new DocumentModificationEventArgs(prefix,
                last.Substring(prefix, last.Length - prefix - suffix), text.Substring(prefix, text.Length - prefix - suffix));
            m_document.UndoRedo.Record(change);
            m_document.OnTextChanged(change);
            Colour();
        }

        /// <summary>Draws each token in the colour the language gives its key, the rest in ForeColor.</summary>
        internal void Colour()
        {
            if (m_colouring || m_document.Language.Styles.Count == 0)
            {
                return;
            }
            m_colouring = true;
            int start = SelectionStart, length = SelectionLength;
            TokenCollection tokens = m_document.Tokens;
            for (int i = 0; i < tokens.Count; i++)
            {
                Color colour;
                Select(tokens[i].StartOffset, tokens[i].Length);
                SelectionColor = m_document.Language.Styles.TryGetValue(tokens[i].Key, out colour) ? colour : ForeColor;
            }
            Select(start, length);
            m_colouring = false;
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            if (m_colouring)
            {
                return;
            }
            if (m_document == null)
            {
                base.OnSelectionChanged(e);
                return;
            }
            DocumentPosition last = m_document.OffsetToPosition(Math.Min(m_lastCaretOffset, TextLength));
            m_lastCaretOffset = m_caret.Offset;
            if (m_typing == null)
            {
                m_intelliPrompt.MemberList.OnEditorChanged('\0');
            }
            OnSelectionChanged(new SelectionEventArgs(last));
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            m_lastKeyData = e.KeyData;
            if (m_intelliPrompt.MemberList.HandleKey(e.KeyData))
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                return;
            }
            if (e.KeyData == Keys.Escape && m_intelliPrompt.ParameterInfo.Visible)
            {
                m_intelliPrompt.ParameterInfo.Hide();
            }
            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            char c = e.KeyChar;
            if (e.Handled || ReadOnly || (c < ' ' && c != '\t' && c != '\r' && c != '\n'))
            {
                return;
            }
            KeyTypingEventArgs typing = new KeyTypingEventArgs(c, m_lastKeyData);
            OnKeyTyping(typing);
            if (typing.Cancel)
            {
                e.Handled = true;
                return;
            }
            m_typing = typing;
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_CHAR && m_typing != null)
            {
                // The character is in the text now: follow it with the member list, then report it.
                KeyTypingEventArgs typing = m_typing;
                m_typing = null;
                m_intelliPrompt.MemberList.OnEditorChanged(typing.KeyChar);
                OnKeyTyped(new KeyTypedEventArgs(typing.KeyChar, typing.KeyData));
                Trigger trigger = m_document.Language.TriggerFor(typing.KeyChar);
                if (trigger != null)
                {
                    OnTriggerActivated(new TriggerEventArgs(trigger));
                }
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Undo and redo go through the document's own history.
            if (keyData == (Keys.Control | Keys.Z))
            {
                m_document.UndoRedo.Undo();
                return true;
            }
            if (keyData == (Keys.Control | Keys.Y))
            {
                m_document.UndoRedo.Redo();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_intelliPrompt != null)
            {
                m_intelliPrompt.MemberList.Dispose();
                m_intelliPrompt.ParameterInfo.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>Replaces length characters at offset with text, leaving the caret after it.</summary>
        internal void ReplaceText(int offset, int length, string text)
        {
            bool readOnly = ReadOnly;
            ReadOnly = false;
            Select(offset, length);
            SelectedText = text;
            Select(offset + text.Length, 0);
            ReadOnly = readOnly;
        }

        private void Renderer_Changed(object sender, EventArgs e)
        {
            ApplyRenderer();
        }

        private void ApplyRenderer()
        {
            SimpleBorder border = m_renderer.Border;
            if (border != null)
            {
                switch (border.Style)
                {
                    case SimpleBorderStyle.None: BorderStyle = BorderStyle.None; break;
                    case SimpleBorderStyle.Flat: BorderStyle = BorderStyle.FixedSingle; break;
                    default: BorderStyle = BorderStyle.Fixed3D; break;
                }
            }
            // Only a solid fill reaches the screen, as the editor's back colour, and any other
            // fill is stored on the renderer but not drawn; Actipro's renderer paints the text
            // area with whatever fill it is given.
            SolidColorBackgroundFill fill = m_renderer.TextAreaBackgroundFill as SolidColorBackgroundFill;
            if (fill != null)
            {
                base.BackColor = fill.Color;
            }
        }
    }

    /// <summary>Look of the editor: its border and the text area's background.</summary>
    public class VisualStudio2005SyntaxEditorRenderer
    {
        private SimpleBorder m_border;
        private BackgroundFill m_textAreaBackgroundFill;

        internal event EventHandler Changed;

        public SimpleBorder Border
        {
            get { return m_border; }
            set
            {
                m_border = value;
                OnChanged();
            }
        }

        /// <summary>Background of the text; a solid colour becomes the editor's back colour.</summary>
        public BackgroundFill TextAreaBackgroundFill
        {
            get { return m_textAreaBackgroundFill; }
            set
            {
                m_textAreaBackgroundFill = value;
                OnChanged();
            }
        }

        private void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }
}
