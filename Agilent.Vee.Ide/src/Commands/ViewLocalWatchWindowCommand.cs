/*
 * Defines the command that shows the local watch tool window, passing its command name and window
 * id to the base class with a tooltip and icon.
 */
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Ide.ToolWindows;
using Agilent.Vee.Ide.Properties;

namespace Agilent.Vee.Ide.Commands
{
    class ViewLocalWatchWindowCommand : InternalToolWindowCommand
    {
        internal ViewLocalWatchWindowCommand()
            : base("View.WatchWindow.Local", ToolWindowId.LocalWatchWindow)
        {
            m_toolTipText = Resources.LocalWatchWindowCmd_ToolTipText;
            m_image = AppController.GetBitmapResourceByName("bmpLocal");
        }
    }
}
