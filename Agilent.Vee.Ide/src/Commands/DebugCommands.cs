using System;
using System.Windows.Forms;
using Agilent.Vee.Ide.ToolWindows;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.Commands
{
	#region Debugger Commands
	/// <summary>
	/// A command that drives the debugger service: enabled as the program's run state allows.
	/// </summary>
	abstract class InternalDebuggerCommand : CommandButtonBase
	{
		protected InternalDebuggerCommand(string fullName, string imageName)
			: base(fullName)
		{
			m_image = AppController.GetBitmapResourceByName(imageName);
		}

		protected static IDebugger Debugger
		{
			get { return (IDebugger)ServiceManager.Instance.GetService(typeof(SDebugger)); }
		}
	}

	/// <summary>
	/// Runs the program, or goes on from where it is paused.
	/// </summary>
	class InternalRunProgramCommand : InternalDebuggerCommand
	{
		internal InternalRunProgramCommand()
			: base("Debug.RunResume", "bmpDebugRun")
		{
		}

		protected override void UpdateStateCore()
		{
			Enabled = Debugger.RunState != RunState.Running;
		}

		protected override void ExecuteCore()
		{
			Debugger.Run();
		}
	}

	/// <summary>
	/// Stops a running or paused program.
	/// </summary>
	class InternalStopProgramCommand : InternalDebuggerCommand
	{
		internal InternalStopProgramCommand()
			: base("Debug.Stop", "bmpDebugStop")
		{
		}

		protected override void UpdateStateCore()
		{
			RunState runState = Debugger.RunState;
			Enabled = runState == RunState.Running || runState == RunState.Paused;
		}

		protected override void ExecuteCore()
		{
			Debugger.Stop();
		}
	}

	/// <summary>
	/// A step: allowed while debugging is on and the program is not running; a stopped program
	/// starts paused at its first object.
	/// </summary>
	abstract class InternalDebugStepCommand : InternalDebuggerCommand
	{
		private readonly StepType m_stepType;

		protected InternalDebugStepCommand(string fullName, string imageName, StepType stepType)
			: base(fullName, imageName)
		{
			m_stepType = stepType;
		}

		protected override void UpdateStateCore()
		{
			IDebugger debugger = Debugger;
			Enabled = debugger.DebugEnabled && debugger.RunState != RunState.Running;
		}

		protected override void ExecuteCore()
		{
			Debugger.Step(m_stepType);
		}
	}

	class InternalDebugStepIntoCommand : InternalDebugStepCommand
	{
		internal InternalDebugStepIntoCommand()
			: base("Debug.StepInto", "bmpDebugStepInto", StepType.StepInto)
		{
		}
	}

	class InternalDebugStepOverCommand : InternalDebugStepCommand
	{
		internal InternalDebugStepOverCommand()
			: base("Debug.StepOver", "bmpDebugStepOver", StepType.StepOver)
		{
		}
	}

	/// <summary>
	/// Steps out of the user function being run, so only while paused.
	/// </summary>
	class InternalDebugStepOutCommand : InternalDebugStepCommand
	{
		internal InternalDebugStepOutCommand()
			: base("Debug.StepOut", "bmpDebugStepOut", StepType.StepOut)
		{
		}

		protected override void UpdateStateCore()
		{
			IDebugger debugger = Debugger;
			Enabled = debugger.DebugEnabled && debugger.RunState == RunState.Paused;
		}
	}
	#endregion

	#region Ctrl+F
	/// <summary>
	/// Ctrl+F: in the program explorer it finds from the selected node; elsewhere it opens the find
	/// dialog for the whole program.
	/// </summary>
	class InternalCtrlFCommand : CommandButtonBase
	{
		internal InternalCtrlFCommand()
			: base("Edit.CtrlF")
		{
			KeyBinding = Keys.Control | Keys.F;
		}

		protected override void UpdateStateCore()
		{
			Enabled = !VeerunNativeMethods.dbgGetRunStateIsRunning();
		}

		protected override void ExecuteCore()
		{
			IWindowManager windowManager = ServiceManager.Instance.GetService(typeof(SWindowManager)) as IWindowManager;
			IToolWindow explorer = windowManager.ToolWindows[ToolWindowId.ProgramExplorerWindow];
			if (explorer != null && explorer.Active)
			{
				ContextMenuCommands.MenuCommands.PerformFind();
				return;
			}
			IntPtr findDialog = VeerunNativeMethods.appGetFindDlg();
			VeerunNativeMethods.findDlgFindStartingInContextPeType(findDialog, IntPtr.Zero, VeeConstants.PE_TYPE_PROGRAM);
		}
	}
	#endregion
}
