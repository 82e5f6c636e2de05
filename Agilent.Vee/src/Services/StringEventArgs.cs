/*
 * Event data that carries one string, set once at construction.
 */
using System;

namespace Agilent.Vee.Services
{
    public sealed class StringEventArgs : EventArgs
    {
        private string m_name;
        public StringEventArgs(string name)
        {
            m_name = name;
        }

        public string Name
        {
            get { return m_name; }
        }
    }
}
