using System;
using Agilent.Vee.Ide.Services;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// View contract of the LXI web browser window: one tab per web page, an address box and the
    /// navigation buttons, whose requests are reported as events.
    /// </summary>
    internal interface ILxiWebBrowserWindowView
    {
        // Events
        event EventHandler<UrlEventArgs> GoButtonClicked;
        event EventHandler<UrlEventArgs> RequireAddNewPage;
        event EventHandler<PageUpdateEventArgs> RequireClosePage;
        event EventHandler<PageUpdateEventArgs> ActivePageChangeed;
        event EventHandler<PageUpdateEventArgs> RequireStopPage;
        event EventHandler<PageUpdateEventArgs> RequireRefreshPage;
        event EventHandler<PageUpdateEventArgs> RequirePageBack;
        event EventHandler<PageUpdateEventArgs> RequirePageForward;
        event EventHandler RequireHelp;

        // Properties
        /// <summary>
        /// The browser of the selected tab, or null when there is none.
        /// </summary>
        object ActiveWebBrowser { get; }

        // Methods
        void AddPageToSelection(ILxiWebpage page);
        void WebBrowserGoTo(string url);
        void ClosePage(ILxiWebpage page);
        void StopPage(ILxiWebpage page);
        void RefreshPage(ILxiWebpage page);
        void PageBack(ILxiWebpage page);
        void PageForward(ILxiWebpage page);
        void AddNewLxiAddress(string url);
    }
}
