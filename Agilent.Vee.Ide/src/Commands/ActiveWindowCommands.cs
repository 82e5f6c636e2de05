using System;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.Commands
{
    /// <summary>
    /// An entry of the Window menu's list of open windows: activates its window. The position in
    /// the list gives the accelerator (&amp;1 to &amp;9, then &amp;0).
    /// </summary>
    class ActiveWindowCommand : CommandButtonBase
    {
        private readonly IntPtr m_veeWindow;

        internal ActiveWindowCommand(int index, IntPtr veeWindow)
            : base("Window.ActiveWindows.Windows", "Window" + index, null)
        {
            m_veeWindow = veeWindow;
            Caption = string.Format("&{0} {1}", (index + 1) % 10, VeerunNativeMethods.workspaceWindowName(veeWindow));
            m_toolTipText = Resources.Window_ActiveWindowCmd_ToolTipText;
            m_toolTipEnabled = true;
        }

        protected override void ExecuteCore()
        {
            VeerunNativeMethods.workspaceOpenWindow(m_veeWindow);
        }
    }

    /// <summary>
    /// The "Windows..." entry after the first ten: lets the engine list every open window.
    /// </summary>
    class ActiveWindowsCommand : CommandButtonBase
    {
        internal ActiveWindowsCommand()
            : base("Window.ActiveWindows.Windows", "MoreWindows", Resources.Window_ActiveWindowsCmd_Caption)
        {
            m_toolTipText = Resources.Window_ActiveWindowsCmd_ToolTipText;
            m_toolTipEnabled = true;
        }

        protected override void ExecuteCore()
        {
            VeerunNativeMethods.workspaceMoreWindows();
        }
    }
}
