using Agilent.Vee.Ide.Properties;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.Ide.ToolWindows;
using Agilent.Vee.Services;

namespace Agilent.Vee.Ide.Commands
{
    /// <summary>
    /// The "View.BreakpointsWindow" command, which shows the breakpoints tool window.
    /// </summary>
    class BreakpointsCommand : InternalToolWindowCommand
    {
        internal BreakpointsCommand()
            : base("View.BreakpointsWindow", ToolWindowId.BreakpointsWindow)
        {
            m_image = AppController.GetBitmapResourceByName("pngViewBreakpoints");
            m_toolTipText = Resources.BreakpointsWindowCmd_ToolTipText;
            DisableWhenIsSecured = true;
        }
    }

    /// <summary>
    /// The "Edit.FindResults" command, which shows the find results tool window.
    /// </summary>
    class FindResultsCommand : InternalToolWindowCommand
    {
        internal FindResultsCommand()
            : base("Edit.FindResults", ToolWindowId.FindResultsWindow)
        {
            m_image = AppController.GetBitmapResourceByName("bmpEditFindResults");
            m_toolTipText = Resources.FindResultsWindowToolbarCmd_ToolTipText;
        }
    }

    /// <summary>
    /// The "Device.FunctionObjectBrowser" command, which shows the function and object browser
    /// with every category.
    /// </summary>
    class DeviceFOBWindowCommand : InternalToolWindowCommand
    {
        internal DeviceFOBWindowCommand()
            : base("Device.FunctionObjectBrowser", ToolWindowId.FunctionAndObjectBrowserWindow)
        {
            m_image = AppController.GetBitmapResourceByName("bmpFunction");
            m_toolTipText = Resources.FOBWindow_Title;
        }

        /// <summary>
        /// The window is shown, then the engine fills it for the mode it is opened in.
        /// </summary>
        protected override void ExecuteCore()
        {
            base.ExecuteCore();
            ((FOBInternal)ServiceManager.Instance.GetService(typeof(SFOBInternal))).Initialize(false, false);
        }
    }

    /// <summary>
    /// Shows the function and object browser with the events only, to pick an event to handle.
    /// </summary>
    class EventBrowserCommand : InternalToolWindowCommand
    {
        internal EventBrowserCommand()
            : base("Device.EventBrowser", ToolWindowId.FunctionAndObjectBrowserWindow)
        {
            m_image = AppController.GetBitmapResourceByName("bmpEvent");
            m_toolTipText = Resources.FOBWindow_Title;
        }

        protected override void ExecuteCore()
        {
            base.ExecuteCore();
            ((FOBInternal)ServiceManager.Instance.GetService(typeof(SFOBInternal))).Initialize(true, false);
        }
    }

    /// <summary>
    /// Shows the function and object browser with the user functions only, to pick one to call.
    /// </summary>
    class UserFunctionBrowserCommand : InternalToolWindowCommand
    {
        internal UserFunctionBrowserCommand()
            : base("Device.UserFunctionBrowser", ToolWindowId.FunctionAndObjectBrowserWindow)
        {
            m_image = AppController.GetBitmapResourceByName("bmpUserFunction");
            m_toolTipText = Resources.FOBWindow_Title;
        }

        protected override void ExecuteCore()
        {
            base.ExecuteCore();
            ((FOBInternal)ServiceManager.Instance.GetService(typeof(SFOBInternal))).Initialize(false, true);
        }
    }
}
