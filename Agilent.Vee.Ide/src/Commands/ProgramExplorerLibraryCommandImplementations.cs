/*
 * Commands for a user function library node selected in the Program Explorer tree. The abstract
 * base turns the selection into an IUserFunctionLibrary. Find hands off to the shared context-menu
 * command set. Print and Save Documentation each choose a library type constant and pass it, with
 * the library's native Target handle, to a native routine. Print also holds off tree updates while
 * its native call runs.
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
	#region User Function Library Commands

	abstract class ProgramExplorerUserFunctionLibraryCommandBase : ProgramExplorerCommandBase
	{
		public ProgramExplorerUserFunctionLibraryCommandBase(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		/// <summary>
		/// Null when nothing is selected, when the node is not a library node, or when its library
		/// is not a user function library.
		/// </summary>
		protected IUserFunctionLibrary UserFunctionLibrary
		{
			get
			{
				ProgramExplorerTreeNode node = ProgramExplorerSelectedNode;
				if (node == null)
				{
					return null;
				}

				ProgramExplorerLibraryTreeNode libraryNode = node as ProgramExplorerLibraryTreeNode;
				if (libraryNode == null)
				{
					return null;
				}

				return libraryNode.Library as IUserFunctionLibrary;
			}
		}
	}

	#region User Function Library Find
	class ProgramExplorerUserFunctionLibraryFindCommand : ProgramExplorerUserFunctionLibraryCommandBase
	{
		public ProgramExplorerUserFunctionLibraryFindCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
			this.Image = AppController.GetBitmapResourceByName("bmpEditFind");
		}

		public ProgramExplorerUserFunctionLibraryFindCommand(string category, string name, string caption, Keys shortCut)
			: this(category, name, caption)
		{
			this.KeyBinding = shortCut;
		}

		protected override void ExecuteCore()
		{
			ContextMenuCommands.MenuCommands.PerformFind();
		}
	}
	#endregion

	#region User Function Library Print
	class ProgramExplorerUserFunctionLibraryPrintCommand : ProgramExplorerUserFunctionLibraryCommandBase
	{
		public ProgramExplorerUserFunctionLibraryPrintCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
			this.Image = AppController.GetBitmapResourceByName("bmpFilePrintScreen");
		}

		protected override void ExecuteCore()
		{
			IUserFunctionLibrary library = UserFunctionLibrary;
			if (library == null)
			{
				return;
			}

			// The native routines need to know where the library lives. For example, an imported
			// library is sent as PE_TYPE_EXTERNALLIB and one defined in the program as
			// PE_TYPE_LOCALLIB.
			int libType;
			if (library.IsImported)
			{
				libType = VeeConstants.PE_TYPE_EXTERNALLIB;
			}
			else
			{
				libType = VeeConstants.PE_TYPE_LOCALLIB;
			}

			// The native handle comes from the internal interface; if the library does not
			// implement it, nothing is printed.
			ILibraryInternal libraryInternal = library as ILibraryInternal;
			if (libraryInternal != null)
			{
				IntPtr hLib = libraryInternal.Target;

				// Setting the flag holds off tree refreshes during the native print call, and
				// clearing it afterwards lets the tree update again.
				ProgramExplorerTreeView.SuspendTreeViewUpdate = true;

				VeerunNativeMethods.appPrintFromPETYPEstartContext(libType, hLib);

				ProgramExplorerTreeView.SuspendTreeViewUpdate = false;
			}
		}
	}
	#endregion

	#region User Function Library Save Documentation
	class ProgramExplorerUserFunctionLibrarySaveDocumentationCommand : ProgramExplorerUserFunctionLibraryCommandBase
	{
		public ProgramExplorerUserFunctionLibrarySaveDocumentationCommand(string category, string name, string caption)
			: base(category, name, caption)
		{
			this.Image = AppController.GetBitmapResourceByName("bmpDocument");
		}

		protected override void ExecuteCore()
		{
			IUserFunctionLibrary library = UserFunctionLibrary;
			if (library == null)
			{
				return;
			}

			// The type is chosen the same way as for printing, so the documentation routine gets
			// the same imported-versus-local distinction.
			int libType;
			if (library.IsImported)
			{
				libType = VeeConstants.PE_TYPE_EXTERNALLIB;
			}
			else
			{
				libType = VeeConstants.PE_TYPE_LOCALLIB;
			}

			ILibraryInternal libraryInternal = library as ILibraryInternal;
			if (libraryInternal != null)
			{
				// Unlike Print, this path does not suspend tree updates around its native call.
				IntPtr hLib = libraryInternal.Target;
				VeerunNativeMethods.appDocumentFromPETYPEstartContext(libType, hLib);
			}
		}
	}

	#endregion

	#endregion
}
