using System;
using System.Collections.Generic;
using Agilent.Vee.Ide.Commands;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Services
{
    // Most Recently Used (MRU) windows list.
    // We keep a listing of active VEE windows.
    internal class MruWindows : SMruWindowsInternal, IMruWindowsInternal
    {
        #region Member variables
        private const string category = "Window.ActiveWindows";
        private ICommandBarManager m_commandBarManager;
        private ICommandLinkPopupButton m_popupButtonLink;
        private ICommandExpanderButton m_expanderButtonCommand;
        #endregion

        #region Construction
        public MruWindows(ICommandBarManager commandBarManager)
        {
            // this must match the command bar/link that we place this Window menu.
            m_commandBarManager = commandBarManager;
            ICommandLinkPopupButton popupButton = (ICommandLinkPopupButton)commandBarManager.CommandBars["MainMenu"].CommandLinks["MainMenu.Window"];
            int index = popupButton.CommandLinks.IndexOf(category);
            // When the placeholder link is not found, m_popupButtonLink stays null and the line
            // after this block throws.
            if (index >= 0)
            {
                m_popupButtonLink = (ICommandLinkPopupButton)popupButton.CommandLinks[index];
                m_expanderButtonCommand = commandBarManager.Commands.AddExpanderButtonCommand(category, "Windows", "Windows");
                // Removes the first existing child, assumed to be a placeholder, before attaching
                // the expander.
                m_popupButtonLink.CommandLinks.RemoveAt(0);
                m_popupButtonLink.CommandLinks.AddExpanderButtonCommandLink(m_expanderButtonCommand);
            }

            // When we start, we are not yet monitoring any VEE windows, until the first one 
            // is opened.
            m_popupButtonLink.Command.Enabled = false;
        }
        #endregion

        #region Operations
        public void RemoveAll()
        {
            // Goes through entire list and removes each command.
            int index = this.m_expanderButtonCommand.CommandLinks.Count;
            // Removing a command from the manager is assumed to remove its link too. The loop runs
            // backwards so that the indexes stay valid.
            for (int i = (index - 1); i > -1; i--)
            {
                // This assumes the view is in synch with the model.
                ICommand command = this.m_expanderButtonCommand.CommandLinks[i].Command;
                this.m_commandBarManager.Commands.Remove(command);
            }

            // We are only monitoring VEE windows if we have at least one open and are hooked up to one.
            m_popupButtonLink.Command.Enabled = false;
        }

        public void Add(int index, IntPtr aVeeWindow)
        {
            CommandButtonBase command;
            // Indexes 0 to 9 each get a command for their window. An index of 10 or more gets a
            // generic ActiveWindowsCommand and the handle is not used.
            if (index < 10)
            {
                command = new ActiveWindowCommand(index, aVeeWindow);
            }
            else
            {
                command = new Agilent.Vee.Ide.Commands.ActiveWindowsCommand();
            }
            this.m_commandBarManager.Commands.AddButtonCommand(command);
            
            this.m_expanderButtonCommand.CommandLinks.AddButtonCommandLink(command);

            // This service is activated (it started) on demand, as a new VEE session window is being created.
            // No VEE editing windows are open yet. So we don't have to determine, when VEE editing windows are closed,
            // whether there are no remaining windows.
            m_popupButtonLink.Command.Enabled = true;
        }
        #endregion
    }
}
