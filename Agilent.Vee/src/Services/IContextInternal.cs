using System;

namespace Agilent.Vee.Services
{
	/// <summary>
	/// Defines the C# internal interface of a context.
	/// </summary>
	public interface IContextInternal
	{
		/// <summary>
		/// The nport pointer identifies the device that was added or deleted.
		/// </summary>
		void RaiseNPortDeviceAddedEvent( IntPtr nport );
		void RaiseNPortDeviceDeletedEvent( IntPtr nport );
		void RaiseContextVariableAddedEvent( string variableName );
		void RaiseContextVariableDeletedEvent( string variableName );
		void RaiseContextVariableClearedEvent();
		/// <summary>
		/// Whether the context came from an imported library.
		/// </summary>
		bool IsImported{ get; }
		void Clear();
	}
}
