using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;

namespace Agilent.Vee.Ide
{
    #region class MenuItemInfo
    [Serializable]
    internal class MenuItemInfo
    {
        public MenuItemInfo(MenuToken token)
        {
            ParseMenuItemNameString(token);
        }
        public MenuItemInfo(bool isSeparator)
        {
            IsSeparator = isSeparator;
        }
        public MenuItemInfo() { }
        private string m_name; // Current CQ does not require that this member be serialized.
        /// <summary>
        /// Built from Text on the first read and cached. Text must be set before then, and later
        /// changes to Text do not change Name.
        /// </summary>
        public string Name
        {
            get
            {
                if (m_name == null)
                {
                    m_name = GenerateNameFromMenuText(Text);
                }
                return m_name;
            }
        }
        public string FullName; // Current CQ does not require that this member be serialized.
        public string Text;
        public string ImageName;
        public Keys Shortcut;
        public bool IsSeparator;
        // Normal item is item for which user has defined all props=Value attribute values.
        public bool IsCreateObjectByName;
        public bool IsCommandLink;
        public bool PrevItemWasSeparator; // Current CQ does not require that this member be serialized.
        public bool NextItemWasSeparator; // Current CQ does not require that this member be serialized.

        // If InsertPoint is empty, then the item becomes a top-level menu item that is positioned
        // after the top-level menu item that preceded it in the MenuAdds text.
        // The first item to define an InsertPoint is used for the first child item.
        // The second item to define an InsertPoint is used for the second child item etc...
        public string InsertionPoint;

        // If this is a leaf item, Description is used as its status bar text.
        // If this is not a leaf item, Description is used as the tooltip for its child items.
        public string Description;

        // Queries

        // Expression evaluates to description of action to be performed.
        // If result is empty, Description property is used.
        // If result is non-empty, normal item's status bar text or non-normal item's tooltip
        // is set to the result. If attribute defined and result is empty, inhibits setting
        // the description for associated UI.
        public string DescriptionSel;
        // Reserved for commands that might have multiple possible checked states.
        // If CheckedWhenSel evalutates true, normal menu or toolbar item will be rendered checked. 
        // For buttons, exposes ActiproSoftware.UIStudio.ButtonItem.Checked.
        public string CheckedWhenSel;
        // If ExecSel expression evaluates true, menu or button shows up as enabled (if the
        // menu is a valid menu) otherwise, button will be disabled, and menu will show up as
        // disabled with the added indication that it's a placeholder.
        // If result of ExecSel evaluation is a non-empty string, the value should contain
        // the name of the command that is to be executed unless there's a matching command
        // name for the cmd item already.
        public string VisibleWhenSel;
        // Queried when item is clicked.
        public string ExecSel;
        // This is the first argument set from the MenuAdds text file data for this command
        // item. Most command items do not have multiple arguments. Like command items and like
        // commands, the ExecSel selections are ignored if the item is not a command item.
        // Also ignored if IsCreateObjectByName is false.
        public string ExecArg1;

        public List<MenuItemInfo> ChildItems
        {
            get { return m_childItems; }
        }

        private List<MenuItemInfo> m_childItems = new List<MenuItemInfo>();

        /// <summary>
        /// A lexeme is the menu text, optionally followed by the two characters backslash and 'a',
        /// then '+'-separated key names. For example, "&amp;Copy\aCtrl+C" gives Text "&amp;Copy"
        /// and Shortcut Control|C.
        /// </summary>
        void ParseMenuItemNameString(MenuToken token)
        {
            // See if there is a shortcut on this text.
            if (token.Lexeme.Contains(@"\a"))
            {
                // Where does '\a' occur?
                int idx = token.Lexeme.IndexOf(@"\a") + 2;
                // Only the text before the first "\a" and the part after it are used. Anything
                // after a second "\a" is ignored.
                string[] parts = token.Lexeme.Split(new string[] { @"\a" },
                                                    StringSplitOptions.None);
                Text = parts[0];
                string shortcut = parts[1];
                string[] subParts = shortcut.Split(new char[] { '+' });
                foreach (string s in subParts)
                {
                    // These aliases cover names that are not Keys member names, or that are
                    // spelled differently. Any other name must match a Keys member exactly.
                    switch (s)
                    {
                        case "Ctrl":
                            Shortcut |= Keys.Control;
                            break;
                        case "Shift":
                            Shortcut |= Keys.Shift;
                            break;
                        case "Alt":
                            Shortcut |= Keys.Alt;
                            break;
                        case "Del":
                            Shortcut |= Keys.Delete;
                            break;
                        case "LB":
                            Shortcut |= Keys.LButton;
                            break;
                        case "RB":
                            Shortcut |= Keys.RButton;
                            break;
                        case "HomeKey":
                            Shortcut |= Keys.Home;
                            break;
                        default:
                            {
                                // IsDefined compares case-sensitively, so "ctrl" or "home" fails
                                // here even though the Parse below ignores case. An empty part, as
                                // in "Ctrl+" or "Ctrl++S", also fails.
                                if (!Enum.IsDefined(typeof(Keys), s))
                                {
                                    // The marker is inserted at the start of the bad name. For
                                    // "Open\aCtrl+Foo", idx is 11 and the message shows
                                    // "Open\aCtrl+==>>Foo".
                                    string lex = token.Lexeme.Insert(idx, "==>>");
                                    string r = string.Format(
                                        global::Agilent.Vee.Ide.Properties.Resources.MenuParse_InvalidKbdShorcutExFmt3,
                                       lex, token.Line, token.Column + idx);
                                    throw new MenuKbdShortcutParseException(r);
                                }
                                // Parts combine by OR, so "Ctrl+Shift+S" gives Control|Shift|S.
                                Shortcut |= (Keys)Enum.Parse(typeof(Keys), s, true);
                            }
                            break;
                    }
                    // Skips the name and its '+' separator, so idx lands on the next name.
                    idx += s.Length + 1;
                }
            }
            else
            {
                Text = token.Lexeme;
            }
        }
        // Ampersands, whitespace and punctuation are left out of the name.
        internal static string GenerateNameFromMenuText(string text)
        {
            System.Text.StringBuilder sb = new StringBuilder();

            // Remove all whitespace and convert all characters following it to uppercase.
            bool nextIsFirstChar = true;

            for (int i = 0; i < text.Length; ++i)
            {
                char c = text[i];
                // This check must come before the punctuation check. '&' counts as punctuation,
                // and that branch would clear the capitalisation flag, so "&open" would become
                // "open" instead of "Open".
                if (c == '&')
                {
                    continue; // Do not include in name.
                }
                if (Char.IsWhiteSpace(c))
                {
                    nextIsFirstChar = true;
                    continue;
                }
                // Digits are kept, and the letter after a digit is uppercased.
                if (Char.IsDigit(c))
                {
                    sb.Append(c);
                    nextIsFirstChar = true;
                    continue;
                }
                // Punctuation is dropped without capitalising the next letter. Symbols such as '+'
                // are not punctuation and are kept.
                if (Char.IsPunctuation(c))
                {
                    nextIsFirstChar = false;
                    continue;
                }
                sb.Append(nextIsFirstChar ? char.ToUpperInvariant(c) : c);
                nextIsFirstChar = false;
            }

            return sb.ToString();
        }

    }
    #endregion

}
