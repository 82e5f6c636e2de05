using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using Agilent.Vee.Ide.Properties;

namespace Agilent.Vee.Ide
{
    #region class MenuParser
    /// <summary>
    /// Reads a text menu file (the embedded MainMenu.txt and custom *.mnu files) into menu items.
    /// <code>
    /// # A comment runs to the end of the line.
    /// "&amp;File" {                                  a menu: its items go between the braces
    ///     "&amp;Open...\aCtrl+O" Exec="open:" VisibleWhen="notRunning" Image="bmpFileOpen"
    ///     Separator
    ///     "E&amp;xit" Command                        links the command of that name that the IDE made
    /// }
    /// "My Tools" Insert="MainMenu.Device.FunctionObjectBrowser" { ... }
    /// </code>
    /// An item is its text in double quotes ("" for a quote; \a starts the keyboard shortcut, e.g.
    /// Ctrl+Shift+S), then attributes, then its items in braces if it is a menu. Attributes are
    /// Name=Value, the value quoted or a single word: Exec (the selector the item sends), Arg (its
    /// argument), VisibleWhen (the selector that says whether it can be used now), Description
    /// (tool tip and status text), Image (an image of the resources) and Insert (for an
    /// item of the top level: the item it goes before, as MainMenu.Menu.Item; without it the item is
    /// a new menu after the others). An item that is not a menu needs Exec or the word Command. A
    /// Separator between items of the top level marks the items beside it instead.
    /// </summary>
    internal class MenuParser
    {
        private List<MenuToken> m_tokens;
        private int m_position;

        /// <summary>
        /// Reads the whole file; the first fault throws a MenuParseException naming its line and column.
        /// </summary>
        internal Collection<MenuItemInfo> Parse(TextReader reader)
        {
            m_tokens = Scan(reader.ReadToEnd());
            m_position = 0;

            List<MenuItemInfo> items = ParseItems(true);
            MenuToken token = Next();
            if (token.Type != MenuTokenType.End)
            {
                throw Unexpected(token);
            }
            return new Collection<MenuItemInfo>(items);
        }

        /// <summary>
        /// The items up to the end of a menu's braces or of the file.
        /// </summary>
        private List<MenuItemInfo> ParseItems(bool isTopLevel)
        {
            List<MenuItemInfo> items = new List<MenuItemInfo>();
            Dictionary<string, MenuToken> names = new Dictionary<string, MenuToken>();
            bool prevWasSeparator = false;

            while (Peek().Type == MenuTokenType.Text || IsWord(Peek(), "Separator"))
            {
                MenuToken token = Next();
                if (token.Type == MenuTokenType.Word)
                {
                    if (isTopLevel)
                    {
                        // Items of the top level are menus of their own, so the separator marks its neighbours.
                        if (items.Count > 0)
                        {
                            items[items.Count - 1].NextItemWasSeparator = true;
                        }
                        prevWasSeparator = true;
                    }
                    else
                    {
                        items.Add(new MenuItemInfo(true));
                    }
                    continue;
                }

                MenuItemInfo item = ParseItem(token);
                MenuToken first;
                if (names.TryGetValue(item.Name, out first))
                {
                    throw new MenuParseException(string.Format(Resources.Menu_DuplicateInfoExFmt4,
                        item.Text, token.Line, token.Column, first.Line));
                }
                names.Add(item.Name, token);
                item.PrevItemWasSeparator = prevWasSeparator;
                prevWasSeparator = false;
                items.Add(item);
            }
            return items;
        }

        private MenuItemInfo ParseItem(MenuToken textToken)
        {
            MenuItemInfo item = new MenuItemInfo(textToken);

            while (Peek().Type == MenuTokenType.Word && !IsWord(Peek(), "Separator"))
            {
                MenuToken name = Next();
                if (name.Lexeme == "Command")
                {
                    item.IsCommandLink = true;
                    continue;
                }
                if (Next().Type != MenuTokenType.Equals)
                {
                    throw Unexpected(m_tokens[m_position - 1]);
                }
                MenuToken value = Next();
                if (value.Type != MenuTokenType.Text && value.Type != MenuTokenType.Word)
                {
                    throw Unexpected(value);
                }
                switch (name.Lexeme)
                {
                    case "Exec":
                        item.ExecSel = value.Lexeme;
                        item.IsCreateObjectByName = value.Lexeme == "createObjectByName:";
                        break;
                    case "Arg":
                        item.ExecArg1 = value.Lexeme;
                        break;
                    case "VisibleWhen":
                        item.VisibleWhenSel = value.Lexeme;
                        break;
                    case "Description":
                        item.Description = value.Lexeme;
                        break;
                    case "Image":
                        item.ImageName = value.Lexeme;
                        break;
                    case "Insert":
                        item.InsertionPoint = value.Lexeme;
                        break;
                    default:
                        throw Unexpected(name);
                }
            }

            if (Peek().Type == MenuTokenType.BeginBlock)
            {
                Next();
                item.ChildItems.AddRange(ParseItems(false));
                MenuToken end = Next();
                if (end.Type != MenuTokenType.EndBlock)
                {
                    throw Unexpected(end);
                }
            }
            else if (item.ExecSel == null && !item.IsCommandLink)
            {
                throw new MenuParseException(string.Format("{0} '{1}' ({2}, {3})",
                    Resources.MenuParse_NoExecSelSpecified, textToken.Lexeme, textToken.Line, textToken.Column));
            }
            return item;
        }

        private MenuToken Peek()
        {
            return m_tokens[m_position];
        }

        private MenuToken Next()
        {
            MenuToken token = m_tokens[m_position];
            if (token.Type != MenuTokenType.End)
            {
                m_position++;
            }
            return token;
        }

        private static bool IsWord(MenuToken token, string word)
        {
            return token.Type == MenuTokenType.Word && token.Lexeme == word;
        }

        private static MenuParseException Unexpected(MenuToken token)
        {
            return new MenuParseException(string.Format(Resources.MenuParse_UnexpectedTokenExFmt3,
                token.Lexeme, token.Line, token.Column));
        }

        /// <summary>
        /// Splits the text into tokens; lines and columns count from 1.
        /// </summary>
        private static List<MenuToken> Scan(string text)
        {
            List<MenuToken> tokens = new List<MenuToken>();
            int line = 1;
            int lineStart = 0;
            int i = 0;

            while (i < text.Length)
            {
                char c = text[i];
                int column = i - lineStart + 1;
                if (c == '\n')
                {
                    line++;
                    lineStart = ++i;
                }
                else if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '#')
                {
                    while (i < text.Length && text[i] != '\n')
                    {
                        i++;
                    }
                }
                else if (c == '{' || c == '}' || c == '=')
                {
                    MenuTokenType type = c == '{' ? MenuTokenType.BeginBlock : c == '}' ? MenuTokenType.EndBlock : MenuTokenType.Equals;
                    tokens.Add(new MenuToken(type, c.ToString(), line, column));
                    i++;
                }
                else if (c == '"')
                {
                    StringBuilder lexeme = new StringBuilder();
                    i++;
                    while (true)
                    {
                        if (i >= text.Length || text[i] == '\n' || text[i] == '\r')
                        {
                            throw new MenuParseException(string.Format(Resources.MenuScan_UnterminatedTokenExFmt5,
                                lexeme, line, column, line, i - lineStart + 1));
                        }
                        if (text[i] == '"')
                        {
                            // A doubled quote stands for one quote in the text.
                            if (i + 1 < text.Length && text[i + 1] == '"')
                            {
                                lexeme.Append('"');
                                i += 2;
                                continue;
                            }
                            i++;
                            break;
                        }
                        lexeme.Append(text[i++]);
                    }
                    tokens.Add(new MenuToken(MenuTokenType.Text, lexeme.ToString(), line, column + 1));
                }
                else if (IsWordChar(c))
                {
                    int start = i;
                    while (i < text.Length && IsWordChar(text[i]))
                    {
                        i++;
                    }
                    tokens.Add(new MenuToken(MenuTokenType.Word, text.Substring(start, i - start), line, column));
                }
                else
                {
                    throw new MenuParseException(string.Format(Resources.MenuScan_InvalidCharExFmt3, c, line, column));
                }
            }
            tokens.Add(new MenuToken(MenuTokenType.End, string.Empty, line, i - lineStart + 1));
            return tokens;
        }

        private static bool IsWordChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == ':' || c == '.';
        }
    }
    #endregion

    #region class MenuToken
    internal enum MenuTokenType
    {
        Text,
        Word,
        Equals,
        BeginBlock,
        EndBlock,
        End
    }

    /// <summary>
    /// A word, quoted text or sign of a menu file, with the line and column where it starts (for
    /// quoted text, its first character inside the quotes).
    /// </summary>
    internal class MenuToken
    {
        public MenuToken(MenuTokenType type, string lexeme, int line, int column)
        {
            Type = type;
            Lexeme = lexeme;
            Line = line;
            Column = column;
        }

        public readonly MenuTokenType Type;
        public readonly string Lexeme;
        public readonly int Line;
        public readonly int Column;
    }
    #endregion

    #region Exceptions
    /// <summary>
    /// A fault in a text menu file; the message names where it is.
    /// </summary>
    [Serializable]
    public class MenuParseException : Exception
    {
        public MenuParseException()
        {
        }

        public MenuParseException(string message) : base(message)
        {
        }

        public MenuParseException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected MenuParseException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// A keyboard shortcut of a menu item that names no key.
    /// </summary>
    [Serializable]
    public class MenuKbdShortcutParseException : MenuParseException
    {
        public MenuKbdShortcutParseException()
        {
        }

        public MenuKbdShortcutParseException(string message) : base(message)
        {
        }

        public MenuKbdShortcutParseException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected MenuKbdShortcutParseException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
    #endregion
}
