using System;

namespace Agilent.Vee.Ide.Services
{
    /// <summary>
    /// Defines the event args for an event in which a Properties tool window might care about the Carrier
    /// associated with the event.
    /// </summary>
    public sealed class PropertiesCarrierEventArgs : EventArgs
    {
        /// <summary>
        /// A native carrier pointer. This class does not manage or free it.
        /// </summary>
        private IntPtr m_carrierPoint;

        /// <summary>
        /// Constructor initializes the carrierPoint.
        /// </summary>
        /// <param name="carrierPoint">The carrierPoint to be initialized.</param>
        public PropertiesCarrierEventArgs(IntPtr carrierPoint)
        {
            m_carrierPoint = carrierPoint;
        }

        /// <summary>
        /// The lower-case property name is part of the public surface, so renaming it breaks
        /// callers.
        /// </summary>
        public IntPtr carrierPoint
        {
            get { return m_carrierPoint; }
        }
    }
}
