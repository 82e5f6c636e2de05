/*
 * Program Explorer command for external user functions that shows a find icon and hands the search
 * to the shared menu find handler. The second constructor chains to the first, so the image is set
 * before the shortcut is bound.
 */
using System.Windows.Forms;

namespace Agilent.Vee.Ide.Commands
{
    class ProgramExplorerExternalUserFunctionsFindCommand : ProgramExplorerCommandBase
    {
        public ProgramExplorerExternalUserFunctionsFindCommand(string category, string name, string caption)
            : base(category, name, caption)
        {
            Image = AppController.GetBitmapResourceByName("bmpEditFind");
        }

        public ProgramExplorerExternalUserFunctionsFindCommand(string category, string name, string caption, Keys shortCut)
            : this(category, name, caption)
        {
            KeyBinding = shortCut;
        }

        protected override void ExecuteCore()
        {
                Commands.ContextMenuCommands.MenuCommands.PerformFind();
        }
    }
}
