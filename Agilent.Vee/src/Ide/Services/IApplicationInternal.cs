using System;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// Defines the C# internal interface of an application.
	/// </summary>
	public interface IApplicationInternal
	{	
		/// <summary>
		/// Visual Engineering Environment will close soon. This event is raised before solution
		/// and libraries get closed such that editing will not be disabled in program explorer.
		/// Libraries that want to prompt user to save before close, do it in this event.
		/// </summary>
		event EventHandler Closing;
		
		/// <summary>
		/// The closing event is raised before the solution and libraries close, so handlers can
		/// still prompt to save while editing remains enabled.
		/// </summary>
		void RaiseClosingEvent();
		/// <summary>
		/// The solution events come in pairs, opening before opened and closing before closed, so
		/// handlers can act before and after the change.
		/// </summary>
		void RaiseSolutionOpeningEvent();
		void RaiseSolutionOpenedEvent();
		void RaiseSolutionClosingEvent();
		void RaiseSolutionClosedEvent();
		
		event EventHandler<SolutionPrintEventArgs> SolutionPrintRequested;
		
		// SolutionNameChanged event
		event EventHandler SolutionNameChangedEvent;
		void RaiseSolutionNameChangedEvent();
		
		// SolutionPrintRequested event
		string RaiseSolutionPrintRequestedEvent();
		
		/// <summary>
		/// Batch mode has no user interface.
		/// </summary>
		bool BatchMode{ get; }
		/// <summary>
		/// Batch mode runs with no user interface, so code that consults BatchMode must not show
		/// dialogs when it is set.
		/// </summary>
		void SetBatchMode( bool value );
		
		/// <summary>
		/// VEE is in startup screen or solution display mode.
		/// </summary>
		ViewMode ViewMode{ get; }		
		event EventHandler<ViewModeEventArgs> ViewModeChanged;
		/// <summary>
		/// Listeners of ViewModeChanged receive the mode passed here.
		/// </summary>
		void RaiseViewModeChanged( ViewMode viewMode );
		
		/// <summary>
		/// Whether Vee is in debug mode.
		/// </summary>
		bool IsInternalDebugMode{ get; }
		
		/// <summary>
		/// Gets the debug level
		/// </summary>
		int InternalDebugLevel { get; }		

	}
}
