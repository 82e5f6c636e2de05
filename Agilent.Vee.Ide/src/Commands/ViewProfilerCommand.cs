/*
 * Tool-window command for the profiler that also sets DisableWhenIsSecured. Showing the window
 * initializes the native profiler, and any state update that leaves the command disabled frees it.
 */
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.Ide.ToolWindows;

namespace Agilent.Vee.Ide.Commands
{
    class ViewProfilerCommand : InternalToolWindowCommand
    {
        internal ViewProfilerCommand()
            : base("View.Profiler", ToolWindowId.ProfilerWindow)
        {
            m_image = AppController.GetBitmapResourceByName("bmpViewProfiler");
            m_toolTipText = Resources.ProfilerWindowToolbarCmd_ToolTipText;
            DisableWhenIsSecured = true;
        }

        protected override void ExecuteCore()
        {
            base.ExecuteCore();
            Agilent.Vee.VeerunInterop.VeerunNativeMethods.profilerInitialize();
            // The presenter's first-initialize flag is cleared only after the native profiler has
            // been initialized.
            ProfilerWindowPresenter.s_profilerIsFirstInitialize = false;
        }

        protected override void UpdateStateCore()
        {
            base.UpdateStateCore();
            if (Enabled == false)
            {
                Agilent.Vee.VeerunInterop.VeerunNativeMethods.profilerFree();
            }
        }
    }
}
