/*
 * Prints the external library entries of the Program Explorer through the native runtime, using
 * the all-libraries type and a zero context handle.
 */
using System;
using System.Windows.Forms;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.Commands
{
    class ProgramExplorerExternalUserFunctionsPrintProgramCommand : ProgramExplorerCommandBase
    {
        public ProgramExplorerExternalUserFunctionsPrintProgramCommand(string category, string name, string caption)
            : base(category, name, caption)
        {
            Image = AppController.GetBitmapResourceByName("bmpFilePrintScreen");
        }

        protected override void ExecuteCore()
        {
            int peType = VeeConstants.PE_TYPE_EXTERNALLIBALL;
            // Tree view updates are held off while the native print runs and turned back on right
            // after it returns.
            ProgramExplorerTreeView.SuspendTreeViewUpdate = true;
            VeerunNativeMethods.appPrintFromPETYPEstartContext(peType, IntPtr.Zero);
            ProgramExplorerTreeView.SuspendTreeViewUpdate = false;
        }
    }
}
