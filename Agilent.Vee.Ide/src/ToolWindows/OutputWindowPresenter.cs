using System;
using System.Collections.Generic;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.Services;
using Agilent.Vee.ObjectModel;
using System.Windows.Forms;

namespace Agilent.Vee.Ide.ToolWindows
{
	//------------------------------------------------------------------------
	//-- CLASS DEFINITION --
	//--
	internal class OutputWindowPresenter : Agilent.Vee.Ide.Services.ToolWindowPresenterInternal
	{
		private Agilent.Vee.Ide.Services.OutputWindow m_outputWindowService = null;
        private IOutputWindowView m_outputWindowView = null;

		//--------------------------------------------------------------------
		//-- IToolWindowPresenterInternal required implementation --
		//--

		private Agilent.Vee.Ide.Services.OutputWindow Service
		{
			// Resolves the output window service once and caches it. If none is found, one is
			// created and registered.
			get
			{
				if (m_outputWindowService == null)
				{
					Agilent.Vee.Ide.Services.OutputWindow service = 
						ServiceManager.Instance.GetService(typeof(SOutputWindow)) as 
							Agilent.Vee.Ide.Services.OutputWindow;

					if (service == null)
					{
						service = new Agilent.Vee.Ide.Services.OutputWindow();
						ServiceManager.Instance.AddService(
							typeof(SOutputWindow),
							service 
							);
					}
					m_outputWindowService = service;
				}

				return m_outputWindowService;
			}
		}
        
		// Our data entry point for the Output Control
		private IOutputWindowView OutputWindowView
		{
			get
			{
				if (m_outputWindowView == null)
				{
					m_outputWindowView = new OutputWindowControl();
				}
				return m_outputWindowView; 
			}
		}

		/// <summary>
		/// Order matters here. The Service property caches the service before any view event can
		/// fire. Panes are listed before one is selected. The final assignment can raise
		/// SelectedPaneChanged, whose handler reads m_outputWindowService.
		/// </summary>
		public OutputWindowPresenter()
		{
			// Register our Service events
			Service.ActivePaneChanged += new EventHandler<PaneUpdateEventArgs>(Service_ActivePaneChanged);
			Service.ActivePaneContentChanged += new EventHandler<ContentChangedEventArgs>(Service_ActivePaneContentChanged);
			Service.PaneAdded += new EventHandler<PaneUpdateEventArgs>(Service_PaneAdded);
			Service.PaneRemoved += new EventHandler<PaneUpdateEventArgs>(Service_PaneRemoved);

			// Register our View events
			OutputWindowView.ClearButtonClicked += new EventHandler(View_ClearButtonClicked);
			OutputWindowView.SelectedPaneChanged += new EventHandler(View_SelectedPaneChanged);

			// We need to populate our user pane combo box
			foreach (OutputWindowPane w in Service.Panes)
			{
                // A combo box selection only accepts an item already in its list, so every pane is
                // added before one is selected.
                OutputWindowView.AddPaneToSelection(w);
			}

			// Update the UI control text pain to have the correct selection
			OutputWindowView.SelectedOutputWindowPane = Service.ActivePane;
		}


		//--------------------------------------------------------------------
		//-- Service events --
		//--
		private void Service_ActivePaneContentChanged(object sender, ContentChangedEventArgs e)
		{
			// Handlers use the field directly. It is already set, because the constructor created
			// the view through OutputWindowView.
			m_outputWindowView.RowCountChangeTo(e.RowCount);
		}

		private void Service_ActivePaneChanged(object sender, PaneUpdateEventArgs e)
		{
			m_outputWindowView.SelectedOutputWindowPane = e.Pane;
		}

        private void Service_PaneAdded(object sender, Agilent.Vee.Ide.Services.PaneUpdateEventArgs e)
        {
            m_outputWindowView.AddPaneToSelection(e.Pane);
        }
        private void Service_PaneRemoved(object sender, Agilent.Vee.Ide.Services.PaneUpdateEventArgs e)
        {
            m_outputWindowView.RemovePaneFromSelection(e.Pane);
        }
  

		//--------------------------------------------------------------------
		//-- View events --
		//--
		
		private void View_ClearButtonClicked(object sender, EventArgs e)
		{
			// ActivePane is null when no pane exists, and clearing then does nothing.
			IOutputWindowPane temp = m_outputWindowService.ActivePane;
			// The only way this will be null is if there is no panel.
			if (temp != null)
				temp.Clear();
		}

		private void View_SelectedPaneChanged(object sender, EventArgs e)
		{
			// This also should never be null since it has to update the display.
			IOutputWindowPane temp = m_outputWindowView.SelectedOutputWindowPane;
			// The combo box can report no selection, so only a real pane is made active. The
			// service may then echo it back through ActivePaneChanged.
			if (temp != null)
				m_outputWindowService.ActivePane = temp;
		}

		public override System.Windows.Forms.Control CreateBuiltInToolWindow(
			IWindowManager windowManager)
		{
			Control retControl = OutputWindowView as Control; 
			windowManager.CreateToolWindow(
				ToolWindowId.OutputWindow,
				retControl,
				Properties.Resources.OutputWindow_ToolWindowTitle,
				AppController.GetBitmapResourceByName("bmpViewOutput")
				);
			return retControl;
		}

		/// <summary>
		/// Teardown order is: unsubscribe, drop the presenter, remove the docked window, dispose
		/// the view, and call the base last. Unlike the properties window, the service stays
		/// registered.
		/// </summary>
		public override void DestroyBuiltInToolWindow(
			IWindowManager windowManager)
		{
			// Service
			Service.ActivePaneChanged -= new EventHandler<PaneUpdateEventArgs>(Service_ActivePaneChanged);
			Service.ActivePaneContentChanged -= new EventHandler<ContentChangedEventArgs>(Service_ActivePaneContentChanged);
            Service.PaneAdded -= new EventHandler<Agilent.Vee.Ide.Services.PaneUpdateEventArgs>(Service_PaneAdded);
            Service.PaneRemoved -= new EventHandler<Agilent.Vee.Ide.Services.PaneUpdateEventArgs>(Service_PaneRemoved);
			// View
			OutputWindowView.ClearButtonClicked -= new EventHandler(View_ClearButtonClicked);
			OutputWindowView.SelectedPaneChanged -= new EventHandler(View_SelectedPaneChanged);
			
			//Remove the presenter from the List in the base class.
			IWindowManagerInternal windowMgr = windowManager as IWindowManagerInternal;
			windowMgr.RemovePresenter(ToolWindowId.OutputWindow);
			//Remove the tool window from the DockManger
			windowManager.ToolWindows.RemoveToolWindow(ToolWindowId.OutputWindow);
			//Release all the framework resources.
			((Control)m_outputWindowView).Dispose();

			// do the base class stuff last
			base.DestroyBuiltInToolWindow(windowManager);
		}
	}
}
