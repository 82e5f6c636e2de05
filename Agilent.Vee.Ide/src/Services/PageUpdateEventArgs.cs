/*
 * Event data carrying the ILxiWebpage given to its constructor, exposed read-only through Page to
 * event handlers.
 */
using System;

namespace Agilent.Vee.Ide.Services
{
    internal sealed class PageUpdateEventArgs : EventArgs
    {
        private ILxiWebpage m_page;
        internal PageUpdateEventArgs(ILxiWebpage page)
        {
            m_page = page;
        }

        internal ILxiWebpage Page
        {
            get
            {
                return m_page;
            }
        }
    }
}
