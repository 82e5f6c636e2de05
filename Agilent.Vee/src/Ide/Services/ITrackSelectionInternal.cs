using System;
using System.Windows.Forms;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Services
{
	
	/// <summary>
	/// Defines the interface that a class can "track" user's selection in Program Explorer.
	/// </summary>
	public interface ITrackSelectionInternal
	{
		/// <summary>
		/// Native pointers to the active window; only handles are passed across the boundary.
		/// </summary>
		IntPtr ActiveWindowClientView{ get; }
		IntPtr ActiveWindowContextCarrier{ get; }
		/// <summary>
		/// The selection type tells listeners which part of the selection changed.
		/// </summary>
		void RaiseSelectionChangedEvent( SelectionType type );
	}
}
