/*
 * Connects the engine's instrument configuration with the instrument manager's window and dialogs
 * in both directions. The Request members pass the UI's actions to native engine calls and return
 * the engine's answers unchanged. The IO members are called by the engine and forward to a
 * presenter, which the Presenter property picks again on every call. Once RuntimeSetPresenter has
 * stored a presenter, that presenter wins over the window manager's. The LXI request reads the
 * selected device's address from the engine, shows the browser window through its command, then
 * navigates to the address's host.
 */
using System;
using System.Runtime.InteropServices;
using Agilent.Vee.Ide.ToolWindows;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;
using VeerServices = Agilent.Vee.Services;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// Between the engine's instrument configuration and the instrument manager: the requests of
	/// the window and its dialogs go to the engine (Request...), and the engine fills and reads the
	/// window and dialogs through the presenter (IO...).
	/// </summary>
	internal class InstrumentManagerInternal : SInstrumentManagerInternal, IInstrumentManagerInternal
	{
		/// <summary>
		/// Null until RuntimeSetPresenter is called; while null, every IO call looks up the
		/// instrument manager window's presenter again.
		/// </summary>
		private InstrumentManagerPresenter m_runtimePresenter;

		/// <summary>
		/// Message boxes the engine asks for are shown by whoever handles this event, and the
		/// answer travels back in the event arguments.
		/// </summary>
		public event EventHandler<InstrumentPropertyMessageBoxEventArgs> IOInstrShowMessageBox;

		/// <summary>
		/// The run-only player has no window manager: its dialog's presenter is set here.
		/// </summary>
		internal void RuntimeSetPresenter(InstrumentManagerPresenter presenter)
		{
			// Passing null sends the IO calls back to the window manager's presenter.
			m_runtimePresenter = presenter;
		}

		/// <summary>
		/// The presenter of the run-only dialog, or else the one of the instrument manager window.
		/// </summary>
		private InstrumentManagerPresenter Presenter
		{
			get
			{
				// Checked first on every access, so while a run-only presenter is set the window
				// manager is not consulted at all.
				if (m_runtimePresenter != null)
				{
					return m_runtimePresenter;
				}
				// A null service or one that is not an IWindowManagerInternal makes this line or
				// the next throw. Outside the run-only player, a window manager must be registered
				// before any IO member is called.
				IWindowManagerInternal windowManager = (IWindowManagerInternal)VeerServices.ServiceManager.Instance.GetService(typeof(SWindowManager));
				// Fetched anew on each access rather than cached, so the window's current
				// presenter is used; the cast throws if that presenter has another type.
				return (InstrumentManagerPresenter)windowManager.GetPresenter(ToolWindowId.InstrumentManagerWindow);
			}
		}

		private static LxiWebBrowserWindow LxiWebBrowserWindowService
		{
			get
			{
				// The browser window is made on first use. The first caller registers a new
				// instance, and later callers get that same instance back from the service
				// manager.
				LxiWebBrowserWindow service = VeerServices.ServiceManager.Instance.GetService(typeof(SLxiWebBrowserWindow)) as LxiWebBrowserWindow;
				if (service == null)
				{
					service = new LxiWebBrowserWindow();
					// Registered so that later lookups under SLxiWebBrowserWindow, here or
					// elsewhere, find this instance instead of making another.
					VeerServices.ServiceManager.Instance.AddService(typeof(SLxiWebBrowserWindow), service);
				}
				return service;
			}
		}

		private static string SelectedDeviceAddress
		{
			// The engine hands back a pointer to an ANSI string, which PtrToStringAnsi turns into
			// a managed string; a zero pointer gives null.
			get { return Marshal.PtrToStringAnsi(VeerunNativeMethods.instrumentManager_GetSelectDeviceAddress()); }
		}

		#region IInstrumentManagerInternal Members

		public void RequestRefreshDevice()
		{
			VeerunNativeMethods.instrumentManager_RefreshInstrumentManager();
		}

		public void RequestCreateDevice(int devType)
		{
			VeerunNativeMethods.instrumentManager_CreateDevice(devType);
		}

		public void RequestOptionDialog()
		{
			VeerunNativeMethods.instrumentManager_OptionDialog();
		}

		public void RequestAddInstrument()
		{
			VeerunNativeMethods.instrumentManager_AddInstrument();
		}

		public void RequestDeleteInstrument()
		{
			VeerunNativeMethods.instrumentManager_DeleteInstrument();
		}

		public void RequestSaveConfig()
		{
			VeerunNativeMethods.instrumentManager_SaveConfig();
		}

		public void RequestPrintConfig()
		{
			VeerunNativeMethods.instrumentManager_PrintConfig();
		}

		public void RequestProperties()
		{
			VeerunNativeMethods.instrumentManager_Properties();
		}

		public void RequestHelp()
		{
			VeerunNativeMethods.instrumentManager_Help();
		}

		public void RequestLoadSample()
		{
			VeerunNativeMethods.instrumentManager_LoadSample();
		}

		/// <summary>
		/// The node type, parameter and handle reach the engine unchanged; only the engine gives
		/// them meaning.
		/// </summary>
		public void RequestSelectNodeChange(int selectNodeType, IntPtr param, IntPtr handle)
		{
			VeerunNativeMethods.instrumentManager_SelectedNodeChange(selectNodeType, param, handle);
		}

		public void RequestPopulateTreeView()
		{
			VeerunNativeMethods.instrumentManager_PopulateTreeView();
		}

		public bool RequestIsVisaDllLoadSuccessful()
		{
			return VeerunNativeMethods.instrumentManager_IsVisaDllLoadSuccessful();
		}

		/// <summary>
		/// Unlike the other requests, this one goes to the engine's echo-box drag-and-drop entry
		/// point.
		/// </summary>
		public void RequestDoDragDrop()
		{
			VeerunNativeMethods.echoBoxDoDragDrop();
		}

		public void RequestLoadTempIOConfig()
		{
			VeerunNativeMethods.instrumentManager_LoadTempIOConfig();
		}

		public void RequestReloadIOConfig()
		{
			VeerunNativeMethods.instrumentManager_ReloadDefaultConfig();
		}

		public bool RequestIsIOModified()
		{
			return VeerunNativeMethods.instrumentManager_IsIOModified();
		}

		public bool RequestIsEmbeddedIO()
		{
			return VeerunNativeMethods.instrumentManager_IsEmbeddedIO();
		}

		/// <summary>
		/// Opens the web page of the selected LAN instrument in the LXI web browser window, which
		/// its command shows first.
		/// </summary>
		public void RequestOpenLxiWebpage()
		{
			// Read once, so the check and the host name come from the same address and the engine
			// is asked only once.
			string address = SelectedDeviceAddress;
			// An address that fails the check makes the method do nothing: no window is shown and
			// no page is opened.
			if (VisaAddressFormat.CheckVisaAddress(address))
			{
				ICommandBarManager commandBarManager = VeerServices.ServiceManager.Instance.GetService(typeof(SCommandBarManager)) as ICommandBarManager;
				if (commandBarManager != null)
				{
					// Raising the view command is what shows the browser window. Without a
					// registered command bar manager the window is not shown here, but the
					// navigation below still happens.
					commandBarManager.RaiseCommand("View.LxiWebBrowser");
				}
				LxiWebBrowserWindowService.NavigateTo("http://" + VisaAddressFormat.GetHostNameFromVisaAddress(address));
			}
		}

		/// <summary>
		/// Whether the selected instrument is reached over LAN (its address is TCPIP...INSTR).
		/// </summary>
		public bool RequestCheckSelectIMIsTCPIP()
		{
			// Uses the same check as RequestOpenLxiWebpage. While the selection stays the same,
			// true here means opening the web page will navigate.
			return VisaAddressFormat.CheckVisaAddress(SelectedDeviceAddress);
		}

		/// <summary>
		/// The instrument manager's view shows the message box; its answer is returned.
		/// </summary>
		public int RaiseShowMessageBoxEvent(string msg, string title, int messageButtons, int icon, int defaultButton)
		{
			// The engine's integer codes for the buttons, icon and default button are passed to
			// the handler unchanged.
			InstrumentPropertyMessageBoxEventArgs e = new InstrumentPropertyMessageBoxEventArgs(msg, title, messageButtons, icon, defaultButton);
			if (IOInstrShowMessageBox != null)
			{
				IOInstrShowMessageBox(this, e);
			}
			// With no handler nothing writes Return, so the caller gets the value the arguments
			// were built with.
			return e.Return;
		}

		public void RequestIOInterfaceEditHelp()
		{
			VeerunNativeMethods.editInterface_Help();
		}

		public void RequestIOInstrShowAdvancedPropertyDialog()
		{
			VeerunNativeMethods.instrumentProperty_ShowAdvancedConfigDialog();
		}

		public void RequestIOInstrVisaAddressTextChanged()
		{
			VeerunNativeMethods.instrumentProperty_VisaAddressTextChanged();
		}

		public void RequestIOInstrVisaAliasTextChanged()
		{
			VeerunNativeMethods.instrumentProperty_VisaAliasTextChanged();
		}

		public void RequestIOInstrBusTypeChanged()
		{
			VeerunNativeMethods.instrumentProperty_BusTypeChanged();
		}

		public void RequestIOInstrNidaqAddressChanged()
		{
			VeerunNativeMethods.instrumentProperty_NidaqAddressChanged();
		}

		public void RequestIOInstrNidaqDriverTypeChanged()
		{
			VeerunNativeMethods.instrumentProperty_NidaqDriverTypeChanged();
		}

		public void RequestIOInstrHelp()
		{
			VeerunNativeMethods.instrumentProperty_Help();
		}

		public void RequestIOInstrSiclAddressTextChanged()
		{
			VeerunNativeMethods.instrumentProperty_SiclAddressChanged();
		}

		public void RequestIOInstrInstrumentNameChanged()
		{
			VeerunNativeMethods.instrumentProperty_InstrumentNameChanged();
		}

		public void RequestIOInstrBoardNumberChanged(bool isInstrumentConfig)
		{
			VeerunNativeMethods.instrumentProperty_BoardNumberChanged(isInstrumentConfig);
		}

		public void RequestIOInstrShowGatewayListBox()
		{
			VeerunNativeMethods.instrumentProperty_ShowGatewayListBox();
		}

		public void RequestIOInstrDeviceListSelectionChanged()
		{
			VeerunNativeMethods.instrumentProperty_DeviceListSelectionChanged();
		}

		/// <summary>
		/// Like every IO member below, this resolves Presenter at the call, so the run-only dialog
		/// or the window answers, whichever is current.
		/// </summary>
		public string IOPrintTreeView()
		{
			return Presenter.IOPrintTreeView();
		}

		public void IOClearTreeView()
		{
			Presenter.IOClearTreeView();
		}

		public void IODeleteItem(IntPtr hItem)
		{
			Presenter.IODeleteItem(hItem);
		}

		public void IOSelectItem(IntPtr hItem)
		{
			Presenter.IOSelectItem(hItem);
		}

		public IntPtr IOGetChildItem(IntPtr hParentItem)
		{
			return Presenter.IOGetChildItem(hParentItem);
		}

		public IntPtr IOGetNextSiblingItem(IntPtr hItem)
		{
			return Presenter.IOGetNextSiblingItem(hItem);
		}

		public IntPtr IOGetPrevSiblingItem(IntPtr hItem)
		{
			return Presenter.IOGetPrevSiblingItem(hItem);
		}

		public IntPtr IOGetParentItem(IntPtr hItem)
		{
			return Presenter.IOGetParentItem(hItem);
		}

		public IntPtr IOInsertItem(string instrName, IntPtr param, IntPtr hParentItem, int iImageIndex)
		{
			return Presenter.IOInsertItem(instrName, param, hParentItem, iImageIndex);
		}

		/// <summary>
		/// The presenter takes imInfo by reference, and whatever it writes lands in this method's
		/// parameter.
		/// </summary>
		public void IOGetItem(IntPtr hItem, InstrumentManagerDataInfo imInfo)
		{
			Presenter.IOGetItem(hItem, ref imInfo);
		}

		public void IOSetItem(string name, IntPtr param, IntPtr hItem, int ImageIndex)
		{
			Presenter.IOSetItem(name, param, hItem, ImageIndex);
		}

		public void IOEnableButton(int btnEnum, bool enable)
		{
			Presenter.IOEnableButton(btnEnum, enable);
		}

		/// <summary>
		/// The check-IDN and multi-detect choices made in the dialog are read back separately
		/// through the two getters that follow.
		/// </summary>
		public bool IOShowAutoConfig(bool bCheckIDN, bool bMultiDetect)
		{
			return Presenter.IOShowAutoConfig(bCheckIDN, bMultiDetect);
		}

		public bool IOGetAutoConfigCheckIDNResult()
		{
			return Presenter.IOGetAutoConfigCheckIDNResult();
		}

		public bool IOGetAutoConfigMultiDetectResult()
		{
			return Presenter.IOGetAutoConfigMultiDetectResult();
		}

		public InstrumentManagerDataInfo IOGetSelectedItem()
		{
			return Presenter.IOGetSelectedItem();
		}

		public void IOSaveSettings()
		{
			Presenter.IOSaveSettings();
		}

		public void IOCloseInstrumentManager(bool exitVEE)
		{
			Presenter.IOCloseInstrumentManager(exitVEE);
		}

		public void IOShowDragDropContextMenu()
		{
			Presenter.IOShowDragDropContextMenu();
		}

		public void IOInterfaceSelectDisableSelection()
		{
			Presenter.IOInterfaceSelectDisableSelection();
		}

		/// <summary>
		/// Returns the presenter's integer result for the interface selection dialog unchanged.
		/// </summary>
		public int IOInterfaceSelectShowDialog()
		{
			return Presenter.IOInterfaceSelectShowDialog();
		}

		public void IOInterfaceSelectInitialBusTypeValue(int initType)
		{
			Presenter.IOInterfaceSelectInitialBusTypeValue(initType);
		}

		public void IOInterfaceSelectAddBusType(string typeStr, int value)
		{
			Presenter.IOInterfaceSelectAddBusType(typeStr, value);
		}

		public void IOInterfaceEditAddBusType(string typeStr, int value)
		{
			Presenter.IOInterfaceEditAddBusType(typeStr, value);
		}

		public void IOInterfaceEditSetBoardNumber(int boardNum)
		{
			Presenter.IOInterfaceEditSetBoardNumber(boardNum);
		}

		public void IOInterfaceEditSetGateway(string value)
		{
			Presenter.IOInterfaceEditSetGateway(value);
		}

		/// <summary>
		/// The Add and Set members before this fill the dialog, and the Get members after it read
		/// it. All of them go to the presenter current at each call.
		/// </summary>
		public bool IOInterfaceEditShowDialog()
		{
			return Presenter.IOInterfaceEditShowDialog();
		}

		public bool IOInterfaceEditIsEdited()
		{
			return Presenter.IOInterfaceEditIsEdited();
		}

		public int IOInterfaceEditGetBusType()
		{
			return Presenter.IOInterfaceEditGetBusType();
		}

		public int IOInterfaceEditGetBoardNumber()
		{
			return Presenter.IOInterfaceEditGetBoardNumber();
		}

		public string IOInterfaceEditGetGateway()
		{
			return Presenter.IOInterfaceEditGetGateway();
		}

		public int IOInstrGetBusTypeValue()
		{
			return Presenter.IOInstrGetBusTypeValue();
		}

		public int IOInstrGetSiclAddress()
		{
			return Presenter.IOInstrGetSiclAddress();
		}

		/// <summary>
		/// Returns the presenter's result for the instrument property dialog; the field values are
		/// then read through the IOInstrGet members.
		/// </summary>
		public bool IOInstrPropEditDlg()
		{
			return Presenter.IOInstrPropEditDlg();
		}

		public bool IOInstrShowGatewaySelectionDialog()
		{
			return Presenter.IOInstrShowGatewaySelectionDialog();
		}

		public void IOInstrPropDisable()
		{
			Presenter.IOInstrPropDisable();
		}

		public void IOInstrClearDeviceListView()
		{
			Presenter.IOInstrClearDeviceListView();
		}

		public void IOInstrEnableFieldControl(int controlEnum, bool enable)
		{
			Presenter.IOInstrEnableFieldControl(controlEnum, enable);
		}

		public void IOInstrAddBusType(string typeStr, int value)
		{
			Presenter.IOInstrAddBusType(typeStr, value);
		}

		public void IOInstrInitialBusType(int initType)
		{
			Presenter.IOInstrInitialBusType(initType);
		}

		public void IOInstrSetSiclAddress(int addr)
		{
			Presenter.IOInstrSetSiclAddress(addr);
		}

		public void IOInstrSetGateway(string gateway)
		{
			Presenter.IOInstrSetGateway(gateway);
		}

		public void IOInstrSetSiclAddrSample(string value)
		{
			Presenter.IOInstrSetSiclAddrSample(value);
		}

		public void IOInstrAddGateway(string gateway)
		{
			Presenter.IOInstrAddGateway(gateway);
		}

		public void IOInstrSetGatewaySelection(string gateway)
		{
			Presenter.IOInstrSetGatewaySelection(gateway);
		}

		public void IOInstrSetVisaAddress(string addr)
		{
			Presenter.IOInstrSetVisaAddress(addr);
		}

		public void IOInstrSetVisaAddrSample(string sampleAddr)
		{
			Presenter.IOInstrSetVisaAddrSample(sampleAddr);
		}

		public void IOInstrSetVisaAlias(string alias)
		{
			Presenter.IOInstrSetVisaAlias(alias);
		}

		public void IOInstrSetInstrName(string instrName)
		{
			Presenter.IOInstrSetInstrName(instrName);
		}

		/// <summary>
		/// The flag reaches the presenter as given, choosing whether its device list view is shown.
		/// </summary>
		public void IOInstrSetDeviceView(bool bShowDeviceListView)
		{
			Presenter.IOInstrSetDeviceView(bShowDeviceListView);
		}

		public void IOInstrSetBoardNumber(int value)
		{
			Presenter.IOInstrSetBoardNumber(value);
		}

		public int IOInstrGetBoardNumber()
		{
			return Presenter.IOInstrGetBoardNumber();
		}

		public void IOInstrAddInstrName(string value)
		{
			Presenter.IOInstrAddInstrName(value);
		}

		public string IOInstrGetGateway()
		{
			return Presenter.IOInstrGetGateway();
		}

		public string IOInstrGetGatewaySelection()
		{
			return Presenter.IOInstrGetGatewaySelection();
		}

		public string IOInstrGetVisaAddress()
		{
			return Presenter.IOInstrGetVisaAddress();
		}

		public string IOInstrGetInstrName()
		{
			return Presenter.IOInstrGetInstrName();
		}

		public string IOInstrGetVisaAlias()
		{
			return Presenter.IOInstrGetVisaAlias();
		}

		public int IOInstrGetNidaqDriverType()
		{
			return Presenter.IOInstrGetNidaqDriverType();
		}

		/// <summary>
		/// Each driver type arrives as a display string paired with the integer that represents it.
		/// </summary>
		public void IOInstrAddNidaqDriverType(string type, int value)
		{
			Presenter.IOInstrAddNidaqDriverType(type, value);
		}

		public void IOInstrSetNidaqDriverType(int driverType)
		{
			Presenter.IOInstrSetNidaqDriverType(driverType);
		}

		public void IOInstrSetNidaqAddress(string value)
		{
			Presenter.IOInstrSetNidaqAddress(value);
		}

		public void IOInstrSetNidaqLiveMode(bool value)
		{
			Presenter.IOInstrSetNidaqLiveMode(value);
		}

		public bool IOInstrGetNidaqLiveMode()
		{
			return Presenter.IOInstrGetNidaqLiveMode();
		}

		public void IOInstrSetNidaqDesc(string value)
		{
			Presenter.IOInstrSetNidaqDesc(value);
		}

		public string IOInstrGetNidaqDesc()
		{
			return Presenter.IOInstrGetNidaqDesc();
		}

		public string IOInstrGetNidaqDriverTypeString()
		{
			return Presenter.IOInstrGetNidaqDriverTypeString();
		}

		public string IOInstrGetNidaqAddress()
		{
			// Returns the presenter's string as it is, with no conversion on the way to the
			// engine.
			return Presenter.IOInstrGetNidaqAddress();
		}

		#endregion
	}
}
