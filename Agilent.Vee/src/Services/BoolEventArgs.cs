/*
 * Event data that carries one Boolean; it is writable, so a handler can change the value the
 * raiser reads back.
 */
using System;

namespace Agilent.Vee.Services
{
    public sealed class BoolEventArgs : EventArgs
    {
        private bool m_isTrue;
        public BoolEventArgs(bool isTrue)
        {
            m_isTrue = isTrue;
        }

        public bool IsTrue
        {
            get { return m_isTrue; }
            set { m_isTrue = value; }
        }
    }
}
