using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Agilent.Vee.Ide.Commands;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide
{
    /// <summary>
    /// Builds the main menu from parsed menu items. A menu becomes a popup command, an item that
    /// names a command (Command) links the command the IDE made, and any other item becomes a
    /// command that sends its selector to the engine. Commands are named by their place: the menu
    /// "File" is "MainMenu.File", its item "Exit" is "File.Exit", and so on down ("View.Align.Left").
    /// </summary>
    internal class MenuGenerator
    {
        private const string c_mainMenuName = "MainMenu";

        private readonly ICommandBarManager m_commandBarManager;
        private readonly IVeeObjectFactory m_veeObjectFactory;

        public MenuGenerator(ICommandBarManager commandBarManager, IVeeObjectFactory veeObjectFactory)
        {
            m_commandBarManager = commandBarManager;
            m_veeObjectFactory = veeObjectFactory;
        }

        /// <summary>
        /// Adds the items to the main menu: an item with an insertion point
        /// ("MainMenu.Device.FunctionObjectBrowser") goes before the item it names, or last in
        /// that menu when there is no such item; the others become new menus at the end.
        /// </summary>
        public void AddMenuItemsToMainMenu(Collection<MenuItemInfo> menuItems)
        {
            ICommandLinkCollection mainMenuLinks = m_commandBarManager.CommandBars[c_mainMenuName].CommandLinks;

            foreach (MenuItemInfo item in menuItems)
            {
                ICommandLinkCollection links = mainMenuLinks;
                string category = c_mainMenuName;
                string anchor = null;

                if (!string.IsNullOrEmpty(item.InsertionPoint))
                {
                    // The first part names the main menu, the last the item to go before, the
                    // parts between the menus on the way.
                    string[] path = item.InsertionPoint.Split('.');
                    for (int i = 1; i < path.Length - 1; i++)
                    {
                        string menuName = category + "." + path[i];
                        ICommandLinkPopupButton menu = links[menuName] as ICommandLinkPopupButton;
                        if (menu == null)
                        {
                            throw new ArgumentException(string.Format(Resources.CmdBar_CommandDoesntExistFmt1, menuName));
                        }
                        links = menu.CommandLinks;
                        category = ChildCategory(menuName);
                    }
                    anchor = category + "." + path[path.Length - 1];
                }

                int index = anchor == null ? -1 : links.IndexOf(anchor);
                if (index < 0)
                {
                    index = links.Count;
                }
                ICommandLink link = AddMenuItem(links, index, category, item);
                link.BeginGroup = item.PrevItemWasSeparator;
                if (item.NextItemWasSeparator && index + 1 < links.Count)
                {
                    links[index + 1].BeginGroup = true;
                }
            }
        }

        /// <summary>
        /// Places a link for the item at the index; a menu's own items follow it, a separator
        /// starting a group on the item after it.
        /// </summary>
        private ICommandLink AddMenuItem(ICommandLinkCollection links, int index, string category, MenuItemInfo item)
        {
            string fullName = category + "." + item.Name;

            if (item.IsCommandLink)
            {
                ICommand command = m_commandBarManager.Commands[fullName];
                if (command == null)
                {
                    throw new ArgumentException(string.Format(Resources.CmdBar_CommandDoesntExistFmt1, fullName));
                }
                // The menu file gives the text, key and image of a command that has none of its own.
                if (string.IsNullOrEmpty(command.Caption))
                {
                    command.Caption = item.Text;
                }
                if (command.KeyBinding == Keys.None)
                {
                    command.KeyBinding = item.Shortcut;
                }
                if (command.Image == null && item.ImageName != null)
                {
                    command.Image = AppController.GetBitmapResourceByName(item.ImageName);
                }
                return links.InsertCommandLink(index, command);
            }

            if (item.ExecSel == null)
            {
                ICommandPopupButton popup = m_commandBarManager.Commands.AddPopupButtonCommand(category, item.Name, item.Text);
                ICommandLinkPopupButton popupLink = links.InsertPopupButtonCommandLink(index, popup);
                bool beginGroup = false;
                foreach (MenuItemInfo child in item.ChildItems)
                {
                    if (child.IsSeparator)
                    {
                        beginGroup = true;
                        continue;
                    }
                    AddMenuItem(popupLink.CommandLinks, popupLink.CommandLinks.Count, ChildCategory(fullName), child).BeginGroup = beginGroup;
                    beginGroup = false;
                }
                return popupLink;
            }

            RoutedObjcCommand routed = new RoutedObjcCommand(category, item.Name);
            routed.Caption = item.Text;
            routed.ToolTipText = item.Description;
            routed.ToolTipEnabled = item.Description != null;
            routed.KeyBinding = item.Shortcut;
            if (item.ImageName != null)
            {
                routed.Image = AppController.GetBitmapResourceByName(item.ImageName);
            }
            routed.IsVisibleWhenSelectorName = item.VisibleWhenSel;
            if (item.IsCreateObjectByName)
            {
                // The object is sent as the engine reads it, found by its name in the factory.
                routed.ExecuteSelectorName = "createObject:";
                routed.Arg1 = m_veeObjectFactory.GetSerializedObjectByName(item.ExecArg1);
            }
            else
            {
                routed.ExecuteSelectorName = item.ExecSel;
                routed.Arg1 = item.ExecArg1;
            }
            routed.Enabled = true;
            m_commandBarManager.Commands.AddButtonCommand(routed);
            return links.InsertButtonCommandLink(index, routed);
        }

        /// <summary>
        /// The category of the items of a menu: its full name, without "MainMenu." for a menu of
        /// the menu bar ("MainMenu.File" gives "File", "View.Align" stays "View.Align").
        /// </summary>
        private static string ChildCategory(string menuFullName)
        {
            string prefix = c_mainMenuName + ".";
            return menuFullName.StartsWith(prefix, StringComparison.Ordinal) ? menuFullName.Substring(prefix.Length) : menuFullName;
        }
    }
}
