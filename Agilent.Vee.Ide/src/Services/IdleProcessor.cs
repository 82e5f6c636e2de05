using System;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// Passes the application's idle time on to the services and windows that work then.
	/// </summary>
	internal class IdleProcessor : SIdleProcessor, IIdleProcessor
	{
		public event EventHandler Idle;

		/// <summary>
		/// Called by the application controller each time the message loop goes idle.
		/// </summary>
		public void DoIdleProcessing()
		{
			if (Idle != null)
			{
				Idle(this, EventArgs.Empty);
			}
		}
	}
}
