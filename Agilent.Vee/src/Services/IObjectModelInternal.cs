using System;
using System.Collections.ObjectModel;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Services
{
	/// <summary>
	/// Defines the C# internal interface of a function.
	/// </summary>
	public interface IFunctionInternal
	{
		/// <summary>
		/// Pointer to the native function behind this managed wrapper.
		/// </summary>
		IntPtr FunctionPtr{ get; }
	}

	/// <summary>
	/// Defines the C# internal interface of a library.
	/// </summary>
	public interface ILibraryInternal
	{
		/// <summary>
		/// Native library pointer; IsSameNPortDeviceAs compares a given pointer against it.
		/// </summary>
		IntPtr Target{ get; }
		bool IsSameNPortDeviceAs( IntPtr aLibrary );
	}

	/// <summary>
	/// Defines the C# internal interface of a user function.
	/// </summary>
	public interface IUserFunctionInternal
	{
		string TargetObjectName{ get; }
		bool IsValidEventHandler{ get; }
		/// <summary>
		/// Read-only view; change the list only through the Add and Remove methods.
		/// </summary>
		ReadOnlyCollection<IVariable> AssociatedVariables{ get; }
		void AddAssociatedVariable( IVariable variable );
		void RemoveAssociatedVariable( IVariable variable );
	}

	/// <summary>
	/// Defines the C# internal interface of a user function library.
	/// </summary>
	public interface IUserFunctionLibraryInternal
	{
		void RaiseLocalUserFunctionAddedEvent( IntPtr uf );
		void RaiseLocalUserFunctionDeletedEvent( IntPtr uf );
		void RaiseLibraryVariableAddedEvent( string variableName );
		void RaiseLibraryVariableDeletedEvent( string name );
		/// <summary>
		/// Returns the managed wrapper of the deleted function.
		/// </summary>
		IUserFunction DeleteUserFunction( IntPtr ufIntPtr );
	}

	/// <summary>
	/// Defines the C# internal interface of a variable.
	/// </summary>
	public interface IVariableInternal
	{
		bool IsDotNetObject{ get; }
		bool IsExternalCOMObject{ get; }
		/// <summary>
		/// Handlers are changed only through AddEventHandler and RemoveEventHandler.
		/// </summary>
		ReadOnlyCollection<IUserFunction> AssignedEventHandlers{ get; }
		void AddEventHandler( IUserFunction userFunction );
		void RemoveEventHandler( IUserFunction userFunction );
	}

	/// <summary>
	/// Defines the C# internal interface of a VEE object.
	/// </summary>
	public interface IVeeObjectInternal
	{
		IntPtr NPortDevicePtr{ get; }
		void DescriptionChanged();
		void PanelViewChanged();
		void PrivateAttributeChanged();
		void NPortDeviceHightlight();
		/// <summary>
		/// Compares pointer identity against the native device behind this object.
		/// </summary>
		bool IsSameNPortDeviceAs( IntPtr anNPortDevice );
		void OnTitleChanged();
	}

	/// <summary>
	/// Defines the C# internal interface of a VEE view.
	/// </summary>
	public interface IVeeViewInternal
	{
		/// <summary>
		/// The native carrier pointer of the view.
		/// </summary>
		IntPtr CarrierPtr{ get; }
	}
}
