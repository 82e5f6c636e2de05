// The enums passed across the pipeline; each mirrors the object model enum of the same name
// member for member, so the adapters convert them by a cast.
namespace Agilent.Vee.Contract
{
    /// <summary>
    /// Values are explicit and leave gaps, such as 3 to 9 and 17 to 20, so casting an unlisted
    /// integer still yields a DataTypeContract that matches no named member.
    /// </summary>
    public enum DataTypeContract
    {
        Any = 0,
        Text = 1,
        Enum = 2,
        UInt8 = 10,
        Boolean = 11,
        UInt16 = 13,
        Int16 = 14,
        Int32 = 15,
        Int64 = 16,
        /// <summary>
        /// Real32 is declared before Real64 but has the larger value; the cast depends only on the
        /// values, not on the order of declaration.
        /// </summary>
        Real32 = 22,
        Real64 = 21,
        Complex = 31,
        PComplex = 33,
        Coord = 40,
        Waveform = 50,
        Spectrum = 51,
        Record = 60,
        ID = 100,
        Object = 200,
        Library = 201,
        Variant = 202,
        VDC = 997,
        DTVEEdata = 998,
        NIL = 999
    }

    /// <summary>
    /// The type of a variable: the same values as DataTypeContract.
    /// </summary>
    public enum VariableTypeContract
    {
        Any = 0,
        Text = 1,
        Enum = 2,
        UInt8 = 10,
        Boolean = 11,
        UInt16 = 13,
        Int16 = 14,
        Int32 = 15,
        Int64 = 16,
        Real32 = 22,
        Real64 = 21,
        Complex = 31,
        PComplex = 33,
        Coord = 40,
        Waveform = 50,
        Spectrum = 51,
        Record = 60,
        ID = 100,
        Object = 200,
        Library = 201,
        Variant = 202,
        VDC = 997,
        DTVEEdata = 998,
        NIL = 999
    }

    /// <summary>
    /// Members after Vee3 take implicit values counting up by one, so Vee9 is 6; inserting a member
    /// anywhere but the end would shift every later value and change what the cast produces.
    /// </summary>
    public enum ExecutionModeContract
    {
        Vee3 = 0,
        Vee4,
        Vee5,
        Vee6And7,
        Vee8,
        Vee85,
        Vee9
    }

    public enum ProductEditionContract
    {
        VeePro = 0,
        VeeRun,
        VeeExpress,
        VeeStudent
    }

    public enum TerminalTypeContract
    {
        DataTerminal = 0,
        ControlTerminal = 1,
        TriggerTerminal = 2,
        ExecutionTerminal = 3
    }

    /// <summary>
    /// Floating takes the implicit value 0, so it is also the default of an unset field.
    /// </summary>
    public enum ToolBarDockPositionContract
    {
        Floating,
        Top,
        Left,
        Bottom,
        Right
    }

    public enum ToolWindowDockPositionContract
    {
        None,
        Attach,
        LeftInner,
        TopInner,
        RightInner,
        BottomInner,
        LeftOuter,
        TopOuter,
        RightOuter,
        BottomOuter
    }

    public enum ToolWindowStateContract
    {
        AutoHide,
        DockableInsideHost,
        DockableOutsideHost,
        Floating,
        TabbedDocument
    }

    /// <summary>
    /// Numbering starts at 1, so the default value 0 of a field of this type matches no member.
    /// </summary>
    public enum VariableScopeContract
    {
        LocalToContext = 1,
        LocalToLibrary,
        Global
    }
}
