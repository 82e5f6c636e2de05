// Stand-in for the ActiproSoftware syntax editor's tokens: a plain tokeniser (words, numbers,
// strings, comments, operators) over the document text, set up by the language XML (see Language).
using System;
using System.Collections.Generic;

namespace ActiproSoftware.SyntaxEditor
{
    /// <summary>A run of text with a key naming its kind.</summary>
    public interface IToken
    {
        string Key { get; }
        int StartOffset { get; }
        int Length { get; }
        bool IsWhitespace { get; }
        bool IsDocumentEnd { get; }
        LexicalState LexicalState { get; }
    }

    /// <summary>The state a token is read in: default text, a string, a character literal or a comment.</summary>
    public class LexicalState
    {
        /// <summary>
        /// Only these four fixed states exist in this stub, whereas in Actipro's editor the lexical
        /// states and their default token keys come from the language definition.
        /// </summary>
        internal static readonly LexicalState Default = new LexicalState("DefaultState", "DefaultToken");
        internal static readonly LexicalState String = new LexicalState("StringState", "StringDefaultToken");
        internal static readonly LexicalState Character = new LexicalState("CharacterState", "CharacterDefaultToken");
        internal static readonly LexicalState Comment = new LexicalState("CommentState", "CommentDefaultToken");

        private readonly string m_key;
        private readonly string m_defaultTokenKey;

        private LexicalState(string key, string defaultTokenKey)
        {
            m_key = key;
            m_defaultTokenKey = defaultTokenKey;
        }

        public string Key
        {
            get { return m_key; }
        }

        /// <summary>Key of the text that this state holds, e.g. "StringDefaultToken".</summary>
        public string DefaultTokenKey
        {
            get { return m_defaultTokenKey; }
        }
    }

    internal class Token : IToken
    {
        private readonly string m_key;
        private readonly int m_start;
        private readonly int m_length;
        private readonly LexicalState m_state;
        internal int Index;

        internal Token(string key, int start, int length, LexicalState state)
        {
            m_key = key;
            m_start = start;
            m_length = length;
            m_state = state;
        }

        public string Key { get { return m_key; } }
        public int StartOffset { get { return m_start; } }
        public int Length { get { return m_length; } }
        public bool IsWhitespace { get { return m_key == "WhitespaceToken"; } }
        public bool IsDocumentEnd { get { return m_key == "EndOfDocumentToken"; } }
        public LexicalState LexicalState { get { return m_state; } }
    }

    /// <summary>The tokens of a document in order, the last one being the end of the document.</summary>
    public class TokenCollection
    {
        private readonly List<Token> m_tokens;

        internal TokenCollection(string text, Language language)
        {
            m_tokens = Tokenize(text, language);
            for (int i = 0; i < m_tokens.Count; i++)
            {
                m_tokens[i].Index = i;
            }
        }

        public int Count
        {
            get { return m_tokens.Count; }
        }

        public IToken this[int index]
        {
            get { return m_tokens[index]; }
        }

        /// <summary>The token holding offset; before the start gives the first, past the end the end token.</summary>
        public IToken GetTokenAtOffset(int offset)
        {
            int low = 0, high = m_tokens.Count - 1;
            while (low < high)
            {
                int mid = (low + high + 1) / 2;
                if (m_tokens[mid].StartOffset <= offset)
                {
                    low = mid;
                }
                else
                {
                    high = mid - 1;
                }
            }
            return m_tokens[low];
        }

        internal int IndexOf(IToken token)
        {
            Token own = token as Token;
            if (own != null && own.Index < m_tokens.Count && m_tokens[own.Index] == own)
            {
                return own.Index;
            }
            return ((Token)GetTokenAtOffset(token.StartOffset)).Index;
        }

        internal Token Get(int index)
        {
            return m_tokens[index];
        }

        /// <summary>
        /// Here the token keys and the rules that split the text are fixed in code, with the
        /// language XML giving only comment starts and delimiters; in Actipro's editor both the
        /// keys and the rules come from the language definition's patterns.
        /// </summary>
        private static List<Token> Tokenize(string text, Language language)
        {
            List<Token> tokens = new List<Token>();
            int i = 0;
            LexicalState endState = LexicalState.Default;
            while (i < text.Length)
            {
                char c = text[i];
                int start = i;
                string comment = language.LineCommentAt(text, i);
                if (comment != null)
                {
                    while (i < text.Length && text[i] != '\n')
                    {
                        i++;
                    }
                    tokens.Add(new Token("CommentToken", start, i - start, LexicalState.Comment));
                    if (i < text.Length)
                    {
                        tokens.Add(new Token("CommentLineTerminatorToken", i, 1, LexicalState.Default));
                        i++;
                    }
                    else
                    {
                        endState = LexicalState.Comment;
                    }
                    continue;
                }
                endState = LexicalState.Default;
                if (c == '\n')
                {
                    tokens.Add(new Token("LineTerminatorToken", i++, 1, LexicalState.Default));
                }
                else if (c == ' ' || c == '\t' || c == '\r')
                {
                    while (i < text.Length && (text[i] == ' ' || text[i] == '\t' || text[i] == '\r'))
                    {
                        i++;
                    }
                    tokens.Add(new Token("WhitespaceToken", start, i - start, LexicalState.Default));
                }
                else if (c == language.StringDelimiter || c == language.CharacterDelimiter)
                {
                    // A literal runs to its closing delimiter, a backslash escaping the next character.
                    bool isString = c == language.StringDelimiter;
                    i++;
                    bool closed = false;
                    while (i < text.Length && text[i] != '\n')
                    {
                        if (text[i] == '\\' && i + 1 < text.Length && text[i + 1] != '\n')
                        {
                            i += 2;
                            continue;
                        }
                        if (text[i++] == c)
                        {
                            closed = true;
                            break;
                        }
                    }
                    LexicalState state = isString ? LexicalState.String : LexicalState.Character;
                    tokens.Add(new Token(isString ? "StringToken" : "CharacterToken", start, i - start, state));
                    if (!closed && i >= text.Length)
                    {
                        endState = state;
                    }
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_'))
                    {
                        i++;
                    }
                    tokens.Add(new Token("IdentifierToken", start, i - start, LexicalState.Default));
                }
                else if (char.IsDigit(c))
                {
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '.' || text[i] == '_'))
                    {
                        i++;
                    }
                    tokens.Add(new Token("NumberToken", start, i - start, LexicalState.Default));
                }
                else
                {
                    tokens.Add(new Token(OperatorKey(c), i++, 1, LexicalState.Default));
                }
            }
            tokens.Add(new Token("EndOfDocumentToken", text.Length, 0, endState));
            return tokens;
        }

        private static string OperatorKey(char c)
        {
            switch (c)
            {
                case '(': return "OpenParenthesisToken";
                case ')': return "CloseParenthesisToken";
                case '[': return "OpenSquareBraceToken";
                case ']': return "CloseSquareBraceToken";
                default: return "OperatorToken";
            }
        }
    }

    /// <summary>Reads tokens backward from a token.</summary>
    public class TokenStream
    {
        private readonly TokenCollection m_tokens;
        private int m_index;

        internal TokenStream(TokenCollection tokens, int index)
        {
            m_tokens = tokens;
            m_index = index;
        }

        /// <summary>The token before the last one read (at first, before the token the stream was made at).</summary>
        public IToken ReadReverse()
        {
            Token token = m_tokens.Get(m_index - 1);
            m_index--;
            return token;
        }
    }
}
