/*
 * Toolbar button that saves the user's current command bar and tool window layout through the
 * application controller. It is the counterpart of the reset-layout command.
 */
using Agilent.Vee.Ide.ToolWindows;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.Commands
{
    class SaveCommandBarAndToolWindowLayoutCommand : CommandButtonBase
    {
        internal SaveCommandBarAndToolWindowLayoutCommand()
            : base("Window.SaveUserWindowLayout")
        {
            m_enabled = true;
            m_toolTipText = Properties.Resources.SaveUserLayoutCmd_TooltipText;
            m_toolTipEnabled = true;
        }
        protected override void ExecuteCore()
        {
            ((AppControllerPro)AppController.Controller).SaveCommandBarAndToolWindowLayout();
        }

        protected override void UpdateStateCore()
        {
            base.UpdateStateCore();
            // Saving is offered only while the native runtime reports the program stopped. The
            // enabled flag set in the constructor is replaced here on each refresh.
            if (VeerunNativeMethods.dbgGetRunStateIsStopped())
            {
                Enabled = true;
            }
            else
            {
                Enabled = false;
            }
        }
    }
}
