/*
 * Connects a find-results tool window to a shared find-results service, acting as a presenter
 * between the two. Service events push summary, name, scope, the advance flag, button state and
 * result data into the view. View events such as cell double-clicks, previous/next buttons, find,
 * clear, help and unhighlight are forwarded to the service. Both the service and the view are
 * created lazily on first use. The constructor subscribes all the handlers and
 * DestroyBuiltInToolWindow removes them before disposing the control.
 */
namespace Agilent.Vee.Ide.ToolWindows
{
    using Agilent.Vee.Ide.Services;
    using Agilent.Vee.ObjectModel;
    using Agilent.Vee.Services;
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Presenter for the find-results tool window; it keeps no search data itself and only relays
    /// values between the service and the view.
    /// </summary>
    internal class FindResultsPresenter : ToolWindowPresenterInternal
    {
        /// <summary>
        /// Cached service instance, filled in by the FindResultsService property on first access.
        /// </summary>
        private FindResultsInternal m_findResultsService;
        /// <summary>
        /// Cached view instance, created by the FindResultsView property; it is also the Control
        /// handed to the window manager.
        /// </summary>
        private IFindResultsView m_findResultsView;

        #region constructor & event subscriptions

        /// <summary>
        /// Reading the two properties here creates or fetches the service and creates the view, so
        /// constructing the presenter already builds the control.
        /// </summary>
        public FindResultsPresenter()
        {
            FindResultsService.SetFindSummary += new EventHandler<StringEventArgs>(FindResultsService_SetFindSummary);
            FindResultsService.SetFindName += new EventHandler<StringEventArgs>(FindResultsService_SetFindName);
            FindResultsService.SetFindScope += new EventHandler<StringEventArgs>(FindResultsService_SetFindScope);
            FindResultsService.SetFindAdvance += new EventHandler<BoolEventArgs>(FindResultsService_SetFindAdvance);
            FindResultsService.DisplayFindDataResults += new EventHandler(FindResultsService_DisplayFindDataResults);
            FindResultsService.SetFindButtonState += new EventHandler<BoolEventArgs>(FindResultsService_SetFindButtonState);

            FindResultsView.CellDoubleClicked += new EventHandler<IntEventArgs>(FindResultsView_CellDoubleClicked);
            FindResultsView.ButtonFindPreviousClicked += new EventHandler<IntEventArgs>(FindResultsView_ButtonFindPreviousClicked);
            FindResultsView.ButtonFindNextClicked += new EventHandler<IntEventArgs>(FindResultsView_ButtonFindNextClicked);
            FindResultsView.ButtonFindClicked += new EventHandler(FindResultsView_ButtonFindClicked);
            FindResultsView.ButtonClearClicked += new EventHandler(FindResultsView_ButtonClearClicked);
            FindResultsView.UnHighlightLastFoundObject += new EventHandler(FindResultsView_UnHighlightLastFoundObject);
            FindResultsView.CallF1Help += new EventHandler(FindResultsView_CallF1Help);
            FindResultsView.ControlFirstLoad += new EventHandler(FindResultsView_ControlFirstLoad);
        }

        /// <summary>
        /// Syncs the view with the service's current state. The full copy happens only while the
        /// view has no data source bound; otherwise only the find button is refreshed.
        /// </summary>
        private void UpdateFindDataResults()
        {
            // When a source is already bound, the five values are not copied again; the per-field
            // service events below keep them current.
            if (this.FindResultsView.IsFindResultDataSourceNull())
            {
                this.FindResultsView.FindDataResults = this.FindResultsService.FindDataResults;
                this.FindResultsView.FindSummary = this.FindResultsService.FindSummary;
                this.FindResultsView.FindName = this.FindResultsService.FindName;
                this.FindResultsView.FindScope = this.FindResultsService.FindScope;
                this.FindResultsView.IsFindAdvance = this.FindResultsService.IsFindAdvance;
            }

            // Runs in both branches so the button state always matches the latest data.
            this.FindResultsView.UpdateFindButton();
        }

        private void FindResultsService_SetFindSummary(object sender, StringEventArgs e)
        {
            this.FindResultsView.FindSummary = e.Name;
        }

        private void FindResultsService_SetFindName(object sender, StringEventArgs e)
        {
            this.FindResultsView.FindName = e.Name;
        }

        private void FindResultsService_SetFindScope(object sender, StringEventArgs e)
        {
            this.FindResultsView.FindScope = e.Name;
        }

        private void FindResultsService_SetFindAdvance(object sender, BoolEventArgs e)
        {
            this.FindResultsView.IsFindAdvance = e.IsTrue;
        }

        private void FindResultsService_DisplayFindDataResults(object sender, EventArgs e)
        {
            this.UpdateFindDataResults();
        }

        private void FindResultsService_SetFindButtonState(object sender, BoolEventArgs e)
        {
            this.FindResultsView.IsFindButtonEnable = e.IsTrue;
        }

        /// <summary>
        /// The view supplies the row index, and the service locates the matching object.
        /// </summary>
        private void FindResultsView_CellDoubleClicked(object sender, IntEventArgs e)
        {
            this.FindResultsService.FindObject(e.IntNumber);
        }

        /// <summary>
        /// Previous uses the same service call as next and double-click; the view works out which
        /// index to request.
        /// </summary>
        private void FindResultsView_ButtonFindPreviousClicked(object sender, IntEventArgs e)
        {
            this.FindResultsService.FindObject(e.IntNumber);
        }

        private void FindResultsView_ButtonFindNextClicked(object sender, IntEventArgs e)
        {
            this.FindResultsService.FindObject(e.IntNumber);
        }

        /// <summary>
        /// Uses a static member of FindResultsInternal, not the cached instance.
        /// </summary>
        private void FindResultsView_ButtonFindClicked(object sender, EventArgs e)
        {
            FindResultsInternal.ActivateFindDialog();
        }

        /// <summary>
        /// Clears the service's data first, then blanks every view field and resets the advance
        /// flag, so the view shows no stale summary.
        /// </summary>
        private void FindResultsView_ButtonClearClicked(object sender, EventArgs e)
        {
            FindResultsService.ClearFindData();
            FindResultsView.FindSummary = string.Empty;            
            FindResultsView.FindName = string.Empty;
            FindResultsView.FindScope = string.Empty;
            FindResultsView.IsFindAdvance = false;
            FindResultsView.UpdateFindButton();
        }

        private void FindResultsView_UnHighlightLastFoundObject(object sender, EventArgs e)
        {
            FindResultsInternal.UnHighlightLastFoundObject();
        }

        private void FindResultsView_CallF1Help(object sender, EventArgs e)
        {
            FindResultsInternal.CallF1Help();
        }

        /// <summary>
        /// On the control's first load this pulls any results the service already holds, so a
        /// window opened after a search still shows them.
        /// </summary>
        private void FindResultsView_ControlFirstLoad(object sender, EventArgs e)
        {
            this.UpdateFindDataResults();
        }

        #endregion

        #region properties

        /// <summary>
        /// Looks up the service registered under the SFindResultsInternal key. If none is found, or
        /// the registered object is not a FindResultsInternal, it creates a new one and registers
        /// it so later lookups share the same instance.
        /// </summary>
        private FindResultsInternal FindResultsService
        {
            get
            {
                if (this.m_findResultsService == null)
                {
                    this.m_findResultsService = ServiceManager.Instance.GetService(typeof(SFindResultsInternal)) as FindResultsInternal;
                }

                if (this.m_findResultsService == null)
                {
                    this.m_findResultsService = new FindResultsInternal();
                    ServiceManager.Instance.AddService(typeof(SFindResultsInternal), this.m_findResultsService);
                }

                return this.m_findResultsService;
            }
        }

        /// <summary>
        /// The view is always a FindResultsControl; the presenter refers to it only through
        /// IFindResultsView, apart from the Control casts.
        /// </summary>
        private IFindResultsView FindResultsView
        {
            get
            {
                if (this.m_findResultsView == null)
                {
                    this.m_findResultsView = new FindResultsControl();
                }

                return this.m_findResultsView;
            }
        }

        #endregion

        #region override functions

        /// <summary>
        /// Registers the view under the FindResultsWindow id with a resource title and bitmap, and
        /// returns the same control.
        /// </summary>
        public override Control CreateBuiltInToolWindow(IWindowManager windowManager)
        {
            Control control = this.FindResultsView as Control;
            windowManager.CreateToolWindow(ToolWindowId.FindResultsWindow, control, Properties.Resources.FindResultsWindow_ToolWindowTitle, (System.Drawing.Image)AppController.GetBitmapResourceByName("bmpEditFindResults"));
            return control;
        }

        /// <summary>
        /// Teardown order: unsubscribe, unregister the presenter and window, dispose the control,
        /// then call base. The service is kept in the ServiceManager, so its events would otherwise
        /// still reference this presenter and the disposed view.
        /// </summary>
        public override void DestroyBuiltInToolWindow(IWindowManager windowManager)
        {
            // Removing a new delegate works because delegates with the same target and method
            // compare equal.
            FindResultsService.SetFindSummary -= new EventHandler<StringEventArgs>(FindResultsService_SetFindSummary);
            FindResultsService.SetFindName -= new EventHandler<StringEventArgs>(FindResultsService_SetFindName);
            FindResultsService.SetFindScope -= new EventHandler<StringEventArgs>(FindResultsService_SetFindScope);
            FindResultsService.SetFindAdvance -= new EventHandler<BoolEventArgs>(FindResultsService_SetFindAdvance);
            FindResultsService.DisplayFindDataResults -= new EventHandler(FindResultsService_DisplayFindDataResults);
            FindResultsService.SetFindButtonState -= new EventHandler<BoolEventArgs>(FindResultsService_SetFindButtonState);

            FindResultsView.CellDoubleClicked -= new EventHandler<IntEventArgs>(FindResultsView_CellDoubleClicked);
            FindResultsView.ButtonFindPreviousClicked -= new EventHandler<IntEventArgs>(FindResultsView_ButtonFindPreviousClicked);
            FindResultsView.ButtonFindNextClicked -= new EventHandler<IntEventArgs>(FindResultsView_ButtonFindNextClicked);
            FindResultsView.ButtonFindClicked -= new EventHandler(FindResultsView_ButtonFindClicked);
            FindResultsView.ButtonClearClicked -= new EventHandler(FindResultsView_ButtonClearClicked);
            FindResultsView.UnHighlightLastFoundObject -= new EventHandler(FindResultsView_UnHighlightLastFoundObject);
            FindResultsView.CallF1Help -= new EventHandler(FindResultsView_CallF1Help);
            FindResultsView.ControlFirstLoad -= new EventHandler(FindResultsView_ControlFirstLoad);

            (windowManager as IWindowManagerInternal).RemovePresenter(ToolWindowId.FindResultsWindow);
            // Both the presenter registration and the tool window entry use the same
            // FindResultsWindow id.
            windowManager.ToolWindows.RemoveToolWindow(ToolWindowId.FindResultsWindow);

            (this.m_findResultsView as Control).Dispose();

            // Called last so the base cleanup runs after this class has released its own
            // resources.
            base.DestroyBuiltInToolWindow(windowManager);
        }

        #endregion
    }
}
