// Stand-in for the ActiproSoftware syntax editor's document: the text of the RichTextBox that owns
// it, with lines, tokens, undo/redo, find and a language loaded from XML.
using System;
using System.Collections.Generic;
using System.IO;

namespace ActiproSoftware.SyntaxEditor
{
    public delegate void DocumentModificationEventHandler(object sender, DocumentModificationEventArgs e);

    /// <summary>A change of the document text: at Offset, DeletedText was replaced by InsertedText.</summary>
    public class DocumentModificationEventArgs : EventArgs
    {
        private readonly int m_offset;
        private readonly string m_deletedText;
        private readonly string m_insertedText;

        public DocumentModificationEventArgs(int offset, string deletedText, string insertedText)
        {
            m_offset = offset;
            m_deletedText = deletedText;
            m_insertedText = insertedText;
        }

        public int Offset { get { return m_offset; } }
        public string DeletedText { get { return m_deletedText; } }
        public string InsertedText { get { return m_insertedText; } }
    }

    /// <summary>A line and a character in that line, both from 0.</summary>
    public struct DocumentPosition
    {
        private readonly int m_line;
        private readonly int m_character;

        public DocumentPosition(int line, int character)
        {
            m_line = line;
            m_character = character;
        }

        public int Line { get { return m_line; } }
        public int Character { get { return m_character; } }
    }

    /// <summary>One line of the document, without its line break.</summary>
    public class DocumentLine
    {
        private readonly string m_text;
        private readonly int m_startOffset;

        internal DocumentLine(string text, int startOffset)
        {
            m_text = text;
            m_startOffset = startOffset;
        }

        public string Text { get { return m_text; } }
        public int StartOffset { get { return m_startOffset; } }
    }

    public class DocumentLineCollection
    {
        private readonly List<DocumentLine> m_lines = new List<DocumentLine>();

        internal DocumentLineCollection(string text)
        {
            int start = 0;
            while (true)
            {
                int end = text.IndexOf('\n', start);
                if (end < 0)
                {
                    m_lines.Add(new DocumentLine(text.Substring(start).TrimEnd('\r'), start));
                    break;
                }
                m_lines.Add(new DocumentLine(text.Substring(start, end - start).TrimEnd('\r'), start));
                start = end + 1;
            }
        }

        public int Count { get { return m_lines.Count; } }
        public DocumentLine this[int index] { get { return m_lines[index]; } }
    }

    /// <summary>The text of a SyntaxEditor.</summary>
    public class Document
    {
        private readonly SyntaxEditor m_owner;
        private readonly DocumentUndoRedo m_undoRedo;
        private readonly FindReplace m_findReplace;
        private readonly SpanIndicatorLayerCollection m_spanIndicatorLayers = new SpanIndicatorLayerCollection();
        private Language m_language = new Language();
        private TokenCollection m_tokens;

        public event DocumentModificationEventHandler TextChanged;

        internal Document(SyntaxEditor owner)
        {
            m_owner = owner;
            m_undoRedo = new DocumentUndoRedo(owner);
            m_findReplace = new FindReplace(this);
        }

        public string Text
        {
            get { return m_owner.Text; }
            set { m_owner.Text = value; }
        }

        public bool ReadOnly
        {
            get { return m_owner.ReadOnly; }
            set { m_owner.ReadOnly = value; }
        }

        public bool Multiline
        {
            get { return m_owner.Multiline; }
            set { m_owner.Multiline = value; }
        }

        public DocumentUndoRedo UndoRedo { get { return m_undoRedo; } }
        public FindReplace FindReplace { get { return m_findReplace; } }
        public SpanIndicatorLayerCollection SpanIndicatorLayers { get { return m_spanIndicatorLayers; } }

        public DocumentLineCollection Lines
        {
            get { return new DocumentLineCollection(Text); }
        }

        public TokenCollection Tokens
        {
            get
            {
                if (m_tokens == null)
                {
                    m_tokens = new TokenCollection(Text, m_language);
                }
                return m_tokens;
            }
        }

        internal Language Language
        {
            get { return m_language; }
        }

        /// <summary>Reads the language (triggers, comments, literals) from XML in the format Language.cs describes.</summary>
        public void LoadLanguageFromXml(Stream stream, int options)
        {
            m_language = Language.Read(stream);
            m_tokens = null;
            m_owner.Colour();
        }

        public string GetSubstring(int offset, int length)
        {
            return Text.Substring(offset, length);
        }

        public string GetTokenText(IToken token)
        {
            return Text.Substring(token.StartOffset, token.Length);
        }

        /// <summary>A stream that reads backward from token.</summary>
        public TokenStream GetTokenStream(IToken token)
        {
            return new TokenStream(Tokens, Tokens.IndexOf(token));
        }

        public int PositionToOffset(DocumentPosition position)
        {
            DocumentLineCollection lines = Lines;
            DocumentLine line = lines[Math.Min(position.Line, lines.Count - 1)];
            return line.StartOffset + position.Character;
        }

        public DocumentPosition OffsetToPosition(int offset)
        {
            DocumentLineCollection lines = Lines;
            int line = 0;
            while (line + 1 < lines.Count && lines[line + 1].StartOffset <= offset)
            {
                line++;
            }
            return new DocumentPosition(line, offset - lines[line].StartOffset);
        }

        internal void OnTextChanged(DocumentModificationEventArgs e)
        {
            m_tokens = null;
            if (TextChanged != null)
            {
                TextChanged(this, e);
            }
        }
    }

    /// <summary>Names of the undo or redo steps, the most recent last.</summary>
    public class UndoRedoStack
    {
        internal readonly List<UndoStep> Steps = new List<UndoStep>();

        public int Count { get { return Steps.Count; } }

        public string GetName(int index)
        {
            return Steps[index].Name;
        }
    }

    internal class UndoStep
    {
        internal string Name;
        internal int Offset;
        internal string Deleted;
        internal string Inserted;
    }

    /// <summary>Undo and redo of the document's changes.</summary>
    public class DocumentUndoRedo
    {
        private readonly SyntaxEditor m_owner;
        private readonly UndoRedoStack m_undoStack = new UndoRedoStack();
        private readonly UndoRedoStack m_redoStack = new UndoRedoStack();
        private bool m_applying;

        internal DocumentUndoRedo(SyntaxEditor owner)
        {
            m_owner = owner;
        }

        public bool CanUndo { get { return m_undoStack.Count > 0; } }
        public bool CanRedo { get { return m_redoStack.Count > 0; } }
        public UndoRedoStack UndoStack { get { return m_undoStack; } }
        public UndoRedoStack RedoStack { get { return m_redoStack; } }

        public void Undo()
        {
            Apply(m_undoStack, m_redoStack, true);
        }

        public void Redo()
        {
            Apply(m_redoStack, m_undoStack, false);
        }

        private void Apply(UndoRedoStack from, UndoRedoStack to, bool undo)
        {
            if (from.Count == 0)
            {
                return;
            }
            UndoStep step = from.Steps[from.Count - 1];
            from.Steps.RemoveAt(from.Count - 1);
            m_applying = true;
            try
            {
                string remove = undo ? step.Inserted : step.Deleted;
                string insert = undo ? step.Deleted : step.Inserted;
                m_owner.ReplaceText(step.Offset, remove.Length, insert);
            }
            finally
            {
                m_applying = false;
            }
            to.Steps.Add(step);
        }

        /// <summary>Records a change; typing character after character makes one step.</summary>
        internal void Record(DocumentModificationEventArgs e)
        {
            if (m_applying)
            {
                return;
            }
            m_redoStack.Steps.Clear();
            List<UndoStep> steps = m_undoStack.Steps;
            UndoStep last = steps.Count > 0 ? steps[steps.Count - 1] : null;
            if (last != null && last.Name == "Typing" && e.DeletedText.Length == 0 && e.InsertedText.Length == 1 &&
                e.Offset == last.Offset + last.Inserted.Length)
            {
                last.Inserted += e.InsertedText;
                return;
            }
            UndoStep step = new UndoStep();
            step.Offset = e.Offset;
            step.Deleted = e.DeletedText;
            step.Inserted = e.InsertedText;
            if (e.DeletedText.Length == 0)
            {
                step.Name = e.InsertedText.Length == 1 ? "Typing" : "Insert";
            }
            else
            {
                step.Name = e.InsertedText.Length == 0 ? "Delete" : "Replace";
            }
            steps.Add(step);
        }
    }
}
