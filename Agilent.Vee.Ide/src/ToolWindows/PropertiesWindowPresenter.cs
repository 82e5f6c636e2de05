/*
 * Connects the properties window control to the properties service, the debugger, selection
 * tracking and application lifecycle events. The service is looked up, or created and registered,
 * on first use, and the view is created on first use as well. The constructor subscribes every
 * handler and finally raises a selection change so the new view shows the current selection. A
 * single flag suppresses forwarding while a solution opens or closes and after the application
 * starts closing. DestroyBuiltInToolWindow undoes the subscriptions, removes the window, disposes
 * the control and unregisters the service.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.Services;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.ToolWindows
{
	//------------------------------------------------------------------------
	//-- CLASS DEFINITION --
	//--
	internal class PropertiesWindowPresenter : ToolWindowPresenterInternal
	{
		/// <summary>
		/// Holds the service instance once PropertiesWindowService has first been used.
		/// </summary>
		private Agilent.Vee.Ide.Services.PropertiesWindowInternal m_propertiesWindowService = null;

		private Agilent.Vee.Ide.Services.PropertiesWindowInternal PropertiesWindowService
		{
			get
			{
				if(m_propertiesWindowService == null)
				{
					Object service = ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SPropertiesWindowInternal));
					// This is a direct cast. A missing service gives null, which leads to creating
					// and registering a new instance, while an object of another type throws
					// InvalidCastException.
					Agilent.Vee.Ide.Services.PropertiesWindowInternal propertiesService = (Agilent.Vee.Ide.Services.PropertiesWindowInternal)service;

					if(propertiesService == null)
					{
						//Create the propertiesService if no service requests for it.
                        propertiesService = new Agilent.Vee.Ide.Services.PropertiesWindowInternal();
						// Registering the new instance lets later lookups share it, and
						// DestroyBuiltInToolWindow removes it again.
						ServiceManager.Instance.AddService(typeof(Agilent.Vee.Ide.Services.SPropertiesWindowInternal), propertiesService);
					}

					m_propertiesWindowService = propertiesService;
				}

				return m_propertiesWindowService;
			}
		}

		/// <summary>
		/// The control is created on first access to PropertiesWindowView and disposed in
		/// DestroyBuiltInToolWindow.
		/// </summary>
		private IPropertiesWidnowView m_propertiesWindowView = null;
		private IPropertiesWidnowView PropertiesWindowView
		{
			get
			{
				if(m_propertiesWindowView == null)
				{
					//Create one if no service requests for creating one.
					m_propertiesWindowView = new PropertiesWindowControl();
				}

				return m_propertiesWindowView;
			}
		}

		/// <summary>
		/// Each service and view handler checks this gate. It is false between SolutionOpening and
		/// SolutionOpened, between SolutionClosing and SolutionClosed, and from application Closing
		/// onward, so the view is not updated while the solution changes.
		/// </summary>
		private bool m_updatesEnabled;
		public PropertiesWindowPresenter()
		{
			// The flag is set before subscribing so that the selection event raised at the end of
			// the constructor reaches the view.
			m_updatesEnabled = true;

			PropertiesWindowService.UpdatePropertyDescriptors += new EventHandler(PropertiesWindowService_UpdatePropertyDescriptors);
			PropertiesWindowService.UpdateCarrierRClickContextProperty += new EventHandler<PropertiesCarrierEventArgs>(PropertiesWindowService_UpdateCarrierRClickContextProperty);
            PropertiesWindowService.SetFocusToDefaultProperty += new EventHandler(PropertiesWindowService_SetFocusToDefaultProperty);
			PropertiesWindowService.ShowContextProperty += new EventHandler<PropertiesWindowContextEventArgs>(PropertiesWindowService_ShowContextProperty);

			// A change in the debugger's run state refreshes the property descriptors, just as an
			// UpdatePropertyDescriptors request from the service does.
			VeeDebugger debuggerService = ServiceManager.Instance.GetService(typeof(SDebugger)) as VeeDebugger;
			debuggerService.RunStateChanged += new EventHandler<RunStateChangedEventArgs>(DebuggerService_RunStateChanged);

			TrackSelection trackSelectionService = ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.STrackSelection)) as TrackSelection;
			trackSelectionService.SelectionChanged += new EventHandler<SelectionChangedEventArgs>(TrackSelectionService_SelectionChanged);
			// The view receives the selection service itself, in addition to getting its
			// SelectionChanged events through this presenter.
			PropertiesWindowView.TrackSelection = trackSelectionService;
			PropertiesWindowView.ComboBoxDropDown += new EventHandler(PropertiesWindowView_ComboBoxDropDown);
			PropertiesWindowView.ComboBoxSelectedIndexChanged += new EventHandler(PropertiesWindowView_ComboBoxSelectedIndexChanged);

			IdeApplication appService = ServiceManager.Instance.GetService(typeof(SApplication)) as IdeApplication;
			appService.SolutionClosed += new EventHandler(Application_SolutionClosed);
			appService.SolutionClosing += new EventHandler(Application_SolutionClosing);
			appService.SolutionOpened +=new EventHandler<SolutionEventArgs>(Application_SolutionOpened);
			appService.SolutionOpening += new EventHandler(Application_SolutionOpening);
			appService.Closing += new EventHandler(Application_Closing);

			// Raising a VeeView selection change after all subscriptions are in place makes the
			// new view show the current selection at once.
			trackSelectionService.RaiseSelectionChangedEvent(ObjectModel.SelectionType.VeeView);
		}

		#region IdeApplication(SApplication) Event handlers
		private void Application_SolutionOpening(object sender, EventArgs e)
		{
			m_updatesEnabled = false;
		}

		private void Application_SolutionOpened(object sender, EventArgs e)
		{
			m_updatesEnabled = true;
			// Selection events dropped while the solution was opening are not replayed, so the
			// view is refreshed once with a VeeView selection instead.
			PropertiesWindowView.OnSelectionChanged(new SelectionChangedEventArgs(SelectionType.VeeView));
		}

		private void Application_SolutionClosing(object sender, EventArgs e)
		{
			m_updatesEnabled = false;
		}

		private void Application_SolutionClosed(object sender, EventArgs e)
		{
			m_updatesEnabled = true;
			PropertiesWindowView.OnSelectionChanged(new SelectionChangedEventArgs(SelectionType.VeeView));
		}

		private void Application_Closing(object sender, EventArgs e)
		{
			// Updates stay off after this point unless a later SolutionOpened or SolutionClosed
			// turns them back on.
			m_updatesEnabled = false;
		}
		#endregion

		#region Service event handlers
		private void PropertiesWindowService_UpdatePropertyDescriptors(object sender, EventArgs e)
		{
			if (m_updatesEnabled)
				PropertiesWindowView.OnUpdatePropertyDescriptors();
		}

		private void PropertiesWindowService_UpdateCarrierRClickContextProperty(object sender, PropertiesCarrierEventArgs e)
		{
			if (m_updatesEnabled)
				PropertiesWindowView.OnUpdateCarrierRClickContextProperty(e);
		}

		private void PropertiesWindowService_SetFocusToDefaultProperty(object sender, EventArgs e)
		{
			if (m_updatesEnabled)
				m_propertiesWindowView.OnSetFocusToDefaultProperty();
		}

		private void PropertiesWindowService_ShowContextProperty(object sender, PropertiesWindowContextEventArgs e)
		{
			// Only the view update is gated here. Activating the Properties tool window below is
			// not, so the window is brought forward even while updates are off.
			if (m_updatesEnabled)
				PropertiesWindowView.OnShowContextProperty(e);

			//Always bring the Proerties window active when context property need to be shown.
			IWindowManager windowManger = (IWindowManager)ServiceManager.Instance.GetService(typeof(SWindowManager));
			windowManger.ToolWindows[ToolWindowId.PropertiesWindow].Activate();
        }

		private void TrackSelectionService_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (m_updatesEnabled)
				PropertiesWindowView.OnSelectionChanged(e);
		}

		private void DebuggerService_RunStateChanged(object sender, RunStateChangedEventArgs e)
		{
			if (m_updatesEnabled)
				PropertiesWindowView.OnUpdatePropertyDescriptors();
		}
		#endregion

		#region View event handlers
		private void PropertiesWindowView_ComboBoxSelectedIndexChanged(object sender, EventArgs e)
		{
			// View events are routed back into the same view through the presenter, so they too
			// are dropped while updates are off.
			if (m_updatesEnabled)
				PropertiesWindowView.OnComboBoxSelectedIndexChanged(e);
		}

		private void PropertiesWindowView_ComboBoxDropDown(object sender, EventArgs e)
		{
			if (m_updatesEnabled)
				PropertiesWindowView.OnComboBoxDropDown(e);
		}
		#endregion

		/// <summary>
		/// Registers the view with the window manager under the PropertiesWindow id, with its title
		/// and icon, and returns that same control. Accessing the property creates the control if
		/// it does not exist yet.
		/// </summary>
		public override System.Windows.Forms.Control CreateBuiltInToolWindow(
			IWindowManager windowManager)
		{
			Control retControl = PropertiesWindowView as Control;
			windowManager.CreateToolWindow(
				ToolWindowId.PropertiesWindow,
				retControl,
				Properties.Resources.PropertyGrid_ToolWindowTitle,
				AppController.GetBitmapResourceByName("bmpViewProperties")
				);
			return retControl;
		}
		/// <summary>
		/// Reverses the constructor's subscriptions one by one. Each removal uses a new delegate
		/// for the same method, which C# matches by target and method.
		/// </summary>
		public override void DestroyBuiltInToolWindow(
			IWindowManager windowManager)
		{
			// Removed registered events
			PropertiesWindowService.UpdatePropertyDescriptors -= new EventHandler(PropertiesWindowService_UpdatePropertyDescriptors);
			PropertiesWindowService.UpdateCarrierRClickContextProperty -= new EventHandler<PropertiesCarrierEventArgs>(PropertiesWindowService_UpdateCarrierRClickContextProperty);
			PropertiesWindowService.SetFocusToDefaultProperty -= new EventHandler(PropertiesWindowService_SetFocusToDefaultProperty);
            PropertiesWindowService.ShowContextProperty -= new EventHandler<Agilent.Vee.Ide.Services.PropertiesWindowContextEventArgs>(PropertiesWindowService_ShowContextProperty);

			VeeDebugger debuggerService = ServiceManager.Instance.GetService(typeof(SDebugger)) as VeeDebugger;
			debuggerService.RunStateChanged -= new EventHandler<RunStateChangedEventArgs>(DebuggerService_RunStateChanged);
			TrackSelection trackSelectionService = ServiceManager.Instance.GetService(typeof(STrackSelection)) as TrackSelection;
			trackSelectionService.SelectionChanged -= new EventHandler<SelectionChangedEventArgs>(TrackSelectionService_SelectionChanged);
			PropertiesWindowView.TrackSelection = trackSelectionService;
			PropertiesWindowView.ComboBoxDropDown -= new EventHandler(PropertiesWindowView_ComboBoxDropDown);
			PropertiesWindowView.ComboBoxSelectedIndexChanged -= new EventHandler(PropertiesWindowView_ComboBoxSelectedIndexChanged);

			IdeApplication appService = ServiceManager.Instance.GetService(typeof(SApplication)) as IdeApplication;
			appService.SolutionClosed -= new EventHandler(Application_SolutionClosed);
			appService.SolutionClosing -= new EventHandler(Application_SolutionClosing);
			appService.SolutionOpened -= new EventHandler<SolutionEventArgs>(Application_SolutionOpened);
			appService.SolutionOpening -= new EventHandler(Application_SolutionOpening);
			appService.Closing -= new EventHandler(Application_Closing);
			

			//Remove the presenter from the List in the base class.
			IWindowManagerInternal windowMgr = windowManager as IWindowManagerInternal;
			// After the subscriptions are removed, the presenter is dropped from the window
			// manager, the tool window is removed and the control is disposed. The service
			// registration is then removed so a later presenter creates a fresh service, and the
			// base class runs last.
			windowMgr.RemovePresenter(ToolWindowId.PropertiesWindow);
			//Remove the tool window from the DockManger
			windowManager.ToolWindows.RemoveToolWindow(ToolWindowId.PropertiesWindow);
			//Release all the framework resources.
			((System.Windows.Forms.Control)m_propertiesWindowView).Dispose();


			// remove service
			ServiceManager.Instance.RemoveService(typeof(Agilent.Vee.Ide.Services.SPropertiesWindowInternal));

			// do the base class stuff last
			base.DestroyBuiltInToolWindow(windowManager);
		}
	}
}
