using System;
using System.Collections;
using System.Windows.Forms;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// Defines the interface for Call Stack Window.
	/// </summary>
	public interface ICallStackWindow
	{
		/// <summary>
		/// Event triggered when Vee wants to update the call stack window.
		/// </summary>
		event EventHandler<CallStackArg> OnAddOneItem;

		/// <summary>
		/// The device pointer identifies the call stack entry and is the same value SelectOneItem
		/// takes to select that entry.
		/// </summary>
		void RequestAddOneItem( String itemString, IntPtr device, bool isActive );
		void GetCallStackData();
		void SelectOneItem( IntPtr device );
		void CallHelp();
	}
}
