/*
 * Event data holding the URL string set once in the constructor and exposed read-only through Url
 * to handlers.
 */
using System;


namespace Agilent.Vee.Ide.Services
{
    internal sealed class UrlEventArgs : EventArgs
    {
        private string m_url;
        internal UrlEventArgs(string url)
        {
            m_url = url;
        }
        internal string Url
        {
            get
            {
                return m_url;
            }
        }
    }
}
