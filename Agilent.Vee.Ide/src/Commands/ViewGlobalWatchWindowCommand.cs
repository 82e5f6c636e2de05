/*
 * Defines the command that shows the global watch tool window, giving the base class its command
 * name and window id, plus a tooltip and icon.
 */
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Ide.ToolWindows;
using Agilent.Vee.Ide.Properties;

namespace Agilent.Vee.Ide.Commands
{
    class ViewGlobalWatchWindowCommand : InternalToolWindowCommand
    {
        internal ViewGlobalWatchWindowCommand()
            : base("View.WatchWindow.Global", ToolWindowId.GlobalWatchWindow)
        {
            m_toolTipText = Resources.GlobalWatchWindowCmd_ToolTipText;
            m_image = AppController.GetBitmapResourceByName("bmpGlobal");
        }
    }
}
