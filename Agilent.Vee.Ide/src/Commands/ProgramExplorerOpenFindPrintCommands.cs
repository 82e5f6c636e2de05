/*
 * These commands act from the program explorer's context menus: the document commands work on the
 * whole program, and the context commands work on the selected node's context. Both find commands
 * hand off to the shared PerformFind. The print and documentation commands call the engine with a
 * program-element type and a start context. That start context is zero for the whole program, or
 * the context's device pointer for a single context. The program and context print commands set
 * SuspendTreeViewUpdate on the explorer tree before the engine call and clear it after it returns.
 */
using System;
using System.Windows.Forms;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.Commands
{
	#region Document Commands

	#region Document Find
	/// <summary>
	/// Opens the find dialog for the whole program.
	/// </summary>
	class ProgramExplorerDocumentFindCommand : ProgramExplorerCommandBase
	{
		public ProgramExplorerDocumentFindCommand(string category, string name, string caption, Keys shortCut)
			: base(category, name, caption)
		{
			// Setting the image and key binding through the public properties pushes them to the
			// links at once and raises PropertyChanged, unlike writing the protected fields.
			this.Image = AppController.GetBitmapResourceByName("bmpEditFind");
			this.KeyBinding = shortCut;
		}

		protected override void ExecuteCore()
		{
			ContextMenuCommands.MenuCommands.PerformFind();
		}
	}
	#endregion

	#region Document Print Program
	class ProgramExplorerDocumentPrintProgramCommand : ProgramExplorerCommandBase
	{
		public ProgramExplorerDocumentPrintProgramCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
			this.Image = AppController.GetBitmapResourceByName("bmpFilePrintScreen");
		}

		/// <summary>
		/// Prints the whole program; tree updates are held off while the engine prints.
		/// </summary>
		protected override void ExecuteCore()
		{
			// The flag is set before the engine call and cleared after it, so the tree is not
			// refreshed while printing is under way.
			ProgramExplorerTreeView.SuspendTreeViewUpdate = true;
			// The program type goes with a zero start context, which means the whole program
			// rather than one context.
			VeerunNativeMethods.appPrintFromPETYPEstartContext(VeeConstants.PE_TYPE_PROGRAM, IntPtr.Zero);
			ProgramExplorerTreeView.SuspendTreeViewUpdate = false;
		}
	}
	#endregion

	#region Document Print Program Explorer
	class ProgramExplorerDocumentPrintProgramExplorerCommand : ProgramExplorerCommandBase
	{
		public ProgramExplorerDocumentPrintProgramExplorerCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		/// <summary>
		/// The engine prints the explorer tree alone; it asks the application for the tree's image.
		/// </summary>
		protected override void ExecuteCore()
		{
			VeerunNativeMethods.appPrintExplorerOnly();
		}
	}
	#endregion

	#region Document Save Documentation
	class ProgramExplorerDocumentSaveDocumentationCommand : ProgramExplorerCommandBase
	{
		public ProgramExplorerDocumentSaveDocumentationCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
			this.Image = AppController.GetBitmapResourceByName("bmpDocument");
		}

		protected override void ExecuteCore()
		{
			// This takes the same type and start-context pair as the whole-program print, so the
			// documentation covers the whole program.
			VeerunNativeMethods.appDocumentFromPETYPEstartContext(VeeConstants.PE_TYPE_PROGRAM, IntPtr.Zero);
		}
	}
	#endregion

	#endregion

	#region Context Commands

	#region Context Open
	/// <summary>
	/// Opens the selected context's window.
	/// </summary>
	class ProgramExplorerContextOpenCommand : ProgramExplorerContextCommandBase
	{
		public ProgramExplorerContextOpenCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		protected override void ExecuteCore()
		{
			IContext context = Context;
			// Context is null when the selected node is not a context node, and then the command
			// does nothing.
			if (context == null)
			{
				return;
			}
			context.MakeVisible();
		}
	}
	#endregion

	#region Context Find
	/// <summary>
	/// Opens the find dialog starting in the selected context.
	/// </summary>
	class ProgramExplorerContextFindCommand : ProgramExplorerContextCommandBase
	{
		public ProgramExplorerContextFindCommand(string category, string name, string caption, Keys shortCut)
			: base(category, name, caption)
		{
			this.Image = AppController.GetBitmapResourceByName("bmpEditFind");
			this.KeyBinding = shortCut;
		}

		protected override void ExecuteCore()
		{
			ContextMenuCommands.MenuCommands.PerformFind();
		}
	}
	#endregion

	#region Context Print
	class ProgramExplorerContextPrintCommand : ProgramExplorerContextCommandBase
	{
		public ProgramExplorerContextPrintCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
			this.Image = AppController.GetBitmapResourceByName("bmpFilePrintScreen");
		}

		/// <summary>
		/// Prints the selected context and what it holds; tree updates are held off while the
		/// engine prints.
		/// </summary>
		protected override void ExecuteCore()
		{
			// Only a context that is also an engine object has the device pointer the engine
			// needs, so any other context returns without printing.
			IVeeObjectInternal veeObject = Context as IVeeObjectInternal;
			if (veeObject == null)
			{
				return;
			}

			ProgramExplorerTreeView.SuspendTreeViewUpdate = true;
			// Unlike the program print, the start context here is the selected context's device
			// pointer, not zero.
			VeerunNativeMethods.appPrintFromPETYPEstartContext(VeeConstants.PE_TYPE_USEROBJ, veeObject.NPortDevicePtr);
			ProgramExplorerTreeView.SuspendTreeViewUpdate = false;
		}
	}
	#endregion

	#endregion
}
