using System;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// Represents the internal service which manages the windows and the menus associated.
	/// </summary>
	public interface IWindowManagerInternal
	{
		/// <summary>
		/// Each tool window id holds one presenter, which GetPresenter returns and RemovePresenter
		/// drops.
		/// </summary>
		void AddPresenter( Guid toolWindowId, object presenter );
		
		object GetPresenter( Guid toolWindowId );
		
		/// <summary>
		/// Returns whether a presenter was registered under the id.
		/// </summary>
		bool RemovePresenter( Guid toolWindowId );
		
		void RaiseMainFormTitleChangedEvent();
		
		void RaiseClientViewChangedEvent();
		
		/// <summary>
		/// Sets the window title to the text given.
		/// </summary>
		void UpdateWindowsTitleFromPP( string newTitle );
		
		void CreateToolWindowById( Guid toolWindowId );
		
		event EventHandler MainFormTitleChanged;

		event EventHandler VeeMainClientViewChanged;
	}
}
