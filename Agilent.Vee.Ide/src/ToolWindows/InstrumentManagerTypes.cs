namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// The image the engine asks for an instrument manager node, passed as an int.
    /// </summary>
    internal enum IMNodeImage
    {
        RootImage,
        ComInterfaceImage,
        LanInterfaceImage,
        UsbInterfaceImage,
        VxiInterfaceImage,
        InstrumentImage,
        DisconnetedInstrumentImage,
        LiveInstrumentImage,
        EmbeddedIOImage,
        EmbeddedIOExpressImage
    }

    /// <summary>
    /// The instrument manager's create and tool buttons, as the engine numbers them in
    /// IOEnableButton and RequestCreateDevice.
    /// </summary>
    internal enum IMCreateType
    {
        RefreshButton,
        FindAllButton,
        EditDeviceButton,
        DirectIOButton,
        PlugPlayButton,
        PanelButton,
        IviComButton,
        ComponentButton,
        NiDaqButton,
        LoadSampleButton,
        SaveButton
    }

    /// <summary>
    /// The kind of I/O object the create button makes when clicked itself: the kind chosen last.
    /// </summary>
    internal enum IMCreateDeviceType
    {
        DirectIODevice,
        VxiPnpDevice,
        NiDaqDevice,
        IviComDevice,
        VeeIdDevice,
        ComponentDevice
    }
}
