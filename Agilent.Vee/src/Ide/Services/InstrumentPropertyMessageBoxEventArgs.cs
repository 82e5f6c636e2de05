using System;

namespace Agilent.Vee.Ide.Services
{
    /// <summary>
    /// A message box the instrument manager asks its view to show. Buttons, icon and default
    /// button carry the Windows Forms enum values; the handler sets Return to the DialogResult.
    /// </summary>
    public sealed class InstrumentPropertyMessageBoxEventArgs : EventArgs
    {
        private string m_message;
        private string m_title;
        private int m_button;
        private int m_icon;
        private int m_defaultButton;

        public InstrumentPropertyMessageBoxEventArgs(string message, string title, int button, int icon, int defaultButton)
        {
            m_message = message;
            m_title = title;
            m_button = button;
            m_icon = icon;
            m_defaultButton = defaultButton;
        }

        public string Message
        {
            get { return m_message; }
        }

        public string Title
        {
            get { return m_title; }
        }

        public int Button
        {
            get { return m_button; }
        }

        public int Icon
        {
            get { return m_icon; }
        }

        public int DefaultButton
        {
            get { return m_defaultButton; }
        }

        public int Return { get; set; }
    }
}
