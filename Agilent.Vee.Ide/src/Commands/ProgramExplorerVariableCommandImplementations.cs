/*
 * Handles program explorer commands for a selected variable node. The abstract base finds the
 * selected variable and decides whether generating objects from it is allowed. Each
 * UpdateStateCore sets Enabled from that check. The generate commands hand the work to the shared
 * menu commands. View, References, Add Watch and Locate instead test what kind of variable it is
 * and call a matching native function. Each ExecuteCore reads the selection again rather than
 * relying on what the last state update saw.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.Vee.Ide.ToolWindows;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;
using VeerunApi = Agilent.Vee.VeerunInterop.VeerunNativeMethods;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.Ide.Properties;

namespace Agilent.Vee.Ide.Commands
{
	#region Variable
	#region Variable Commands

	/// <summary>
	/// Gives variable commands the selected variable and the shared generate check; subclasses
	/// supply UpdateStateCore and ExecuteCore.
	/// </summary>
	abstract class ProgramExplorerVariableCommandBase : ProgramExplorerCommandBase
	{
		public ProgramExplorerVariableCommandBase(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		/// <summary>
		/// Null unless the selected node is a variable node.
		/// </summary>
		protected IVariable Variable
		{
			get
			{
				// Nothing is cached: each access walks the current selection again, so callers
				// copy the result into a local before using it more than once.
				ProgramExplorerTreeNode node = ProgramExplorerSelectedNode;
				if (node == null)
				{
					return null;
				}

				ProgramExplorerVariableTreeNode variableNode = node as ProgramExplorerVariableTreeNode;
				if (variableNode == null)
				{
					return null;
				}

				return variableNode.Variable;
			}
		}

		/// <summary>
		/// Generating get/set objects is allowed only while the program is neither running nor
		/// paused, and never for variables owned by an imported library or context.
		/// </summary>
		protected bool IsVariableGenerateAllowed()
		{
			// Variable is read again for each type test below, so the selection is expected to
			// stay the same while this method runs.
			if (Variable == null)
			{
				return false;
			}

			// SCR 37956. Block generating variable get/set when running.
			bool runStateIsRunning = VeerunApi.dbgGetRunStateIsRunning();
			bool runStateIsPaused = VeerunApi.dbgGetRunStateIsPaused();
			if (runStateIsRunning || runStateIsPaused)
			{
				return false;
			}

			// Global variables have no owner that could be imported, so they are always allowed
			// once the run-state check passes.
			if (Variable is IGlobalVariable)
			{
				return true;
			}

			ILibraryVariable libraryVariable = Variable as ILibraryVariable;
			if (libraryVariable != null)
			{
				// A library variable depends only on its library: when that library is imported
				// this returns false even if the program is stopped.
				return !libraryVariable.Library.IsImported;
			}

			IContextVariable contextVariable = Variable as IContextVariable;
			if (contextVariable == null)
			{
				// A variable that is none of global, library or context variable disables the
				// generate commands.
				return false;
			}

			// The owning context must implement IContextInternal, because the cast result is used
			// without a null check.
			IContext context = contextVariable.Context;
			IContextInternal contextInternal = context as IContextInternal;
			return !contextInternal.IsImported;
		}
	}

	#region Generate Variable Get
	class ProgramExplorerVariableGenerateGetVariableCommand : ProgramExplorerVariableCommandBase
	{
		public ProgramExplorerVariableGenerateGetVariableCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		protected override void UpdateStateCore()
		{
			// Enabled reflects the selection and run state as they were at the last update, not at
			// the moment the command runs.
			Enabled = IsVariableGenerateAllowed();
		}

		protected override void ExecuteCore()
		{
			// The call takes no argument, so the shared menu command finds the target variable
			// itself instead of getting it from Variable.
			ContextMenuCommands.MenuCommands.GenerateVariableGetObject();
		}
	}
	#endregion

	#region Generate Variable Set
	class ProgramExplorerVariableGenerateSetVariableCommand : ProgramExplorerVariableCommandBase
	{
		public ProgramExplorerVariableGenerateSetVariableCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		protected override void UpdateStateCore()
		{
			Enabled = IsVariableGenerateAllowed();
		}

		protected override void ExecuteCore()
		{
			ContextMenuCommands.MenuCommands.GenerateVariableSetObject();
		}
	}
	#endregion

	#region Generate Variable Formula Get
	class ProgramExplorerVariableGenerateFormulaGetVariableCommand : ProgramExplorerVariableCommandBase
	{
		public ProgramExplorerVariableGenerateFormulaGetVariableCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		protected override void UpdateStateCore()
		{
			Enabled = IsVariableGenerateAllowed();
		}

		protected override void ExecuteCore()
		{
			ContextMenuCommands.MenuCommands.GenerateVariableFormulaGetObject();
		}
	}
	#endregion

	#region Generate Variable Formula Set
	class ProgramExplorerVariableGenerateFormulaSetVariableCommand : ProgramExplorerVariableCommandBase
	{
		public ProgramExplorerVariableGenerateFormulaSetVariableCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		protected override void UpdateStateCore()
		{
			Enabled = IsVariableGenerateAllowed();
		}

		protected override void ExecuteCore()
		{
			ContextMenuCommands.MenuCommands.GenerateVariableFormulaSetObject();
		}
	}
	#endregion

	#region Generate Variable If-Then-Else
	class ProgramExplorerVariableGenerateIfThenElseVariableCommand : ProgramExplorerVariableCommandBase
	{
		public ProgramExplorerVariableGenerateIfThenElseVariableCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		protected override void UpdateStateCore()
		{
			Enabled = IsVariableGenerateAllowed();
		}

		protected override void ExecuteCore()
		{
			ContextMenuCommands.MenuCommands.GenerateVariableIfThenElseObject();
		}
	}
	#endregion

	#region Variable View
	class ProgramExplorerVariableViewCommand : ProgramExplorerVariableCommandBase
	{
		public ProgramExplorerVariableViewCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		/// <summary>
		/// This command and the References, Add Watch and Locate commands below have no
		/// UpdateStateCore override here, so run state does not affect them.
		/// </summary>
		protected override void ExecuteCore()
		{
			IVariable variable = Variable;
			if (variable == null)
			{
				return;
			}

			variable.ViewVariable();
		}
	}
	#endregion

	#region Variable References
	class ProgramExplorerVariableReferencesCommand : ProgramExplorerVariableCommandBase
	{
		public ProgramExplorerVariableReferencesCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		/// <summary>
		/// Variables are checked as global, then library, then context variables. Anything else
		/// reaches the last branch and throws, because cv is null.
		/// </summary>
		protected override void ExecuteCore()
		{
			IVariable variable = Variable;
			if (variable == null)
			{
				return;
			}

			IGlobalVariable gv = variable as IGlobalVariable;
			if (gv != null)
			{
				// A global variable is identified by name alone, with no library or context
				// handle.
				VeerunNativeMethods.referencesToGlobalVariable(gv.Name);
				return;
			}

			ILibraryVariable lv = variable as ILibraryVariable;
			if (lv != null)
			{
				ILibraryInternal libInternal = lv.Library as ILibraryInternal;
				// A library variable is identified by its name plus the owning library's Target,
				// the same pair used by Add Watch and Locate.
				VeerunNativeMethods.referencesToLibraryVariable(lv.Name, libInternal.Target);
				return;
			}

			IContextVariable cv = variable as IContextVariable;
			IVeeObjectInternal devInternal = cv.Context as IVeeObjectInternal;
			// A context variable is identified by its name plus the owning context's device
			// pointer, the same pointer the context commands pass to native calls.
			VeerunNativeMethods.referencesToLocalVariable(cv.Name, devInternal.NPortDevicePtr);
		}
	}
	#endregion

	#region Variable Add to Watch List
	class ProgramExplorerVariableAddWatchCommand : ProgramExplorerVariableCommandBase
	{
		public ProgramExplorerVariableAddWatchCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		protected override void ExecuteCore()
		{
			IVariable variable = Variable;
			if (variable == null)
			{
				return;
			}

			// A library variable is added to the watch list by name together with its library
			// handle; every other variable is added by name alone.
			ILibraryVariable libraryVariable = variable as ILibraryVariable;
			if (libraryVariable != null)
			{
				ILibraryInternal libraryInternal = libraryVariable.Library as ILibraryInternal;
				// Global and context variables both fall to the name-only call below, so a context
				// variable is added by name alone.
				VeerunNativeMethods.addLibraryVariableToWatch(libraryVariable.Name, libraryInternal.Target);
			}
			else
			{
				VeerunNativeMethods.addVariableToWatch(variable.Name);
			}
		}
	}
	#endregion

	#region Variable Locate
	class ProgramExplorerVariableLocateCommand : ProgramExplorerVariableCommandBase
	{
		public ProgramExplorerVariableLocateCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		protected override void ExecuteCore()
		{
			IVariable variable = Variable;
			if (variable == null)
			{
				return;
			}

			// Declared globals are tested before undeclared ones, and both before library and
			// context variables; each kind has its own native locate call.
			IDeclaredGlobalVariable dgv = variable as IDeclaredGlobalVariable;
			if (dgv != null)
			{
				// This returns before the IGlobalVariable test, so a variable that matches both
				// types always goes to the declared-global locate.
				VeerunNativeMethods.locateDeclaredGlobalVariable(dgv.Name);
				return;
			}

			IGlobalVariable ugv = variable as IGlobalVariable;
			if (ugv != null)
			{
				VeerunNativeMethods.locateUndeclaredGlobalVariable(ugv.Name);
				return;
			}

			ILibraryVariable lv = variable as ILibraryVariable;
			if (lv != null)
			{
				ILibraryInternal libInternal = lv.Library as ILibraryInternal;
				VeerunNativeMethods.locateLibraryVariable(lv.Name, libInternal.Target);
				return;
			}

			IContextVariable cv = variable as IContextVariable;
			IVeeObjectInternal devInternal = cv.Context as IVeeObjectInternal;
			// As in References, a variable that is none of the tested kinds reaches here with cv
			// null.
			VeerunNativeMethods.locateLocalVariable(cv.Name, devInternal.NPortDevicePtr);
		}
	}
	#endregion

	#endregion
	#endregion
}
