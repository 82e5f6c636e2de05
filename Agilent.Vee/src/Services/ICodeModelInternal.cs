using System;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Services
{
	/// <summary>
	/// Looks up a user function library from its native pointer.
	/// </summary>
	public interface ICodeModelGetLibraryInternal
	{
		/// <summary>
		/// Maps a native library pointer to its managed library object.
		/// </summary>
		IUserFunctionLibrary GetUserFunctionLibraryFromPointer( IntPtr aLibrary );
	}

	/// <summary>
	/// Looks up a VEE object from its native device pointer.
	/// </summary>
	public interface ICodeModelGetVeeObjectInternal
	{
		/// <summary>
		/// Maps a native device pointer to its managed object.
		/// </summary>
		IVeeObject GetVeeObjectFromPointer( IntPtr anNPortDevice );
	}

	/// <summary>
	/// Defines the C# internal interface of the code model.
	/// </summary>
	public interface ICodeModelInternal
	{
		event EventHandler<VariableEventArgs> RefreshLocalUserFunction;
		/// <summary>
		/// Each device added here must be removed again when it is destroyed, or a stale pointer
		/// stays in the dictionary and can be matched again.
		/// </summary>
		void AddNPortDeviceToDictionary( IntPtr aNPortDevice, IVeeObject veeObject );
		void RemoveNPortDeviceFromDictionay( IntPtr aNPortDevice );
		/// <summary>
		/// aType is the native library type code.
		/// </summary>
		void RaiseLibraryLoadedEvent( IntPtr aLibrary, int aType );
		void RaiseLibraryDeletedEvent( IntPtr aLibrary );
		void RaiseGlobalVariableAddedEvent( string variableName, bool isDeclared );
		void RaiseGlobalVariableDeletedEvent( string variableName );
		void RaiseRefreshLocalUserFunctionEvent( string variableName );
		void RaiseGlobalVariableClearedEvent( bool isDeclared );
	}
}
