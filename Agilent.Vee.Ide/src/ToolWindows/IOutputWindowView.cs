using System;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// View contract of the output window: it lists the panes, shows the lines of the selected one
    /// and reports the user's pane choice and clear request.
    /// </summary>
    internal interface IOutputWindowView
    {
        event EventHandler ClearButtonClicked;
        event EventHandler SelectedPaneChanged;

        IOutputWindowPane SelectedOutputWindowPane { get; set; }

        void AddPaneToSelection(IOutputWindowPane pane);
        void RemovePaneFromSelection(IOutputWindowPane pane);
        /// <summary>
        /// Shows the given number of lines of the selected pane.
        /// </summary>
        void RowCountChangeTo(int rowCount);
    }
}
