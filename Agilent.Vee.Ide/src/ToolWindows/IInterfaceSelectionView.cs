namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// View contract of the interface selection dialog: the engine fills in the bus types, then
    /// the dialog returns the one chosen.
    /// </summary>
    internal interface IInterfaceSelectionView
    {
        void IOInterfaceSelectAddBusType(string type, int value);
        void IOInterfaceSelectInitialBusTypeValue(int initialBusType);
        void IOInterfaceSelectDisableSelection();
        /// <summary>
        /// Returns the chosen bus type, or -1 when the dialog is cancelled.
        /// </summary>
        int IOInterfaceSelectShowDialog();
    }
}
