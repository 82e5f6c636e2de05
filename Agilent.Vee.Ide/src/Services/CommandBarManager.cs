using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// The command bar service: the object model's commands, toolbars, main menu and context menus,
	/// shown through the main form's bar manager. Every command is held by a bar command of the same
	/// category and name, which its links show and which runs it when clicked.
	/// </summary>
	internal class CommandBarManager : SCommandBarManager, ICommandBarManager
	{
		private readonly BarManager m_barManager;
		private readonly CommandCollection m_commands;
		private readonly CommandBarCollection m_commandBars;
		private readonly CommandContextMenuCollection m_contextMenus;
		private readonly Dictionary<BarCommand, ICommand> m_commandsByBarCommand = new Dictionary<BarCommand, ICommand>();
		private readonly Dictionary<ICommand, BarCommand> m_barCommandsByCommand = new Dictionary<ICommand, BarCommand>();
		private readonly Dictionary<BarCommandLink, ICommandLink> m_links = new Dictionary<BarCommandLink, ICommandLink>();
		private bool m_customizeEnabled;

		public CommandBarManager(BarManager barManager)
		{
			m_barManager = barManager;
			m_commands = new CommandCollection(this);
			m_commandBars = new CommandBarCollection(this);
			m_contextMenus = new CommandContextMenuCollection(this);
		}

		#region ICommandBarManager Members

		public ICommandCollection Commands
		{
			get { return m_commands; }
		}

		public ICommandBarCollection CommandBars
		{
			get { return m_commandBars; }
		}

		public ICommandContextMenuCollection ContextMenus
		{
			get { return m_contextMenus; }
		}

		/// <summary>
		/// Whether the user may change the toolbars' links.
		/// </summary>
		public bool CustomizeEnabled
		{
			get { return m_customizeEnabled; }
			set { m_customizeEnabled = value; }
		}

		public void RaiseCommand(string fullName)
		{
			m_commands.RaiseCommand(fullName);
		}

		public void RaiseCommand(ICommand command)
		{
			m_commands.RaiseCommand(command);
		}

		#endregion

		internal BarManager BarManager
		{
			get { return m_barManager; }
		}

		#region Commands and bar commands

		/// <summary>
		/// Puts a command in the bar manager as a bar command of its kind, which shows its state and
		/// asks it to update before its links are shown. A button command that is a bar command
		/// already is placed as it is.
		/// </summary>
		internal void Register(ICommand command)
		{
			BarCommand barCommand = command as BarButtonCommand;
			if (barCommand == null)
			{
				if (command is ICommandPopupButton)
				{
					barCommand = new BarPopupButtonCommand(command.Category, command.Name, command.Caption);
				}
				else if (command is ICommandExpanderButton)
				{
					BarExpanderButtonCommand expander = new BarExpanderButtonCommand(command.Category, command.Name, command.Caption);
					((CommandBarExpanderButton)command).SetCommandLinks(new CommandLinkCollection(expander.CommandLinks, this));
					barCommand = expander;
				}
				else
				{
					barCommand = new CommandButtonAdapter((ICommandButton)command);
				}
				barCommand.Update += delegate
				{
					command.UpdateState();
					ShowState(command, barCommand);
				};
				command.PropertyChanged += delegate { ShowState(command, barCommand); };
				ShowState(command, barCommand);
			}

			m_commandsByBarCommand[barCommand] = command;
			m_barCommandsByCommand[command] = barCommand;
			m_barManager.Commands.Add(barCommand);
		}

		/// <summary>
		/// Takes a command out of the bar manager, with every link to it on bars, menus and context menus.
		/// </summary>
		internal void Unregister(ICommand command)
		{
			BarCommand barCommand = GetBarCommand(command);
			RemoveLinks(barCommand);
			m_barManager.Commands.Remove(barCommand);
			m_barCommandsByCommand.Remove(m_commandsByBarCommand[barCommand]);
			m_commandsByBarCommand.Remove(barCommand);
		}

		/// <summary>
		/// The bar command of a command, which may be given as itself or as its bar command (the
		/// command that a button link names).
		/// </summary>
		internal BarCommand GetBarCommand(ICommand command)
		{
			BarCommand barCommand = command as BarCommand;
			if (barCommand != null && m_commandsByBarCommand.ContainsKey(barCommand))
			{
				return barCommand;
			}
			if (command == null || !m_barCommandsByCommand.TryGetValue(command, out barCommand))
			{
				string name = command == null ? string.Empty : command.FullName;
				throw new ArgumentException(string.Format(Resources.CmdBar_CommandDoesntExistFmt1, name), "command");
			}
			return barCommand;
		}

		internal ICommand GetCommand(BarCommand barCommand)
		{
			ICommand command;
			return barCommand != null && m_commandsByBarCommand.TryGetValue(barCommand, out command) ? command : null;
		}

		/// <summary>
		/// Copies the command's state to its bar command; only what changed, as this runs on every idle update.
		/// </summary>
		private static void ShowState(ICommand command, BarCommand barCommand)
		{
			if (barCommand.Text != command.Caption)
			{
				barCommand.Text = command.Caption;
			}
			string toolTipText = command.ToolTipEnabled ? command.ToolTipText : null;
			if (barCommand.ToolTipText != toolTipText)
			{
				barCommand.ToolTipText = toolTipText;
			}
			if (barCommand.Enabled != command.Enabled)
			{
				barCommand.Enabled = command.Enabled;
			}
			if (barCommand.Image != command.Image)
			{
				barCommand.Image = command.Image;
			}
			if (barCommand.KeyBinding != command.KeyBinding)
			{
				barCommand.KeyBinding = command.KeyBinding;
			}
			ICommandButton button = command as ICommandButton;
			BarButtonCommand buttonCommand = barCommand as BarButtonCommand;
			if (button != null && buttonCommand.Checked != button.Checked)
			{
				buttonCommand.Checked = button.Checked;
			}
		}

		private void RemoveLinks(BarCommand barCommand)
		{
			foreach (DockableToolBar bar in m_barManager.DockableToolBars)
			{
				RemoveLinks(bar.CommandLinks, barCommand);
			}
			foreach (BarContextMenu menu in m_barManager.ContextMenus)
			{
				RemoveLinks(menu.CommandLinks, barCommand);
			}
			foreach (BarCommand command in m_barManager.Commands)
			{
				BarExpanderButtonCommand expander = command as BarExpanderButtonCommand;
				if (expander != null)
				{
					RemoveLinks(expander.CommandLinks, barCommand);
				}
			}
		}

		private void RemoveLinks(BarCommandLinkCollection links, BarCommand barCommand)
		{
			for (int i = links.Count - 1; i >= 0; i--)
			{
				BarPopupButtonLink popup = links[i] as BarPopupButtonLink;
				if (popup != null)
				{
					RemoveLinks(popup.CommandLinks, barCommand);
				}
				if (links[i].CommandCore == barCommand)
				{
					m_links.Remove(links[i]);
					links.RemoveAt(i);
				}
			}
		}

		#endregion

		#region Links

		/// <summary>
		/// A new bar link to the command, of the kind its bar command needs.
		/// </summary>
		internal BarCommandLink CreateLink(ICommand command)
		{
			BarCommand barCommand = GetBarCommand(command);
			if (barCommand is BarPopupButtonCommand)
			{
				return new BarPopupButtonLink((BarPopupButtonCommand)barCommand);
			}
			if (barCommand is BarExpanderButtonCommand)
			{
				return new BarExpanderButtonLink((BarExpanderButtonCommand)barCommand);
			}
			return new CommandLinkButton((BarButtonCommand)barCommand);
		}

		/// <summary>
		/// The object model's link for a bar link, the same one each time it is asked for; a button
		/// link made by the manager is one itself.
		/// </summary>
		internal ICommandLink GetLink(BarCommandLink barLink)
		{
			ICommandLink link = barLink as ICommandLink;
			if (barLink == null || link != null)
			{
				return link;
			}
			if (!m_links.TryGetValue(barLink, out link))
			{
				ICommand command = GetCommand(barLink.CommandCore);
				if (barLink is BarPopupButtonLink)
				{
					link = new CommandLinkPopupButton((BarPopupButtonLink)barLink, command, this);
				}
				else if (barLink is BarExpanderButtonLink)
				{
					link = new CommandLinkExpanderButton(barLink, command);
				}
				else
				{
					link = new CommandLinkButtonAdapter(barLink, command);
				}
				m_links.Add(barLink, link);
			}
			return link;
		}

		#endregion
	}

	/// <summary>
	/// Shows a button command that is not a bar command itself: clicks run it, updates ask it to
	/// update, and as its links' command it answers for it.
	/// </summary>
	internal class CommandButtonAdapter : BarButtonCommand, ICommandButton
	{
		private readonly ICommandButton m_command;

		public CommandButtonAdapter(ICommandButton command)
			: base(command.Category, command.Name, command.Caption)
		{
			m_command = command;
		}

		event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
		{
			add { m_command.PropertyChanged += value; }
			remove { m_command.PropertyChanged -= value; }
		}

		event CancelEventHandler ICommand.UpdatingState
		{
			add { m_command.UpdatingState += value; }
			remove { m_command.UpdatingState -= value; }
		}

		event EventHandler ICommand.UpdatedState
		{
			add { m_command.UpdatedState += value; }
			remove { m_command.UpdatedState -= value; }
		}

		event CancelEventHandler ICommandButton.Executing
		{
			add { m_command.Executing += value; }
			remove { m_command.Executing -= value; }
		}

		event EventHandler ICommandButton.Executed
		{
			add { m_command.Executed += value; }
			remove { m_command.Executed -= value; }
		}

		string ICommand.Caption
		{
			get { return m_command.Caption; }
			set { m_command.Caption = value; }
		}

		string ICommand.ToolTipText
		{
			get { return m_command.ToolTipText; }
			set { m_command.ToolTipText = value; }
		}

		bool ICommand.ToolTipEnabled
		{
			get { return m_command.ToolTipEnabled; }
			set { m_command.ToolTipEnabled = value; }
		}

		bool ICommand.Enabled
		{
			get { return m_command.Enabled; }
			set { m_command.Enabled = value; }
		}

		Image ICommand.Image
		{
			get { return m_command.Image; }
			set { m_command.Image = value; }
		}

		Keys ICommand.KeyBinding
		{
			get { return m_command.KeyBinding; }
			set { m_command.KeyBinding = value; }
		}

		bool ICommandButton.Checkable
		{
			get { return m_command.Checkable; }
			set { m_command.Checkable = value; }
		}

		bool ICommandButton.Checked
		{
			get { return m_command.Checked; }
			set { m_command.Checked = value; }
		}

		void ICommand.UpdateState()
		{
			m_command.UpdateState();
		}

		void ICommandButton.Execute()
		{
			m_command.Execute();
		}

		protected override void OnClick(BarCommandLinkEventArgs e)
		{
			m_command.Execute();
			base.OnClick(e);
		}
	}

	/// <summary>
	/// The main form's menu bar, which the command bars know as "MainMenu".
	/// </summary>
	internal class CommandBarMenuBar : MenuBar
	{
		public CommandBarMenuBar()
			: base("MainMenu")
		{
			Text = "Menu Bar";
		}
	}
}
