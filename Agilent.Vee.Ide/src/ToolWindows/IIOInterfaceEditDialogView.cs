namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// View contract of the interface edit dialog: bus type, board number and gateway of one I/O
    /// interface.
    /// </summary>
    internal interface IIOInterfaceEditDialogView
    {
        void AddBusType(string typeStr, int value);
        bool EditInterfaceShowDialog();
        bool IsInterfaceEdited();
        /// <summary>
        /// The selected bus type, or -1 when none is selected.
        /// </summary>
        int BusType { get; }
        int BoardNumber { get; set; }
        string Gateway { get; set; }
    }
}
