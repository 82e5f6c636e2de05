/*
 * Program Explorer command that asks the native runtime to produce documentation for the external
 * library entries. It passes the all-libraries type and a zero context handle, and unlike the
 * print command it leaves tree view updates alone.
 */
using System;
using System.Windows.Forms;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.Commands
{
    class ProgramExplorerExternalUserFunctionsSaveDocumentationCommand : ProgramExplorerCommandBase
    {
        public ProgramExplorerExternalUserFunctionsSaveDocumentationCommand(string category, string name, string caption)
           : base(category, name, caption)
        {
            Image = AppController.GetBitmapResourceByName("bmpDocument");
        }

        protected override void ExecuteCore()
        {
            int peType = VeeConstants.PE_TYPE_EXTERNALLIBALL;
            VeerunNativeMethods.appDocumentFromPETYPEstartContext(peType, IntPtr.Zero);    
        }
    }
}
