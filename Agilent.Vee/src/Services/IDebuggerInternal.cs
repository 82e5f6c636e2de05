/*
 * Declares the debugger calls made with native data: most breakpoint, run count and message
 * members identify a device by an int, while library-wide calls take an import library name.
 */
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Services
{
	/// <summary>
	/// Defines the C# internal interface of the debugger.
	/// </summary>
	public interface IDebuggerInternal
	{
		void RaiseRunStateChangedEvent( RunState newState );
		void CheckDiskSpaceForMinidump();
		void RaiseToolButtonUpdatedOnRunIdleEvent();
		void RaiseConditionChangeEvent( int aNPortDevice );
		void InsertBreakpoint( int aNPortDevice );
		void ClearBreakpoints();
		void DisplayBreakpoints( string importLibraryName );
		void RemoveBreakpoints( string importLibraryName );
		void DisplayBreakpoint( int nPortDevice );
		void RemoveBreakpoint( int nPortDevice );
		void UpdateName( int nPortDevice );
		void ActivateBreakpoints();
		void DeactivateBreakpoints();
		void ActivateBreakpoint( int nPortDevice );
		void DeactivateBreakpoint( int nPortDevice );
		/// <summary>
		/// Both run count calls take the device int and a new count value.
		/// </summary>
		void ResetRunCount( int nPortDevice, int resetValue );
		void UpdateRunCount( int nPortDevice, int updateValue );
		void PrintMessage( int nPortDevice );
	}
}
