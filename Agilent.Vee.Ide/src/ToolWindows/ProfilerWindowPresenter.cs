/*
 * Connects the profiler tool window's view to the shared profiler service in both directions. The
 * constructor subscribes to service events, which push result rows, deletions, running-state
 * refreshes and highlights into the view. It also subscribes to view events, which forward button
 * clicks, double-clicks, column sorts and option changes to the service. Window manager events
 * make the first activation after window creation initialize native profiling once, and a later
 * activation resynchronize state after the service reports a closed state. CreateBuiltInToolWindow
 * has to run before the first activation, since it sets the static flag that activation clears.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.Vee.Services;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.ToolWindows
{
    internal class ProfilerWindowPresenter : ToolWindowPresenterInternal
    {
        /// <summary>
        /// Set by the service's closed-state event and cleared on the next profiler window
        /// activation, right after the service has been asked to update its state.
        /// </summary>
        private bool m_profilerIsClosed = false;
        /// <summary>
        /// Static, so every presenter instance shares it. It is set when the tool window control is
        /// created and cleared after native initialization, so profilerInitialize runs only on the
        /// first profiler activation after each creation.
        /// </summary>
        internal static bool s_profilerIsFirstInitialize = false;
        ProfilerInternal m_profilerService;
        /// <summary>
        /// Resolves the service lazily. It first looks in the service manager, and if that yields
        /// no ProfilerInternal, it creates one and registers it under SProfilerInternal so later
        /// lookups elsewhere find this instance.
        /// </summary>
        private ProfilerInternal ProfilerInternalService
        {
            get
            {
                if (m_profilerService == null)
                {
                    m_profilerService = ServiceManager.Instance.GetService(typeof(SProfilerInternal)) as ProfilerInternal;
                }
                if (m_profilerService == null)
                {
                    m_profilerService = new ProfilerInternal();
                    ServiceManager.Instance.AddService(typeof(SProfilerInternal), m_profilerService);
                }
                return m_profilerService;
            }
        }
        IProfilerWindowView m_profilerWindowControl;
        /// <summary>
        /// Creates the concrete ProfilerWindowControl on first access. CreateBuiltInToolWindow
        /// casts this same instance to Control, so the view wired in the constructor is the one
        /// that gets hosted.
        /// </summary>
        public IProfilerWindowView ProfilerWindowView
        {
            get
            {
                if (m_profilerWindowControl == null)
                {
                    m_profilerWindowControl = new ProfilerWindowControl();
                }
                return m_profilerWindowControl;
            }
        }

        /// <summary>
        /// Reading the two lazy properties here is what creates the service and the view, so both
        /// exist before any event can arrive.
        /// </summary>
        public ProfilerWindowPresenter()
        {
            //Profiler service events during execution
            ProfilerInternalService.SetProfilerResults += new EventHandler<ProfilerEventArgs>(ProfilerInternalService_SetProfilerResults);
            ProfilerInternalService.RemoveProfilerItem += new EventHandler<IntEventArgs>(ProfilerInternalService_RemoveProfilerItem);
            ProfilerInternalService.UpdateProfilerRunningState += new EventHandler(ProfilerInternalService_UpdateProfilerRunningState);
            ProfilerInternalService.UpdateProfilerClosedState += new EventHandler(ProfilerInternalService_UpdateProfilerClosedState);

            ProfilerInternalService.HighlightProfilerLastItem += new EventHandler(ProfilerInternalService_HighlightProfilerLastItem);

            //Profiler control view events
            ProfilerWindowView.StartButtonClicked += new System.EventHandler(ProfilerWindowView_StartButtonClicked);
            ProfilerWindowView.StopButtonClicked += new System.EventHandler(ProfilerWindowView_StopButtonClicked);
            ProfilerWindowView.ClearButtonClicked += new System.EventHandler(ProfilerWindowView_ClearButtonClicked);
            ProfilerWindowView.RefreshButtonClicked += new System.EventHandler(ProfilerWindowView_RefreshButtonClicked);
            ProfilerWindowView.SaveButtonClicked += new System.EventHandler<StringEventArgs>(ProfilerWindowView_SaveButtonClicked);
            ProfilerWindowView.HelpButtonClicked += new System.EventHandler(ProfilerWindowView_HelpButtonClicked);
            ProfilerWindowView.ItemDoubleClicked += new System.EventHandler<IntEventArgs>(ProfilerWindowView_ItemDoubleClicked);
            ProfilerWindowView.ColumnClicked += new System.EventHandler<IntEventArgs>(ProfilerWindowView_ColumnClicked);
            ProfilerWindowView.OptionsChanged += new EventHandler<ProfilerOptionsChangedEventArgs>(ProfilerWindowView_OptionsChanged);

            //Window Manager events
            IWindowManager windowManager = ServiceManager.Instance.GetService(typeof(SWindowManager)) as IWindowManager;
            // Without a window manager service, activation and close notifications never reach
            // this presenter, so native initialization and the closed-state resync never happen.
            if (windowManager != null)
            {
                windowManager.ToolWindowActivated += new EventHandler<ToolWindowEventArgs>(windowManager_ToolWindowActivated);
                windowManager.ToolWindowClosed += new EventHandler<ToolWindowEventArgs>(windowManager_ToolWindowClosed);
            }
        }

        private void ProfilerInternalService_UpdateProfilerClosedState(object sender, EventArgs e)
        {
            m_profilerIsClosed = true;
        }

        private void ProfilerInternalService_HighlightProfilerLastItem(object sender, EventArgs e)
        {
            ProfilerWindowView.HighlightSelectedItem();
        }

        #region Window Manager event methods
        /// <summary>
        /// Events for other tool windows are ignored. The order is native initialization first,
        /// then marking the window active in the service, then refreshing the state if a close was
        /// reported meanwhile.
        /// </summary>
        private void windowManager_ToolWindowActivated(object sender, ToolWindowEventArgs e)
        {
            if (e.ToolWindowId == ToolWindowId.ProfilerWindow)
            {
	            //Initialize profiler for 1st time after window is opened
                if (s_profilerIsFirstInitialize)
                {
                    VeerunNativeMethods.profilerInitialize();
                    s_profilerIsFirstInitialize = false;
                }
				ProfilerInternalService.ActiveProfilerWindow();
				if (m_profilerIsClosed)
				{
					ProfilerInternalService.UpdateProfilerState();
					m_profilerIsClosed = false;
				}
            }
        }
        /// <summary>
        /// Only the profiler window's close is forwarded. Nothing here unsubscribes, so the view
        /// and handlers stay wired afterwards.
        /// </summary>
        private void windowManager_ToolWindowClosed(object sender, ToolWindowEventArgs e)
        {
            if (e.ToolWindowId == ToolWindowId.ProfilerWindow)
            {
                ProfilerInternalService.CloseProfilerWindow();
            }
        }
        #endregion

        #region Profiler service event methods
        /// <summary>
        /// Passes the data with its row and column, plus the image and tag, to the view unchanged;
        /// the view decides where it lands.
        /// </summary>
        void ProfilerInternalService_SetProfilerResults(object sender, ProfilerEventArgs e)
        {
            ProfilerWindowView.AddProfilerItem(e.Data, e.Row, e.Column, e.Image, e.TagUF);
        }

        /// <summary>
        /// The integer from the service identifies which item the view deletes.
        /// </summary>
        void ProfilerInternalService_RemoveProfilerItem(object sender, IntEventArgs e)
        {
            ProfilerWindowView.DeleteProfilerItem(e.IntNumber);
        }

        void ProfilerInternalService_UpdateProfilerRunningState(object sender, EventArgs e)
        {
            ProfilerWindowView.UpdateProfiler();
        }
        #endregion

        #region Profiler control view event methods
        /// <summary>
        /// The view handlers below hold no logic of their own; each forwards one user action to the
        /// matching service call.
        /// </summary>
        void ProfilerWindowView_StartButtonClicked(object sender, System.EventArgs e)
        {
            ProfilerInternalService.StartProfiling();
        }
        void ProfilerWindowView_StopButtonClicked(object sender, System.EventArgs e)
        {
            ProfilerInternalService.StopProfiling();
        }
        void ProfilerWindowView_ClearButtonClicked(object sender, System.EventArgs e)
        {
            ProfilerInternalService.ClearProfilerResults();
        }
        void ProfilerWindowView_RefreshButtonClicked(object sender, System.EventArgs e)
        {
            ProfilerInternalService.RefreshProfiler();
        }
        /// <summary>
        /// The name chosen in the view arrives as the event's Name and is handed to the service as
        /// is.
        /// </summary>
        void ProfilerWindowView_SaveButtonClicked(object sender, StringEventArgs e)
        {
            ProfilerInternalService.SaveProfilerResults(e.Name);
        }
        void ProfilerWindowView_HelpButtonClicked(object sender, System.EventArgs e)
        {
            ProfilerInternalService.HelpProfiler();
        }
        /// <summary>
        /// The index of the double-clicked item goes straight to the service.
        /// </summary>
        void ProfilerWindowView_ItemDoubleClicked(object sender, IntEventArgs e)
        {
            ProfilerInternalService.DoubleClickProfilerItem(e.IntNumber);
        }
        /// <summary>
        /// The clicked column index is the sort key given to the service.
        /// </summary>
        void ProfilerWindowView_ColumnClicked(object sender, IntEventArgs e)
        {
            ProfilerInternalService.ProfilerColumnSort(e.IntNumber);
        }
        /// <summary>
        /// All five display and output options are forwarded together in a single call, whichever
        /// one changed.
        /// </summary>
        void ProfilerWindowView_OptionsChanged(object sender, ProfilerOptionsChangedEventArgs e)
        {
            ProfilerInternalService.ProfilerOptionsChanged(e.DigitsPerTime, e.DigitsTime, e.ShowZeroExecution, e.OverwriteData, e.CommaDelimited);
        }
        #endregion

        #region ToolWindowPresenter implementation
        /// <summary>
        /// Registers the view as the profiler tool window with its resource title and bitmap, then
        /// arms the one-time native initialization for the next activation. It returns the same
        /// control it registered.
        /// </summary>
        public override Control CreateBuiltInToolWindow(IWindowManager windowManager)
        {
            Control control = ProfilerWindowView as Control;
            windowManager.CreateToolWindow(ToolWindowId.ProfilerWindow, control, global::Agilent.Vee.Ide.Properties.Resources.ProfilerWindow_ToolWindowTitle, (Image)AppController.GetBitmapResourceByName("bmpViewProfiler"));
            
            s_profilerIsFirstInitialize = true;

            return control;
        }
        #endregion
    }

}
