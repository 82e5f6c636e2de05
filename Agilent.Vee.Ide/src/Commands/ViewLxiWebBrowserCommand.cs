/*
 * Tool-window command that opens the LXI web browser window. It adds only its toolbar image and
 * tooltip to the base tool-window behaviour.
 */
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.Ide.ToolWindows;

namespace Agilent.Vee.Ide.Commands
{
    class ViewLxiWebBrowserCommand : InternalToolWindowCommand
    {
        internal ViewLxiWebBrowserCommand()
            : base("View.LxiWebBrowser", ToolWindowId.LxiWebBrowserWindow)
        {
            m_image = AppController.GetBitmapResourceByName("bmpViewLXI");
            m_toolTipText = Resources.LxiWebBrowserWindowToolbarCmd_ToolTipText;
        }
    }
}
