using System;
using System.Collections.Generic;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Ide.Properties;
using System.Collections;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// Implementation of <see cref="IToolWindowCollection"/>.
	/// </summary>
	internal class ToolWindowCollection : IToolWindowCollection, IToolWindowCollectionInternal
	{
		/// <summary>
		/// Keyed by tool window id, so each id appears once and enumeration order follows the
		/// dictionary, not creation order.
		/// </summary>
		Dictionary<Guid, IToolWindow> m_toolWindowsById = new Dictionary<Guid, IToolWindow>();

		/// <summary>
		/// Initializes a new instance of <see cref="ToolWindowCollection"/>.
		/// </summary>
		internal ToolWindowCollection() { }

		/// <summary>
		/// Returns the <see cref="IToolWindow"/> object for a particular tool window.
		/// </summary>
		/// <param name="toolWindowId">The ID of the tool window.</param>
		/// <returns>The <see cref="IToolWindow"/> object for designated tool window.</returns>
		public IToolWindow this[Guid toolWindowId]
		{
			get 
			{ 
				// Returns null for an unknown id instead of throwing, which callers use as an
				// existence test.
				IToolWindow tw = null;
				m_toolWindowsById.TryGetValue(toolWindowId, out tw);
				return tw;
			}
		}

		/// <summary>
		/// Removes the specified tool window from the collection of known tool windows.
		/// </summary>
		/// <param name="toolWindow">The tool window to remove.</param>
		/// <returns>The removed tool window.</returns>
		public IToolWindow RemoveToolWindow(IToolWindow toolWindow)
		{
			// A null toolWindow throws NullReferenceException, not ArgumentNullException.
			return RemoveToolWindow(toolWindow.Id);
		}

		/// <summary>
		/// Removes the tool window with the specified ID from the collection of known tool windows.
		/// </summary>
		/// <param name="toolWindowId">The ID of the tool window to remove.</param>
		/// <returns>The removed tool window.</returns>
		/// <exception cref="ArgumentException">If <i>toolWindowId</i> does not identify a known tool window.</exception>
		public IToolWindow RemoveToolWindow(Guid toolWindowId)
		{
			IToolWindow toolWindow=null;

			if (m_toolWindowsById.TryGetValue(toolWindowId, out toolWindow) == false)
			{
				// Unlike the indexer, removing an unknown id is an error.
				throw new ArgumentException(Resources.WindowManager_ToolWindowDoesntExist, "toolWindowId");
			}

			m_toolWindowsById.Remove(toolWindowId);
			return toolWindow;
		}

		/// <summary>
		/// Returns a value indicating if the collection contains a specified <see cref="IToolWindow"/>.
		/// </summary>
		/// <param name="toolWindowId">The ID of the tool window in question.</param>
		/// <returns>True if the collection contains the specified tool window; false otherwise.</returns>
		public bool Contains(Guid toolWindowId)
		{
			return (m_toolWindowsById.ContainsKey(toolWindowId));
		}

		/// <summary>
		/// Returns a value indicating if the collection contains a specified <see cref="IToolWindow"/>.
		/// </summary>
		/// <param name="toolWindow">The tool window in question.</param>
		/// <returns>True if the collection contains the specified tool window; false otherwise.</returns>
		public bool Contains(IToolWindow toolWindow)
		{
			return (m_toolWindowsById.ContainsKey(toolWindow.Id));
		}

		/// <summary>
		/// Adds a tool window to the collection.
		/// </summary>
		/// <param name="toolWindow">The tool window to add.</param>
		public void AddToolWindow(IToolWindow toolWindow)
		{
			// Throws ArgumentException for a duplicate id; callers check Contains or the indexer
			// first.
			m_toolWindowsById.Add(toolWindow.Id, toolWindow);
		}

		#region IEnumerable<IToolWindow> Members

		public IEnumerator<IToolWindow> GetEnumerator()
		{
			foreach( KeyValuePair<Guid,IToolWindow> kvp in m_toolWindowsById )
			{
				yield return kvp.Value;
			}
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IEnumerable<IToolWindow>)this).GetEnumerator();
		}

		#endregion
	}
}
