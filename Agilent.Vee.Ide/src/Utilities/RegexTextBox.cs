using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Agilent.Vee.Ide.Utilities
{
    /// <summary>
    /// A text box whose text is checked against a regular expression. Valid tells whether the
    /// current text matches; OldValue keeps the last text that matched, so an owner can put it
    /// back after rejecting an entry.
    /// </summary>
    public class RegexTextBox : TextBox
    {
        private string m_customPattern = "^()$";
        private string m_oldValue = string.Empty;

        /// <summary>
        /// The pattern the text must match. Setting it takes the current text as the last good
        /// value when the text matches the new pattern.
        /// </summary>
        public string CustomPattern
        {
            get { return m_customPattern; }
            set
            {
                m_customPattern = value;
                if (Valid)
                {
                    m_oldValue = Text;
                }
            }
        }

        /// <summary>
        /// True when the current text matches CustomPattern.
        /// </summary>
        public bool Valid
        {
            get { return Regex.IsMatch(Text, m_customPattern); }
        }

        /// <summary>
        /// The last text that matched CustomPattern.
        /// </summary>
        public string OldValue
        {
            get { return m_oldValue; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (Valid)
            {
                m_oldValue = Text;
            }
            base.OnTextChanged(e);
        }
    }
}
