/*
 * Pairs each program explorer event with a Raise method: the object events share
 * ProgramExplorerVeeObjectEventArgs and take the changed IVeeObject, while the library loaded and
 * deleted events carry LibraryEventArgs and take an ILibrary.
 */
using System;
using System.Windows.Forms;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// Defines the C# internal interface of Program Explorer.
	/// </summary>
	public interface IProgramExplorerInternal
	{
		// DescriptionChanged event
		event EventHandler<ProgramExplorerVeeObjectEventArgs> DescriptionChanged;
		/// <summary>
		/// Raise methods take the object itself rather than event args, so building the args is
		/// left to the implementer.
		/// </summary>
		void RaiseDescriptionChangedEvent( IVeeObject veeObj );

		// PanelViewChanged event
		event EventHandler<ProgramExplorerVeeObjectEventArgs> PanelViewChanged;
		void RaisePanelViewChangedEvent( IVeeObject veeObj );

		// PrivateAttributeChanged event
		event EventHandler<ProgramExplorerVeeObjectEventArgs> PrivateAttributeChanged;
		void RaisePrivateAttributeChangedEvent( IVeeObject veeObj );

		// LibraryLoadedEvent
		event EventHandler<LibraryEventArgs> LibraryLoaded;
		void RaiseLibraryLoadedEvent( ILibrary veeLibrary );

		// LibraryDeletedEvent
		event EventHandler<LibraryEventArgs> LibraryDeleted;
		void RaiseLibraryDeletedEvent( ILibrary veeLibrary );

		// NPortDeviceHighlight
		event EventHandler<ProgramExplorerVeeObjectEventArgs> NPortDeviceHighlight;
		void RaiseNPortDeviceHighlightEvent( IVeeObject veeObj );

		void ShowDragDropContextMenu();
	}
}
