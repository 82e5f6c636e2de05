using System;
using Agilent.Vee.Ide.Services;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// View contract of the call stack window: it lists the stack entries and reports the one the
    /// user picks.
    /// </summary>
    internal interface ICallStackWindowView
    {
        event EventHandler<CallStackArg> SelectElement;
        event EventHandler RequireHelp;

        void AddOneItem(CallStackArg item);
        void ClearAll();
        /// <summary>
        /// Marks the top entry of the stack; called after the entries are added.
        /// </summary>
        void SetItemIcon();
    }
}
