/*
 * Exposes the bar manager's command list as object-model commands: counts, indexes and name
 * lookups read that list directly, and each bar command is mapped back through
 * CommandBarManager.GetCommand. Adding makes a button, popup or expander command, attaches the
 * optional handlers and registers it with the manager; every removal goes through Unregister,
 * which also drops the command's links. The string indexer returns null for an unknown name, while
 * name-based Remove and RaiseCommand throw ArgumentException through Find.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ActiproSoftware.UIStudio.Bar;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// The commands of the command bar manager, in the order they were added, by full name
	/// ("Category.Name").
	/// </summary>
	internal class CommandCollection : ICommandCollection
	{
		private readonly CommandBarManager m_manager;

		public CommandCollection(CommandBarManager manager)
		{
			m_manager = manager;
		}

		private BarCommandCollection BarCommands
		{
			// No list of its own is kept; the bar manager's collection is the store, so Count and
			// IndexOf also cover bar commands that reached it by any path.
			get { return m_manager.BarManager.Commands; }
		}

		public int Count
		{
			get { return BarCommands.Count; }
		}

		public bool Contains(string commandFullName)
		{
			return BarCommands.Contains(commandFullName);
		}

		public int IndexOf(string commandFullName)
		{
			return BarCommands.IndexOf(commandFullName);
		}

		public void Remove(ICommand command)
		{
			m_manager.Unregister(command);
		}

		public void Remove(string commandFullName)
		{
			m_manager.Unregister(Find(commandFullName));
		}

		public void RemoveAt(int index)
		{
			// If the bar command at the index has no registered command, this[index] gives null
			// and Unregister throws an ArgumentException with an empty name.
			m_manager.Unregister(this[index]);
		}

		public ICommand this[int index]
		{
			// GetCommand yields null for a bar command the manager did not register.
			get { return m_manager.GetCommand(BarCommands[index]); }
		}

		/// <summary>
		/// The command with the full name, or null.
		/// </summary>
		public ICommand this[string fullName]
		{
			get { return m_manager.GetCommand(BarCommands[fullName]); }
		}

		public ICommandPopupButton AddPopupButtonCommand(string category, string name, string caption)
		{
			return AddPopupButtonCommand(category, name, caption, null);
		}

		public ICommandPopupButton AddPopupButtonCommand(string category, string name, string caption, EventHandler updatedHandler)
		{
			CommandBarPopupButton command = new CommandBarPopupButton(category, name, caption);
			// The handler is attached before Register, so it is in place for the first update the
			// bar command asks for.
			if (updatedHandler != null)
			{
				command.UpdatedState += updatedHandler;
			}
			m_manager.Register(command);
			return command;
		}

		public ICommandExpanderButton AddExpanderButtonCommand(string category, string name, string caption)
		{
			return AddExpanderButtonCommand(category, name, caption, null);
		}

		public ICommandExpanderButton AddExpanderButtonCommand(string category, string name, string caption, EventHandler updatedHandler)
		{
			CommandBarExpanderButton command = new CommandBarExpanderButton(category, name, caption);
			if (updatedHandler != null)
			{
				command.UpdatedState += updatedHandler;
			}
			m_manager.Register(command);
			return command;
		}

		public void AddButtonCommand(ICommandButton buttonCommand)
		{
			m_manager.Register(buttonCommand);
		}

		public ICommandButton AddButtonCommand(string category, string name, string caption)
		{
			// Every shorter overload funnels into the six-argument one, with false for checkable
			// and null for each missing handler.
			return AddButtonCommand(category, name, caption, false, null, null);
		}

		public ICommandButton AddButtonCommand(string category, string name, string caption, EventHandler executedHandler)
		{
			return AddButtonCommand(category, name, caption, false, executedHandler, null);
		}

		public ICommandButton AddButtonCommand(string category, string name, string caption, bool checkable)
		{
			return AddButtonCommand(category, name, caption, checkable, null, null);
		}

		public ICommandButton AddButtonCommand(string category, string name, string caption, bool checkable, EventHandler executedHandler)
		{
			return AddButtonCommand(category, name, caption, checkable, executedHandler, null);
		}

		public ICommandButton AddButtonCommand(string category, string name, string caption, bool checkable, EventHandler executedHandler, EventHandler updatedHandler)
		{
			CommandBarButton command = new CommandBarButton(category, name, caption);
			command.Checkable = checkable;
			if (executedHandler != null)
			{
				command.Executed += executedHandler;
			}
			if (updatedHandler != null)
			{
				command.UpdatedState += updatedHandler;
			}
			// A CommandBarButton is not a BarButtonCommand, so Register wraps it in a
			// CommandButtonAdapter, whose OnClick calls its Execute.
			m_manager.Register(command);
			return command;
		}

		public void RaiseCommand(string fullName)
		{
			RaiseCommand(Find(fullName));
		}

		/// <summary>
		/// Runs a button command as a click on one of its links does.
		/// </summary>
		public void RaiseCommand(ICommand command)
		{
			// Popup and expander commands get bar commands that are not BarButtonCommand, so
			// raising them does nothing; an unregistered command throws from GetBarCommand.
			BarButtonCommand barCommand = m_manager.GetBarCommand(command) as BarButtonCommand;
			if (barCommand != null)
			{
				barCommand.PerformClick();
			}
		}

		public IEnumerator<ICommand> GetEnumerator()
		{
			foreach (BarCommand barCommand in BarCommands)
			{
				// Yields null for any bar command put in the bar manager without Register.
				yield return m_manager.GetCommand(barCommand);
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private ICommand Find(string fullName)
		{
			// Turns the indexer's null into an exception that carries the unknown name.
			ICommand command = this[fullName];
			if (command == null)
			{
				throw new ArgumentException(string.Format(Resources.CmdBar_CommandDoesntExistFmt1, fullName), "fullName");
			}
			return command;
		}
	}
}
