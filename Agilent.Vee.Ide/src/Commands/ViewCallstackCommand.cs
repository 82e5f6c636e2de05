using ActiproSoftware.UIStudio.Bar;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.Ide.ToolWindows;

namespace Agilent.Vee.Ide.Commands
{
	/// <summary>
	/// The "View.CallStack" command, which shows the call stack tool window.
	/// </summary>
	class ViewCallStackCommand : InternalToolWindowCommand
	{
		/// <summary>
		/// The call stack window is disabled while the program is secured.
		/// </summary>
		internal ViewCallStackCommand()
			: base("View.CallStack", ToolWindowId.CallStackWindow)
		{
			m_image = AppController.GetBitmapResourceByName("bmpViewCallStack");
			m_toolTipText = Resources.CallStackWindowToolbarCmd_ToolTipText;
			DisableWhenIsSecured = true;
		}
	}
}
