using System.Collections.Generic;
using Agilent.Vee.Ide.Commands;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// A list of recently used controls in a submenu of the main menu, named by its path without
	/// "MainMenu" (e.g. "Device.ActiveXControls"): each entry sends its selector with its arguments
	/// to create that control again. The newest entry comes first.
	/// </summary>
	internal abstract class MruControls : IMruControls
	{
		protected ICommandBarManager m_commandBarManager;
		protected ICommandLinkPopupButton m_controlsPopupButtonLink;
		protected ICommandExpanderButton m_controlsCommandExpanderButton;
		private readonly List<ICommand> m_commands = new List<ICommand>();

		protected MruControls(ICommandBarManager commandBarManager, string category)
		{
			m_commandBarManager = commandBarManager;

			// Walks the menus of the path: "Device.ActiveXControls" is the link "Device.ActiveXControls"
			// in the link "MainMenu.Device" of the main menu.
			string[] path = category.Split('.');
			ICommandLink link = commandBarManager.CommandBars["MainMenu"].CommandLinks["MainMenu." + path[0]];
			for (int i = 1; i < path.Length; i++)
			{
				link = ((ICommandLinkPopupButton)link).CommandLinks[string.Join(".", path, 0, i + 1)];
			}
			m_controlsPopupButtonLink = (ICommandLinkPopupButton)link;

			m_controlsCommandExpanderButton = commandBarManager.Commands.AddExpanderButtonCommand(category, "Controls", "Controls");
			m_controlsPopupButtonLink.CommandLinks.AddExpanderButtonCommandLink(m_controlsCommandExpanderButton);
		}

		public virtual void Add(string controlname, string selectorName, string execArg)
		{
			Add(controlname, string.Empty, selectorName, execArg, null, m_controlsCommandExpanderButton);
		}

		public virtual void Add(string controlname, string selectorName, string execArg, string execArg2)
		{
			Add(controlname, string.Empty, selectorName, execArg, execArg2, m_controlsCommandExpanderButton);
		}

		/// <summary>
		/// Puts the control first in the expander's list: a control already listed there moves up,
		/// a new one gets a command that sends the selector with the arguments.
		/// </summary>
		protected void Add(string controlname, string toolTipText, string selectorName, string execArg, string execArg2, ICommandExpanderButton expander)
		{
			string fullName = expander.FullName + "." + MenuItemInfo.GenerateNameFromMenuText(controlname);
			int index = expander.CommandLinks.IndexOf(fullName);
			if (index >= 0)
			{
				ICommandLink link = expander.CommandLinks[index];
				expander.CommandLinks.RemoveAt(index);
				expander.CommandLinks.InsertCommandLink(0, link.Command);
				return;
			}

			RoutedObjcCommand command = new RoutedObjcCommand(expander.FullName, MenuItemInfo.GenerateNameFromMenuText(controlname));
			command.Caption = controlname;
			command.ToolTipText = toolTipText;
			command.ToolTipEnabled = !string.IsNullOrEmpty(toolTipText);
			command.ExecuteSelectorName = selectorName;
			command.Arg1 = execArg;
			command.Arg2 = execArg2;
			command.Enabled = true;
			m_commandBarManager.Commands.AddButtonCommand(command);
			expander.CommandLinks.InsertButtonCommandLink(0, command);
			m_commands.Add(command);
		}

		/// <summary>
		/// Empties every list this service filled (a new program was opened).
		/// </summary>
		public void RemoveAll()
		{
			foreach (ICommand command in m_commands)
			{
				m_commandBarManager.Commands.Remove(command);
			}
			m_commands.Clear();
		}
	}
}
