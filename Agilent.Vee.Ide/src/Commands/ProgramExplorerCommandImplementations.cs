using System;
using System.Collections;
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
	#region Copy (clipboard)
	/// <summary>
	/// Command for copy one or more VeeObjectNodes to clipboard.
	/// </summary>
	class ProgramExplorerContextCopyCommand : ProgramExplorerContextCommandBase
	{
		/// <summary>
		/// The picture is the shared copy bitmap, so the menu entry matches the main copy command.
		/// </summary>
		public ProgramExplorerContextCopyCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
			this.Image = AppController.GetBitmapResourceByName("bmpEditCopy");
		}

		public ProgramExplorerContextCopyCommand(string category, string name, string caption, Keys shortCut)
			: this(category, name, caption)
		{
			this.KeyBinding = shortCut;
		}

		/// <summary>
		/// Enabled only when at most one node is selected; zero selected still leaves the command
		/// enabled.
		/// </summary>
		protected override void UpdateStateCore()
		{
			// With copy we should only allow for a single selection as it only copies the selected node object and not its children.
			if (ProgramExplorerTreeView.SelectedNodes.Count > 1)
			{
				this.Enabled = false;
				return;
			}

			this.Enabled = true;
		}

		protected override void ExecuteCore()
		{
			// Copying goes through the shared menu command, so it acts on the selected node as
			// that command sees it rather than on this tree's selection list.
			ContextMenuCommands.MenuCommands.PerformCopy();
		}
	}
	#endregion

	#region Clone
	/// <summary>
	/// Command for clone one or more VeeObjectNodes.
	/// </summary>
	class ProgramExplorerContextCloneCommand : ProgramExplorerContextCommandBase
	{
		public ProgramExplorerContextCloneCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		protected override void UpdateStateCore()
		{
			this.Enabled = IsCloneAllowed();
		}

		/// <summary>
		/// Clones every selected context except the main object and imported contexts, and skips
		/// contexts with no open window.
		/// </summary>
		protected override void ExecuteCore()
		{
			// Tree updates are held off across the loop so that each clone does not trigger its
			// own rebuild; turning them back on afterwards refreshes once.
			ProgramExplorerTreeView.SuspendTreeViewUpdate = true;
			foreach (ProgramExplorerTreeNode node in ProgramExplorerTreeView.SelectedNodes)
			{
				ProgramExplorerContextTreeNode contextNode = node as ProgramExplorerContextTreeNode;
				if (contextNode != null)
				{
					IContext context = contextNode.Context;
					// The main object is never cloned, even when it is part of a multiple
					// selection.
					if (context is IMainUserObject)
					{
						continue;
					}

					// The cast result is used without a null check, so every context shown here
					// must implement IContextInternal.
					IContextInternal contextInternal = context as IContextInternal;
					// SCR 38998. Can't clone an imported context.
					if (contextInternal.IsImported)
					{
						continue;
					}

					// The native clone works on the window's carrier, so a context without an open
					// window is left out silently.
					IContextWindow contextWindow = context.ContextWindow;
					if (contextWindow != null)
					{
						IVeeViewInternal veeviewInternal = contextWindow as IVeeViewInternal;
						VeerunNativeMethods.ctxCarrierClone(veeviewInternal.CarrierPtr);
					}
				}
			}

			// This will cause an update since every clone request causes a tree update, so that we don't want to do this for every
			// node selected.
			ProgramExplorerTreeView.SuspendTreeViewUpdate = false;
		}
	}
	#endregion

	#region Delete (Cut to Clipboard)
	/// <summary>
	/// Command for deleting one or more VeeObjectNodes.
	/// </summary>
	class ProgramExplorerContextDeleteCommand : ProgramExplorerContextCommandBase
	{
		public ProgramExplorerContextDeleteCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
			this.Image = AppController.GetBitmapResourceByName("bmpEditDelete");
		}

		public ProgramExplorerContextDeleteCommand(string category, string name, string caption, Keys shortCut)
			: this(category, name, caption)
		{
			this.KeyBinding = shortCut;
		}

		/// <summary>
		/// Shared with Rename, which uses the same check because deleting and renaming are allowed
		/// in the same cases.
		/// </summary>
		protected override void UpdateStateCore()
		{
			// IsCutAllowed actually tells us whether can delete or not.
			Enabled = IsCutAllowed();
		}

		protected override void ExecuteCore()
		{
			// The shared delete command acts on the current selection, so one or more nodes may be
			// removed in one call.
			ContextMenuCommands.MenuCommands.PerformDelete();
		}
	}
	#endregion

	#region Rename
	/// <summary>
	/// Command for renaming one or more VeeObjectNodes.
	/// </summary>
	class ProgramExplorerContextRenameCommand : ProgramExplorerContextCommandBase
	{
		public ProgramExplorerContextRenameCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		public ProgramExplorerContextRenameCommand(string category, string name, string caption, Keys shortCut)
			: this(category, name, caption)
		{
			this.KeyBinding = shortCut;
		}

		/// <summary>
		/// Rename needs exactly one selected context node; resource or library nodes and multiple
		/// selections disable it.
		/// </summary>
		protected override void UpdateStateCore()
		{
			// If we have more than 1 selected or not a veeobject node then we
			// can't rename.
			if (ProgramExplorerTreeView.SelectedNodes.Count > 1 || !(ProgramExplorerSelectedNode is ProgramExplorerContextTreeNode))
			{
				this.Enabled = false;
				return;
			}

			// We're either a veeobject node or a resource node, cut == rename.
			Enabled = this.IsCutAllowed();
		}

		protected override void ExecuteCore()
		{
			ProgramExplorerPresenter.RenameVeeObjectNode();
		}
	}
	#endregion

	#region Calls/Called By
	/// <summary>
	/// Command shows which objects this object calls
	/// </summary>
	class ProgramExplorerContextCallsCommand : ProgramExplorerContextCommandBase
	{
		public ProgramExplorerContextCallsCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		/// <summary>
		/// Enabled whenever the context is not secured, without checking the run state.
		/// </summary>
		protected override void UpdateStateCore()
		{
			Enabled = IsContextNotSecured();
		}

		protected override void ExecuteCore()
		{
			IContext context = Context;
			if (context == null)
			{
				return;
			}

			IVeeObjectInternal devInternal = context as IVeeObjectInternal;
			if (devInternal != null)
			{
				IntPtr hDev = devInternal.NPortDevicePtr;
				// The native call posts the callees search dialog for this object's device
				// pointer; objects that are not IVeeObjectInternal are ignored.
				VeerunNativeMethods.findDlgPostCallees(hDev);
			}
		}
	}
	#endregion

	#region Description
	/// <summary>
	/// Command that shows context (Agstart) description
	/// </summary>
	class ProgramExplorerContextDescriptionCommand : ProgramExplorerContextCommandBase
	{
		public ProgramExplorerContextDescriptionCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
			this.Image = AppController.GetBitmapResourceByName("bmpDescription");
		}

		/// <summary>
		/// With no context the Enabled state is left as it was, so it may still show the value from
		/// an earlier selection.
		/// </summary>
		protected override void UpdateStateCore()
		{
			if (Context == null)
			{
				return;
			}

			// We shouldn't, to make things consistent, need this special case, as the description will not exist on IUserFunction if
			// its not a true user function, but we changed the description layout to reflect this, including the descriptions it may have for
			// comment and exec objects, which is consistent with both 9.0 and 3.5R2.
			IUserFunction uf = Context as IUserFunction;
			// Only an imported user function with an empty description is disabled; local
			// functions stay enabled even when their description is empty.
			if (uf != null && uf.IsImported && string.IsNullOrEmpty(uf.Description))
			{
				Enabled = false;
				return;
			}

			Enabled = true;
		}

		protected override void ExecuteCore()
		{
			IContext context = Context;
			if (context == null)
			{
				return;
			}

			IVeeObjectInternal devInternal = context as IVeeObjectInternal;
			if (devInternal != null)
			{
				IntPtr hDev = devInternal.NPortDevicePtr;
				VeerunNativeMethods.ctxShowDescription(hDev);
			}
		}
	}
	#endregion

	#region To Private

	/// <summary>
	/// Converts a User function and its library from normal UFs to private UFs.
	/// </summary>
	class ProgramExplorerContextToPrivateCommand : ProgramExplorerContextCommandBase
	{
		public ProgramExplorerContextToPrivateCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		/// <summary>
		/// Enabled only for a user function that is not already private while the program is
		/// stopped. The caption and tooltip are swapped so the entry names an event handler or a
		/// function.
		/// </summary>
		protected override void UpdateStateCore()
		{
			if (Context == null)
			{
				return;
			}

			bool runStateIsStopped = VeerunApi.dbgGetRunStateIsStopped();
			UserFunction uf = Context as UserFunction;
			if (uf != null)
			{
				if (uf.IsPrivate || runStateIsStopped == false)
				{
					Enabled = false;
				}
				else
				{
					Enabled = true;
				}
				// SCR 44150. Distinguish whether we're a UF or event handler.
				if (uf.IsValidEventHandler)
				{
					this.Caption = Resources.ProgramExplorerContextMenu_ToPrivateEH;
					this.ToolTipText = Resources.ProgramExplorerContextMenu_ToPrivateEHToolTip;
				}
				else
				{
					this.Caption = Resources.ProgramExplorerContextMenu_ToPrivateUF;
					this.ToolTipText = Resources.ProgramExplorerContextMenu_ToPrivateUFToolTip;
				}
			}
		}

		/// <summary>
		/// Every selected node is treated as a user function node; a node of another type becomes
		/// null in the copy and is skipped.
		/// </summary>
		protected override void ExecuteCore()
		{
			ProgramExplorerTreeView.SuspendTreeViewUpdate = true;

			// We have to make a copy of the selected nodes, because the node collection gets updated
			// with every change we made, causing collection changed exceptions.
			ArrayList
				items = new ArrayList();

			foreach (ProgramExplorerTreeNode node in ProgramExplorerTreeView.SelectedNodes)
			{
				ProgramExplorerUserFunctionTreeNode ufNode = node as ProgramExplorerUserFunctionTreeNode;
				items.Add(ufNode);
			}

			foreach (ProgramExplorerUserFunctionTreeNode item in items)
			{
				if (item != null && item.Context != null)
				{
					IVeeObjectInternal devInternal = item.Context as IVeeObjectInternal;
					IntPtr hDev = devInternal.NPortDevicePtr;
					// Passing true makes the function private; the To Normal command passes false
					// to the same native call.
					VeerunNativeMethods.contextToPrivateUF(hDev, true);
				}
			}

			ProgramExplorerTreeView.SuspendTreeViewUpdate = false;
		}
	}
	#endregion

	#region To Normal
	/// <summary>
	/// Converts a User function and its library from private UFs to normal UFs.
	/// </summary>
	class ProgramExplorerContextToNormalCommand : ProgramExplorerContextCommandBase
	{
		public ProgramExplorerContextToNormalCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		/// <summary>
		/// This mirrors To Private: enabled only for a private user function while the program is
		/// stopped.
		/// </summary>
		protected override void UpdateStateCore()
		{
			if (Context == null)
			{
				return;
			}

			bool runStateIsStopped = VeerunNativeMethods.dbgGetRunStateIsStopped();
			UserFunction uf = Context as UserFunction;
			if (uf != null)
			{
				if (uf.IsPrivate == false || runStateIsStopped == false)
				{
					Enabled = false;
				}
				else
				{
					Enabled = true;
				}
				// SCR 44150. Distinguish whether we're a UF or event handler.
				if (uf.IsValidEventHandler)
				{
					this.Caption = Resources.ProgramExplorerContextMenu_ToNormalEH;
					this.ToolTipText = Resources.ProgramExplorerContextMenu_ToNormalEHToolTip;
				}
				else
				{
					this.Caption = Resources.ProgramExplorerContextMenu_ToNormalUF;
					this.ToolTipText = Resources.ProgramExplorerContextMenu_ToNormalUFTooltip;
				}
			}
		}

		protected override void ExecuteCore()
		{
			ProgramExplorerTreeView.SuspendTreeViewUpdate = true;

			// We have to make a copy of the selected nodes, because the node collection gets updated
			// with every change we made, causing collection changed exceptions.
			ArrayList
				items = new ArrayList();

			foreach (ProgramExplorerTreeNode node in ProgramExplorerTreeView.SelectedNodes)
			{
				ProgramExplorerUserFunctionTreeNode ufNode = node as ProgramExplorerUserFunctionTreeNode;
				items.Add(ufNode);
			}

			foreach (ProgramExplorerUserFunctionTreeNode item in items)
			{
				if (item != null && item.Context != null)
				{
					IVeeObjectInternal devInternal = item.Context as IVeeObjectInternal;
					IntPtr hDev = devInternal.NPortDevicePtr;
					// Passing false turns a private function back into a normal one.
					VeerunNativeMethods.contextToPrivateUF(hDev, false);
				}
			}

			ProgramExplorerTreeView.SuspendTreeViewUpdate = false;
		}
	}
	#endregion

	#region Context Properties
	/// <summary>
	/// Displays the properties window for the current context.
	/// </summary>
	class ProgramExplorerContextPropertiesCommand : ProgramExplorerContextCommandBase
	{
		public ProgramExplorerContextPropertiesCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
			this.Image = AppController.GetBitmapResourceByName("bmpViewProperties");
		}

		protected override void ExecuteCore()
		{
			IContext context = Context;
			if (context == null)
			{
				return;
			}

			// The properties tool window is created on demand so that the service lookup below has
			// a window to return.
			if (!WindowsManager.ToolWindows.Contains(ToolWindowId.PropertiesWindow))
			{
				WindowsManager.CreateToolWindowById(ToolWindowId.PropertiesWindow);
			}

			// The service can still be missing after the window is created, so a null result ends
			// the command quietly.
			IPropertiesWindowInternal propertiesWindow = (IPropertiesWindowInternal)ServiceManager.Instance.GetService(typeof(SPropertiesWindowInternal));

			// Shouldn't really happen.
			if (propertiesWindow == null)
			{
				return;
			}

			// Show the properties of the context in the Properties Window.
			propertiesWindow.RaiseShowContextPropertyEvent(context);
		}
	}
	#endregion

	#region Generate Call
	class ProgramExplorerUserFunctionGenerateCallCommand : ProgramExplorerContextCommandBase
	{
		public ProgramExplorerUserFunctionGenerateCallCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		protected override void UpdateStateCore()
		{
			Enabled = IsUserFunctionGenerateAllowed();
		}

		protected override void ExecuteCore()
		{
			ContextMenuCommands.MenuCommands.GenerateUserFunctionCallObject();
		}
	}
	#endregion

	#region Generate Formula Call
	class ProgramExplorerUserFunctionGenerateFormulaCallCommand : ProgramExplorerContextCommandBase
	{
		public ProgramExplorerUserFunctionGenerateFormulaCallCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		protected override void UpdateStateCore()
		{
			Enabled = IsUserFunctionGenerateAllowed();
		}

		protected override void ExecuteCore()
		{
			ContextMenuCommands.MenuCommands.GenerateUserFunctionFormulaObject();
		}
	}

	#endregion

	#region Generate If-Then-Else Call
	class ProgramExplorerUserFunctionGenerateIfThenElseCallCommand : ProgramExplorerContextCommandBase
	{
		public ProgramExplorerUserFunctionGenerateIfThenElseCallCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		protected override void UpdateStateCore()
		{
			Enabled = IsUserFunctionGenerateAllowed();
		}

		protected override void ExecuteCore()
		{
			ContextMenuCommands.MenuCommands.GenerateUserFunctionIfThenElseObject();
		}
	}

	#endregion

	#region Generate Show Panel Call
	class ProgramExplorerUserFunctionGenerateShowPanelCommand : ProgramExplorerContextCommandBase
	{
		public ProgramExplorerUserFunctionGenerateShowPanelCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		protected override void UpdateStateCore()
		{
			Enabled = IsUserFunctionGenerateAllowed();
		}

		protected override void ExecuteCore()
		{
			ContextMenuCommands.MenuCommands.GenerateUserFunctionShowPanelObject();
		}
	}
	#endregion

	#region Generate Hide Panel Call
	class ProgramExplorerUserFunctionGenerateHidePanelCommand : ProgramExplorerContextCommandBase
	{
		public ProgramExplorerUserFunctionGenerateHidePanelCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		protected override void UpdateStateCore()
		{
			Enabled = IsUserFunctionGenerateAllowed();
		}

		protected override void ExecuteCore()
		{
			ContextMenuCommands.MenuCommands.GenerateUserFunctionHidePanelObject();
		}
	}
	#endregion

	#region Called By

	class ProgramExplorerUserFunctionCalledByCommand : ProgramExplorerContextCommandBase
	{
		public ProgramExplorerUserFunctionCalledByCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		protected override void ExecuteCore()
		{
			IContext context = Context;
			if (context == null)
			{
				return;
			}

			IVeeObjectInternal devInternal = context as IVeeObjectInternal;
			if (devInternal != null)
			{
				IntPtr hDev = devInternal.NPortDevicePtr;
				VeerunNativeMethods.findDlgPostCalledBy(hDev);
			}
		}
	}
	#endregion
}
