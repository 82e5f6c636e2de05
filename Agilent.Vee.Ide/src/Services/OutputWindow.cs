using System;
using System.Collections.Generic;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.Ide.ToolWindows;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// Implements the <see cref="IOutputWindow"/> service.
	/// </summary>
	internal class OutputWindow : SOutputWindow, IOutputWindow
	{
		/// <summary>
		/// Keys are trimmed names and compared case-sensitively.
		/// </summary>
		private Dictionary<string, OutputWindowPane> m_panes;
		private OutputWindowPane m_activePane;

		/// <summary>
		/// Raised when content of the active pane changes.
		/// </summary>
		public event EventHandler<ContentChangedEventArgs> ActivePaneContentChanged;

		/// <summary>
		/// Raised when the active pane changes.
		/// </summary>
		public event EventHandler<PaneUpdateEventArgs> ActivePaneChanged;

		/// <summary>
		/// Raised when a new pane is added.
		/// </summary>
		public event EventHandler<PaneUpdateEventArgs> PaneAdded;

		/// <summary>
		/// Raised when an existing pane is removed.
		/// </summary>
		public event EventHandler<PaneUpdateEventArgs> PaneRemoved;

		/// <summary>
		/// Initializes a new instance of the <see cref="OutputWindow"/> class.
		/// </summary>
		internal OutputWindow()
		{
			m_panes = new Dictionary<string, OutputWindowPane>();
		}

		internal IEnumerable<OutputWindowPane> Panes
		{
			get { return m_panes.Values; }
		}

		/// <summary>
		/// Clears the contents of all output window panes.
		/// </summary>
		public void ClearAllPanes()
		{
			foreach (OutputWindowPane pane in m_panes.Values)
			{
				pane.Clear();
			}
		}

		/// <summary>
		/// Creates a new output window pane.
		/// </summary>
		/// <param name="name">The name of the new pane.</param>
		/// <returns>An object implementing the <see cref="IOutputWindowPane"/> interface.</returns>
		public IOutputWindowPane CreatePane(string name)
		{
            if (name == null)
            {
                throw new ArgumentNullException(Resources.Generic_NonNullAndNonEmptyStringRequired, "name");
            }

            // Names are stored trimmed, so " Log " and "Log" collide here; GetPane, ShowPane and
            // RemovePane do not trim and need the trimmed name.
            string trimmedName = name.Trim();
            if (trimmedName.Length == 0)
            {
                throw new ArgumentException(Resources.Generic_NonNullAndNonEmptyStringRequired, "name");
            }

            if (m_panes.ContainsKey(trimmedName))
			{
				throw new ArgumentException(Resources.OutputWindow_PaneNameAlreadyExists, "name");
			}

			OutputWindowPane pane = new OutputWindowPane(trimmedName);

			m_panes.Add(trimmedName, pane);
			OnPaneAdded(new PaneUpdateEventArgs(pane));
			return pane;
		}

		#region Methods dealing with panes
		/// <summary>
		/// Returns the <see cref="IOutputWindowPane"/> object for the currently active pane.
		/// </summary>
		public IOutputWindowPane ActivePane
		{
			get
			{
				// Defaults to the pane named "General"; if none was created, the indexer throws
				// KeyNotFoundException.
				if (m_activePane == null)
				{
					ActivePane = m_panes["General"];
				}

				return m_activePane;
			}

			set
			{
				// Setting the same pane again raises no ActivePaneChanged event.
				if (m_activePane == value) return;

				// If the pane is changing, then we unsubscribe from the content changed
				// event of the active pane and subscribe to it on the new active pane.
				if (m_activePane != null)
				{
					m_activePane.ContentChanged -= new EventHandler<ContentChangedEventArgs>(pane_ContentChanged);
				}
                
				// An IOutputWindowPane that is not an OutputWindowPane becomes null here, while
				// the event still reports the value passed in.
				m_activePane = value as OutputWindowPane;

				if (m_activePane != null)
				{
					m_activePane.ContentChanged += new EventHandler<ContentChangedEventArgs>(pane_ContentChanged);
				}

				OnActivePaneChanged(new PaneUpdateEventArgs(value));
			}
		}

		/// <summary>
		/// Returns the <see cref="IOutputWindowPane"/> object for the specified pane.
		/// </summary>
		/// <param name="name">The name of the pane to return.</param>
		/// <returns>An object implementing the <see cref="IOutputWindowPane"/> interface.</returns>
		public IOutputWindowPane GetPane(string name)
		{
			if (name == null)
			{
				throw new ArgumentNullException(Resources.Generic_NonNullAndNonEmptyStringRequired, "name");
			}

			// No trimming here, so lookups must use the exact stored name.
			if (!m_panes.ContainsKey(name))
			{
				throw new ArgumentException(Resources.OutputWindow_SpecifiedPaneNotFound, "name");
			}

			return m_panes[name];
		}

		/// <summary>
		/// Shows the specified pane in the Output window.
		/// </summary>
		/// <param name="name">The name of the pane to show.</param>
		/// <exception cref="ArgumentNullException">Thrown if <i>name</i> is null.</exception>
		/// <exception cref="ArgumentException">Thrown if <i>name</i> doesn't specify a know pane.</exception>
		public void ShowPane(string name)
		{
            // Null or empty both throw ArgumentNullException; whitespace-only names reach the
            // lookup and fail there.
            if( string.IsNullOrEmpty(name) )
            {
                throw new ArgumentNullException( Resources.Generic_NonNullAndNonEmptyStringRequired, "name" );
            }

			OutputWindowPane pane;

			if (!m_panes.TryGetValue(name, out pane))
			{
				throw new ArgumentException(Resources.OutputWindow_SpecifiedPaneNotFound, "name");
			}

			ActivePane = pane;
		}

		/// <summary>
		/// Removes the specified pane from the Output window.
		/// </summary>
		/// <param name="name">The name of the pane to remove.</param>
		/// <exception cref="ArgumentNullException">Thrown if <i>name</i> is null.</exception>
		/// <exception cref="ArgumentException">Thrown if <i>name</i> doesn't specify a know pane.</exception>
		public void RemovePane(string name)
		{
            if( string.IsNullOrEmpty(name) )
            {
                throw new ArgumentNullException( Resources.Generic_NonNullAndNonEmptyStringRequired, "name" );
            }

            OutputWindowPane pane;

			if (!m_panes.TryGetValue(name, out pane))
			{
				throw new ArgumentException(Resources.OutputWindow_SpecifiedPaneNotFound, "name");
			}

			if (!pane.Removable)
			{
				throw new OutputWindowPaneRemovalException(Resources.OutputWindow_CantRemoveBuiltInPane, "name");
			}

			// The replacement is chosen before removal so the removed pane never remains active;
			// with no other pane the active pane becomes null, and the next ActivePane read falls
			// back to "General".
			if (pane == ActivePane)
			{
				OutputWindowPane otherPane = null;
				// Picks the first other pane in dictionary order, not the most recently used one.
				foreach (OutputWindowPane p in m_panes.Values)
				{
					if (p != ActivePane)
					{
						otherPane = p;
						break;
					}
				}
				ActivePane = otherPane;
			}

			m_panes.Remove(name);

			// Raised after removal, so handlers no longer find the pane in the collection.
			OnPanePaneRemoved(new PaneUpdateEventArgs(pane));
		}
		#endregion

		/// <summary>
		/// Raises the <see cref="ActivePaneContentChanged"/> event.
		/// </summary>
		/// <param name="e">Event args</param>
		private void OnActivePaneContentChanged(ContentChangedEventArgs e)
		{
			if( ActivePaneContentChanged != null ) ActivePaneContentChanged( this, e );
		}

		/// <summary>
		/// Raises the <see cref="ActivePaneChanged"/> event.
		/// </summary>
		/// <param name="e">Event Args</param>
		private void OnActivePaneChanged(PaneUpdateEventArgs e)
		{
			if( ActivePaneChanged != null ) ActivePaneChanged( this, e );
		}

		/// <summary>
		/// Raises the <see cref="PaneAdded"/> event.
		/// </summary>
		/// <param name="e">Event args.</param>
		private void OnPaneAdded(PaneUpdateEventArgs e)
		{
			if( PaneAdded != null ) PaneAdded( this, e );
		}

		/// <summary>
		/// Raises the <see cref="PaneRemoved"/> event.
		/// </summary>
		/// <param name="e">Event args.</param>
		private void OnPanePaneRemoved(PaneUpdateEventArgs e)
		{
			if( PaneRemoved != null ) PaneRemoved( this, e );
		}

		/// <summary>
		/// Subscribed only on the active pane, so changes in background panes are not forwarded.
		/// </summary>
		private void pane_ContentChanged(object sender, ContentChangedEventArgs e)
		{
			OnActivePaneContentChanged(e);
		}
	}
}
