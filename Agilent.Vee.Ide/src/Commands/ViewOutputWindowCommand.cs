/*
 * Defines the command that opens the output tool window, passing its command name and window id to
 * the base class with an icon and tooltip.
 */
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Ide.ToolWindows;
using Agilent.Vee.Ide.Properties;

namespace Agilent.Vee.Ide.Commands
{
    class ViewOutputWindowCommand : InternalToolWindowCommand
    {
        internal ViewOutputWindowCommand()
            : base("View.OutputWindow", ToolWindowId.OutputWindow)
        {
            m_image = AppController.GetBitmapResourceByName("bmpViewOutput");
            m_toolTipText = Resources.OutputWindowCmd_ToolTipText;
        }
    }
}
