namespace Agilent.Vee.Ide.ToolWindows
{
    using System;

    /// <summary>
    /// Contains definitions for Agilent VEE tool windows.
    /// </summary>
    public static class ToolWindowId
    {
        /// <summary>
        /// Output window GUID.
        /// </summary>
        public static readonly Guid OutputWindow =
            new Guid("95F543A8-9904-4ec3-9F82-225147F13270");

        /// <summary>
        /// Solution window GUID.
        /// </summary>
        public static readonly Guid ProgramExplorerWindow =
            new Guid("48E902BC-7DC9-438c-AD76-258E315F4A88"); 

        /// <summary>
        /// Properties window GUID.
        /// </summary>
        public static readonly Guid PropertiesWindow =
            new Guid("4960DDD9-8F74-4d1f-973E-D5C85904DA95");

        /// <summary>
        /// Instrument Manager window GUID.
        /// </summary>
        public static readonly Guid InstrumentManagerWindow =
            new Guid("2C22F802-EF21-4273-A555-1CA953F4DB71");

        /// <summary>
        /// Find Results window GUID.
        /// </summary>
        public static readonly Guid FindResultsWindow =
            new Guid("A6606018-59DB-4f15-BA8E-01B94ADFFB78");

        /// <summary>
        /// Execution Stack window GUID.
        /// </summary>
        public static readonly Guid CallStackWindow =
            new Guid("ECCAFB5C-89FC-474b-94DF-3A216440D7B3");

        /// <summary>
        /// Profiling window GUID.
        /// </summary>
        public static readonly Guid ProfilerWindow =
            new Guid("D28F6935-9244-4394-AC9E-8A0E85D7BC06");

        /// <summary>
        /// Mini-map window GUID.
        /// </summary>
        public static readonly Guid MiniMapWindow =
            new Guid("F3594C8D-664C-4cb9-9D5F-C77CD8062148");

        /// <summary>
        /// Watch window GUID. Due to docking limitations with
        /// Actipro Documents, all three watch windows (global, 
        /// local, and terminal) will be the same window and docked
        /// in one double-stacked location.  The names of the 
        /// three windows are arbitrary.
        /// </summary>
        public static readonly Guid WatchWindow =
            new Guid("8003C65C-37FF-4103-BA56-D64A3A36F6E9");

        /// <summary>
        /// Global-Watch window GUID.
        /// </summary>
        public static readonly Guid GlobalWatchWindow = 
            new Guid("D5C63DEC-DA4B-429e-AD4E-E360BD85887C");

        /// <summary>
        /// Local-Watch window GUID.
        /// </summary>
        public static readonly Guid LocalWatchWindow =
            new Guid("75CE4C20-E94D-4753-80CD-9EDCA6C7FCA3");

        /// <summary>
        /// Terminal-Watch window GUID.
        /// </summary>
        public static readonly Guid TerminalWatchWindow =
            new Guid("76A8F048-1CA6-4e9c-A0C2-6C9453E36077");

        /// <summary>
        /// Variable-Watch window GUID.
        /// </summary>
        public static readonly Guid VariableWatchWindow = 
            new Guid("742481E9-E153-4f73-8F69-87263C65721D");

        /// <summary>
        /// Functions/Objects Browser GUID.
        /// </summary>
        public static readonly Guid FunctionAndObjectBrowserWindow =
            new Guid("8D7FF8C4-4B36-4bd4-9D5E-1C749837BBE5");

        /// <summary>
        /// LXI Web Browser GUID.
        /// </summary>
        public static readonly Guid LxiWebBrowserWindow = new Guid("{18C044C6-0BEE-4eae-B83F-C9BE4FCBD2CF}");

        /// <summary>
        /// Breakpoints window GUID.
        /// </summary>
        public static readonly Guid BreakpointsWindow =
            new Guid("A45538C0-F780-4340-8F0A-8CED307607BB");
    }

    /// <summary>
    /// Contains definitions for Agilent VEE tool window dock targets.
    /// </summary>
    public static class ToolWindowDockTarget 
    {
        /// <summary>
        /// The multiple-document interface dock target.
        /// </summary>
        public static readonly Guid MdiInterface =
            new Guid("2624A810-2D9D-489f-AE02-F509E78BE255"); 
    }
}
