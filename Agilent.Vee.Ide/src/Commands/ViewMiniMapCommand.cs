/*
 * Tool-window command for the mini map. It is enabled only when the program is not running, the
 * application is in detail view, and the native workspace has at least one open window.
 */
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.Ide.ToolWindows;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.Services;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Commands
{
    class ViewMiniMapCommand : InternalToolWindowCommand
    {
        private IdeApplication m_ideApplication;
        private IDebugger m_debugger;

        internal ViewMiniMapCommand()
            : base("View.MiniMap", ToolWindowId.MiniMapWindow)
        {
            m_image = AppController.GetBitmapResourceByName("bmpViewMiniMap");
            m_toolTipText = Resources.MiniMapCmd_ToolTipText;

            // Both services are fetched once here and read on every state update.
            m_debugger = ServiceManager.Instance.GetService(typeof(SDebugger)) as IDebugger;
            m_ideApplication = ServiceManager.Instance.GetService(typeof(SApplication)) as IdeApplication;
        }

        protected override void UpdateStateCore()
        {
            base.UpdateStateCore();

            // Any run state other than Running passes the first test.
            Enabled = m_debugger.RunState != RunState.Running && m_ideApplication.ViewMode == ViewMode.DetailView &&
                Agilent.Vee.VeerunInterop.VeerunNativeMethods.workspaceOpenWindowsExist();
        }
    }
}
