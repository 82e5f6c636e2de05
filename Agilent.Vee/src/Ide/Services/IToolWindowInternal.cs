using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// Defines the C# internal interface of a tool window.
	/// </summary>
	public interface IToolWindowInternal
	{
		bool IsHiddenWhenRunning{ get; set; }
		bool IsHiddenWhenPanelView{ get; set; }
		/// <summary>
		/// When isRestorePrevious is true, the window goes back to the visibility it had before it
		/// was hidden.
		/// </summary>
		void OnStateChanged( bool isRestorePrevious );
	}
}
