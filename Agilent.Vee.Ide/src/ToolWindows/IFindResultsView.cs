using System;
using Agilent.Vee.Services;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// View contract of the find results window: it shows the results and the summary of the last
    /// search and reports the user's requests as events.
    /// </summary>
    internal interface IFindResultsView
    {
        // Events
        event EventHandler<IntEventArgs> ButtonFindPreviousClicked;
        event EventHandler<IntEventArgs> ButtonFindNextClicked;
        event EventHandler<IntEventArgs> CellDoubleClicked;
        event EventHandler ButtonFindClicked;
        event EventHandler ButtonClearClicked;
        event EventHandler UnHighlightLastFoundObject;
        event EventHandler CallF1Help;
        event EventHandler ControlFirstLoad;

        // Properties
        string FindSummary { set; }
        string FindName { set; }
        string FindScope { set; }
        bool IsFindAdvance { set; }
        object FindDataResults { set; }
        bool IsFindButtonEnable { set; }

        // Methods
        void UpdateFindButton();
        bool IsFindResultDataSourceNull();
    }
}
