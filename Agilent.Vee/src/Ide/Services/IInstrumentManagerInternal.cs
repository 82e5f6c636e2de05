/*
 * Declares the surface between the instrument manager and the code that drives it. Request*
 * members take no data or only a few ints and handles, while IO* members fill and read back the
 * tree view and the interface-select, interface-edit and instrument-property dialogs. Tree items
 * are addressed only by IntPtr handles. Dialog fields travel as strings or int codes through
 * matching set and get members.
 */
using System;
using System.Windows.Forms;

namespace Agilent.Vee.Ide.Services
{	
	public interface IInstrumentManagerInternal
	{	
		void RequestRefreshDevice();
		void RequestCreateDevice( int devType );
		void RequestOptionDialog();
		void RequestAddInstrument();
		void RequestDeleteInstrument();
		void RequestSaveConfig();
		void RequestPrintConfig();
		void RequestProperties();
		void RequestHelp();
		void RequestLoadSample();
		void RequestSelectNodeChange( int selectNodeType, IntPtr param, IntPtr handle );
		void RequestPopulateTreeView();	
		bool RequestIsVisaDllLoadSuccessful();
		void RequestDoDragDrop();
		void RequestLoadTempIOConfig();
		void RequestReloadIOConfig();
		bool RequestIsIOModified();
		bool RequestIsEmbeddedIO();
		void RequestOpenLxiWebpage();
		bool RequestCheckSelectIMIsTCPIP();
		event EventHandler<InstrumentPropertyMessageBoxEventArgs> IOInstrShowMessageBox;
		/// <summary>
		/// Buttons, icon and default button are passed as int codes rather than WinForms enums, and
		/// the answer comes back to the caller as an int.
		/// </summary>
		int RaiseShowMessageBoxEvent( string msg, string title, int messageButtons, int icon, int defaultButton );
		void RequestIOInterfaceEditHelp();
		void RequestIOInstrShowAdvancedPropertyDialog();
		void RequestIOInstrVisaAddressTextChanged();
		void RequestIOInstrVisaAliasTextChanged();
		void RequestIOInstrBusTypeChanged();
		void RequestIOInstrNidaqAddressChanged();
		void RequestIOInstrNidaqDriverTypeChanged();
		void RequestIOInstrHelp();
		void RequestIOInstrSiclAddressTextChanged();
		void RequestIOInstrInstrumentNameChanged();
		void RequestIOInstrBoardNumberChanged( bool isInstrumentConfig );
		void RequestIOInstrShowGatewayListBox();
		void RequestIOInstrDeviceListSelectionChanged();
		string IOPrintTreeView();
		void IOClearTreeView();
		void IODeleteItem( IntPtr hItem );
		void IOSelectItem( IntPtr hItem );
		/// <summary>
		/// Each navigation call takes one item handle and returns another, so calls chain to walk
		/// the tree from a handle already held, such as a parent's.
		/// </summary>
		IntPtr IOGetChildItem( IntPtr hParentItem );
		IntPtr IOGetNextSiblingItem( IntPtr hItem );
		IntPtr IOGetPrevSiblingItem( IntPtr hItem );
		IntPtr IOGetParentItem( IntPtr hItem );
		/// <summary>
		/// Returns the handle of the inserted item; that handle is what IODeleteItem, IOSelectItem,
		/// IOSetItem and the navigation calls take.
		/// </summary>
		IntPtr IOInsertItem( string instrName, IntPtr param, IntPtr hParentItem, int iImageIndex );
		void IOGetItem( IntPtr hItem, InstrumentManagerDataInfo imInfo );
		void IOSetItem( string name, IntPtr param, IntPtr hItem, int ImageIndex );
		void IOEnableButton( int btnEnum, bool enable );
		/// <summary>
		/// The two flags have matching getters just below, which read those settings back once this
		/// call returns.
		/// </summary>
		bool IOShowAutoConfig( bool bCheckIDN, bool bMultiDetect );
		bool IOGetAutoConfigCheckIDNResult();
		bool IOGetAutoConfigMultiDetectResult();
		InstrumentManagerDataInfo IOGetSelectedItem();
		void IOSaveSettings();
		void IOCloseInstrumentManager( bool exitVEE );
		void IOShowDragDropContextMenu();
		//New V2 Functions
		void IOInterfaceSelectDisableSelection();
		int IOInterfaceSelectShowDialog();
		/// <summary>
		/// Bus types are registered as a display string with an int value, and the initial value is
		/// given as one of those ints.
		/// </summary>
		void IOInterfaceSelectInitialBusTypeValue( int initType );
		void IOInterfaceSelectAddBusType( string typeStr, int value );
		void IOInterfaceEditAddBusType( string typeStr, int value );
		void IOInterfaceEditSetBoardNumber( int boardNum );
		void IOInterfaceEditSetGateway( string value );
		/// <summary>
		/// Returns bool, unlike the int from IOInterfaceSelectShowDialog; the bus type, board
		/// number and gateway are then read back through the getters below.
		/// </summary>
		bool IOInterfaceEditShowDialog();
		bool IOInterfaceEditIsEdited();
		int IOInterfaceEditGetBusType();
		int IOInterfaceEditGetBoardNumber();
		string IOInterfaceEditGetGateway();
		int IOInstrGetBusTypeValue();
		int IOInstrGetSiclAddress();
		bool IOInstrPropEditDlg();
		bool IOInstrShowGatewaySelectionDialog();
		void IOInstrPropDisable();
		void IOInstrClearDeviceListView();
		void IOInstrEnableFieldControl( int controlEnum, bool enable );
		void IOInstrAddBusType( string typeStr, int value );
		void IOInstrInitialBusType( int initType );
		void IOInstrSetSiclAddress( int addr );
		void IOInstrSetGateway( string gateway );
		void IOInstrSetSiclAddrSample( string value );
		void IOInstrAddGateway( string gateway );
		void IOInstrSetGatewaySelection( string gateway );
		void IOInstrSetVisaAddress( string addr );
		void IOInstrSetVisaAddrSample( string sampleAddr );
		void IOInstrSetVisaAlias( string alias );
		void IOInstrSetInstrName( string instrName );
		void IOInstrSetDeviceView( bool bShowDeviceListView );
		void IOInstrSetBoardNumber( int value );
		int IOInstrGetBoardNumber();
		void IOInstrAddInstrName( string value );
		string IOInstrGetGateway();
		string IOInstrGetGatewaySelection();
		string IOInstrGetVisaAddress();
		string IOInstrGetInstrName();
		string IOInstrGetVisaAlias();
		int IOInstrGetNidaqDriverType();
		/// <summary>
		/// Nidaq driver types, like bus types, are added as a string with an int value, and the
		/// chosen one reads back either as that int or as its string.
		/// </summary>
		void IOInstrAddNidaqDriverType( string type, int value );
		void IOInstrSetNidaqDriverType( int driverType );
		void IOInstrSetNidaqAddress( string value );
		void IOInstrSetNidaqLiveMode( bool value );
		bool IOInstrGetNidaqLiveMode();
		void IOInstrSetNidaqDesc( string value );
		string IOInstrGetNidaqDesc();
		string IOInstrGetNidaqDriverTypeString();
		string IOInstrGetNidaqAddress();
	}
}
