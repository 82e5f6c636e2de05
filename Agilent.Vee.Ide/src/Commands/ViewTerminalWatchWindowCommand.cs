/*
 * Defines the command that shows the terminal watch tool window, passing its command name and
 * window id to the base class with a tooltip and icon.
 */
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Ide.ToolWindows;
using Agilent.Vee.Ide.Properties;

namespace Agilent.Vee.Ide.Commands
{
    class ViewTerminalWatchWindowCommand : InternalToolWindowCommand
    {
        internal ViewTerminalWatchWindowCommand()
            : base("View.WatchWindow.Terminal", ToolWindowId.TerminalWatchWindow)
        {
            m_toolTipText = Resources.TerminalWatchWindowCmd_ToolTipText;
            m_image = AppController.GetBitmapResourceByName("bmpTerminal");
        }
    }
}
