namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// View contract of the instrument properties dialog. The engine fills in the bus types,
    /// device names, driver types and gateways, sets the fields, shows the dialog and reads the
    /// fields back.
    /// </summary>
    internal interface IIOIntstrumentEditView
    {
        // Lists
        void EnableDeviceListView(bool enable);
        void AddDeviceName2ListView(string value);
        void ClearDeviceListView();
        void AddBusType(string typeStr, int value);
        void SetInitalBusType(int initialBusType);
        void AddNidaqDriverValueType(string type, int value);
        void Add2GatewayList(string gateway);

        // Dialogs and field states
        bool ShowInstrumentPropertyEditDialog();
        bool ShowGatewaySelectionDialog();
        void DisableInterface();
        /// <summary>
        /// controlEnum is a value of IOInstrumentEditDialog.IMEnableButton.
        /// </summary>
        void EnableFieldControl(int controlEnum, bool enable);

        // Fields
        /// <summary>
        /// The selected bus type, or -1 when none is selected.
        /// </summary>
        int BusTypeValue { get; }
        string NidaqDriverTypeString { get; }
        string VisaAddress { get; set; }
        int BoardNumber { get; set; }
        string InstrumentName { get; set; }
        string VisaAlias { get; set; }
        string Gateway { get; set; }
        int SiclAddress { get; set; }
        int NidaqDriverType { get; set; }
        string NidaqAddress { get; set; }
        bool NidaqLiveMode { get; set; }
        string NidaqDescript { get; set; }
        string GatewaySelection { get; set; }
        string SiclAddressSample { set; }
        string VisaAddressSample { set; }
    }
}
