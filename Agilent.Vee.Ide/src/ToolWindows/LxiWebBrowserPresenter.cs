/*
 * Connects the shared LXI web browser service with its view control in both directions. Service
 * events are passed on to matching view methods, and view events become calls on page objects or
 * on the service. The constructor subscribes every handler at once, and reading the two lazy
 * properties there creates the view and looks up or registers the service. A navigation request
 * from the service also makes sure the tool window is shown before the view navigates.
 * CreateBuiltInToolWindow hands that same view instance to the window manager as the window
 * content.
 */
using System;
using System.Windows.Forms;

using Microsoft.Win32;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.Ide.ToolWindows;

namespace Agilent.Vee.Ide.ToolWindows
{
    class LxiWebBrowserPresenter : ToolWindowPresenterInternal
    {
        /// <summary>
        /// Set in the constructor and used only to check whether the browser tool window already
        /// exists and to activate it.
        /// </summary>
        private IWindowManager m_windowManager = null;
        private LxiWebBrowserWindow m_lxiWebBrowserWindowService;
        private ILxiWebBrowserWindowView m_lxiWebBrowserWindowView;

        public LxiWebBrowserPresenter()
        {
            m_windowManager = ServiceManager.Instance.GetService(typeof(SWindowManager)) as IWindowManager;

            // Reading LxiWebBrowserWindowService here fetches or registers the shared service, so
            // these subscriptions attach to the instance held by ServiceManager.
            LxiWebBrowserWindowService.NewPageCreated += new EventHandler<Agilent.Vee.Ide.Services.PageUpdateEventArgs>(m_lxiWebBrowserWindowService_PageCreated);
            LxiWebBrowserWindowService.PageNavigateTo += new EventHandler<UrlEventArgs>(m_lxiWebBrowserWindowService_PageNavigateTo);
            LxiWebBrowserWindowService.ClosePage += new EventHandler<PageUpdateEventArgs>(m_lxiWebBrowserWindowService_ActivePageClose);
            LxiWebBrowserWindowService.StopPage += new EventHandler<PageUpdateEventArgs>(m_lxiWebBrowserWindowService_StopPage);
            LxiWebBrowserWindowService.RefreshPage += new EventHandler<PageUpdateEventArgs>(m_lxiWebBrowserWindowService_RefreshPage);
            LxiWebBrowserWindowService.PageBack += new EventHandler<PageUpdateEventArgs>(m_lxiWebBrowserWindowService_PageBack);
            LxiWebBrowserWindowService.PageForward += new EventHandler<PageUpdateEventArgs>(m_lxiWebBrowserWindowService_PageForward);
            LxiWebBrowserWindowService.AddNewLxiAddress += new EventHandler<UrlEventArgs>(m_lxiWebBrowserWindowService_AddNewLxiAddress);

            // View-side handlers turn user actions into calls on page objects or the service
            // instead of changing the view directly.
            LxiWebBrowserWindowView.GoButtonClicked += new EventHandler<UrlEventArgs>(m_lxiWebBrowserWindowView_WebBrowserGoTo);
            LxiWebBrowserWindowView.RequireAddNewPage += new EventHandler<UrlEventArgs>(m_lxiWebBrowserWindowView_RequireAddnewPage);
            LxiWebBrowserWindowView.RequireClosePage += new EventHandler<PageUpdateEventArgs> (m_lxiWebBrowserWindowView_RequireClosePage);
            LxiWebBrowserWindowView.ActivePageChangeed += new EventHandler<PageUpdateEventArgs>(m_lxiWebBrowserWindowView_ActivePageChangeed);
            LxiWebBrowserWindowView.RequireStopPage += new EventHandler<PageUpdateEventArgs>(m_lxiWebBrowserWindowView_RequireStopPage);
            LxiWebBrowserWindowView.RequireRefreshPage += new EventHandler<PageUpdateEventArgs>(m_lxiWebBrowserWindowView_RequireRefreshPage);
            LxiWebBrowserWindowView.RequirePageBack += new EventHandler<PageUpdateEventArgs>(m_lxiWebBrowserWindowView_RequirePageBack);
            LxiWebBrowserWindowView.RequirePageForward += new EventHandler<PageUpdateEventArgs>(m_lxiWebBrowserWindowView_RequireForwardPage);
            LxiWebBrowserWindowView.RequireHelp += new EventHandler(m_lxiWebBrowserWindowView_RequireHelp);
         }

        #region LxiWebBrowserWindowService Event Handler

        /// <summary>
        /// Each page the service creates becomes a selectable entry in the view.
        /// </summary>
        private void m_lxiWebBrowserWindowService_PageCreated(object sender, Agilent.Vee.Ide.Services.PageUpdateEventArgs e)
        {
            LxiWebBrowserWindowView.AddPageToSelection(e.Page);
        }

        /// <summary>
        /// If the window isn't open, raising the View.LxiWebBrowser command is what shows it;
        /// otherwise the existing window is brought forward. The navigation then goes to the same
        /// view instance the window manager hosts.
        /// </summary>
        private void m_lxiWebBrowserWindowService_PageNavigateTo(object sender, Agilent.Vee.Ide.Services.UrlEventArgs e)
        {
            if (!m_windowManager.ToolWindows.Contains(ToolWindowId.LxiWebBrowserWindow))
            {
                // With no command bar manager the window isn't opened, but the view still receives
                // the URL below.
                ICommandBarManager barManager = ServiceManager.Instance.GetService(typeof(SCommandBarManager)) as ICommandBarManager;
                if (barManager != null)
                {
                    barManager.RaiseCommand("View.LxiWebBrowser");
                }
            }
            else
            {
                m_windowManager.ToolWindows[ToolWindowId.LxiWebBrowserWindow].Activate();
            }
            LxiWebBrowserWindowView.WebBrowserGoTo(e.Url);
        }

        private void m_lxiWebBrowserWindowService_ActivePageClose(object sender, Agilent.Vee.Ide.Services.PageUpdateEventArgs e)
        {
            LxiWebBrowserWindowView.ClosePage(e.Page);
        }

        private void m_lxiWebBrowserWindowService_StopPage(object sender, Agilent.Vee.Ide.Services.PageUpdateEventArgs e)
        {
            LxiWebBrowserWindowView.StopPage(e.Page);
        }

        private void m_lxiWebBrowserWindowService_RefreshPage(object sender, Agilent.Vee.Ide.Services.PageUpdateEventArgs e)
        {
            LxiWebBrowserWindowView.RefreshPage(e.Page);
        }

        private void m_lxiWebBrowserWindowService_PageBack(object sender, Agilent.Vee.Ide.Services.PageUpdateEventArgs e)
        {
            LxiWebBrowserWindowView.PageBack(e.Page);
        }

        private void m_lxiWebBrowserWindowService_PageForward(object sender, Agilent.Vee.Ide.Services.PageUpdateEventArgs e)
        {
            LxiWebBrowserWindowView.PageForward(e.Page);
        }

        private void m_lxiWebBrowserWindowService_AddNewLxiAddress(object sender, UrlEventArgs e)
        {
            LxiWebBrowserWindowView.AddNewLxiAddress(e.Url);
        }
        #endregion

        /// <summary>
        /// Go acts only on the service's active page; with no active page the URL is dropped.
        /// </summary>
        void m_lxiWebBrowserWindowView_WebBrowserGoTo(object sender, Agilent.Vee.Ide.Services.UrlEventArgs e)
        {
            if (LxiWebBrowserWindowService.ActivePage != null)
            {
                LxiWebBrowserWindowService.ActivePage.NavigationTo(e.Url);
            }
        }

        /// <summary>
        /// A null or empty URL opens the blank-page resource instead of an empty address.
        /// </summary>
        void m_lxiWebBrowserWindowView_RequireAddnewPage(object sender, UrlEventArgs e)
        {
            LxiWebBrowserWindowService.CreateNewPage(string.IsNullOrEmpty(e.Url) ? Resources.LxiWebBrowserWindow_BlankPage:e.Url);
        }

        /// <summary>
        /// A null page is ignored; stop, refresh, back and forward below follow the same rule.
        /// </summary>
        void m_lxiWebBrowserWindowView_RequireClosePage(object sender, Agilent.Vee.Ide.Services.PageUpdateEventArgs e)
        {
            if (e.Page != null)
            {
                e.Page.Close();
            }
        }

        /// <summary>
        /// Keeps the service's ActivePage in step with the tab the view selects; a null page leaves
        /// the previous active page in place.
        /// </summary>
        void m_lxiWebBrowserWindowView_ActivePageChangeed(object sender, PageUpdateEventArgs e)
        {
            if (e.Page != null)
            {
                LxiWebBrowserWindowService.ActivePage = e.Page;
            }
        }

        void m_lxiWebBrowserWindowView_RequireStopPage(object sender, PageUpdateEventArgs e)
        {
            if (e.Page != null)
            {
                e.Page.Stop();
            }
        }

        void m_lxiWebBrowserWindowView_RequireRefreshPage(object sender, PageUpdateEventArgs e)
        {
            if (e.Page != null)
            {
                e.Page.Refresh();
            }
        }

        void m_lxiWebBrowserWindowView_RequirePageBack(object sender, PageUpdateEventArgs e)
        {
            if (e.Page != null)
            {
                e.Page.Back();
            }
        }

        void m_lxiWebBrowserWindowView_RequireForwardPage(object sender, PageUpdateEventArgs e)
        {
            if (e.Page != null)
            {
                e.Page.Forward();
            }
        }

        /// <summary>
        /// Help is shown through a static call, not through the service instance.
        /// </summary>
        void m_lxiWebBrowserWindowView_RequireHelp(object sender, EventArgs e)
        {
            LxiWebBrowserWindow.ShowWebBrowserHelp();
        }


        #region Public Methods

        /// <summary>
        /// Uses the windowManager argument rather than the m_windowManager field, registering the
        /// view under the LxiWebBrowserWindow id with its title and bitmap from resources.
        /// </summary>
        public override Control CreateBuiltInToolWindow(IWindowManager windowManager)
        {

            // The view already created and subscribed in the constructor becomes the tool window
            // content, so no second view is built.
            Control control = LxiWebBrowserWindowView as Control;
            windowManager.CreateToolWindow(ToolWindowId.LxiWebBrowserWindow, control, Agilent.Vee.Ide.Properties.Resources.LxiWebBrowserWindow_ToolWindowTitle, AppController.GetBitmapResourceByName("bmpViewLXI"));

            return control;
        }
        #endregion Public Methods

        #region Properties

        /// <summary>
        /// The field caches the service, so the lookup runs until one is found or made, and later
        /// reads return the same instance.
        /// </summary>
        public LxiWebBrowserWindow LxiWebBrowserWindowService
        {
            get
            {
                if (m_lxiWebBrowserWindowService == null)
                {
                    m_lxiWebBrowserWindowService = ServiceManager.Instance.GetService(typeof(SLxiWebBrowserWindow)) as LxiWebBrowserWindow;
                }
                // Reached when nothing suitable is registered yet; the new instance is added to
                // ServiceManager so later lookups of SLxiWebBrowserWindow get this same object.
                if (m_lxiWebBrowserWindowService == null)
                {
                    m_lxiWebBrowserWindowService = new LxiWebBrowserWindow();
                    ServiceManager.Instance.AddService(typeof(SLxiWebBrowserWindow), m_lxiWebBrowserWindowService);
                }
                return m_lxiWebBrowserWindowService;
            }
        }

        /// <summary>
        /// Created on first read and kept; the constructor's subscriptions make that first read
        /// happen during construction.
        /// </summary>
        public ILxiWebBrowserWindowView LxiWebBrowserWindowView
        {
            get
            {
                if (m_lxiWebBrowserWindowView == null)
                {
                    m_lxiWebBrowserWindowView = new LxiBrowserWindowControl();
                }
                return m_lxiWebBrowserWindowView;
            }
        }

        #endregion Properties
    }
}
