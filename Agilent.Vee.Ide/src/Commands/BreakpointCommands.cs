using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;

namespace Agilent.Vee.Ide.Commands
{
	/// <summary>
	/// A command on all the breakpoints the debugger lists, as the breakpoints window's buttons
	/// run it; enabled while there are any.
	/// </summary>
	abstract class AllBreakpointsCommand : CommandButtonBase
	{
		protected AllBreakpointsCommand(string fullName, string imageName)
			: base(fullName)
		{
			m_image = AppController.GetBitmapResourceByName(imageName);
		}

		protected static VeeDebugger Debugger
		{
			get { return (VeeDebugger)ServiceManager.Instance.GetService(typeof(SDebugger)); }
		}

		protected override void UpdateStateCore()
		{
			Enabled = Debugger.BreakpointsCount() > 0;
		}
	}

	/// <summary>
	/// Clears every breakpoint once the user agrees; the engine reports each one as it goes.
	/// </summary>
	class DeleteAllBreakpointsCommand : AllBreakpointsCommand
	{
		internal DeleteAllBreakpointsCommand()
			: base("Debug.DeleteAllBreakpoints", "pngDebugClearAllBreakpoints")
		{
		}

		protected override void ExecuteCore()
		{
			if (MessageBox.Show(Resources.Breakpoints_DeleteAll, Resources.BreakpointsWindow_ToolWindowTitle,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}
			List<int> all = new List<int>();
			for (int i = 0; i < Debugger.BreakpointsCount(); i++)
			{
				all.Add(i);
			}
			Debugger.RemoveBreakpoints(all.AsReadOnly());
		}
	}

	/// <summary>
	/// Makes every breakpoint active again.
	/// </summary>
	class ActivateAllBreakpointsCommand : AllBreakpointsCommand
	{
		internal ActivateAllBreakpointsCommand()
			: base("Debug.ActivateAllBreakpoints", "pngDebugActivateBreakpoints")
		{
		}

		protected override void ExecuteCore()
		{
			Debugger.ActivateBreakpoints();
		}
	}
}
