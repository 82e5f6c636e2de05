/*
 * Wraps the bar manager's dockable toolbars and context menus in object-model objects, keeping one
 * wrapper per underlying bar or menu in a dictionary so that lookups, adds and enumeration return
 * the same CommandBar or ContextMenu instance each time. Lookups by name go straight to the bar
 * manager, so a bar or menu put there by other means is wrapped on first access. Each wrapper
 * builds its CommandLinkCollection over the bar's or menu's links, passing the shared
 * CommandBarManager along.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// The toolbars and the main menu ("MainMenu") of the bar manager, by name.
	/// </summary>
	internal class CommandBarCollection : ICommandBarCollection
	{
		private readonly CommandBarManager m_manager;
		/// <summary>
		/// The wrapper cache, keyed by the bar manager's toolbar object; Wrap fills it lazily and
		/// only RemoveToolBar drops entries.
		/// </summary>
		private readonly Dictionary<DockableToolBar, CommandBar> m_commandBars = new Dictionary<DockableToolBar, CommandBar>();

		public CommandBarCollection(CommandBarManager manager)
		{
			m_manager = manager;
		}

		/// <summary>
		/// The command bar with the name, or null.
		/// </summary>
		public ICommandBar this[string index]
		{
			// When the toolbar collection yields null for the name, Wrap returns null without
			// making a cache entry.
			get { return Wrap(m_manager.BarManager.DockableToolBars[index]); }
		}

		/// <summary>
		/// A new toolbar, docked at the top until it is docked elsewhere.
		/// </summary>
		public ICommandBar AddToolBar(string name)
		{
			DockableToolBar toolBar = new DockableToolBar(name);
			// The same name is passed to the toolbar and set as its shown text.
			toolBar.Text = name;
			// The toolbar is added before it is wrapped, so the indexer and enumeration find it at
			// once.
			m_manager.BarManager.DockableToolBars.Add(toolBar);
			return Wrap(toolBar);
		}

		public ICommandBar RemoveToolBar(string name)
		{
			DockableToolBar toolBar = m_manager.BarManager.DockableToolBars[name];
			if (toolBar == null)
			{
				// Unlike the indexer, removal of an unknown name throws instead of returning null.
				throw new ArgumentException(string.Format(Resources.CmdBar_ToolbarDoesntExistFmt1, name), "name");
			}
			m_manager.BarManager.DockableToolBars.Remove(toolBar);
			// Wrapping after the bar manager has dropped the toolbar still returns the cached
			// wrapper, or a fresh one if none existed yet.
			ICommandBar commandBar = Wrap(toolBar);
			// With the entry gone, a toolbar re-added under the same name later gets a new
			// wrapper.
			m_commandBars.Remove(toolBar);
			return commandBar;
		}

		public IEnumerator<ICommandBar> GetEnumerator()
		{
			// Follows the bar manager's own order; wrapping inside the loop caches every bar not
			// seen before.
			foreach (DockableToolBar toolBar in m_manager.BarManager.DockableToolBars)
			{
				yield return Wrap(toolBar);
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private ICommandBar Wrap(DockableToolBar toolBar)
		{
			CommandBar commandBar;
			if (toolBar == null)
			{
				return null;
			}
			if (!m_commandBars.TryGetValue(toolBar, out commandBar))
			{
				commandBar = new CommandBar(toolBar, m_manager);
				m_commandBars.Add(toolBar, commandBar);
			}
			return commandBar;
		}
	}

	/// <summary>
	/// A toolbar or the main menu: its links, text, visibility and place.
	/// </summary>
	internal class CommandBar : ICommandBar
	{
		private readonly DockableToolBar m_toolBar;
		private readonly CommandLinkCollection m_commandLinks;

		public CommandBar(DockableToolBar toolBar, CommandBarManager manager)
		{
			m_toolBar = toolBar;
			// Built once per wrapper, and the cache makes one wrapper per toolbar, so each toolbar
			// has a single link collection.
			m_commandLinks = new CommandLinkCollection(toolBar.CommandLinks, manager);
		}

		public string Name
		{
			get { return m_toolBar.Key; }
		}

		public ICommandLinkCollection CommandLinks
		{
			get { return m_commandLinks; }
		}

		public void UpdateLayout()
		{
			m_toolBar.UpdateLayout();
		}

		public string Text
		{
			get { return m_toolBar.Text; }
			set { m_toolBar.Text = value; }
		}

		public bool HasOptionsButton
		{
			get { return m_toolBar.HasOptionsButton; }
			set { m_toolBar.HasOptionsButton = value; }
		}

		/// <summary>
		/// A hidden bar stays in the layout and can be shown again.
		/// </summary>
		public bool Visible
		{
			// Visibility is the toolbar's Active flag.
			get { return m_toolBar.Active; }
			set { m_toolBar.Active = value; }
		}

		public void DockTo(ToolBarDockPosition dockPosition, int dockedRow, int dockedColumn, bool requiresNewRow)
		{
			DockStyle side;
			switch (dockPosition)
			{
				case ToolBarDockPosition.Left:
					side = DockStyle.Left;
					break;
				case ToolBarDockPosition.Right:
					side = DockStyle.Right;
					break;
				case ToolBarDockPosition.Bottom:
					side = DockStyle.Bottom;
					break;
				case ToolBarDockPosition.Floating:
					// A floating bar has no docked side, so it maps to DockStyle.None.
					side = DockStyle.None;
					break;
				default:
					// Top and any value not listed above both dock at the top.
					side = DockStyle.Top;
					break;
			}
			m_toolBar.DockTo(side, dockedRow, dockedColumn, requiresNewRow);
		}
	}

	/// <summary>
	/// The context menus of the bar manager, by name.
	/// </summary>
	internal class CommandContextMenuCollection : ICommandContextMenuCollection
	{
		private readonly CommandBarManager m_manager;
		/// <summary>
		/// There is no removal method here, so cached menu wrappers stay for the life of this
		/// collection.
		/// </summary>
		private readonly Dictionary<BarContextMenu, ContextMenu> m_menus = new Dictionary<BarContextMenu, ContextMenu>();

		public CommandContextMenuCollection(CommandBarManager manager)
		{
			m_manager = manager;
		}

		/// <summary>
		/// The context menu with the name, or null.
		/// </summary>
		public IContextMenu this[string name]
		{
			// An unknown name gives null, as for toolbars.
			get { return Wrap(m_manager.BarManager.ContextMenus[name]); }
		}

		public IContextMenu AddContextMenu(string name)
		{
			BarContextMenu menu = new BarContextMenu(name);
			m_manager.BarManager.ContextMenus.Add(menu);
			return Wrap(menu);
		}

		public IEnumerator<IContextMenu> GetEnumerator()
		{
			foreach (BarContextMenu menu in m_manager.BarManager.ContextMenus)
			{
				yield return Wrap(menu);
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private IContextMenu Wrap(BarContextMenu menu)
		{
			ContextMenu contextMenu;
			if (menu == null)
			{
				return null;
			}
			if (!m_menus.TryGetValue(menu, out contextMenu))
			{
				contextMenu = new ContextMenu(menu, m_manager);
				m_menus.Add(menu, contextMenu);
			}
			return contextMenu;
		}
	}

	/// <summary>
	/// A context menu of command links, shown where the user clicked.
	/// </summary>
	internal class ContextMenu : IContextMenu
	{
		private readonly BarContextMenu m_menu;
		private readonly CommandLinkCollection m_commandLinks;

		public ContextMenu(BarContextMenu menu, CommandBarManager manager)
		{
			m_menu = menu;
			// The link collection shares the manager so its links resolve to registered commands.
			m_commandLinks = new CommandLinkCollection(menu.CommandLinks, manager);
		}

		public string Name
		{
			get { return m_menu.Key; }
		}

		public ICommandLinkCollection CommandLinks
		{
			get { return m_commandLinks; }
		}

		public void Show(Control ownerControl, Point location)
		{
			m_menu.Show(ownerControl, location);
		}
	}
}
