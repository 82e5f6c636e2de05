/*
 * Builds a context menu for a VeeTreeView from a fixed set of commands, each chosen by a
 * MenuItemIndex value. AddMenuItem creates an item the first time its index is asked for, keeps it
 * in allMenuItems and appends it to the menu, so the order of calls sets the order on screen and
 * EnableMenuItem can reach the item later. Every click handler hands the attached tree view to a
 * static VeeTreeGridView operation, or to the tree itself for Select All, and does nothing while
 * parentTreeView is unset, so the tree view has to be assigned before the menu is used.
 */
using System;
using System.Windows.Forms;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// For usage, create an VeeContext menu, add menu items, and attach 
    /// the menu to the tree view
    /// </summary>
    public class VeeContextMenu : ContextMenu
    {
        /// <summary>
        /// Values run from 0 with no gaps, so each command doubles as its slot in allMenuItems;
        /// ItemSize, 8, is the count of commands and the array length, not a command.
        /// </summary>
        public enum MenuItemIndex
        {
            Copy = 0,
            CopyNested,
            Delete,
            DeleteAll,
            SelectAll,
            AddWatch,
            Locate,
            Reference,
            ItemSize
        }

        public VeeContextMenu()
        {
            // Slots start null; an item exists only after AddMenuItem has been called for it.
            allMenuItems = new MenuItem[(int)MenuItemIndex.ItemSize];
        }

        // Set this property to determine which treeview is being viewed
        public VeeTreeView parentTreeView
        {
            get { return m_parentTreeView; }
            set { m_parentTreeView = value; }
        }

        /// <summary>
        /// Null until the owner assigns parentTreeView; every handler checks it before use.
        /// </summary>
        private VeeTreeView m_parentTreeView;

        private void menuItemDelete_onClick(object sender, System.EventArgs e)
        {
            // A click before parentTreeView is set is ignored; the same guard opens every handler
            // below.
            if (m_parentTreeView == null)
            {
                return;
            }
            VeeTreeGridView.DeleteSelectedTreeNodes(m_parentTreeView);
        }

        private void menuItemDeleteAll_onClick(object sender, System.EventArgs e)
        {
            if (m_parentTreeView == null)
            {
                return;
            }
            VeeTreeGridView.DeleteAllTreeNodes(m_parentTreeView);
        }

        private void menuItemLocate_onClick(object sender, System.EventArgs e)
        {
            if (m_parentTreeView == null)
            {
                return;
            }
            VeeTreeGridView.LocateDevice(m_parentTreeView);
        }

        private void menuItemCopy_onClick(object sender, System.EventArgs e)
        {
            if (m_parentTreeView == null)
            {
                return;
            }
            VeeTreeGridView.CopySelectedToClipBoard(m_parentTreeView);
        }

        private void menuItemCopyNested_onClick(object sender, System.EventArgs e)
        {
            if (m_parentTreeView == null)
            {
                return;
            }
            VeeTreeGridView.CopyNestedToClipBoard(m_parentTreeView);
        }

        private void menuItemSelectAll_onClick(object sender, System.EventArgs e)
        {
            if (m_parentTreeView == null)
            {
                return;
            }
            // Calls SelectAllExpanedNodes on the tree itself and then Refresh so the new selection
            // is painted at once.
            m_parentTreeView.SelectAllExpanedNodes();
            m_parentTreeView.Refresh();
        }

        private void menuItemAddWatch_onClick(object sender, System.EventArgs e)
        {
            if (m_parentTreeView == null)
            {
                return;
            }
            VeeTreeGridView.AddSelectedNodeToWatch(m_parentTreeView);
        }

        /// <summary>
        /// Launches find results for the selected node.
        /// </summary>
        private void menuItemReference_onClick(object sender, System.EventArgs e)
        {
            if (m_parentTreeView == null)
            {
                return;
            }
            VeeTreeGridView.LaunchFindResultBySelectedNode(m_parentTreeView);
        }

        /// <summary>
        /// Cache of created items indexed by MenuItemIndex, so a command keeps one MenuItem and its
        /// Enabled state across calls.
        /// </summary>
        private MenuItem[] allMenuItems;

        /// <summary>
        /// Appends the command for the index, creating its MenuItem with caption, click handler
        /// and, for Copy, Delete and Select All, a shortcut (Ctrl+C, Del, Ctrl+A). Passing ItemSize
        /// matches no case and adds nothing.
        /// </summary>
        public void AddMenuItem(MenuItemIndex index)
        {
            switch (index)
            {

            case MenuItemIndex.Copy:
                // The item is built only when its slot is empty, so a second call for the same
                // index adds the cached instance again rather than a new one.
                if (allMenuItems[(int)MenuItemIndex.Copy] == null)
                {
                    allMenuItems[(int)MenuItemIndex.Copy]
                        = new MenuItem(
                            "Copy",
                            new EventHandler(menuItemCopy_onClick),
                            Shortcut.CtrlC);
                }
                MenuItems.Add(allMenuItems[(int)MenuItemIndex.Copy]);
                break;

            case MenuItemIndex.CopyNested:
                if (allMenuItems[(int)MenuItemIndex.CopyNested] == null)
                {
                    allMenuItems[(int)MenuItemIndex.CopyNested]
                        = new MenuItem(
                            "Copy Nested",
                            new EventHandler(menuItemCopyNested_onClick));
                }
                this.MenuItems.Add(allMenuItems[(int)MenuItemIndex.CopyNested]);
                break;

            case MenuItemIndex.Delete:
                if (allMenuItems[(int)MenuItemIndex.Delete] == null)
                {
                    allMenuItems[(int)MenuItemIndex.Delete]
                        = new MenuItem(
                            "Delete",
                            new EventHandler(menuItemDelete_onClick),
                            Shortcut.Del);
                }
                MenuItems.Add(allMenuItems[(int)MenuItemIndex.Delete]);
                break;

            case MenuItemIndex.DeleteAll:
                if (allMenuItems[(int)MenuItemIndex.DeleteAll] == null)
                {
                    allMenuItems[(int)MenuItemIndex.DeleteAll]
                        = new MenuItem(
                            "Delete All",
                            new EventHandler(menuItemDeleteAll_onClick));
                }
                MenuItems.Add(allMenuItems[(int)MenuItemIndex.DeleteAll]);
                break;

            case MenuItemIndex.Locate:
                if (allMenuItems[(int)MenuItemIndex.Locate] == null)
                {
                    allMenuItems[(int)MenuItemIndex.Locate]
                        = new MenuItem("Locate", new EventHandler(menuItemLocate_onClick));
                }
                MenuItems.Add(allMenuItems[(int)MenuItemIndex.Locate]);
                break;

            case MenuItemIndex.SelectAll:
                if (allMenuItems[(int)MenuItemIndex.SelectAll] == null)
                {
                    allMenuItems[(int)MenuItemIndex.SelectAll]
                        = new MenuItem("Select All",
                            new EventHandler(menuItemSelectAll_onClick),
                            Shortcut.CtrlA);
                }
                MenuItems.Add(allMenuItems[(int)MenuItemIndex.SelectAll]);
                break;

            case MenuItemIndex.AddWatch:
                if (allMenuItems[(int)MenuItemIndex.AddWatch] == null)
                {
                    allMenuItems[(int)MenuItemIndex.AddWatch]
                        = new MenuItem("Add Watch",
                            new EventHandler(menuItemAddWatch_onClick));
                }
                MenuItems.Add(allMenuItems[(int)MenuItemIndex.AddWatch]);
                break;

            case MenuItemIndex.Reference:
                if (allMenuItems[(int)MenuItemIndex.Reference] == null)
                {
                    allMenuItems[(int)MenuItemIndex.Reference]
                        = new MenuItem("Reference",
                            new EventHandler(menuItemReference_onClick));
                }
                MenuItems.Add(allMenuItems[(int)MenuItemIndex.Reference]);
                break;

            }
        }

        /// <summary>
        /// Indexes must lie below ItemSize; for a command never added the slot is null and the call
        /// changes nothing.
        /// </summary>
        public void EnableMenuItem(MenuItemIndex index, bool status)
        {
            if (allMenuItems[(int)index] != null)
            {
                allMenuItems[(int)index].Enabled = status;
            }
        }

        public void AddSeparator()
        {
            // A caption of a single dash makes WinForms draw a separator line; each call creates a
            // new item that is not cached, so EnableMenuItem cannot reach separators.
            MenuItem separator = new MenuItem("-");
            MenuItems.Add(separator);
        }
    }
}
