using System;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Services
{
    /// <summary>
    /// Defines the event args for an event in which the code explorer needs to select IVeeObject.
    /// </summary>
    public sealed class ProgramExplorerVeeObjectEventArgs : EventArgs
    {
        /// <summary>
        /// The object that the program explorer should select.
        /// </summary>
        private IVeeObject m_veeObj;

        /// <summary>
        /// Constructor initializes the IVeeObject.
        /// </summary>
        /// <param name="veeObj">The VeeObject to be initialized.</param>
        public ProgramExplorerVeeObjectEventArgs(IVeeObject veeObj)
        {
            m_veeObj = veeObj;
        }

        /// <summary>
        /// The property is named after its type interface.
        /// </summary>
        public IVeeObject IVeeObject
        {
            get { return m_veeObj; }
        }
    }
}
