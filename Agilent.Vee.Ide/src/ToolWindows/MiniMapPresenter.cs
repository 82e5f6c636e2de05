/*
 * Runs a mini-map tool window. It creates the view control when first needed and either finds the
 * mini-map service or creates and registers one. It then wires three event flows: scroll requests
 * from the view move the detail view, update notifications from the service redraw the view, and
 * the idle processor's Idle event asks the service for an update at most once every three seconds
 * while the control is visible. The constructor already touches both lazy properties, so the view
 * and the service exist before CreateBuiltInToolWindow hosts the control. DestroyBuiltInToolWindow
 * removes the subscriptions, unregisters the service, and detaches and disposes the control.
 */
using System;
using System.Windows.Forms;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.Services;
using Agilent.Vee.ObjectModel;


namespace Agilent.Vee.Ide.ToolWindows
{
	internal class MiniMapPresenter : ToolWindowPresenterInternal
	{
		private IMiniMapView m_miniMapView;
		private IMiniMapInternal m_miniMapInternalService;
		/// <summary>
		/// Holds the ticks of the last idle-driven update request, starting at construction time,
		/// so the first request comes at least three seconds after construction.
		/// </summary>
		private long m_dateTimeTicks;

        public MiniMapPresenter()
        {
            MiniMapView.ScrollWorkspace += new EventHandler<ScrollWorkspaceEventArgs>(MiniMapView_ScrollWorkspace);
            IIdleProcessor idleProcessor = ((IIdleProcessor)ServiceManager.Instance.GetService(typeof(SIdleProcessor)));
            if (idleProcessor != null)
            {
                idleProcessor.Idle += new EventHandler(HandleIdle);
            }
            MiniMapInternalService.OnUpdateMiniMap += new EventHandler(MiniMapInternalService_OnUpdateMiniMap);
            m_dateTimeTicks = System.DateTime.Now.Ticks;

        }

        void MiniMapInternalService_OnUpdateMiniMap(object sender, EventArgs e)
        {
            MiniMapView.UpdateMiniMap();
        }

        void MiniMapView_ScrollWorkspace(object sender, ScrollWorkspaceEventArgs e)
        {
             MiniMapView.ScrollDetailView(e.Offset.X, e.Offset.Y);
        }

        private void HandleIdle(object sender, EventArgs e)
        {
            Control miniMap = MiniMapView as Control;
            TimeSpan tsp;
            System.DateTime now = System.DateTime.Now;
            // If the last request was at 10.0 s, an idle call at 13.5 s gives 3.5 s and requests
            // an update, but one at 12.9 s does nothing.
            tsp = System.TimeSpan.FromTicks(now.Ticks - m_dateTimeTicks);
            if(tsp.TotalSeconds > 3)
            {
                // The timer restarts even when the control is hidden, so a hidden map just skips
                // that request.
                m_dateTimeTicks = System.DateTime.Now.Ticks;
                if (miniMap.Visible)
                {
                    MiniMapInternalService.RequestUpdateMiniMap();
                }
            }
        }

        public bool IsException
        {
            get
            {
                return MiniMapView.IsException;
            }
        }

		/// <summary>
		/// Prefers a service that is already registered; if none exists, it creates one and
		/// registers it so other callers share the same instance.
		/// </summary>
		private IMiniMapInternal MiniMapInternalService
		{
			get
			{
				if (m_miniMapInternalService == null)
				{
					m_miniMapInternalService = ServiceManager.Instance.GetService(typeof(SMiniMapInternal)) as IMiniMapInternal;
				}
				if (m_miniMapInternalService == null)
				{
					m_miniMapInternalService = new MiniMapInternal();
					ServiceManager.Instance.AddService(typeof(SMiniMapInternal), m_miniMapInternalService);
				}
				return m_miniMapInternalService;
			}
		}

		/// <summary>
		/// Built on first access; after DestroyBuiltInToolWindow clears the field, the next access
		/// builds a new control.
		/// </summary>
		private IMiniMapView MiniMapView
		{
			get
			{
				if (m_miniMapView == null)
				{
					m_miniMapView = new MiniMapControl();
				}
				return m_miniMapView;
			}
		}

		public override Control CreateBuiltInToolWindow(IWindowManager windowManager)
		{
			Control miniMap = MiniMapView as Control;
			IToolWindowInternal miniMapToolWindow = windowManager.CreateToolWindow(ToolWindowId.MiniMapWindow, miniMap, Resources.MiniMap_ToolWindowTitle, AppController.GetBitmapResourceByName("bmpViewMiniMap")) as IToolWindowInternal;
			miniMapToolWindow.IsHiddenWhenRunning = true;
			miniMapToolWindow.IsHiddenWhenPanelView = true;
			return miniMap;
		}

		public override void DestroyBuiltInToolWindow(IWindowManager windowManager)
		{
            MiniMapView.ScrollWorkspace -= new EventHandler<ScrollWorkspaceEventArgs>(MiniMapView_ScrollWorkspace);

            // Unregisters only if this presenter resolved the service, and clears the field so a
            // later access resolves or creates it anew.
            if (m_miniMapInternalService != null)
			{
				ServiceManager.Instance.RemoveService(typeof(SMiniMapInternal));
				m_miniMapInternalService = null;
			}

            IIdleProcessor idleProcessor = ((IIdleProcessor)ServiceManager.Instance.GetService(typeof(SIdleProcessor)));
            if (idleProcessor != null)
            {
                idleProcessor.Idle -= new EventHandler(HandleIdle);
            }

			(windowManager as IWindowManagerInternal).RemovePresenter(ToolWindowId.MiniMapWindow);
			windowManager.ToolWindows.RemoveToolWindow(ToolWindowId.MiniMapWindow);

			// The field is cleared before disposal so the lazy property never hands out the
			// disposed control.
			if (m_miniMapView != null)
			{
				Control miniMap = m_miniMapView as Control;
				miniMap.Parent.Controls.Remove(miniMap);
				m_miniMapView.ScrollWorkspace -= new EventHandler<ScrollWorkspaceEventArgs>(MiniMapView_ScrollWorkspace);
				m_miniMapView = null;
				miniMap.Dispose();
			}
		}
	}
}
