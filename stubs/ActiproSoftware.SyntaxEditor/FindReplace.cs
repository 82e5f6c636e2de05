// Stand-in for the ActiproSoftware syntax editor's find, and its span indicator layers.
using System;
using System.Collections.Generic;

namespace ActiproSoftware.SyntaxEditor
{
    public class FindReplaceOptions
    {
        private string m_findText = string.Empty;
        private bool m_searchUp;

        public string FindText
        {
            get { return m_findText; }
            set { m_findText = value ?? string.Empty; }
        }

        /// <summary>Searches toward the document start, for a match that starts before the start offset.</summary>
        public bool SearchUp
        {
            get { return m_searchUp; }
            set { m_searchUp = value; }
        }
    }

    public class FindReplaceResult
    {
        private readonly int m_startOffset;
        private readonly int m_length;

        internal FindReplaceResult(int startOffset, int length)
        {
            m_startOffset = startOffset;
            m_length = length;
        }

        public int StartOffset { get { return m_startOffset; } }
        public int Length { get { return m_length; } }
    }

    public class FindReplaceResultSet
    {
        private readonly List<FindReplaceResult> m_results = new List<FindReplaceResult>();
        private readonly bool m_pastDocumentEnd;

        internal FindReplaceResultSet(bool pastDocumentEnd)
        {
            m_pastDocumentEnd = pastDocumentEnd;
        }

        /// <summary>True when the search started outside the document.</summary>
        public bool PastDocumentEnd { get { return m_pastDocumentEnd; } }
        public int Count { get { return m_results.Count; } }
        public FindReplaceResult this[int index] { get { return m_results[index]; } }

        internal void Add(FindReplaceResult result)
        {
            m_results.Add(result);
        }
    }

    /// <summary>Finds text in a document.</summary>
    public class FindReplace
    {
        private readonly Document m_document;

        internal FindReplace(Document document)
        {
            m_document = document;
        }

        /// <summary>Finds the first match of options.FindText from startOffset, up or down.</summary>
        public FindReplaceResultSet Find(FindReplaceOptions options, int startOffset)
        {
            string text = m_document.Text;
            string find = options.FindText;
            FindReplaceResultSet set = new FindReplaceResultSet(startOffset < 0 || startOffset > text.Length);
            if (set.PastDocumentEnd || find.Length == 0)
            {
                return set;
            }
            // SearchUp is the only option this stub reads, and every match is ordinal and
            // case-sensitive; Actipro's FindReplaceOptions also offers case-insensitive,
            // whole-word and pattern searches, which this stub does not do.
            int index;
            if (options.SearchUp)
            {
                index = -1;
                for (int i = Math.Min(startOffset - 1, text.Length - find.Length); i >= 0; i--)
                {
                    if (string.CompareOrdinal(text, i, find, 0, find.Length) == 0)
                    {
                        index = i;
                        break;
                    }
                }
            }
            else
            {
                index = text.IndexOf(find, startOffset, StringComparison.Ordinal);
            }
            if (index >= 0)
            {
                set.Add(new FindReplaceResult(index, find.Length));
            }
            return set;
        }
    }

    /// <summary>A named set of marked spans (e.g. errors) of a document.</summary>
    public class SpanIndicatorLayer
    {
        private readonly string m_key;
        private readonly List<FindReplaceResult> m_spans = new List<FindReplaceResult>();

        public SpanIndicatorLayer(string key)
        {
            m_key = key;
        }

        public string Key { get { return m_key; } }
        public int Count { get { return m_spans.Count; } }

        public void Add(int startOffset, int length)
        {
            m_spans.Add(new FindReplaceResult(startOffset, length));
        }

        public void Clear()
        {
            m_spans.Clear();
        }
    }

    public class SpanIndicatorLayerCollection
    {
        private readonly List<SpanIndicatorLayer> m_layers = new List<SpanIndicatorLayer>();

        /// <summary>The layer with the key, or null.</summary>
        public SpanIndicatorLayer this[string key]
        {
            get { return m_layers.Find(delegate(SpanIndicatorLayer l) { return l.Key == key; }); }
        }

        public void Add(SpanIndicatorLayer layer)
        {
            m_layers.Add(layer);
        }
    }
}
