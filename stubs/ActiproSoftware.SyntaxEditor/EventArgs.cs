// Stand-in for the ActiproSoftware syntax editor's event arguments, caret, selection and view.
using System;
using System.Windows.Forms;

namespace ActiproSoftware.SyntaxEditor
{
    /// <summary>A character is about to be typed; Cancel keeps it out of the text.</summary>
    public class KeyTypingEventArgs : EventArgs
    {
        private readonly char m_keyChar;
        private readonly Keys m_keyData;
        private bool m_cancel;

        public KeyTypingEventArgs(char keyChar, Keys keyData)
        {
            m_keyChar = keyChar;
            m_keyData = keyData;
        }

        public char KeyChar { get { return m_keyChar; } }
        public Keys KeyData { get { return m_keyData; } }

        public bool Cancel
        {
            get { return m_cancel; }
            set { m_cancel = value; }
        }
    }

    /// <summary>A character was typed into the text.</summary>
    public class KeyTypedEventArgs : EventArgs
    {
        private readonly char m_keyChar;
        private readonly Keys m_keyData;

        public KeyTypedEventArgs(char keyChar, Keys keyData)
        {
            m_keyChar = keyChar;
            m_keyData = keyData;
        }

        public char KeyChar { get { return m_keyChar; } }
        public Keys KeyData { get { return m_keyData; } }
    }

    /// <summary>The selection or caret moved; LastCaretDocumentPosition is where the caret was.</summary>
    public class SelectionEventArgs : EventArgs
    {
        private readonly DocumentPosition m_lastCaretDocumentPosition;

        public SelectionEventArgs(DocumentPosition lastCaretDocumentPosition)
        {
            m_lastCaretDocumentPosition = lastCaretDocumentPosition;
        }

        public DocumentPosition LastCaretDocumentPosition { get { return m_lastCaretDocumentPosition; } }
    }

    /// <summary>A trigger character of the language was typed.</summary>
    public class TriggerEventArgs : EventArgs
    {
        private readonly Trigger m_trigger;

        public TriggerEventArgs(Trigger trigger)
        {
            m_trigger = trigger;
        }

        public Trigger Trigger { get { return m_trigger; } }
    }

    public delegate void KeyTypingEventHandler(object sender, KeyTypingEventArgs e);
    public delegate void KeyTypedEventHandler(object sender, KeyTypedEventArgs e);
    public delegate void TriggerEventHandler(object sender, TriggerEventArgs e);

    /// <summary>The insertion point of an editor.</summary>
    public class Caret
    {
        private readonly SyntaxEditor m_owner;
        private int m_insertWidth = 1;

        internal Caret(SyntaxEditor owner)
        {
            m_owner = owner;
        }

        public int Offset
        {
            get { return m_owner.SelectionStart + m_owner.SelectionLength; }
            set { m_owner.Select(value, 0); }
        }

        /// <summary>Width in pixels of the caret in insert mode (kept; the text box draws its own caret).</summary>
        public int InsertWidth
        {
            get { return m_insertWidth; }
            set { m_insertWidth = value; }
        }
    }

    /// <summary>The selected range of an editor.</summary>
    public class Selection
    {
        private readonly SyntaxEditor m_owner;

        internal Selection(SyntaxEditor owner)
        {
            m_owner = owner;
        }

        public int StartOffset { get { return m_owner.SelectionStart; } }
        public int EndOffset { get { return m_owner.SelectionStart + m_owner.SelectionLength; } }
        public int Length { get { return m_owner.SelectionLength; } }

        public void SelectAll()
        {
            m_owner.SelectAll();
        }

        /// <summary>Puts the caret at the start of its line, selecting nothing.</summary>
        public void MoveToLineStart()
        {
            string text = m_owner.Text;
            int offset = Math.Min(m_owner.SelectionStart, text.Length);
            int start = offset == 0 ? 0 : text.LastIndexOf('\n', offset - 1) + 1;
            m_owner.Select(start, 0);
        }

        /// <summary>Extends the selection from its start to the end of the line.</summary>
        public void SelectToLineEnd()
        {
            string text = m_owner.Text;
            int start = m_owner.SelectionStart;
            int end = text.IndexOf('\n', start);
            m_owner.Select(start, (end < 0 ? text.Length : end) - start);
        }
    }

    /// <summary>The view of the document being edited.</summary>
    public class EditorView
    {
        private readonly SyntaxEditor m_owner;
        private readonly Selection m_selection;

        internal EditorView(SyntaxEditor owner)
        {
            m_owner = owner;
            m_selection = new Selection(owner);
        }

        public Selection Selection { get { return m_selection; } }
        public string SelectedText { get { return m_owner.SelectedText; } }
    }

    /// <summary>Scroll bars the editor shows; the values are those of the text box's scroll bar setting.</summary>
    public enum ScrollBarType
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        Both = 3
    }

    /// <summary>How the editor may be split into views (this stand-in shows one view).</summary>
    public enum SyntaxEditorSplitType
    {
        None
    }
}
