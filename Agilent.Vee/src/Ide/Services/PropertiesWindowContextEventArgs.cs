using System;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Services
{
    /// <summary>
    /// Defines the event args for an event in which a Properties tool window might care about the IContext associated
    /// with the event.
    /// </summary>
    public sealed class PropertiesWindowContextEventArgs : EventArgs
    {
        /// <summary>
        /// The context whose properties the Properties window may show.
        /// </summary>
        private IContext m_context;

        /// <summary>
        /// Constructor initializes the IContext object.
        /// </summary>
        /// <param name="context">The context associated with this event.</param>
        public PropertiesWindowContextEventArgs(IContext context)
        {
            m_context = context;
        }

        /// <summary>
        /// The property is named after its type interface.
        /// </summary>
        public IContext IContext
        {
            get { return m_context; }
        }
    }
}
