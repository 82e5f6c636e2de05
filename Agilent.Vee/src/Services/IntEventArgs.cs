/*
 * Event data that carries one integer, fixed when the event args are constructed.
 */
using System;

namespace Agilent.Vee.Services
{
    public sealed class IntEventArgs : EventArgs
    {
        private int m_intNumber;
        public IntEventArgs(int intNumber)
        {
            m_intNumber = intNumber;
        }

        public int IntNumber
        {
            get { return m_intNumber; }
        }
    }
}
