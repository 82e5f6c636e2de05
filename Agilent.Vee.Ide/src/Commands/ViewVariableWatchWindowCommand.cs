/*
 * Defines the command that shows the variable watch tool window, passing its command name and
 * window id to the base class with a tooltip and icon.
 */
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Ide.ToolWindows;
using Agilent.Vee.Ide.Properties;

namespace Agilent.Vee.Ide.Commands
{
    class ViewVariableWatchWindowCommand : InternalToolWindowCommand
    {
        internal ViewVariableWatchWindowCommand()
            : base("View.WatchWindow.Variable", ToolWindowId.VariableWatchWindow)
        {
            m_toolTipText = Resources.VariableWatchWindowCmd_ToolTipText;
            m_image = AppController.GetBitmapResourceByName("bmpViewWatchWindow");
        }
    }
}
