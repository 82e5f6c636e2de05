/*
 * Toolbar button that restores the default command bar and tool window layout through the
 * application controller.
 */
using VeerunInterop = Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.Commands
{
    class ResetCommandBarAndToolWindowLayoutCommand : CommandButtonBase
    {
        internal ResetCommandBarAndToolWindowLayoutCommand()
            : base("Window.ResetWindowLayout")
        {
            // Starts enabled, but UpdateStateCore overwrites this on each refresh from the
            // runtime's stopped check.
            m_enabled = true;
            m_toolTipText = Properties.Resources.ResetLayoutCmd_TooltipText;
            m_toolTipEnabled = true;
        }
        protected override void ExecuteCore()
        {
            ((AppControllerPro)AppController.Controller).ResetCommandBarAndToolWindowLayout();
        }

        protected override void UpdateStateCore()
        {
            base.UpdateStateCore();
            // Enabled exactly when the native debugger reports a stopped run, so the layout cannot
            // be reset while a program runs.
            if (VeerunInterop.VeerunNativeMethods.dbgGetRunStateIsStopped())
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
