using System;

namespace Agilent.Vee.Services
{
	/// <summary>
	/// Defines the C# internal interface of the modal behavior.
	/// </summary>
	public interface IModalBehaviorInternal
	{
		/// <summary>
		/// The identifiers keep their existing spelling, so renaming them breaks every subscriber.
		/// </summary>
		event EventHandler<ModalEventAgrs> ModalBehavoirChanged;
		void RaiseModalBehavoirChangedEvent( bool isModal );
		/// <summary>
		/// Buttons, icon and default button are native integer codes, and the return value is the
		/// button code the user pressed.
		/// </summary>
		int ShowMessageBox( string msg, string title, int messageButtons, int icon, int defaultButton );
	}
}
