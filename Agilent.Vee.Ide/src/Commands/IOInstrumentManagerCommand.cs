/*
 * Tool-window command for the instrument manager. After the base command runs, it asks the native
 * runtime to fill the instrument tree, and it enables itself only while the debugger reports a
 * stopped run state.
 */
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.Ide.ToolWindows;
using Agilent.Vee.Services;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Commands
{
    class IOInstrumentManagerCommand : InternalToolWindowCommand
    {
        private IDebugger m_debugger;
        internal IOInstrumentManagerCommand()
            : base("IO.InstrumentManager", ToolWindowId.InstrumentManagerWindow)
        {
            // The debugger service is looked up once here and then read on every state update.
            m_debugger = (IDebugger)ServiceManager.Instance.GetService(typeof(SDebugger));
            m_image = AppController.GetBitmapResourceByName("bmpInstrManager");
            m_toolTipText = Resources.InstrumentManagerCmd_ToolTipText;
        }

        protected override void ExecuteCore()
        {
            base.ExecuteCore();
            Agilent.Vee.VeerunInterop.VeerunNativeMethods.instrumentManager_PopulateTreeView();
        }

        protected override void UpdateStateCore()
        {
            base.UpdateStateCore();
            Enabled = m_debugger.RunState == RunState.Stopped;
        }
    }
}
