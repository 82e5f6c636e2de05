using System;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// Carries the pane affected by an add, remove or activation; the pane can be null when no
	/// active pane remains.
	/// </summary>
	internal sealed class PaneUpdateEventArgs : EventArgs
	{
		private IOutputWindowPane m_pane;

		/// <summary>
		/// Initializes a new instance of the <see cref="PaneUpdateEventArgs"/> class.
		/// </summary>
		/// <param name="pane">The pane.</param>
		internal PaneUpdateEventArgs(IOutputWindowPane pane)
		{
			m_pane = pane;
		}

		internal IOutputWindowPane Pane
		{
			get { return m_pane; }
		}
	}
}
