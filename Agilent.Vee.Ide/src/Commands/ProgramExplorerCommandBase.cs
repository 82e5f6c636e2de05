using System;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.Ide.ToolWindows;
using Agilent.Vee.Ide.Utilities;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.Commands
{
	/// <summary>
	/// A command of the program explorer's context menus. It acts on the explorer's selected node
	/// (or the node being dragged), which it reads from the explorer presenter that the window
	/// manager holds.
	/// </summary>
	internal abstract class ProgramExplorerCommandBase : CommandButtonBase
	{
		protected ProgramExplorerCommandBase(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		#region Properties
		protected WindowManager WindowsManager
		{
			get { return ServiceManager.Instance.GetService(typeof(SWindowManager)) as WindowManager; }
		}

		protected ProgramExplorerPresenter ProgramExplorerPresenter
		{
			get { return WindowsManager.GetPresenter(ToolWindowId.ProgramExplorerWindow) as ProgramExplorerPresenter; }
		}

		protected MultipleSelectionTreeView<ProgramExplorerTreeNode> ProgramExplorerTreeView
		{
			get { return ProgramExplorerPresenter.TreeView; }
		}

		protected ProgramExplorerTreeNode ProgramExplorerSelectedNode
		{
			get { return ProgramExplorerPresenter.ProgramExplorerSelectedNode; }
		}

		protected ProgramExplorerTreeNode ProgramExplorerDragNode
		{
			get { return ProgramExplorerPresenter.DragNode; }
		}
		#endregion
	}

	/// <summary>
	/// A program explorer command that acts on the context (Main, user object or user function) of
	/// the selected node.
	/// </summary>
	internal abstract class ProgramExplorerContextCommandBase : ProgramExplorerCommandBase
	{
		protected ProgramExplorerContextCommandBase(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		/// <summary>
		/// The context of the selected node, or null when the selected node is no context node.
		/// </summary>
		protected IContext Context
		{
			get
			{
				ProgramExplorerContextTreeNode contextNode = ProgramExplorerSelectedNode as ProgramExplorerContextTreeNode;
				if (contextNode == null)
				{
					return null;
				}
				return contextNode.Context;
			}
		}

		/// <summary>
		/// The engine's window (carrier) of the context, or zero.
		/// </summary>
		private IntPtr ContextCarrier
		{
			get
			{
				IVeeObjectInternal veeObject = Context as IVeeObjectInternal;
				if (veeObject == null)
				{
					return IntPtr.Zero;
				}
				return VeerunNativeMethods.ctxGetContextCarrier(veeObject.NPortDevicePtr);
			}
		}

		/// <summary>
		/// Whether the engine lets the context be cut, deleted or renamed.
		/// </summary>
		protected bool IsCutAllowed()
		{
			IntPtr carrier = ContextCarrier;
			return carrier != IntPtr.Zero && VeerunNativeMethods.ctxCarrierDeleteAllowed(carrier);
		}

		/// <summary>
		/// Whether the engine lets the context be cloned.
		/// </summary>
		protected bool IsCloneAllowed()
		{
			IntPtr carrier = ContextCarrier;
			return carrier != IntPtr.Zero && VeerunNativeMethods.ctxCarrierCloneAllowed(carrier);
		}

		protected bool IsContextNotSecured()
		{
			IContext context = Context;
			return context != null && !context.IsSecured;
		}

		/// <summary>
		/// Call objects for a user function are generated only while the program is neither running
		/// nor paused, and never for a private function of an imported library, which the program
		/// cannot call.
		/// </summary>
		protected bool IsUserFunctionGenerateAllowed()
		{
			IUserFunction userFunction = Context as IUserFunction;
			if (userFunction == null)
			{
				return false;
			}
			if (VeerunNativeMethods.dbgGetRunStateIsRunning() || VeerunNativeMethods.dbgGetRunStateIsPaused())
			{
				return false;
			}
			return !(userFunction.IsImported && userFunction.IsPrivate);
		}
	}
}
