/*
 * Defines the command that opens the properties tool window. It passes its command name and tool
 * window id to the base class, then sets its own bitmap and tooltip text.
 */
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.Commands
{
    internal class ViewPropertiesWindowCommand : InternalToolWindowCommand
    {
        internal ViewPropertiesWindowCommand() :
            base("View.PropertiesWindow",
                 ToolWindows.ToolWindowId.PropertiesWindow)
        {
            
            
            m_image = AppController.GetBitmapResourceByName("bmpViewProperties");
            m_toolTipText = Properties.Resources.PropertyWindowCmd_ToolTipText;

        }
    }
}
