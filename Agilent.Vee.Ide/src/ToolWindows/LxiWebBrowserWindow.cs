using System;
using System.Collections.Generic;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.Services
{
    /// <summary>
    /// One web page of the LXI web browser window. Its requests go through the browser service to
    /// the window, which shows the page in its own tab.
    /// </summary>
    internal interface ILxiWebpage
    {
        /// <summary>
        /// The address the page was opened with, shown on its tab.
        /// </summary>
        string Name { get; }
        void NavigationTo(string url);
        void Close();
        void Stop();
        void Refresh();
        void Back();
        void Forward();
    }

    /// <summary>
    /// The LXI web browser's service: it keeps the open pages and the active one, and raises the
    /// requests that the browser window carries out (open, navigate, close, stop, refresh, back,
    /// forward).
    /// </summary>
    internal class LxiWebBrowserWindow : SLxiWebBrowserWindow
    {
        private const string c_helpTopic = "vee8/lxiwebbrowser";
        private readonly List<ILxiWebpage> m_pages = new List<ILxiWebpage>();
        private ILxiWebpage m_activePage;

        public event EventHandler<PageUpdateEventArgs> NewPageCreated;
        public event EventHandler<UrlEventArgs> PageNavigateTo;
        public event EventHandler<PageUpdateEventArgs> ClosePage;
        public event EventHandler<PageUpdateEventArgs> StopPage;
        public event EventHandler<PageUpdateEventArgs> RefreshPage;
        public event EventHandler<PageUpdateEventArgs> PageBack;
        public event EventHandler<PageUpdateEventArgs> PageForward;
        public event EventHandler<UrlEventArgs> AddNewLxiAddress;

        /// <summary>
        /// The page the window shows, or null when no page is open.
        /// </summary>
        public ILxiWebpage ActivePage
        {
            get { return m_activePage; }
            set { m_activePage = value; }
        }

        /// <summary>
        /// Opens a new page, makes it the active one and loads the address in it.
        /// </summary>
        public void CreateNewPage(string url)
        {
            LxiWebpage page = new LxiWebpage(this, url);
            m_pages.Add(page);
            m_activePage = page;
            Raise(NewPageCreated, page);
            page.NavigationTo(url);
        }

        /// <summary>
        /// Shows the address in the active page, opening a page when none is open, and adds it
        /// to the window's address list.
        /// </summary>
        public void NavigateTo(string url)
        {
            if (m_activePage == null)
            {
                CreateNewPage(url);
            }
            else
            {
                m_activePage.NavigationTo(url);
            }
            EventHandler<UrlEventArgs> handler = AddNewLxiAddress;
            if (handler != null)
            {
                handler(this, new UrlEventArgs(url));
            }
        }

        public static void ShowWebBrowserHelp()
        {
            VeerunNativeMethods.showHelp(c_helpTopic);
        }

        private void Raise(EventHandler<PageUpdateEventArgs> handler, ILxiWebpage page)
        {
            if (handler != null)
            {
                handler(this, new PageUpdateEventArgs(page));
            }
        }

        /// <summary>
        /// A page of the service; each request is raised through the service's events.
        /// </summary>
        private sealed class LxiWebpage : ILxiWebpage
        {
            private readonly LxiWebBrowserWindow m_owner;
            private readonly string m_name;

            public LxiWebpage(LxiWebBrowserWindow owner, string url)
            {
                m_owner = owner;
                m_name = url;
            }

            public string Name
            {
                get { return m_name; }
            }

            public void NavigationTo(string url)
            {
                m_owner.m_activePage = this;
                EventHandler<UrlEventArgs> handler = m_owner.PageNavigateTo;
                if (handler != null)
                {
                    handler(m_owner, new UrlEventArgs(url));
                }
            }

            /// <summary>
            /// Drops the page; when it was the active one, the page opened last becomes active.
            /// </summary>
            public void Close()
            {
                m_owner.m_pages.Remove(this);
                if (m_owner.m_activePage == this)
                {
                    m_owner.m_activePage = m_owner.m_pages.Count > 0 ? m_owner.m_pages[m_owner.m_pages.Count - 1] : null;
                }
                m_owner.Raise(m_owner.ClosePage, this);
            }

            public void Stop()
            {
                m_owner.Raise(m_owner.StopPage, this);
            }

            public void Refresh()
            {
                m_owner.Raise(m_owner.RefreshPage, this);
            }

            public void Back()
            {
                m_owner.Raise(m_owner.PageBack, this);
            }

            public void Forward()
            {
                m_owner.Raise(m_owner.PageForward, this);
            }
        }
    }
}
