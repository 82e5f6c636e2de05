using System;

namespace Agilent.Vee.Services
{
    /// <summary>
    /// Tells whether the application has entered (true) or left (false) modal behavior.
    /// </summary>
    public sealed class ModalEventAgrs : EventArgs
    {
        private bool m_isModalBehavior;

        public ModalEventAgrs(bool isModalBehavior)
        {
            m_isModalBehavior = isModalBehavior;
        }

        public bool IsModalBehavior
        {
            get { return m_isModalBehavior; }
        }
    }
}
