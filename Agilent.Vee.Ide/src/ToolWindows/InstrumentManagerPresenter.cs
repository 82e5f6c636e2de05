using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Ide.Properties;
using System.Reflection;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.ToolWindows
{
	#region VEE Output TreeNodes

	/// <summary>
	/// Custom instrument manager treeview node for holding instrument manager node "handle/item" data.
	/// </summary>
	class InstrumentManagerTreeNode : TreeNode
	{
		public InstrumentManagerTreeNode (string name, int imageIdx):
			base(name, imageIdx, imageIdx)
		{
		}
	}


	class InstrumentManagerRootTreeNode : InstrumentManagerTreeNode
	{
		public InstrumentManagerRootTreeNode (string name, int imageIdx):
			base (name, imageIdx)
		{
		}
	}

	class InstrumentManagerInterfaceTreeNode : InstrumentManagerTreeNode
	{
		public InstrumentManagerInterfaceTreeNode (string name, int imageIdx) :
			base (name, imageIdx)
		{
		}
	}

	class InstrumentManagerInstrumentTreeNode : InstrumentManagerTreeNode
	{
		#region Constructors

		/// <summary>
		/// Constructor. The 'name' of the node is initialized to name.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="imageIdx"></param>
		public InstrumentManagerInstrumentTreeNode (string name, int imageIdx) :
			base (name, imageIdx)
		{
			// The raw display text is kept as given, including any appended note. InstrumentName
			// strips the note on each read.
			this.m_name = name;
		}

		private string 	m_name;

		public string InstrumentName
		{
			get	
			{
				// The node text may carry a trailing parenthesised note such as "(Missing: ...)".
				// Everything from the first '(' onward is cut off, so "Scope1(Missing: X)" gives
				// "Scope1". Any space before the '(' is kept, and a name containing '(' itself
				// would also be truncated.
				if (m_name.Contains ("("))	// it might be appended with (Missing: SomeEquipmentName)
				{
					return m_name.Remove (m_name.IndexOf ("("));
				}
				return m_name;
			}
		}

		#endregion
	}

	#endregion

	/// <summary>
	/// Form class which contains a form for use with Vee runtime tools
	/// </summary>
	class RuntimeInstrumentManagerDialog : System.Windows.Forms.Form
	{
		public RuntimeInstrumentManagerDialog (Control childControl)
		{
			// The control is added before docking so that Fill takes effect against this form's
			// client area.
			this.Controls.Add (childControl);
			childControl.Dock = DockStyle.Fill;
			this.Text = Resources.InstrumentManager_ToolWindowTitle;
			this.Icon = Resources.iconVeeRuntime;
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
		}

		/// <summary>
		/// The tree is filled by the native layer only once the dialog is shown, so its window
		/// handle and the hosted control exist before the native code inserts items.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			VeerunNativeMethods.instrumentManager_PopulateTreeView();
			base.OnShown(e);
		}
	}
	
	/// <summary>
	/// Root VEE Instrument Manager Tool Window
	/// </summary>
	class InstrumentManagerPresenter : ToolWindowPresenterInternal
	{

		#region Constructor

		public InstrumentManagerPresenter ()
		{
			m_ideApplication = (IdeApplication)Agilent.Vee.Services.ServiceManager.Instance.GetService (typeof (SApplication));

			// grab the window manager service
			m_windowManager = Agilent.Vee.Services.ServiceManager.Instance.GetService (typeof (SWindowManager)) as IWindowManager;
            // Enables the run-state handler. Only the IDE constructors set this, so the runtime
            // presenter never reacts to run-state changes.
            m_updateToolWindow = true;
			// InitServicesEventHandlers needs m_ideApplication, and InitWindowManagerEventHandlers
			// needs both m_ideApplication and m_windowManager. Both must be assigned before these
			// calls.
			InitServicesEventHandlers ();
            InitWindowManagerEventHandlers();
		}

        /// <summary>
        /// Constructor for unit testing purposes.
        /// </summary>
        /// <param name="instrumentManager"></param>
        /// <param name="instrumentManagerControl"></param>
        /// <param name="windowManager"></param>
        private InstrumentManagerPresenter(InstrumentManagerInternal instrumentManager, InstrumentManagerControl instrumentManagerControl, IWindowManager windowManager)
            : this(instrumentManager, instrumentManagerControl)
        {
            m_windowManager = windowManager;
            m_updateToolWindow = true;

            InitWindowManagerEventHandlers();
        }

        /// <summary>
        /// Constructor for the runtime Instrument Manager.
        /// </summary>
        /// <param name="instrumentManager"></param>
        /// <param name="instrumentManagerControl"></param>
        private InstrumentManagerPresenter(InstrumentManagerInternal instrumentManager, InstrumentManagerControl instrumentManagerControl)
        {
            m_instrumentManagerService = instrumentManager;
            m_instrumentManagerView = instrumentManagerControl;
            m_ideApplication = (IdeApplication)Agilent.Vee.Services.ServiceManager.Instance.GetService (typeof (SApplication));

            InitServicesEventHandlers();
        }
		
        private void InitServicesEventHandlers()
        {
            // The cast throws if the debugger service is absent, and the subscription would then
            // fail. Construction therefore requires the debugger service to be registered.
            IDebugger debugger = (IDebugger)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SDebugger));
            debugger.RunStateChanged += debugger_RunStateChanged;

            // Event handlers for IODLL interface
            InstrumentManagerService.IOInstrShowMessageBox += m_instrumentManagerService_ShowMessageBox;
        }

        private void RemoveServicesEventHandlers()
        {
            IDebugger debugger = Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SDebugger)) as IDebugger;
            if (debugger != null)
                debugger.RunStateChanged -= debugger_RunStateChanged;

            InstrumentManagerService.IOInstrShowMessageBox -= m_instrumentManagerService_ShowMessageBox;
        }

		/// <summary>
		/// Hides the Instrument Manager window while a program runs and brings it back when the run
		/// stops. m_isVisible records that this handler closed the window, so it is only reopened
		/// if it was open when the run started. A window the user closed before running stays
		/// closed.
		/// </summary>
		void debugger_RunStateChanged (object sender, RunStateChangedEventArgs e)
		{
            // Cleared once the application starts closing, so run-state changes during shutdown
            // never reopen or close the tool window after its settings have been saved.
            if (m_updateToolWindow == false)
                return;

			// m_windowManager is only assigned by the constructors that also call
			// InitWindowManagerEventHandlers. The runtime constructor leaves it null, so this
			// handler must not touch it on that path unless m_updateToolWindow is false there. It
			// is false, because that constructor never sets it.
			IToolWindow toolWindow =  m_windowManager.ToolWindows[ToolWindowId.InstrumentManagerWindow];
			// Any state other than Stopped counts as running. A paused or stepping program keeps
			// the window hidden.
			if (e.NewState != RunState.Stopped)
			{
				if( toolWindow.Active ) // ony hide the Instrument Manager window if it are open
				{
					m_isVisible = true;
					toolWindow.Close();
				}
			}
			else if(m_isVisible && !toolWindow.Active)
			{
				m_isVisible = false;
				toolWindow.Activate (false);
			}
		}

        private void InitWindowManagerEventHandlers()
        {
            m_windowManager.ToolWindowActivating += new EventHandler<ToolWindowEventArgs>(m_windowManager_ActivatingInstrumentManager);

            // Save the Instrument Manager settings when VEE Pro is closed.
            m_ideApplication.Closing += new EventHandler(m_ideApplicationInternalService_Closing);
        }

        /// <summary>
        /// Initialize and return a presenter for the Edit/Runtime Instrument Manager
        /// I/O IODDLL calls this method to display the Runtime Instrument Manager 
        /// Adds an InstrumentManager service to the host of services if none exists.
        /// </summary>
        /// <returns>InstrumentManagerPresenter for use with the runtime wrapper dialog Window all controls are hosted in.</returns>
        internal static InstrumentManagerPresenter InitializeRunTimeInstrumentManagerPresenter()
        {
            // Reuses a registered service so the runtime presenter and the IDE presenter share one
            // InstrumentManagerInternal. A new one is registered only when none exists. The direct
            // cast throws if the registered object is of another type.
            InstrumentManagerInternal instrumentManager = (InstrumentManagerInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
            if (instrumentManager == null)
            {
                instrumentManager = new InstrumentManagerInternal();
                Agilent.Vee.Services.ServiceManager.Instance.AddService(typeof(SInstrumentManagerInternal), instrumentManager);
            }
            // The view is built on the same service instance that is handed to the presenter, so
            // the view and presenter agree on the service without going through the lazy property.
            InstrumentManagerControl view = new InstrumentManagerControl (instrumentManager);
            if (s_runtimePresenter != null)
                s_runtimePresenter.RemoveServicesEventHandlers();
            InstrumentManagerPresenter presenter = new InstrumentManagerPresenter (instrumentManager, view);
            s_runtimePresenter = presenter;
            // Registers this presenter with the service so calls from the native layer are routed
            // to it.
            instrumentManager.RuntimeSetPresenter(presenter);
            return presenter;

        }

        /// <summary>
        /// Create a Dialog object to embedd the contents of the Controls in this object provides
        /// for use with Vee runtime except it's allowed to display.
        /// </summary>
        /// <returns>Form</returns>
        internal System.Windows.Forms.Form CreateRuntimeInstrumentManagerDialog()
        {
            // The cast yields null if InstrumentManagerView is not an InstrumentManagerControl.
            // The dialog constructor would then fail when it sets Dock on that null control.
            RuntimeInstrumentManagerDialog form = new RuntimeInstrumentManagerDialog (this.InstrumentManagerView as InstrumentManagerControl);
            return form;
        }

		#endregion

		#region IInstrumentManagerControlPresenter Members

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to manipulate UI elements of Instrument Manager
		/// This sets the 'gateway name" in the instrument properties dialog. 
		/// </summary>
		/// <param name="gateway"></param>
		public void IOInstrSetGatewaySelection (string gateway)
		{
			// Every InstrPropEditView call creates the instrument edit dialog on first use and
			// reuses it afterwards, so values set by earlier calls are kept for the next display.
			InstrPropEditView.GatewaySelection = gateway;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to manipulate UI elements of Instrument Manager
		/// Resets the device name list.
		/// </summary>
		public void IOInstrClearDeviceListView()
		{
			InstrPropEditView.ClearDeviceListView();
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to manipulate UI elements of Instrument Manager
		/// Adds any device names discovered to the NI-DAQ panel.
		/// </summary>
		/// <param name="instrName"></param>
		public void IOInstrAddInstrName (string instrName)
		{
			InstrPropEditView.AddDeviceName2ListView(instrName);
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to manipulate UI elements of Instrument Manager
		/// Enables/disables the equipment List view in thre STandard VISA/SICL panel.
		/// </summary>
		/// <param name="bEnableDeviceListView"></param>
		public void IOInstrSetDeviceView (bool bEnableDeviceListView)
		{
			InstrPropEditView.EnableDeviceListView (bEnableDeviceListView);
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to manipulate UI elements of Instrument Manager
		/// Adds an 'Installed' Gateways name to the named to the gateway selection list.
		/// </summary>
		/// <param name="gateway"></param>
		public void IOInstrAddGateway (string gateway)
		{
			InstrPropEditView.Add2GatewayList(gateway);
			
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to manipulate UI elements of Instrument Manager
		/// It turns on or off groups of controls on the STandard VISA/SICL panel depending on the type of
		/// Instrument edit session (add,  edit existing).
		/// </summary>
		/// <param name="controlEnum"></param>
		/// <param name="enable"></param>
		public void IOInstrEnableFieldControl (int controlEnum, bool enable)
		{
			InstrPropEditView.EnableFieldControl (controlEnum, enable);
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to manipulate UI elements of Instrument Manager
		/// Sets the string of a VISA address in the Standard VISSA/SICL panel depending on whether
		/// the user has selected VISA or SICL.
		/// </summary>
		/// <param name="sampleAddr"></param>
		public void IOInstrSetVisaAddrSample (string sampleAddr)
		{
			InstrPropEditView.VisaAddressSample = sampleAddr;
		
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to manipulate UI elements of Instrument Manager
		/// Sets the string of a VISA address in the Standard VISSA/SICL panel depending on whether
		/// the user has selected VISA or SICL.
		/// </summary>
		/// <param name="sampleAddr"></param>
		public void IOInstrSetSiclAddrSample (string sampleAddr)
		{
			InstrPropEditView.SiclAddressSample = sampleAddr;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to manipulate UI elements of Instrument Manager
		/// Sets the NI-DAQ live mode.
		/// </summary>
		/// <param name="isLive"></param>
		public void IOInstrSetNidaqLiveMode (bool isLive)
		{
			InstrPropEditView.NidaqLiveMode = isLive;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to manipulate UI elements of Instrument Manager
		/// Sets the NI-DAQ descriptor string.
		/// </summary>
		/// <param name="desc"></param>
		public void IOInstrSetNidaqDesc (string desc)
		{
			InstrPropEditView.NidaqDescript = desc;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to manipulate UI elements of Instrument Manager
		/// Sets the NI-DAQ address string.
		/// </summary>
		/// <param name="address"></param>
		public void IOInstrSetNidaqAddress (string address)
		{
			InstrPropEditView.NidaqAddress = address;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to manipulate UI elements of Instrument Manager
		/// Sets the NI-DAQ board number.
		/// </summary>
		/// <param name="boardNum"></param>
		public void IOInstrSetBoardNumber(int boardNum)
		{
			InstrPropEditView.BoardNumber = boardNum;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to manipulate UI elements of Instrument Manager
		/// Sets the VISA alias of an instrument.
		/// </summary>
		/// <param name="alias"></param>
		public void IOInstrSetVisaAlias (string alias)
		{
			InstrPropEditView.VisaAlias = alias;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to manipulate UI elements of Instrument Manager
		/// Sets the NI-DAQ driver type.
		/// </summary>
		/// <param name="driverType"></param>
		public void IOInstrSetNidaqDriverType (int driverType)
		{
			InstrPropEditView.NidaqDriverType = driverType;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to manipulate UI elements of Instrument Manager
		/// Adds an NI-DAQ driver type.
		/// </summary>
		/// <param name="type"></param>
		/// <param name="value"></param>
		public void IOInstrAddNidaqDriverType (string type, int value)
		{
			InstrPropEditView.AddNidaqDriverValueType (type, value);
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to manipulate UI elements of Instrument Manager
		/// Sets the name of the instrument.
		/// </summary>
		/// <param name="instrName"></param>
		public void IOInstrSetInstrName (string instrName)
		{
			InstrPropEditView.InstrumentName = instrName;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to manipulate UI elements of Instrument Manager
		/// Sets the VISA address string of an VISA/SICL instrument.
		/// </summary>
		/// <param name="address"></param>
		public void IOInstrSetVisaAddress (string address)
		{
			InstrPropEditView.VisaAddress = address;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to manipulate UI elements of Instrument Manager
		/// Sets the SICL address of a SICL instrument.
		/// </summary>
		/// <param name="siclAddress"></param>
		public void IOInstrSetSiclAddress (int siclAddress)
		{
			InstrPropEditView.SiclAddress = siclAddress;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to manipulate UI elements of Instrument Manager
		/// initializes the bus type of an instrument.
		/// </summary>
		/// <param name="initialBusType"></param>
		public void IOInstrInitialBusType (int initialBusType)
		{
			InstrPropEditView.SetInitalBusType (initialBusType);
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to manipulate UI elements of Instrument Manager
		/// Populates the bus type list.
		/// </summary>
		/// <param name="typeStr"></param>
		/// <param name="value"></param>
		public void IOInstrAddBusType (string typeStr, int value)
		{
			InstrPropEditView.AddBusType (typeStr, value);
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to manipulate UI elements of Instrument Manager
		/// disables all control groups in the edit instrument properties edit panel and the
		/// device equipment list.
		/// </summary>
		public void IOInstrPropDisable()
		{
			InstrPropEditView.DisableInterface();
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these 
		///  (1) set the gateway in the intrument properties dialog to the 'gateway' parameter
		///  (2) to manipulate UI elements of Instrument Manager
		/// </summary>
		/// <param name="gateway"></param>
		public void IOInstrSetGateway (string gateway)
		{
			InstrPropEditView.Gateway = gateway;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Returns the NI-DAQ driver type.
		/// </summary>
		/// <returns></returns>
		public int IOInstrGetNidaqDriverType ()
		{
			return InstrPropEditView.NidaqDriverType;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Returns the bus type.
		/// </summary>
		/// <returns></returns>
		public int IOInstrGetBusTypeValue()
		{
			return InstrPropEditView.BusTypeValue;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Returns the NI-DAQ board number.
		/// </summary>
		/// <returns></returns>
		public int IOInstrGetBoardNumber ()
		{
			return InstrPropEditView.BoardNumber;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Returns the SICL address.
		/// </summary>
		/// <returns></returns>
		public int IOInstrGetSiclAddress ()
		{
			return InstrPropEditView.SiclAddress;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Returns the gateway selection
		/// </summary>
		/// <returns></returns>
		public string IOInstrGetGatewaySelection ()
		{
			return InstrPropEditView.GatewaySelection;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Returns the NI-DAQ driver type control value.
		/// </summary>
		/// <returns></returns>
		public string IOInstrGetNidaqDriverTypeString()
		{
			return InstrPropEditView.NidaqDriverTypeString;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Returns the NI-DAQ description value control string value.
		/// </summary>
		/// <returns></returns>
		public string IOInstrGetNidaqDesc()
		{
			return InstrPropEditView.NidaqDescript;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Retursn the NI-DAQ address value control string value.
		/// </summary>
		/// <returns></returns>
		public string IOInstrGetNidaqAddress()
		{
			return InstrPropEditView.NidaqAddress;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Returns the VISA alias.
		/// </summary>
		/// <returns></returns>
		public string IOInstrGetVisaAlias()
		{
			return InstrPropEditView.VisaAlias;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Returns the gateway.
		/// </summary>
		/// <returns></returns>
		public string IOInstrGetGateway()
		{
			return InstrPropEditView.Gateway;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Returns the instrument name.
		/// </summary>
		/// <returns></returns>
		public string IOInstrGetInstrName()
		{
			return InstrPropEditView.InstrumentName;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Returns the VISA/SICL address string value.
		/// </summary>
		/// <returns></returns>
		public string IOInstrGetVisaAddress()
		{
			return InstrPropEditView.VisaAddress;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Show the gateway selection dlg. This is for installed gateways not the gateway or which
		/// runtime is active.
		/// </summary>
		/// <returns></returns>
		public bool IOInstrShowGatewaySelectionDialog ()
		{
			// Shows the dialog listing installed gateways. It is not tied to the gateway the
			// runtime is currently using.
			return InstrPropEditView.ShowGatewaySelectionDialog();
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Returns the NI-DAQ live mode radio btn selection.
		/// </summary>
		/// <returns></returns>
		public bool IOInstrGetNidaqLiveMode()
		{
			return InstrPropEditView.NidaqLiveMode;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// This is the entry point for this class' instance to edit/add a new instrument.
		/// </summary>
		/// <returns>True if user presses 'OK' button and the dialog was initialized for editng/adding an instrument</returns>
		public bool IOInstrPropEditDlg()
		{
			// Returns true only when the user confirms with OK in a dialog that was set up for
			// adding or editing an instrument.
			return InstrPropEditView.ShowInstrumentPropertyEditDialog();
		}
	
		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Enables/disables buttons in the instrument manager dialog.
		/// </summary>
		/// <param name="btnEnum"></param>
		/// <param name="enable"></param>
		public void IOEnableButton (int btnEnum, bool enable)
		{
			InstrumentManagerView.IOEnableButton (btnEnum, enable);
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Items are internal handles. 'Selects' the item in the treeview for later retrieval.
		/// </summary>
		/// <param name="hItem"></param>
		public void IOSelectItem(IntPtr hItem)
		{
			InstrumentManagerView.IOSelectItem(hItem);
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Item handles internal to Instrument Manager.
		/// </summary>
		/// <param name="hItem"></param>
		public void IODeleteItem(IntPtr hItem)
		{
			InstrumentManagerView.IODeleteItem (hItem);
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Sets an item in the Instrument MAnager tree view.
		/// </summary>
		/// <param name="instrName"></param>
		/// <param name="param"></param>
		/// <param name="hParentItem"></param>
		/// <param name="iImageIndex"></param>
		public void IOSetItem (string instrName,
						      IntPtr param,
							   IntPtr hParentItem,
							   int iImageIndex)
		{
			InstrumentManagerView.IOSetItem (instrName, param, hParentItem, iImageIndex);
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// </summary>
		/// <param name="hItem"></param>
		/// <param name="dataInfo"></param>
		public void IOGetItem (IntPtr hItem, ref InstrumentManagerDataInfo dataInfo)
		{
			InstrumentManagerView.IOGetItem (hItem, ref dataInfo);
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Delete all of the items in the treeview control.
		/// </summary>
		public void IOClearTreeView()
		{
			InstrumentManagerView.IOClearTreeView();
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to save the state of the Instrument
		/// Manager Tool Window.
		/// </summary>
		public void IOSaveSettings()
		{
			InstrumentManagerView.IOSaveSettings();
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to show the drag drop context menu.
		/// </summary>
		public void IOShowDragDropContextMenu()
		{
			InstrumentManagerView.IOShowDragDropContextMenu();
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to close the instrument manager in code
		/// if necessary.
		/// </summary>
		public void IOCloseInstrumentManager (bool exitVEE)
		{
			// Settings are saved here only when the whole application is exiting. A plain close
			// leaves saving to other paths.
			if (exitVEE)
			{
				InstrumentManagerView.IOSaveSettings ();
			}

			// The check avoids indexing a tool window that was never created. When m_windowManager
			// is null, as on the runtime path, the form hosting the view is closed instead.
			if (m_windowManager == null)
			{
				Control ctrl = InstrumentManagerView as Control;
				Form form = (ctrl != null) ? ctrl.FindForm() : null;
				if (form != null)
					form.Close();
			}
			else if( m_windowManager.ToolWindows.Contains( ToolWindowId.InstrumentManagerWindow ) )
				m_windowManager.ToolWindows[ToolWindowId.InstrumentManagerWindow].Close();
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Returns a boolean for the Auto Config multiple selection.
		/// </summary>
		/// <returns></returns>
		public bool IOGetAutoConfigMultiDetectResult()
		{
			return InstrumentManagerView.IOGetAutoConfigMultiDetectResult();
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// </summary>
		/// <returns></returns>
		public bool IOGetAutoConfigCheckIDNResult()
		{
			return InstrumentManagerView.IOGetAutoConfigCheckIDNResult();
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Show the Auto Config panel.
		/// </summary>
		/// <param name="bCheckIDN"></param>
		/// <param name="bMultiDetect"></param>
		/// <returns></returns>
		public bool IOShowAutoConfig ( bool bCheckIDN, bool bMultiDetect) 
		{
			return InstrumentManagerView.IOShowAutoConfigDialog ( bCheckIDN, bMultiDetect );
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Returns the Prev Sibling of a TreeView Item.
		/// </summary>
		/// <param name="hItem"></param>
		/// <returns></returns>
		public IntPtr IOGetPrevSiblingItem(IntPtr hItem)
		{
			return InstrumentManagerView.IOGetPrevSiblingItem (hItem);
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Returns the Parent Sibling of a TreeView Item.
		/// </summary>
		/// <param name="hItem"></param>
		/// <returns></returns>
		public IntPtr IOGetParentItem (IntPtr hItem)
		{
			return InstrumentManagerView.IOGetParentItem (hItem);
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Returns the Next Sibling of a TreeView Item.
		/// </summary>
		/// <param name="hItem"></param>
		/// <returns></returns>
		public IntPtr IOGetNextSiblingItem (IntPtr hItem)
		{
			return InstrumentManagerView.IOGetNextSiblingItem (hItem);
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Returns the Selected Item in the treeview.
		/// </summary>
		/// <returns></returns>
		public InstrumentManagerDataInfo IOGetSelectedItem ()
		{
			return InstrumentManagerView.IOGetSelectedItem ();
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Returns the first child of a taans tree view item.
		/// </summary>
		/// <param name="hParent"></param>
		/// <returns></returns>
		public IntPtr IOGetChildItem(IntPtr hParent)
		{
			return InstrumentManagerView.IOGetChildItem (hParent);
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Inserts an item into the the Instrument MAnager TReeView. 
		/// </summary>
		/// <param name="instrName"></param>
		/// <param name="param"></param>
		/// <param name="hParentItem"></param>
		/// <param name="iImageIndex"></param>
		/// <returns></returns>
		public IntPtr IOInsertItem (string instrName,
								    IntPtr param,
									IntPtr hParentItem,
									int iImageIndex)
		{
			return InstrumentManagerView.IOInsertItem (instrName, param, hParentItem, iImageIndex);
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Prints tree view.
		/// </summary>
		/// <returns></returns>
		public string IOPrintTreeView ()
		{
			return InstrumentManagerView.IOPrintTreeView ();
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// Shows the Interface Selection
		/// </summary>
		/// <returns></returns>
		public int IOInterfaceSelectShowDialog()
		{
			// The interface selection dialog is created lazily and reused, like the other edit
			// dialogs.
			return InterfaceSelectView.IOInterfaceSelectShowDialog();
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// </summary>
		/// <param name="value"></param>
		public void IOInterfaceSelectInitialBusTypeValue( int value )
		{
			InterfaceSelectView.IOInterfaceSelectInitialBusTypeValue (value);
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// </summary>
		public void IOInterfaceSelectDisableSelection()
		{
			InterfaceSelectView.IOInterfaceSelectDisableSelection();
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// </summary>
		/// <param name="typeStr"></param>
		/// <param name="value"></param>
		public void IOInterfaceSelectAddBusType( string typeStr, int value)
		{
			InterfaceSelectView.IOInterfaceSelectAddBusType (typeStr, value);
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// </summary>
		/// <param name="typeStr"></param>
		/// <param name="value"></param>
		public void IOInterfaceEditAddBusType( string typeStr, int value)
		{
			InterfaceEditView.AddBusType (typeStr, value);
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// </summary>
		/// <param name="gateway"></param>
		public void IOInterfaceEditSetGateway( string gateway)
		{
			InterfaceEditView.Gateway = gateway;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// </summary>
		/// <param name="boardNum"></param>
		public void IOInterfaceEditSetBoardNumber( int boardNum )
		{
			InterfaceEditView.BoardNumber = boardNum;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// </summary>
		/// <returns></returns>
		public bool IOInterfaceEditShowDialog()
		{
			return InterfaceEditView.EditInterfaceShowDialog();
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// </summary>
		/// <returns></returns>
		public bool IOInterfaceEditIsEdited()
		{
			return InterfaceEditView.IsInterfaceEdited();
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// </summary>
		/// <returns></returns>
		public string IOInterfaceEditGetGateway()
		{
			return InterfaceEditView.Gateway;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// </summary>
		/// <returns></returns>
		public int IOInterfaceEditGetBusType()
		{
			return InterfaceEditView.BusType;
		}

		/// <summary>
		/// IODLL Calls interop DLL methods that call these to get UI elements of Instrument Manager
		/// </summary>
		/// <returns></returns>
		public int IOInterfaceEditGetBoardNumber()
		{
			return InterfaceEditView.BoardNumber;
		}

		#endregion

		#region Event Handlers

		void m_windowManager_ActivatingInstrumentManager (object sender, ToolWindowEventArgs e)
		{
			// The tool-window activation event fires for every tool window, so only the Instrument
			// Manager is refreshed. Its toolbar follows the current IDE view mode.
			if( e.ToolWindowId == ToolWindowId.InstrumentManagerWindow )
			{
				InstrumentManagerView.IORefreshTreeView();
				InstrumentManagerView.IOSetToobarVisibility (m_ideApplication.ViewMode);
			}
		}

		void m_ideApplicationInternalService_Closing (object sender, EventArgs e)
		{
			// Clear this first so that run-state changes raised during shutdown cannot reopen the
			// window after the settings are saved.
			m_updateToolWindow = false;
			InstrumentManagerView.IOSaveSettings();
		}

		private void m_instrumentManagerService_ShowMessageBox (object sender, InstrumentPropertyMessageBoxEventArgs e)
		{
			// Forwards the request to the view so the message box is shown by the UI control.
			InstrumentManagerView.OnShowMessageBoxRequest(e);
		}

		#endregion

		#region Properties		
		private IInterfaceSelectionView InterfaceSelectView
		{
			get
			{
				if (m_interfaceSelectView == null)
                    m_interfaceSelectView = new IOInterfaceSelectDialog ();

				return m_interfaceSelectView;
			}
		}

		private IIOIntstrumentEditView InstrPropEditView
		{
			get
			{
                if (m_instrPropEditView == null)
                    m_instrPropEditView = new IOInstrumentEditDialog(InstrumentManagerService, m_ideApplication.ProductEdition == ProductEdition.VeeRun);
				

				return m_instrPropEditView;
			}
		}
		private IIOInterfaceEditDialogView InterfaceEditView
		{
			get
			{
				if (m_interfaceEditView == null)
                    m_interfaceEditView = new IOInterfaceEditDialog(InstrumentManagerService, m_ideApplication.ProductEdition == ProductEdition.VeeRun);

				return m_interfaceEditView;
			}
		}

		/// <summary>
		/// The Instrument Manager service. Registered with the service manager if not already there.
		/// </summary>
		public IInstrumentManagerInternal InstrumentManagerService
		{
			get
			{
				// First tries the registered service. The 'as' cast leaves this null if a
				// different type is registered, and a new instance is then registered in its
				// place.
				if (m_instrumentManagerService == null)
					m_instrumentManagerService = Agilent.Vee.Services.ServiceManager.Instance.GetService (typeof (SInstrumentManagerInternal)) as InstrumentManagerInternal;

				// Lazily creates and registers the service, so every presenter and view that uses
				// this property shares one instance.
				if (m_instrumentManagerService == null)
				{
					m_instrumentManagerService = new InstrumentManagerInternal ();
					Agilent.Vee.Services.ServiceManager.Instance.AddService (typeof (SInstrumentManagerInternal), m_instrumentManagerService);
				}

				return m_instrumentManagerService;
			}
		}

		/// <summary>
		/// The Instrument Manager view used in the built-in window.
		/// </summary>
		public IInstrumentManagerView InstrumentManagerView
		{
			get
			{
				// Created lazily on the shared service. The runtime path supplies its own control
				// instead, through the constructor.
				if (m_instrumentManagerView == null)
					m_instrumentManagerView = new InstrumentManagerControl (InstrumentManagerService);

				return m_instrumentManagerView;
			}
		}

		#endregion

		#region IToolWindowPresenter Members

		public override System.Windows.Forms.Control CreateBuiltInToolWindow (Agilent.Vee.ObjectModel.IWindowManager windowManager)
		{
			// Only the control is returned. The window manager takes ownership of it as the
			// Instrument Manager tool window, which is why it must be a Control.
			Control ctrl = InstrumentManagerView as Control;
			windowManager.CreateToolWindow (ToolWindowId.InstrumentManagerWindow, ctrl, Resources.InstrumentManager_ToolWindowTitle, AppController.GetBitmapResourceByName (Resources.InstrumentManager_BitmapString));
			return ctrl;
		}

		#endregion

        #region Private Variables
        /// <summary>
        /// Saved 'reference' to an object instance of the Instrument Manager
        /// service so only one interface can be instantiated.
        /// </summary>
        private IInstrumentManagerInternal m_instrumentManagerService = null;

        /// <summary>
        /// The referenced InstrumentManager view created by this presenter and used
        /// in the actual built-in window.
        /// </summary>
        private IInstrumentManagerView m_instrumentManagerView = null;

        /// <summary>
        /// Create one instance of the interface so repeated 'run-time' calls 
        /// use the same object. Actually entire IODLL method call to Instrument Manager
        /// are bracketed by the instance of the object so repetitive calls are not
        /// expected with one instance of the object. So if the view is in 'run-time'
        /// state it can take it's cue from the presenter when to raise the built-in 
        /// window so the user can see it.
        /// </summary>
        private IInterfaceSelectionView m_interfaceSelectView=null;
        /// <summary>
        /// Create one instance of the interface so repeated 'run-time' calls 
        /// use the same object. Actually entire IODLL method call to Instrument Manager
        /// are bracketed by the instance of the object so repetitive calls are not
        /// expected with one instance of the object. So if the view is in 'run-time'
        /// state it can take it's cue from the presenter when to raise the built-in 
        /// window so the user can see it.
        /// </summary>
        private IIOIntstrumentEditView m_instrPropEditView=null;

        /// <summary>
        /// Create one instance of the interface so repeated 'run-time' calls 
        /// use the same object. Actually entire IODLL method call to Instrument Manager
        /// are bracketed by the instance of the object so repetitive calls are not
        /// expected with one instance of the object. So if the view is in 'run-time'
        /// state it can take it's cue from the presenter when to raise the built-in 
        /// window so the user can see it.
        /// </summary>
        private IIOInterfaceEditDialogView m_interfaceEditView=null;

        /// <summary>
        /// Saved VEE Application that has many Services that can be used for querying information about the
        /// state of the application.
        /// </summary>
        private IdeApplication m_ideApplication = null;

        #endregion

        /// <summary>
        /// Stored reference to the Window Manager Service
        /// </summary>
        private IWindowManager m_windowManager;
        /// <summary>
        /// The most recently created runtime presenter, whose handlers are removed when a new one replaces it.
        /// </summary>
        private static InstrumentManagerPresenter s_runtimePresenter;
        /// <summary>
        /// True only while this presenter has hidden the window because a program is running.
        /// </summary>
        private bool m_isVisible;
        /// <summary>
        /// Turned on by the IDE constructors and turned off at application close. While false,
        /// run-state changes leave the tool window alone.
        /// </summary>
        private bool m_updateToolWindow;
	}
}
