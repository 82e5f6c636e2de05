using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// Defines the C# internal interface of Project.
	/// </summary>
	public interface IProjectInternal
	{
		/// <summary>
		/// The source file holding this project.
		/// </summary>
		ISourceFileInternal SourceFile { get; }

		/// <summary>
		/// Lets listeners follow a change of execution mode.
		/// </summary>
		void RaiseExecutionModeChangedEvent( ExecutionMode execMode );		
	}
}
