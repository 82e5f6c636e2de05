using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// Defines the C# internal interface of a collection of tool windows.
	/// </summary>
	public interface IToolWindowCollectionInternal
	{
		/// <summary>
		/// Registers an existing tool window with the collection.
		/// </summary>
		void AddToolWindow( IToolWindow toolWindow );
	}
}
