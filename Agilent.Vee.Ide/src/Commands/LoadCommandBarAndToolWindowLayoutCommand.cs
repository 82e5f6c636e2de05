using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.Commands
{
    class LoadCommandBarAndToolWindowLayoutCommand : CommandButtonBase
    {
        internal LoadCommandBarAndToolWindowLayoutCommand()
            : base("Window.LoadUserWindowLayout")
        {
            m_enabled = true;
            m_toolTipText = Properties.Resources.LoadUserLayoutCmd_TooltipText;
            m_toolTipEnabled = true;
        }
        /// <summary>
        /// Casts to the Pro controller, like the save and reset commands; the controller asks
        /// before it replaces the layout with the user's saved one.
        /// </summary>
        protected override void ExecuteCore()
        {
            ((AppControllerPro)AppController.Controller).LoadCommandBarAndToolWindowLayout();
        }

        /// <summary>
        /// The saved layout can be loaded only while the program is stopped.
        /// </summary>
        protected override void UpdateStateCore()
        {
            Enabled = VeerunNativeMethods.dbgGetRunStateIsStopped();
        }
    }
}
