/*
 * Button that brings the Program Explorer tool window forward by looking it up by id in the window
 * manager's tool window collection. It is created enabled with a fixed tooltip.
 */
using System.Windows.Forms;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.Ide.ToolWindows;
using Agilent.Vee.Services;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Commands
{
    class ViewProgramExplorerWindowCommand : CommandButtonBase
    {
        private IWindowManager m_windowManager;
        internal ViewProgramExplorerWindowCommand()
            : base("View.ProgramExplorerWindow")
        {
            // The window manager is resolved once here and used on every execution.
            m_windowManager = ServiceManager.Instance.GetService(typeof(SWindowManager)) as IWindowManager;
            m_enabled = true;
            m_image = AppController.GetBitmapResourceByName("bmpViewProgramExplorer");
            m_toolTipText = "Program Explorer Window";
            m_toolTipEnabled = true;
        }

        protected override void ExecuteCore()
        {
            m_windowManager.ToolWindows[ToolWindowId.ProgramExplorerWindow].Activate();
        }
    }
}
