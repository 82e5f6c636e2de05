using System;
using Agilent.Vee.Services;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// View contract of the breakpoints window: it reports the user's requests as events and
    /// refreshes the rows of the breakpoint bound to it.
    /// </summary>
    internal interface IBreakpointsView
    {
        // Events
        event EventHandler ToolWindowActivated;
        event EventHandler ToolWindowClosed;
        event EventHandler<IntEventArgs> CellDoubleClicked;
        event EventHandler<IntArrayEventArgs> BreakpointRemoved;
        event EventHandler AllBreakpointsCleared;
        event EventHandler AllBreakpointsActivated;
        event EventHandler<IntEventArgs> ConditionClicked;
        /// <summary>
        /// The context menu opens on one row; the presenter then enables its condition item.
        /// </summary>
        event EventHandler<IntEventArgs> ConditionMenuOpening;
        event EventHandler CallF1Help;

        // Properties
        /// <summary>
        /// The list of breakpoints the rows are bound to; null while the window is closed.
        /// </summary>
        object BreakpointDataResults { get; set; }

        // Methods
        void UpdateBreakpointDisplay(int index);
        void UpdateBreakpointName(int index);
        void UpdateBreakpointHitCount(int index);
        void UpdateBreakpointCondition(int index);
        void UpdateBreakpointActivate(int index);
        void UpdateBreakpointsActivate();
        void EnableConditionButton(bool isEnable);
    }
}
