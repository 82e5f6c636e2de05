// Stand-in for the ActiproSoftware syntax editor's IntelliPrompt: a member list and a parameter
// tip shown in small popup windows under the caret, driven by the editor's keys.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ActiproSoftware.SyntaxEditor
{
    /// <summary>The member list and parameter tip of an editor.</summary>
    public class IntelliPrompt
    {
        private readonly IntelliPromptMemberList m_memberList;
        private readonly IntelliPromptParameterInfo m_parameterInfo;

        internal IntelliPrompt(SyntaxEditor owner)
        {
            m_memberList = new IntelliPromptMemberList(owner);
            m_parameterInfo = new IntelliPromptParameterInfo(owner);
        }

        public IntelliPromptMemberList MemberList { get { return m_memberList; } }
        public IntelliPromptParameterInfo ParameterInfo { get { return m_parameterInfo; } }

        /// <summary>Escapes &amp;, &lt; and &gt; so text shows as written inside tip markup.</summary>
        public static string EscapeMarkupText(string text)
        {
            return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
        }

        /// <summary>Plain text of tip markup: line breaks for &lt;br/&gt;, other tags dropped, entities decoded.</summary>
        internal static string MarkupToText(string markup)
        {
            // This stub turns line breaks into newlines and drops every other tag, so a tip shows
            // as plain text; Actipro's IntelliPrompt draws tip markup such as bold or colored
            // spans with that formatting.
            string text = Regex.Replace(markup ?? string.Empty, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", string.Empty);
            return text.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&");
        }

        internal void Close()
        {
            m_memberList.Abort();
            m_parameterInfo.Hide();
        }
    }

    /// <summary>An entry of the member list.</summary>
    public class IntelliPromptMemberListItem
    {
        private readonly string m_text;
        private readonly int m_imageIndex;
        private readonly object m_tag;
        private string m_description;

        public IntelliPromptMemberListItem(string text, int imageIndex)
            : this(text, imageIndex, null)
        {
        }

        public IntelliPromptMemberListItem(string text, int imageIndex, object tag)
        {
            m_text = text;
            m_imageIndex = imageIndex;
            m_tag = tag;
        }

        public string Text { get { return m_text; } }
        public int ImageIndex { get { return m_imageIndex; } }
        public object Tag { get { return m_tag; } }

        /// <summary>Tip markup shown beside the list while the item is selected.</summary>
        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        public override string ToString()
        {
            return m_text;
        }
    }

    /// <summary>A window that shows beside the editor without taking the focus from it.</summary>
    internal class PopupForm : Form
    {
        internal PopupForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            BackColor = SystemColors.Info;
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                const int WS_EX_TOOLWINDOW = 0x80, WS_EX_NOACTIVATE = 0x08000000, WS_BORDER = 0x00800000;
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= WS_EX_TOOLWINDOW | WS_EX_NOACTIVATE;
                cp.Style |= WS_BORDER;
                return cp;
            }
        }

        /// <summary>Shows the window under the character at offset of the editor.</summary>
        internal void ShowAt(SyntaxEditor editor, int offset, Point shift)
        {
            int length = editor.TextLength;
            Point point = editor.GetPositionFromCharIndex(Math.Max(0, Math.Min(offset, length - 1)));
            if (offset >= length && length > 0)
            {
                point.X += TextRenderer.MeasureText(editor.Text.Substring(length - 1), editor.Font).Width;
            }
            point.Y += editor.Font.Height + 2;
            Point screen = editor.PointToScreen(point);
            Location = new Point(screen.X + shift.X, screen.Y + shift.Y);
            if (!Visible)
            {
                Show(editor.FindForm());
            }
        }
    }

    /// <summary>The list of completions shown under the word being typed.</summary>
    public class IntelliPromptMemberList
    {
        private readonly SyntaxEditor m_owner;
        private readonly List<IntelliPromptMemberListItem> m_items = new List<IntelliPromptMemberListItem>();
        private readonly List<char> m_allowedCharacters = new List<char>();
        private ImageList m_imageList;
        private bool m_caseSensitiveMatch = true;
        private bool m_sorted = true;
        private PopupForm m_popup;
        private ListBox m_listBox;
        private Label m_description;
        private int m_startOffset;
        private int m_length;

        internal IntelliPromptMemberList(SyntaxEditor owner)
        {
            m_owner = owner;
        }

        public ImageList ImageList
        {
            get { return m_imageList; }
            set { m_imageList = value; }
        }

        public bool CaseSensitiveMatch
        {
            get { return m_caseSensitiveMatch; }
            set { m_caseSensitiveMatch = value; }
        }

        /// <summary>Sorts the items by text when the list is shown.</summary>
        public bool Sorted
        {
            get { return m_sorted; }
            set { m_sorted = value; }
        }

        /// <summary>Characters besides letters, digits and '_' that may be typed without closing the list.</summary>
        public List<char> AllowedCharacters
        {
            get { return m_allowedCharacters; }
        }

        public int Count { get { return m_items.Count; } }
        public IntelliPromptMemberListItem this[int index] { get { return m_items[index]; } }

        public bool Visible
        {
            get { return m_popup != null && m_popup.Visible; }
        }

        public IntelliPromptMemberListItem SelectedItem
        {
            get { return Visible ? m_listBox.SelectedItem as IntelliPromptMemberListItem : null; }
            set
            {
                if (Visible)
                {
                    m_listBox.SelectedItem = value;
                }
            }
        }

        public void Add(IntelliPromptMemberListItem item)
        {
            m_items.Add(item);
        }

        public void Clear()
        {
            m_items.Clear();
            if (m_listBox != null)
            {
                m_listBox.Items.Clear();
            }
        }

        /// <summary>Shows the list for a word starting at the caret.</summary>
        public void Show()
        {
            Show(m_owner.Caret.Offset, 0);
        }

        /// <summary>Shows the list for the word of length characters at startOffset, which completion replaces.</summary>
        public void Show(int startOffset, int length)
        {
            if (m_items.Count == 0)
            {
                return;
            }
            m_startOffset = startOffset;
            m_length = length;
            if (m_sorted)
            {
                m_items.Sort(delegate(IntelliPromptMemberListItem a, IntelliPromptMemberListItem b)
                {
                    return string.Compare(a.Text, b.Text, StringComparison.OrdinalIgnoreCase);
                });
            }
            EnsurePopup();
            m_listBox.ItemHeight = Math.Max(m_owner.Font.Height, m_imageList != null ? m_imageList.ImageSize.Height : 0) + 2;
            m_listBox.BeginUpdate();
            m_listBox.Items.Clear();
            foreach (IntelliPromptMemberListItem item in m_items)
            {
                m_listBox.Items.Add(item);
            }
            m_listBox.EndUpdate();
            m_popup.ClientSize = new Size(220, Math.Min(m_items.Count, 10) * m_listBox.ItemHeight + 4 + (m_description.Visible ? m_description.Height : 0));
            m_popup.ShowAt(m_owner, startOffset, Point.Empty);
            SelectMatch();
        }

        /// <summary>Closes the list without inserting; the editor reports the close as cancelled.</summary>
        public void Abort()
        {
            Close(true);
        }

        /// <summary>Replaces the word with the selected item's text and closes the list.</summary>
        public void Complete()
        {
            IntelliPromptMemberListItem item = SelectedItem;
            if (item == null)
            {
                Abort();
                return;
            }
            m_popup.Hide();
            int end = Math.Max(m_owner.Caret.Offset, m_startOffset + m_length);
            m_owner.ReplaceText(m_startOffset, Math.Min(end, m_owner.TextLength) - m_startOffset, item.Text);
            m_owner.RaiseMemberListClosed(new CancelEventArgs(false));
        }

        private void Close(bool cancel)
        {
            if (!Visible)
            {
                return;
            }
            m_popup.Hide();
            m_owner.RaiseMemberListClosed(new CancelEventArgs(cancel));
        }

        /// <summary>Follows the caret after typing or moving: closes, or selects the best match of the word.</summary>
        internal void OnEditorChanged(char typed)
        {
            if (!Visible)
            {
                return;
            }
            bool wordChar = typed == '\0' || char.IsLetterOrDigit(typed) || typed == '_' || m_allowedCharacters.Contains(typed);
            if (!wordChar || m_owner.Caret.Offset < m_startOffset)
            {
                Abort();
                return;
            }
            SelectMatch();
        }

        /// <summary>Moves the selection for a navigation key; returns true when the key was used.</summary>
        internal bool HandleKey(Keys keyData)
        {
            if (!Visible)
            {
                return false;
            }
            int index = m_listBox.SelectedIndex;
            switch (keyData)
            {
                case Keys.Up: index--; break;
                case Keys.Down: index++; break;
                case Keys.PageUp: index -= 9; break;
                case Keys.PageDown: index += 9; break;
                case Keys.Enter: Complete(); return true;
                case Keys.Escape: Abort(); return true;
                default: return false;
            }
            m_listBox.SelectedIndex = Math.Max(0, Math.Min(m_listBox.Items.Count - 1, index));
            return true;
        }

        private void SelectMatch()
        {
            int end = Math.Min(m_owner.Caret.Offset, m_owner.TextLength);
            string word = end > m_startOffset ? m_owner.Text.Substring(m_startOffset, end - m_startOffset) : string.Empty;
            StringComparison comparison = m_caseSensitiveMatch ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            for (int i = 0; i < m_listBox.Items.Count; i++)
            {
                if (((IntelliPromptMemberListItem)m_listBox.Items[i]).Text.StartsWith(word, comparison))
                {
                    m_listBox.SelectedIndex = i;
                    return;
                }
            }
        }

        private void EnsurePopup()
        {
            if (m_popup != null)
            {
                return;
            }
            m_popup = new PopupForm();
            m_description = new Label();
            m_description.Dock = DockStyle.Bottom;
            m_description.AutoSize = false;
            m_description.Height = 48;
            m_description.Visible = false;
            m_listBox = new ListBox();
            m_listBox.Dock = DockStyle.Fill;
            m_listBox.IntegralHeight = false;
            m_listBox.DrawMode = DrawMode.OwnerDrawFixed;
            m_listBox.DrawItem += ListBox_DrawItem;
            m_listBox.SelectedIndexChanged += ListBox_SelectedIndexChanged;
            m_listBox.DoubleClick += delegate { Complete(); };
            m_popup.Controls.Add(m_listBox);
            m_popup.Controls.Add(m_description);
        }

        private void ListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0)
            {
                return;
            }
            IntelliPromptMemberListItem item = (IntelliPromptMemberListItem)m_listBox.Items[e.Index];
            int x = e.Bounds.X + 1;
            if (m_imageList != null)
            {
                if (item.ImageIndex >= 0 && item.ImageIndex < m_imageList.Images.Count)
                {
                    m_imageList.Draw(e.Graphics, x, e.Bounds.Y + 1, item.ImageIndex);
                }
                x += m_imageList.ImageSize.Width + 2;
            }
            TextRenderer.DrawText(e.Graphics, item.Text, m_owner.Font, new Point(x, e.Bounds.Y + 1), e.ForeColor);
        }

        private void ListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            IntelliPromptMemberListItem item = SelectedItem;
            if (item == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(item.Description))
            {
                m_owner.RaiseMemberListItemDescriptionRequested();
            }
            string description = IntelliPrompt.MarkupToText(item.Description);
            bool show = description.Length > 0;
            if (show != m_description.Visible)
            {
                m_description.Visible = show;
                m_popup.Height += show ? m_description.Height : -m_description.Height;
            }
            m_description.Text = description;
        }

        internal void Dispose()
        {
            if (m_popup != null)
            {
                m_popup.Dispose();
            }
        }
    }

    /// <summary>The tip of a call's parameters, one entry per overload.</summary>
    public class IntelliPromptParameterInfo
    {
        private readonly SyntaxEditor m_owner;
        private readonly StringCollection m_info = new StringCollection();
        private int m_selectedIndex;
        private int m_offset;
        private PopupForm m_popup;
        private Label m_label;

        internal IntelliPromptParameterInfo(SyntaxEditor owner)
        {
            m_owner = owner;
        }

        /// <summary>Tip markup of each overload.</summary>
        public StringCollection Info { get { return m_info; } }

        public int SelectedIndex
        {
            get { return m_selectedIndex; }
            set
            {
                m_selectedIndex = value;
                if (Visible)
                {
                    MeasureAndResize(Point.Empty);
                }
            }
        }

        public bool Visible
        {
            get { return m_popup != null && m_popup.Visible; }
        }

        /// <summary>Shows the selected overload's tip under offset.</summary>
        public void Show(int offset)
        {
            if (m_info.Count == 0)
            {
                return;
            }
            m_offset = offset;
            if (m_popup == null)
            {
                m_popup = new PopupForm();
                m_label = new Label();
                m_label.Dock = DockStyle.Fill;
                m_label.Padding = new Padding(2);
                m_popup.Controls.Add(m_label);
            }
            MeasureAndResize(Point.Empty);
        }

        public void Hide()
        {
            if (m_popup != null)
            {
                m_popup.Hide();
            }
        }

        /// <summary>Fits the tip to its text again; shift moves it from its place under the offset.</summary>
        public void MeasureAndResize(Point shift)
        {
            if (m_popup == null || m_info.Count == 0)
            {
                return;
            }
            int index = Math.Max(0, Math.Min(m_selectedIndex, m_info.Count - 1));
            string text = IntelliPrompt.MarkupToText(m_info[index]);
            if (m_info.Count > 1)
            {
                text = string.Format("{0} of {1}: {2}", index + 1, m_info.Count, text);
            }
            m_label.Text = text;
            Size size = TextRenderer.MeasureText(text, m_label.Font);
            m_popup.ClientSize = new Size(size.Width + 8, size.Height + 6);
            m_popup.ShowAt(m_owner, m_offset, shift);
        }

        internal void Dispose()
        {
            if (m_popup != null)
            {
                m_popup.Dispose();
            }
        }
    }
}
