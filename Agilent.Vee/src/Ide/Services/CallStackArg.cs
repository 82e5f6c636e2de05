using System;

namespace Agilent.Vee.Ide.Services
{
    /// <summary>
    /// One call stack entry: its text, the native device it stands for, and whether it is the
    /// active one.
    /// </summary>
    public sealed class CallStackArg : EventArgs
    {
        private string m_itemString;
        private IntPtr m_devicePoint;
        private bool m_isActive;

        public CallStackArg(string itemString, IntPtr devicePoint, bool isActive)
        {
            m_itemString = itemString;
            m_devicePoint = devicePoint;
            m_isActive = isActive;
        }

        public string itemString
        {
            get { return m_itemString; }
        }

        public IntPtr devicePoint
        {
            get { return m_devicePoint; }
        }

        public bool isActive
        {
            get { return m_isActive; }
        }
    }
}
