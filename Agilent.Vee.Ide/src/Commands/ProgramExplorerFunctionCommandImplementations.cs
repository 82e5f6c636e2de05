/*
 * Context-menu commands for a function node selected in the Program Explorer tree. The abstract
 * base resolves the current selection to an IFunction, and each command reads that property again
 * when it runs. The generate commands hand off to the shared context-menu command set. Called By
 * and Description pass the function's native pointer to a native routine. Description enables
 * itself from the remote function's description text.
 */
using System;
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
	#region Function Commands

	abstract class ProgramExplorerFunctionCommandBase : ProgramExplorerCommandBase
	{
		public ProgramExplorerFunctionCommandBase(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		/// <summary>
		/// Null when nothing is selected or the selected node is not a function node, so every
		/// caller checks for null before using it.
		/// </summary>
		protected IFunction Function
		{
			get
			{
				ProgramExplorerTreeNode node = ProgramExplorerSelectedNode;
				if (node == null)
				{
					return null;
				}

				ProgramExplorerFunctionTreeNode functionNode = node as ProgramExplorerFunctionTreeNode;
				if (functionNode == null)
				{
					return null;
				}

				return functionNode.Function;
			}
		}
	}

	#region Function Generate Call
	class ProgramExplorerFunctionGenerateCallCommand : ProgramExplorerFunctionCommandBase
	{
		public ProgramExplorerFunctionGenerateCallCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		protected override void ExecuteCore()
		{
			ContextMenuCommands.MenuCommands.GenerateFunctionCallObject();
		}
	}
	#endregion

	#region Function Generate Formula Call
	class ProgramExplorerFunctionGenerateFormulaCallCommand : ProgramExplorerFunctionCommandBase
	{
		public ProgramExplorerFunctionGenerateFormulaCallCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		protected override void ExecuteCore()
		{
			ContextMenuCommands.MenuCommands.GenerateFunctionFormulaObject();
		}
	}
	#endregion

	#region Function Generate If Then Else
	class ProgramExplorerFunctionGenerateIfThenElseCallCommand : ProgramExplorerFunctionCommandBase
	{
		public ProgramExplorerFunctionGenerateIfThenElseCallCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		protected override void ExecuteCore()
		{
			ContextMenuCommands.MenuCommands.GenerateFunctionIfThenElseObject();
		}
	}
	#endregion

	#region Function Calls/Called By
	/// <summary>
	/// Command shows which object invoked this object
	/// </summary>
	class ProgramExplorerFunctionCalledByCommand : ProgramExplorerFunctionCommandBase
	{
		public ProgramExplorerFunctionCalledByCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		protected override void ExecuteCore()
		{
			IFunction function = Function;
			if (function == null)
			{
				return;
			}

			// The native call-search routine takes the raw function pointer, not the managed
			// object, so the function is cast to its internal interface to reach FunctionPtr.
			IFunctionInternal functionInternal = function as IFunctionInternal;
			IntPtr hDev = functionInternal.FunctionPtr;
			VeerunNativeMethods.findDlgPostCalledBy(hDev);
		}
	}
	#endregion

	#region Function Description
	/// <summary>
	/// Command that shows context (Agstart) description
	/// </summary>
	class ProgramExplorerFunctionDescriptionCommand : ProgramExplorerFunctionCommandBase
	{
		public ProgramExplorerFunctionDescriptionCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
			this.Image = AppController.GetBitmapResourceByName("bmpDescription");
		}

		/// <summary>
		/// Neither early return sets Enabled, so a missing or non-remote function leaves the
		/// command in whatever state it already had.
		/// </summary>
		protected override void UpdateStateCore()
		{
			if (Function == null)
			{
				return;
			}

			// Only remote functions get a decision here, because the description text is read from
			// IRemoteFunction.
			IRemoteFunction remFunction = Function as IRemoteFunction;
			if (remFunction == null)
			{
				return;
			}

			//SCR #45751 Services toolkit displays null when right-clicking on a Function in Program Explorer
			this.Enabled = !string.IsNullOrEmpty(remFunction.Description);
		}

		protected override void ExecuteCore()
		{
			IFunction function = Function;
			if (function == null)
			{
				return;
			}

			// The same native description routine used for contexts is given the function's
			// pointer in place of a device pointer.
			IFunctionInternal functionInternal = function as IFunctionInternal;
			IntPtr hDev = functionInternal.FunctionPtr;
			VeerunNativeMethods.ctxShowDescription(hDev);
		}
	}
	#endregion

	#endregion
}
