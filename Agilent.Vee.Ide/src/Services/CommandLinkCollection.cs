using System.Collections;
using System.Collections.Generic;
using ActiproSoftware.UIStudio.Bar;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// The links of a toolbar, menu, submenu, context menu or expander command; a link is found by
	/// the full name of its command.
	/// </summary>
	internal class CommandLinkCollection : ICommandLinkCollection
	{
		private readonly BarCommandLinkCollection m_links;
		private readonly CommandBarManager m_manager;

		public CommandLinkCollection(BarCommandLinkCollection links, CommandBarManager manager)
		{
			m_links = links;
			m_manager = manager;
		}

		public int Count
		{
			get { return m_links.Count; }
		}

		public bool Contains(string commandFullName)
		{
			return m_links.Contains(commandFullName);
		}

		public int IndexOf(string commandFullName)
		{
			return m_links.IndexOf(commandFullName);
		}

		public void Remove(ICommandLink commandLink)
		{
			for (int i = 0; i < m_links.Count; i++)
			{
				if (m_manager.GetLink(m_links[i]) == commandLink)
				{
					m_links.RemoveAt(i);
					return;
				}
			}
		}

		public void Remove(string commandFullName)
		{
			int index = m_links.IndexOf(commandFullName);
			if (index >= 0)
			{
				m_links.RemoveAt(index);
			}
		}

		public void RemoveAt(int index)
		{
			m_links.RemoveAt(index);
		}

		public ICommandLink this[int index]
		{
			get { return m_manager.GetLink(m_links[index]); }
		}

		/// <summary>
		/// The first link to the command with the full name, or null.
		/// </summary>
		public ICommandLink this[string commandFullName]
		{
			get { return m_manager.GetLink(m_links[commandFullName]); }
		}

		public ICommandLink AddCommandLink(ICommand command)
		{
			return InsertCommandLink(m_links.Count, command);
		}

		public ICommandLinkButton AddButtonCommandLink(ICommandButton buttonCommand)
		{
			return (ICommandLinkButton)InsertCommandLink(m_links.Count, buttonCommand);
		}

		public ICommandLinkPopupButton AddPopupButtonCommandLink(ICommandPopupButton popupButtonCommand)
		{
			return (ICommandLinkPopupButton)InsertCommandLink(m_links.Count, popupButtonCommand);
		}

		public ICommandLinkExpanderButton AddExpanderButtonCommandLink(ICommandExpanderButton expanderButtonCommand)
		{
			return (ICommandLinkExpanderButton)InsertCommandLink(m_links.Count, expanderButtonCommand);
		}

		/// <summary>
		/// Places a new link to the command at the index; the command must be one of the manager's.
		/// </summary>
		public ICommandLink InsertCommandLink(int index, ICommand command)
		{
			BarCommandLink link = m_manager.CreateLink(command);
			m_links.Insert(index, link);
			return m_manager.GetLink(link);
		}

		public ICommandLinkButton InsertButtonCommandLink(int index, ICommandButton buttonCommand)
		{
			return (ICommandLinkButton)InsertCommandLink(index, buttonCommand);
		}

		public ICommandLinkPopupButton InsertPopupButtonCommandLink(int index, ICommandPopupButton popupButtonCommand)
		{
			return (ICommandLinkPopupButton)InsertCommandLink(index, popupButtonCommand);
		}

		public ICommandLinkExpanderButton InsertExpanderButtonCommandLink(int index, ICommandExpanderButton expanderButtonCommand)
		{
			return (ICommandLinkExpanderButton)InsertCommandLink(index, expanderButtonCommand);
		}

		public IEnumerator<ICommandLink> GetEnumerator()
		{
			foreach (BarCommandLink link in m_links)
			{
				yield return m_manager.GetLink(link);
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	/// <summary>
	/// A command placed on a bar or menu.
	/// </summary>
	internal class CommandLink : ICommandLink
	{
		private readonly BarCommandLink m_link;
		private readonly ICommand m_command;

		public CommandLink(BarCommandLink link, ICommand command)
		{
			m_link = link;
			m_command = command;
		}

		public bool Visible
		{
			get { return m_link.Visible; }
			set { m_link.Visible = value; }
		}

		/// <summary>
		/// A separator is shown before the link.
		/// </summary>
		public bool BeginGroup
		{
			get { return m_link.BeginAGroup; }
			set { m_link.BeginAGroup = value; }
		}

		public ICommand Command
		{
			get { return m_command; }
		}
	}

	/// <summary>
	/// A button link that a loaded layout placed.
	/// </summary>
	internal class CommandLinkButtonAdapter : CommandLink, ICommandLinkButton
	{
		public CommandLinkButtonAdapter(BarCommandLink link, ICommand command)
			: base(link, command)
		{
		}
	}

	internal class CommandLinkExpanderButton : CommandLink, ICommandLinkExpanderButton
	{
		public CommandLinkExpanderButton(BarCommandLink link, ICommand command)
			: base(link, command)
		{
		}
	}

	/// <summary>
	/// A link that opens a submenu: the submenu's links are held by this link.
	/// </summary>
	internal class CommandLinkPopupButton : CommandLink, ICommandLinkPopupButton
	{
		private readonly CommandLinkCollection m_commandLinks;

		public CommandLinkPopupButton(BarPopupButtonLink link, ICommand command, CommandBarManager manager)
			: base(link, command)
		{
			m_commandLinks = new CommandLinkCollection(link.CommandLinks, manager);
		}

		public ICommandLinkCollection CommandLinks
		{
			get { return m_commandLinks; }
		}
	}
}
