/*
 * Lets the user place custom items on top of the built-in main menu and save them as a custom-menu
 * XML file. The tree is seeded with locked nodes from the embedded MainMenu.txt resource; the user
 * then inserts, moves, renames, disables and deletes new nodes beside them. A node's ImageIndex is
 * its kind marker, and each new node carries a MenuItemProperty value in Tag that the property
 * panel shows on selection and writes back on KeyUp and Validated. Saving finds the top-most new
 * nodes and writes each as a MenuItem element whose InsertionBefore names the embedded sibling it
 * precedes. Opening a file first removes every new node, then parses the file and reinserts its
 * items at their insertion paths.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using Agilent.Vee.VeerunInterop;
using Agilent.Vee.Ide.Properties;

namespace Agilent.Vee.Ide.Dialogs
{
    /// <summary>
    /// This is the CustomMenu Creator
    /// </summary>
    public partial class CustomMenuCreator : Form
    {
        /// <summary>
        /// Help topic shown both by F1 in the form's KeyDown handler and by the title-bar Help
        /// button.
        /// </summary>
        const string c_helpTopic = "CustomMenu_Editor";
        /// <summary>
        /// Written as the xmlns attribute of the saved root element, and bound to the prefix "mdl"
        /// in the namespace manager built for each ancestor lookup while saving.
        /// </summary>
        const string c_customMenuNamespace = "urn:Agilent.Vee.Schemas.CustomMenu";
        /// <summary>
        /// The values double as indexes into m_ccImageList, and node kind is told apart only by
        /// comparing ImageIndex with them. Changing a value, or the image order in the designer,
        /// changes how every node in the tree is classified.
        /// </summary>
        internal enum MenuItemType:int
        {
            EmbeddedMenuItem = 5,
            NewMenuItem = 6
        }
       
        /// <summary>
        /// Starting folder for both the menu-file open and save dialogs. It starts as the
        /// assembly's folder and moves to the folder of each menu file the user opens.
        /// </summary>
        string m_addButtonDefaultDir;
        /// <summary>
        /// Starting folder for the dialog that picks a command argument. It is kept apart from the
        /// menu-file folder.
        /// </summary>
        string m_browseButtonDefaultDir;
        /// <summary>
        /// Full path of the last menu file opened. It stays null until a file is opened, and is
        /// used to prefill the save dialog and to word the unsaved-changes prompt.
        /// </summary>
        string m_fileName; 
        
        /// <summary>
        /// Target of CreateXmlDocument and source of SaveDocument; each build replaces it. Every
        /// element that is added must be created from this same instance, because
        /// XmlNode.AppendChild only accepts nodes owned by the same document.
        /// </summary>
        XmlDocument document = new XmlDocument();
        
        /// <summary>
        /// Construct Custom Menu Creator
        /// </summary>
        public CustomMenuCreator()
        {
            // InitializeComponent must run first because the other steps use the controls it
            // creates. InitializeMenuTree adds the root node that the rest of the class reaches as
            // Nodes[0].
            InitializeComponent();
            InitializeMenuTree();
            InitializeToolBars();
            InitializeDefaultDir();
        }

        /// <summary>
        /// Fills in the tooltips for the panel fields, the toolbar buttons and the dialog buttons.
        /// The Change button starts with an empty tooltip, which the context-menu methods set once
        /// a node is selected.
        /// </summary>
        private void InitializeToolBars()
        {
            m_toolTip.SetToolTip(m_comboBoxExecName, Resources.CustomMenuCreator_ExecName_ToolTipText);
            m_toolTip.SetToolTip(m_textBoxExecArg, Resources.CustomMenuCreator_ExecArg_ToolTipText);
            m_toolTip.SetToolTip(m_comboBoxVisibleWhen, Resources.CustomMenuCreator_VisibleWhen_ToolTipText);
            m_toolTip.SetToolTip(m_textBoxDescription, Resources.CustomMenuCreator_Description_ToolTipText);

            m_buttonOpenFile.ToolTipText = Resources.CustomMenuCreator_Open_ToolTipText;
            m_buttonAddMenu.ToolTipText = Resources.CustomMenuCreator_InsertMenu_ToolTipText;
            m_buttonAddSubMenu.ToolTipText = Resources.CustomMenuCreator_InsertSubMenu_ToolTipText;
            m_buttonAddSeparator.ToolTipText = Resources.CustomMenuCreator_InsertSep_ToolTipText;
            m_buttonUp.ToolTipText = Resources.CustomMenuCreator_Up_ToolTipText;
            m_buttonDown.ToolTipText = Resources.CustomMenuCreator_Down_ToolTipText;
            m_buttonLeft.ToolTipText = Resources.CustomMenuCreator_Left_ToolTipText;
            m_buttonRight.ToolTipText = Resources.CustomMenuCreator_Right_ToolTipText;
            m_buttonRename.ToolTipText = Resources.CustomMenuCreator_Rename_ToolTipText;
            m_buttonChange.ToolTipText = string.Empty;
            m_buttonDelete.ToolTipText =Resources.CustomMenuCreator_Del_ToolTipText;

            m_toolTip.SetToolTip(m_CutomMenutreeView, Resources.CustomMenuCreator_TreeNode_ToolTipText);
            m_toolTip.SetToolTip(m_buttonOK, Resources.CustomMenuCreator_Save_ToolTipText);
            m_toolTip.SetToolTip(m_buttonCancel, Resources.CustomMenuCreator_Exit_ToolTipText);
        }
        private void InitializeDefaultDir()
        {
            // The folder of the running assembly. It also serves as the base that the Browse
            // handler compares against when it shortens argument paths.
            m_addButtonDefaultDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            m_browseButtonDefaultDir = m_addButtonDefaultDir;
        }

        /// <summary>
        /// Builds the locked tree from the assembly resource "MainMenu.txt".
        /// GetManifestResourceStream returns null when no resource has that exact name; the
        /// StreamReader constructor then throws, and the form cannot be created.
        /// </summary>
        private void InitializeMenuTree()
        {
            Assembly asm = this.GetType().Assembly;
            Stream stream = asm.GetManifestResourceStream("MainMenu.txt");

            using (System.IO.StreamReader reader = new StreamReader(stream))
            {
                MenuParser parser = new MenuParser();
                Collection<MenuItemInfo> newMenuItemInfoCollection = parser.Parse(reader);


                // The root's text "MainMenu" is compared literally in CheckInsertSeparatorStatus.
                // The root is the only node without a Parent, and several methods rely on that to
                // detect the top level.
                TreeNode mainMenuTree = new TreeNode("MainMenu");
                // The root is marked embedded, so every command that checks for embedded nodes
                // also refuses to edit, move or delete it.
                mainMenuTree.ImageIndex = (int)MenuItemType.EmbeddedMenuItem;
                mainMenuTree.SelectedImageIndex = (int)MenuItemType.EmbeddedMenuItem;

                TreeNode menuItemTree;
                foreach (MenuItemInfo menuItem in newMenuItemInfoCollection)
                {
                    menuItemTree = GetMenuItemTree(menuItem);
                    mainMenuTree.Nodes.Add(menuItemTree);
                }
                // Expands only the root, so the top-level menus are shown with their contents
                // collapsed.
                mainMenuTree.Expand();
                m_CutomMenutreeView.Nodes.Add(mainMenuTree);
            }
        }

        /// <summary>
        /// Turns one parsed item into a locked node, recursing into children before setting the
        /// node's own text. These nodes get no Tag, so any code that casts Tag to MenuItemProperty
        /// must first check that ImageIndex is not EmbeddedMenuItem.
        /// </summary>
        private TreeNode GetMenuItemTree(MenuItemInfo menuItem)
        {
            TreeNode menuTree = new TreeNode();
            menuTree.ImageIndex = (int)MenuItemType.EmbeddedMenuItem;
            menuTree.SelectedImageIndex = (int)MenuItemType.EmbeddedMenuItem;

            TreeNode subMenuTree;
            foreach (MenuItemInfo item in menuItem.ChildItems)
            {
                subMenuTree = GetMenuItemTree(item);
                menuTree.Nodes.Add(subMenuTree);
            }
            // Built-in separators take the resource separator text but stay embedded.
            // IsInsertSeparatorBefore and IsInsertSeparatorAfter also require NewMenuItem, so
            // built-in separators are never written to the saved file.
            if (menuItem.IsSeparator)
            {
                menuTree.Text = Resources.CustomMenu_Separator;
            }
            else
            {
                menuTree.Text = menuItem.Text;
            }

            return menuTree;
        }

        /// <summary>
        /// Like GetMenuItemTree, but for items read back from a saved custom-menu file. It marks
        /// each node as new and fills its Tag, which makes the items editable and includes them
        /// again on the next save.
        /// </summary>
        private TreeNode GetExistMenuItemTree(MenuItemInfo menuItem)
        {
            TreeNode menuTree = new TreeNode();
            menuTree.ImageIndex = (int)MenuItemType.NewMenuItem;
            menuTree.SelectedImageIndex = (int)MenuItemType.NewMenuItem;

            TreeNode subMenuTree;
            foreach (MenuItemInfo item in menuItem.ChildItems)
            {
                subMenuTree = GetExistMenuItemTree(item);
                menuTree.Nodes.Add(subMenuTree);
            }
            if (menuItem.IsSeparator)
            {
                menuTree.Text = Resources.CustomMenu_Separator;
                // A separator's property value has only IsSeparator set and all strings null. For
                // that reason the panel and CreateMenuItem check IsSeparator before reading any
                // text field.
                MenuItemProperty menuItemProperty = new MenuItemProperty();
                menuItemProperty.IsSeparator = true;
                menuTree.Tag = menuItemProperty;
            }
            else
            {
                menuTree.Text = menuItem.Text;

                MenuItemProperty menuItemProperty = new MenuItemProperty();

                menuItemProperty.name = menuTree.Text;
                menuItemProperty.visibleWhen = menuItem.VisibleWhenSel;
                menuItemProperty.description = menuItem.Description;

                if (!string.IsNullOrEmpty(menuItem.ExecSel))
                {
                    // Removes every colon from the parsed command name, so that it can match the
                    // plain names in the switch below and in the panel; for example "help:"
                    // becomes "help".
                    menuItemProperty.execName = menuItem.ExecSel.Replace(":", "");
                }
                else
                {
                    menuItemProperty.execName = string.Empty;
                }

                // execArg always takes the parsed argument. Of the per-command fields, only the
                // one matching the command name is filled, so switching the combo to another
                // command shows that command's field, which is null, as an empty box.
                menuItemProperty.execArg = menuItem.ExecArg1;

                switch (menuItemProperty.execName)
                {
                    case "getDevicesFrom": menuItemProperty.getDevicesFromArg = menuItem.ExecArg1;
                        break;
                    case "help": menuItemProperty.helpArg = menuItem.ExecArg1;
                        break;
                    case "createObject": menuItemProperty.createObjectArg = menuItem.ExecArg1;
                        break;
                    case "createObjectByName": menuItemProperty.createObjectByNameArg = menuItem.ExecArg1;
                        break;
                    case "createProcess": menuItemProperty.createProcessArg = menuItem.ExecArg1;
                        break;
                }

                menuItemProperty.IsSeparator = false;
                menuTree.Tag = menuItemProperty;
            }
            return menuTree;
        }

        /// <summary>
        /// Rebuilds the whole output document from the tree each time it is called. The tree must
        /// still hold its root at Nodes[0].
        /// </summary>
        private void CreateXmlDocument()
        {
            document = new XmlDocument();
            document.LoadXml("<MainMenu></MainMenu>");
            XmlElement rootElement = document.DocumentElement;
            rootElement.SetAttribute("xmlns", c_customMenuNamespace);
            // The declaration is placed before the root, so the file begins with an XML 1.0 utf-8
            // declaration.
            XmlDeclaration xmldecl = document.CreateXmlDeclaration("1.0", "utf-8", null);
            document.InsertBefore(xmldecl, rootElement);
            TreeNode mainTreeNode = m_CutomMenutreeView.Nodes[0];

            // Only the top-most new node on each branch is collected; its new descendants are
            // written by the recursion in CreateMenuItem, so no node is emitted twice.
            List<TreeNode> newCreatedMenuItemTrees = FindNewCreatedTreeNodes(mainTreeNode);

            foreach (TreeNode newMenuItemTree in newCreatedMenuItemTrees)
            {
                CreateMenuItem(newMenuItemTree, rootElement);
            }

        }

        /// <summary>
        /// Asks for a target path and writes the document there. It returns false only when showing
        /// the dialog or writing the file throws; if the user cancels the dialog, it returns true
        /// and nothing is written. The open handler relies on this to decide whether to continue.
        /// </summary>
        private bool SaveDocument()
        {
            bool saveSuccessful = true;
            m_saveFileDialog.InitialDirectory = m_addButtonDefaultDir;

            // The save dialog proposes the last opened file, so saving after an open overwrites
            // that file unless the user picks another.
            if (!string.IsNullOrEmpty(m_fileName))
            {
                m_saveFileDialog.FileName = m_fileName;
            }
            try
            {
                if (m_saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    document.Save(m_saveFileDialog.FileName);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Resources.CustomMenu_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                saveSuccessful = false;
            }
            return saveSuccessful;
        }

        /// <summary>
        /// Detaches every new node from the given subtree. Children are visited from last to first,
        /// so removing one does not shift the indexes still waiting to be visited. A removed node's
        /// subtree goes with it.
        /// </summary>
        private void RemoveNewMenuItems(TreeNode treeNode)
        {
            if (treeNode.ImageIndex == (int)MenuItemType.NewMenuItem)
            {
                treeNode.Remove();
            }

            for (int i = treeNode.Nodes.Count - 1; i >= 0; i--)
            {
                RemoveNewMenuItems(treeNode.Nodes[i]);
            }
        }

        /// <summary>
        /// Depth-first search that stops at the first new node. The open handler uses it to decide
        /// whether to offer saving before the tree is replaced.
        /// </summary>
        private bool IfHasNewMenuItems(TreeNode treeNode)
        {
            if (treeNode.ImageIndex == (int)MenuItemType.NewMenuItem)
            {
                return true;
            }

            foreach (TreeNode node in treeNode.Nodes)
            {
                if (IfHasNewMenuItems(node))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Collects the top-level new nodes below the given node, descending only through embedded
        /// nodes. Example: MainMenu &gt; File(embedded) &gt; [Open(embedded), newMenuItem1(new)
        /// &gt; newSubMenuItem1(new)] gives only newMenuItem1, because the search does not look
        /// inside a new node.
        /// </summary>
        private List<TreeNode> FindNewCreatedTreeNodes(TreeNode MainTreeNode)
        {
            List<TreeNode> newCreatedMenuItemTrees = new List<TreeNode>();

            foreach (TreeNode mainTreeNode in MainTreeNode.Nodes)
            {
                if (mainTreeNode.ImageIndex == (int)MenuItemType.NewMenuItem)
                {
                    newCreatedMenuItemTrees.Add(mainTreeNode);
                }
                else
                {
                    List<TreeNode> newMenuItemTrees = FindNewCreatedTreeNodes(mainTreeNode);

                    foreach (TreeNode newMenuItemTree in newMenuItemTrees)
                    {
                        newCreatedMenuItemTrees.Add(newMenuItemTree);
                    }
                }
            }
            return newCreatedMenuItemTrees;
        }

        /// <summary>
        /// Writes one new node, and through recursion its new children, under currentXmlNode. Gray
        /// nodes are skipped together with their subtrees. Separators produce nothing here; they
        /// are written by the neighbouring items through IsInsertSeparatorBefore and
        /// IsInsertSeparatorAfter.
        /// </summary>
        private void CreateMenuItem(TreeNode menuItemTree, XmlNode currentXmlNode)
        {
            if (menuItemTree.ForeColor == Color.Gray)
            {
                return;
            }

            XmlElement menuItemXmlElement = null;

            // The node must be a new one, because only new nodes carry a MenuItemProperty in Tag.
            // Casting the Tag of an embedded node throws.
            MenuItemProperty menuItemProperty = (MenuItemProperty)menuItemTree.Tag;
			
            if (menuItemProperty.IsSeparator)
            {
                return;
            }
            menuItemXmlElement = document.CreateElement("MenuItem");
            // The name drops every '&', and the letter after the first '&' becomes the shortcut.
            // Example: "&Tools" gives name "Tools" and shortcut "T".
            menuItemXmlElement.SetAttribute("name", menuItemTree.Text.Replace("&", ""));

            if (menuItemTree.Text.Contains("&"))
            {
                string shortCuts = GetShortCuts(menuItemTree.Text);
                menuItemXmlElement.SetAttribute("shortcut", shortCuts);
            }

            // Only an item whose parent is a built-in node needs an insertion point and ancestor
            // elements. Items nested in a new item are placed simply by being children of its
            // element.
            if (menuItemTree.Parent.ImageIndex == (int)MenuItemType.EmbeddedMenuItem)
            {
                // Gives the dotted path from the root down to the embedded sibling that the item
                // should come before, or to the end marker.
                string insertPoint = GetInsertPoint(menuItemTree);
                // Index 0 is the root name and is skipped, because currentXmlNode starts at the
                // root element. Indexes 1 to Length-2 are ancestor menus, found or created. The
                // last entry becomes InsertionBefore. Example: "R.F.O" has three parts, the loop
                // visits only F, and index ends at 2, so the attribute gets "O".
                string[] insertNameList = insertPoint.Split('.');

                int index;
                for (index = 1; index < insertNameList.Length - 1; index++)
                {
                    bool createMenu = true;
                    // The XPath searches MenuItem elements at any depth below the current node
                    // whose name matches. An ancestor created for an earlier item in the same menu
                    // is therefore reused, not duplicated.
                    XmlNamespaceManager nameSpacesets = new XmlNamespaceManager(currentXmlNode.OwnerDocument.NameTable);
                    nameSpacesets.AddNamespace("mdl", c_customMenuNamespace);
                    string xpath = "descendant::MenuItem[@name = '" + insertNameList[index] + "']";
                    XmlNode node = currentXmlNode.SelectSingleNode(xpath, nameSpacesets);
                    if (node is XmlElement)
                    {
                        // From here on currentXmlNode is the located container, so the item and
                        // its separators are appended there rather than to the element passed in.
                        currentXmlNode = (XmlElement)node;
                        createMenu = false;
                    }
                    // When no element is found, an empty MenuItem with only a name is appended to
                    // stand for the built-in ancestor, and the search goes on inside it.
                    if (createMenu)
                    {
                        XmlElement newMenuItemXmlElement = document.CreateElement("MenuItem");
                        newMenuItemXmlElement.SetAttribute("name", insertNameList[index]);
                        currentXmlNode.AppendChild(newMenuItemXmlElement);
                        currentXmlNode = newMenuItemXmlElement;
                    }
                }
                // GetInsertPoint always yields at least two parts, so after the loop, index points
                // at the last part: the name of the sibling to precede.
                menuItemXmlElement.SetAttribute("InsertionBefore", insertNameList[index]);
            }

            // Only leaves carry properties. A node with children writes only its nested items,
            // which matches the property panel being disabled for such nodes.
            if (menuItemTree.Nodes.Count == 0)
            {
                // Empty strings are left out, so each of VisibleWhen, Description and Exec appears
                // only when it has a value.
                if (!string.IsNullOrEmpty(menuItemProperty.visibleWhen))
                {
                    XmlElement visibleWhenXmlElement = document.CreateElement("VisibleWhen");
                    XmlText visibleWhenXmlTextNode = document.CreateTextNode(menuItemProperty.visibleWhen);
                    visibleWhenXmlElement.AppendChild(visibleWhenXmlTextNode);
                    menuItemXmlElement.AppendChild(visibleWhenXmlElement);
                }

                if (!string.IsNullOrEmpty(menuItemProperty.description))
                {
                    XmlElement descriptionXmlElement = document.CreateElement("Description");
                    XmlText descriptionXmlTextNode = document.CreateTextNode(menuItemProperty.description);
                    descriptionXmlElement.AppendChild(descriptionXmlTextNode);
                    menuItemXmlElement.AppendChild(descriptionXmlElement);
                }

                if (!string.IsNullOrEmpty(menuItemProperty.execName))
                {
                    XmlElement execXmlElement = GetExecElement(menuItemProperty);
                    menuItemXmlElement.AppendChild(execXmlElement);
                }
            }
            else
            {
                // Children are written into this item's element. Their parent is new, so the
                // insertion-point branch is skipped for them.
                foreach (TreeNode node in menuItemTree.Nodes)
                {
                    CreateMenuItem(node, menuItemXmlElement);
                }
            }

            // The Separator is a sibling in the same container, added before the item so that it
            // appears directly above it.
            if (IsInsertSeparatorBefore(menuItemTree))
            {
                XmlElement separatorXmlElement = document.CreateElement("Separator");
                currentXmlNode.AppendChild(separatorXmlElement);
            }

            // The item is appended only after the ancestor lookup has moved currentXmlNode to the
            // deepest built-in menu on the path.
            currentXmlNode.AppendChild(menuItemXmlElement);

            if (IsInsertSeparatorAfter(menuItemTree))
            {
                XmlElement separatorXmlElement = document.CreateElement("Separator");
                currentXmlNode.AppendChild(separatorXmlElement);
            }
        }

        /// <summary>
        /// True only when the sibling directly above is a new separator. Built-in separators have
        /// the same text but fail the ImageIndex test.
        /// </summary>
        private static bool IsInsertSeparatorBefore(TreeNode treeNode)
        {
            TreeNode prevNode = treeNode.PrevNode;

            if (prevNode != null && (prevNode.ImageIndex == (int)MenuItemType.NewMenuItem)
                && (prevNode.Text == Resources.CustomMenu_Separator))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes a trailing separator only when the new separator below is last or is followed by
        /// a built-in node. When a new item follows it, that item writes it as a leading separator,
        /// so the separator appears once. Example: [A new, sep new, B new] gives A nothing after
        /// and B a separator before; [A new, sep new, Open embedded] gives A a separator after.
        /// </summary>
        private static bool IsInsertSeparatorAfter(TreeNode treeNode)
        {
            TreeNode nextNode = treeNode.NextNode;

            if (nextNode != null && (nextNode.ImageIndex == (int)MenuItemType.NewMenuItem)
                && (nextNode.Text == Resources.CustomMenu_Separator))
            {
                if (nextNode.NextNode == null)
                {
                    return true;
                }

                if (nextNode.NextNode.ImageIndex == (int)MenuItemType.EmbeddedMenuItem)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Builds "Root.Menu...Target". Target is the first following sibling that is neither new
        /// nor separator text; if there is none, the resource end marker is used. The loop starts
        /// at the item itself, which is new, so it always moves at least one sibling on. Example:
        /// File &gt; [Open, newMenuItem1, sep, Save] gives the root name, then File's name, then
        /// Save's name, each through GenerateNameFromMenuText.
        /// </summary>
        private static string GetInsertPoint(TreeNode menuItemTree)
        {
            StringBuilder insertPointBuilder = new StringBuilder();

            if (menuItemTree.NextNode == null)
            {
                insertPointBuilder.Append(Resources.CustomMenu_Insert_End);
            }
            else
            {
                TreeNode nextNode = menuItemTree;

                // Separator text is skipped as well, so a built-in separator never becomes the
                // target.
                while ((nextNode.ImageIndex == (int)MenuItemType.NewMenuItem) || (nextNode.Text == Resources.CustomMenu_Separator))
                {
                    nextNode = nextNode.NextNode;
                    if (nextNode == null)
                    {
                        break;
                    }
                }

                if (nextNode == null)
                {
                    insertPointBuilder.Append(Resources.CustomMenu_Insert_End);
                }
                else
                {
                    string menuItemName = MenuItemInfo.GenerateNameFromMenuText(nextNode.Text);
                    insertPointBuilder.Append(menuItemName);
                }
            }

            // Climbs from the parent up to, but not including, the root, adding each name and a
            // dot in front. The loop stops when it reaches the node with no Parent, and the root's
            // name is added after the loop.
            for (menuItemTree = menuItemTree.Parent; menuItemTree.Parent != null; menuItemTree = menuItemTree.Parent)
            {
                insertPointBuilder.Insert(0, ".");
                string menuItemName = MenuItemInfo.GenerateNameFromMenuText(menuItemTree.Text);
                insertPointBuilder.Insert(0, menuItemName);
            }

            insertPointBuilder.Insert(0, ".");
            string mainMenuName = MenuItemInfo.GenerateNameFromMenuText(menuItemTree.Text);
            insertPointBuilder.Insert(0, mainMenuName);

            return insertPointBuilder.ToString();
        }

        /// <summary>
        /// Builds the Exec element for a leaf. For createObject and createObjectByName the argument
        /// goes into a child Arg element's text; every other command puts it in an "arg" attribute.
        /// </summary>
        private XmlElement GetExecElement(MenuItemProperty newMenuItemPerperty)
        {
            XmlElement execXmlElement = document.CreateElement("Exec");
            execXmlElement.SetAttribute("name", newMenuItemPerperty.execName);
            switch (newMenuItemPerperty.execName)
            {
                case "createObject":
                case "createObjectByName":
                    XmlElement argXmlElement = document.CreateElement("Arg");
                    XmlText argXmlTextNode = document.CreateTextNode(newMenuItemPerperty.execArg);
                    argXmlElement.AppendChild(argXmlTextNode);
                    execXmlElement.AppendChild(argXmlElement);
                    break;

                default:
                    execXmlElement.SetAttribute("arg", newMenuItemPerperty.execArg);
                    break;
            }
            return execXmlElement;
        }

        /// <summary>
        /// Returns the one character after the first '&amp;'; for example "Fi&amp;le" gives "l". It
        /// is called only when the text contains an '&amp;'.
        /// </summary>
        private static string GetShortCuts(string menuItemName)
        {
            int startIndex = menuItemName.IndexOf('&');
            string shortCuts = menuItemName.Substring(startIndex + 1, 1);
            return shortCuts;
        }

        /// <summary>
        /// Gray ForeColor is the only marker of a disabled node: it decides both this toggle and
        /// whether CreateMenuItem skips the node. A node must be selected.
        /// </summary>
        private void ChangeMenuItemStatus()
        {
            TreeNode selectedTreeNode = m_CutomMenutreeView.SelectedNode;
            if (selectedTreeNode.ForeColor == Color.Gray)
            {
                EnableMenuItem(selectedTreeNode);
            }
            else
            {
                DisableMenuItem(selectedTreeNode);
            }
        }

        /// <summary>
        /// Grays the node, then grays new ancestors upward while each has this branch as its only
        /// child, stopping at the first embedded ancestor or at one with other children. Then it
        /// grays all descendants. Example: new A &gt; new B &gt; new C: disabling C also grays B
        /// and A, but if A has a second child, only B is grayed.
        /// </summary>
        private void DisableMenuItem(TreeNode treeNode)
        {
            treeNode.ForeColor = Color.Gray;
            for (TreeNode parenetNode = treeNode.Parent; parenetNode != null; parenetNode = parenetNode.Parent)
            {
                if (parenetNode.ImageIndex == (int)MenuItemType.EmbeddedMenuItem)
                {
                    break;
                }

                if (parenetNode.Nodes.Count == 1)
                {
                    parenetNode.ForeColor = Color.Gray;
                }
                else
                {
                    break;
                }
            }

            foreach (TreeNode childNode in treeNode.Nodes)
            {
                DisableMenuItem(childNode);
            }

        }

        /// <summary>
        /// Restores the root's color on the node, on every new ancestor up to the first embedded
        /// one (whatever their other children), and on all descendants. An enabled item therefore
        /// never sits under a grayed menu that would be skipped when saving.
        /// </summary>
        private void EnableMenuItem(TreeNode treeNode)
        {
            treeNode.ForeColor = m_CutomMenutreeView.Nodes[0].ForeColor;

            for (TreeNode parenetNode = treeNode.Parent; parenetNode != null; parenetNode = parenetNode.Parent)
            {
                if (parenetNode.ImageIndex == (int)MenuItemType.EmbeddedMenuItem)
                {
                    break;
                }

                parenetNode.ForeColor = m_CutomMenutreeView.Nodes[0].ForeColor;
            }

            foreach (TreeNode childNode in treeNode.Nodes)
            {
                EnableChildMenuItem(childNode);
            }
        }

        /// <summary>
        /// Only walks downward, so ancestors are not revisited for every descendant.
        /// </summary>
        private void EnableChildMenuItem(TreeNode treeNode)
        {
            treeNode.ForeColor = m_CutomMenutreeView.Nodes[0].ForeColor;

            foreach (TreeNode childNode in treeNode.Nodes)
            {
                EnableChildMenuItem(childNode);
            }
        }

        /// <summary>
        /// Removes the selected node with its subtree. Embedded nodes are protected only because
        /// AssignEmbeddedMenuContextMenu hides the delete item and disables the delete button, and
        /// the Delete key checks that button.
        /// </summary>
        private void DeleteMenuItem()
        {
            TreeNode selectedTreeNode = m_CutomMenutreeView.SelectedNode;
            selectedTreeNode.Remove();
        }

        /// <summary>
        /// Places a loaded item by its dotted path, skipping part 0, the root name. Each part moves
        /// down to the child whose generated name matches; a part equal to the end marker appends
        /// the item to the current node and returns. After all parts, parentTreeNode is the target,
        /// and the item is inserted at its index, just before it. Example: "MainMenu.File.Save"
        /// goes down to File, then Save, and inserts before Save.
        /// </summary>
        private void InsertExistMenuItem(TreeNode menuItemTree, string insertionPoints)
        {
            string[] nameList = insertionPoints.Split('.');
            TreeNode parentTreeNode = m_CutomMenutreeView.Nodes[0];

            for (int i = 1; i < nameList.Length; i++)
            {
                // Only the path part is upper-cased before the comparison; the end marker is used
                // as stored in the resources.
                if (nameList[i].ToUpper() == Resources.CustomMenu_Insert_End)
                {
                    parentTreeNode.Nodes.Add(menuItemTree);
                    return;
                }

                // When no child matches, parentTreeNode stays the same, and the next part is
                // searched at that same level.
                foreach (TreeNode node in parentTreeNode.Nodes)
                {
                    string menuName = MenuItemInfo.GenerateNameFromMenuText(node.Text);
                    if (nameList[i] == menuName)
                    {
                        parentTreeNode = node;
                        break;
                    }
                }
            }
            int insertIndex = parentTreeNode.Index;
            parentTreeNode.Parent.Nodes.Insert(insertIndex, menuItemTree);
        }

        /// <summary>
        /// Inserts a new item directly after the selected node, under the same parent, with default
        /// properties from the resources. The new node is then selected.
        /// </summary>
        private void InsertMenuItem()
        {
            string newMenuItemName = GenerateNewMenuName();

            TreeNode newMenuItemTree = new TreeNode(newMenuItemName);
            TreeNode selectedMenuItemTree = m_CutomMenutreeView.SelectedNode;

            // Declared without new, so C# requires every field to be assigned before the value is
            // stored. All eleven fields are set below; a field added to the struct must also be
            // set here.
            MenuItemProperty newMenuItemPerperty;
            newMenuItemPerperty.name = selectedMenuItemTree.Text;
            newMenuItemPerperty.visibleWhen = Resources.CustomMenuEditor_VisibleWhen;
            newMenuItemPerperty.description = Resources.CustomMenuEditor_Description;
            newMenuItemPerperty.execName = Resources.CustomMenuEditor_ExecName;
            newMenuItemPerperty.execArg = Resources.CustomMenuEditor_getDevicesFrom_ExecArg;
            newMenuItemPerperty.IsSeparator = false;
            newMenuItemPerperty.getDevicesFromArg = Resources.CustomMenuEditor_getDevicesFrom_ExecArg;
            newMenuItemPerperty.helpArg = Resources.CustomMenuEditor_help_ExecArg;
            newMenuItemPerperty.createObjectArg = Resources.CustomMenuEditor_createObject_ExecArg;
            newMenuItemPerperty.createObjectByNameArg = Resources.CustomMenuEditor_createObjectByName_ExecArg;
            newMenuItemPerperty.createProcessArg = Resources.CustomMenuEditor_createProcess_ExecArg;

            newMenuItemTree.Tag = newMenuItemPerperty;
            newMenuItemTree.ImageIndex = (int)MenuItemType.NewMenuItem;
            newMenuItemTree.SelectedImageIndex = (int)MenuItemType.NewMenuItem;

            // Uses the selected node's Parent, which is null only on the root. The root's context
            // menu and toolbar never enable plain insert.
            int index = selectedMenuItemTree.Index + 1;

            selectedMenuItemTree.Parent.Nodes.Insert(index, newMenuItemTree);
            // Selecting the new node raises AfterSelect, which refreshes the context menu, the
            // property panel and the move buttons for it.
            m_CutomMenutreeView.SelectedNode = newMenuItemTree;
        }

        /// <summary>
        /// Finds the first "newMenuItemN" not used by a sibling. Each time a sibling has the
        /// candidate text, the number after the prefix is parsed and increased, and the scan starts
        /// again. Example: with newMenuItem1 and newMenuItem2 present, it returns newMenuItem3.
        /// </summary>
        private string GenerateNewMenuName()
        {
            TreeNode selectedMenuItemTree = m_CutomMenutreeView.SelectedNode;
            TreeNode ParentTreeNode = selectedMenuItemTree.Parent;
            bool isDuplicate = false;

            string newMenuItemName = "newMenuItem1";
            do
            {
                isDuplicate = false;
                foreach (TreeNode treeNode in ParentTreeNode.Nodes)
                {
                    if (treeNode.Text == newMenuItemName)
                    {
                        isDuplicate = true;
                        int v = "newMenuItem".Length;
                        int count = Int32.Parse(newMenuItemName.Substring(v)) + 1;
                        newMenuItemName = "newMenuItem" + count.ToString();
                        break;
                    }
                }
            } while (isDuplicate == true);
            return newMenuItemName;
        }

        /// <summary>
        /// Appends the new item as the selected node's last child. If the selected node is new, it
        /// now has children, so its own properties are no longer shown or saved.
        /// </summary>
        private void InsertSubmenuItem()
        {
            string newMenuItemName = GenerateNewSubMenuName();

            TreeNode newMenuItemTree = new TreeNode(newMenuItemName);
            TreeNode selectedMenuItemTree = m_CutomMenutreeView.SelectedNode;

            MenuItemProperty newMenuItemPerperty;
            newMenuItemPerperty.name = selectedMenuItemTree.Text;
            newMenuItemPerperty.visibleWhen = Resources.CustomMenuEditor_VisibleWhen;
            newMenuItemPerperty.description = Resources.CustomMenuEditor_Description;
            newMenuItemPerperty.execName = Resources.CustomMenuEditor_ExecName;
            newMenuItemPerperty.execArg = Resources.CustomMenuEditor_getDevicesFrom_ExecArg;
            newMenuItemPerperty.IsSeparator = false;
            newMenuItemPerperty.getDevicesFromArg = Resources.CustomMenuEditor_getDevicesFrom_ExecArg;
            newMenuItemPerperty.helpArg = Resources.CustomMenuEditor_help_ExecArg;
            newMenuItemPerperty.createObjectArg = Resources.CustomMenuEditor_createObject_ExecArg;
            newMenuItemPerperty.createObjectByNameArg = Resources.CustomMenuEditor_createObjectByName_ExecArg;
            newMenuItemPerperty.createProcessArg = Resources.CustomMenuEditor_createProcess_ExecArg;

            newMenuItemTree.Tag = newMenuItemPerperty;
            newMenuItemTree.ImageIndex = (int)MenuItemType.NewMenuItem;
            newMenuItemTree.SelectedImageIndex = (int)MenuItemType.NewMenuItem;

            selectedMenuItemTree.Nodes.Add(newMenuItemTree);
            m_CutomMenutreeView.SelectedNode = newMenuItemTree;
        }

        /// <summary>
        /// Same search as GenerateNewMenuName, with the prefix "newSubMenuItem" and over the
        /// selected node's children, where the new item will go.
        /// </summary>
        private string GenerateNewSubMenuName()
        {
            TreeNode selectedMenuItemTree = m_CutomMenutreeView.SelectedNode;
            bool isDuplicate = false;

            string newMenuItemName = "newSubMenuItem1";
            do
            {
                isDuplicate = false;
                foreach (TreeNode treeNode in selectedMenuItemTree.Nodes)
                {
                    if (treeNode.Text == newMenuItemName)
                    {
                        isDuplicate = true;
                        int v = "newSubMenuItem".Length;
                        int count = Int32.Parse(newMenuItemName.Substring(v)) + 1;
                        newMenuItemName = "newSubMenuItem" + count.ToString();
                        break;
                    }
                }
            } while (isDuplicate == true);

            return newMenuItemName;
        }

        /// <summary>
        /// Adds a new separator just after the selected node. On the root, which has no Parent,
        /// nothing is inserted; CheckInsertSeparatorStatus never allows the command there anyway.
        /// </summary>
        private void InsertSeparator()
        {
            TreeNode newMenuItemTree = new TreeNode(Resources.CustomMenu_Separator);
            TreeNode selectedMenuItemTree = m_CutomMenutreeView.SelectedNode;

            MenuItemProperty newMenuItemPerperty = new MenuItemProperty();
            newMenuItemPerperty.IsSeparator = true;

            newMenuItemTree.Tag = newMenuItemPerperty;
            newMenuItemTree.ImageIndex = (int)MenuItemType.NewMenuItem;
            newMenuItemTree.SelectedImageIndex = (int)MenuItemType.NewMenuItem;

            if (selectedMenuItemTree.Parent != null)
            {
                int index = selectedMenuItemTree.Index + 1;
                selectedMenuItemTree.Parent.Nodes.Insert(index, newMenuItemTree);
            }

            m_CutomMenutreeView.SelectedNode = newMenuItemTree;
        }

        /// <summary>
        /// LabelEdit is switched on only for this edit and off again in AfterLabelEdit, so a click
        /// on a label cannot start an edit by itself.
        /// </summary>
        private void RenameMenuItem()
        {
            TreeNode selectedTreeNode = m_CutomMenutreeView.SelectedNode;
            m_CutomMenutreeView.LabelEdit = true;

            if (!selectedTreeNode.IsEditing)
            {
                selectedTreeNode.BeginEdit();
            }
        }

        /// <summary>
        /// TreeView passes a null Label when the edit ends with no change or is cancelled, and the
        /// handler then returns. Otherwise the text is trimmed and rejected, with a message and a
        /// fresh edit, if it is empty or matches a sibling; accepted text is stored in its trimmed
        /// form.
        /// </summary>
        private void m_CutomMenutreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (e.Label == null)
            {
                return;
            }

            string nodeName = e.Label.Trim();

            if (nodeName.Length > 0)
            {
                if (IsDuplicateName(nodeName))
                {
                    e.CancelEdit = true;

                    string messageInfo = string.Format(Resources.CustomMenu_DuplicateName, nodeName);
                    MessageBox.Show(messageInfo, Resources.CustomMenu_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Node.BeginEdit();
                }
                else
                {
                    e.Node.Text = nodeName;
                    e.Node.EndEdit(false);
                }
            }
            else
            {
                e.CancelEdit = true;
                MessageBox.Show(Resources.CustomMenu_Empty, Resources.CustomMenu_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Node.BeginEdit();
            }
            m_CutomMenutreeView.LabelEdit = false;
        }

        /// <summary>
        /// Checks the name against the selected node's siblings, leaving out the node itself, with
        /// an exact, case-sensitive comparison. The selected node must have a parent; renaming is
        /// enabled only on new nodes, which always have one.
        /// </summary>
        private bool IsDuplicateName(string name)
        {
            TreeNode selectedTreeNode = m_CutomMenutreeView.SelectedNode;
            TreeNode parenetTree = selectedTreeNode.Parent;
            foreach (TreeNode treeNode in parenetTree.Nodes)
            {
                if ((treeNode.Text == name) && (selectedTreeNode != treeNode))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike the other overload, this one includes the given node among the compared siblings.
        /// The move handlers use it to test the level a node is about to join by passing a node
        /// already at that level.
        /// </summary>
        private static bool IsDuplicateName(TreeNode node, string name)
        {
            TreeNode parenetTree = node.Parent;
            foreach (TreeNode treeNode in parenetTree.Nodes)
            {
                if (treeNode.Text == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Order of the refresh: commands first, then the panel contents, then the move buttons and
        /// Browse.
        /// </summary>
        private void m_CutomMenutreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            AssignContextMenu();
            UpdateMenuItemPropertyButtonStatus();
            UpdateClickButtonStatus();
        }

        /// <summary>
        /// Embedded nodes cannot move. A separator moves only up or down, and only toward a new
        /// neighbour, so it never passes a built-in item. Other new nodes may move up or down when
        /// a sibling exists in that direction, left unless they are top-level, and right under the
        /// CheckButtonRightStatus rule.
        /// </summary>
        private void UpdateClickButtonStatus()
        {
            TreeNode selectedTreeNode = m_CutomMenutreeView.SelectedNode;
            if (selectedTreeNode.ImageIndex == (int)MenuItemType.EmbeddedMenuItem)
            {
                m_buttonUp.Enabled = false;
                m_buttonDown.Enabled = false;
                m_buttonLeft.Enabled = false;
                m_buttonRight.Enabled = false;
            }
            else if (((MenuItemProperty)selectedTreeNode.Tag).IsSeparator)
            {
                m_buttonLeft.Enabled = false;
                m_buttonRight.Enabled = false;

                if (!CheckUpStatusForSeparator())
                {
                    m_buttonUp.Enabled = false;
                }
                else
                {
                    m_buttonUp.Enabled = true;
                }

                if (!CheckDownStatusForSeparator())
                {
                    m_buttonDown.Enabled = false;
                }
                else
                {
                    m_buttonDown.Enabled = true;
                }
            }
            else
            {
                if (selectedTreeNode.PrevNode == null)
                {
                    m_buttonUp.Enabled = false;
                }
                else
                {
                    m_buttonUp.Enabled = true;
                }

                if (selectedTreeNode.NextNode == null)
                {
                    m_buttonDown.Enabled = false;
                }
                else
                {
                    m_buttonDown.Enabled = true;
                }

                TreeNode parentTreeNode = selectedTreeNode.Parent;
                // A parent without a Parent is the root, so the node is a top-level menu, and
                // moving it left would leave no parent level to join.
                if (parentTreeNode.Parent == null)
                {
                    m_buttonLeft.Enabled = false;
                }
                else
                {
                    m_buttonLeft.Enabled = true;
                }

                if (CheckButtonRightStatus())
                {
                    m_buttonRight.Enabled = true;
                }
                else
                {
                    m_buttonRight.Enabled = false;
                }
            }
            UpdateBrowseStatus();
        }

        /// <summary>
        /// Moving right needs a previous sibling that can take the node as a child: an embedded one
        /// only if it already has children, and a new one only if its text is not the separator
        /// text.
        /// </summary>
        private bool CheckButtonRightStatus()
        {
            TreeNode selectedTreeNode = m_CutomMenutreeView.SelectedNode;
            TreeNode preNode = selectedTreeNode.PrevNode;

            if (preNode != null)
            {
                if ((preNode.ImageIndex == (int)MenuItemType.EmbeddedMenuItem) && preNode.Name != Resources.CustomMenu_Separator)
                {
                    if (preNode.Nodes.Count > 0)
                    {
                        return true;
                    }
                }
                else if (preNode.Text != Resources.CustomMenu_Separator)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A separator may move up only past a new node, which keeps it from passing a built-in
        /// item.
        /// </summary>
        private bool CheckUpStatusForSeparator()
        {
            TreeNode selectedTreeNode = m_CutomMenutreeView.SelectedNode;
            TreeNode prevNode = selectedTreeNode.PrevNode;

            if ((prevNode != null) && (prevNode.ImageIndex == (int)MenuItemType.NewMenuItem))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The downward counterpart of CheckUpStatusForSeparator, looking at the next sibling
        /// instead.
        /// </summary>
        private bool CheckDownStatusForSeparator()
        {
            TreeNode selectedTreeNode = m_CutomMenutreeView.SelectedNode;
            TreeNode nextNode = selectedTreeNode.NextNode;

            if ((nextNode != null) && (nextNode.ImageIndex == (int)MenuItemType.NewMenuItem))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The panel is disabled and cleared for embedded nodes and for any node with children,
        /// because only new leaves carry saved properties. For separators the panel is disabled and
        /// the method returns early.
        /// </summary>
        private void UpdateMenuItemPropertyButtonStatus()
        {
            TreeNode selectedTreeNode = m_CutomMenutreeView.SelectedNode;
            if ((selectedTreeNode.ImageIndex == (int)MenuItemType.EmbeddedMenuItem) || (selectedTreeNode.Nodes.Count > 0))
            {
                m_comboBoxVisibleWhen.Text = string.Empty;
                m_textBoxDescription.Text = string.Empty;
                m_comboBoxExecName.Text = string.Empty;
                m_textBoxExecArg.Text = string.Empty;
                m_groupBoxProperty.Enabled = false;
                m_groupBoxProperty.Text = Resources.CustomMenuCreator_PropertyNotEditable;
            }
            else
            {
                MenuItemProperty newMenuItemPerperty = (MenuItemProperty)selectedTreeNode.Tag;
                if (newMenuItemPerperty.IsSeparator)
                {
                    m_groupBoxProperty.Enabled = false;
                    m_groupBoxProperty.Text = Resources.CustomMenuCreator_PropertyNotEditable;
                    return;
                }

                m_comboBoxVisibleWhen.Text = newMenuItemPerperty.visibleWhen;
                m_textBoxDescription.Text = newMenuItemPerperty.description;
                m_comboBoxExecName.Text = newMenuItemPerperty.execName;
                m_groupBoxProperty.Text = "Properties";

                // Shows the argument kept for the current command; a command name not in this list
                // leaves the argument box as it was.
                switch (m_comboBoxExecName.Text)
                {
                    case "getDevicesFrom": m_textBoxExecArg.Text = newMenuItemPerperty.getDevicesFromArg;
                        break;
                    case "help": m_textBoxExecArg.Text = newMenuItemPerperty.helpArg;
                        break;
                    case "createObject": m_textBoxExecArg.Text = newMenuItemPerperty.createObjectArg;
                        break;
                    case "createObjectByName": m_textBoxExecArg.Text = newMenuItemPerperty.createObjectByNameArg;
                        break;
                    case "createProcess": m_textBoxExecArg.Text = newMenuItemPerperty.createProcessArg;
                        break;
                    default:
                        break;
                }
                m_groupBoxProperty.Enabled = true;
            }
        }

        /// <summary>
        /// Copies the panel back into the selected node's Tag. MenuItemProperty is a struct, so the
        /// cast gives an unboxed copy; the edits are stored only by the final assignment to Tag.
        /// </summary>
        private void UpdateMenuTreeTagStatus()
        {
            TreeNode selectedTreeNode = m_CutomMenutreeView.SelectedNode;

            if (selectedTreeNode.ImageIndex != (int)MenuItemType.EmbeddedMenuItem)
            {
                MenuItemProperty newMenuItemPerperty = (MenuItemProperty)selectedTreeNode.Tag;
                newMenuItemPerperty.execName = m_comboBoxExecName.Text;
                // Only the current command's own argument field is overwritten, and execArg
                // mirrors it. The other commands keep their last values, so switching the combo
                // back restores what was typed earlier.
                switch (newMenuItemPerperty.execName)
                {
                    case "getDevicesFrom": newMenuItemPerperty.getDevicesFromArg = m_textBoxExecArg.Text;
                        newMenuItemPerperty.execArg = newMenuItemPerperty.getDevicesFromArg;
                        break;
                    case "help": newMenuItemPerperty.helpArg = m_textBoxExecArg.Text;
                        newMenuItemPerperty.execArg = newMenuItemPerperty.helpArg;
                        break;
                    case "createObject": newMenuItemPerperty.createObjectArg = m_textBoxExecArg.Text;
                        newMenuItemPerperty.execArg = newMenuItemPerperty.createObjectArg;
                        break;
                    case "createObjectByName": newMenuItemPerperty.createObjectByNameArg = m_textBoxExecArg.Text;
                        newMenuItemPerperty.execArg = newMenuItemPerperty.createObjectByNameArg;
                        break;
                    case "createProcess": newMenuItemPerperty.createProcessArg = m_textBoxExecArg.Text;
                        newMenuItemPerperty.execArg = newMenuItemPerperty.createProcessArg;
                        break;
                    default:
                        break;
                }

                newMenuItemPerperty.description = m_textBoxDescription.Text;
                newMenuItemPerperty.visibleWhen = m_comboBoxVisibleWhen.Text;
                selectedTreeNode.Tag = newMenuItemPerperty;
            }
        }

        private void AssignContextMenu()
        {
            TreeNode selectedTreeNode = m_CutomMenutreeView.SelectedNode;

            if (selectedTreeNode.ImageIndex == (int)MenuItemType.EmbeddedMenuItem)
            {
                //base menu
                AssignEmbeddedMenuContextMenu();
            }
            else
            {
                //custom menu
                AssignNewMenuContextMenu();
            }
        }

        /// <summary>
        /// Context-menu items are addressed by position, in the order added in InitializeComponent:
        /// 0 insert item, 1 insert submenu, 2 insert separator, 3 rename, 4 disable or enable, 5
        /// delete. Reordering them there changes what each index here switches.
        /// </summary>
        private void AssignNewMenuContextMenu()
        {
            TreeNode selectedTreeNode = m_CutomMenutreeView.SelectedNode;

            // Item 4's caption and the Change button's image and tooltip follow the node's gray
            // state, so the command reads as the opposite of the current state.
            m_contextMenuStrip.Items[4].Visible = true;
            if (selectedTreeNode.ForeColor == Color.Gray)
            {
                m_contextMenuStrip.Items[4].Text = "Enable";
                m_buttonChange.Image = Properties.Resources.bmpPass;
                m_buttonChange.ToolTipText = Resources.CustomMenuCreator_Enable_ToolTipText;
                m_buttonChange.Enabled = true;
            }
            else
            {
                m_contextMenuStrip.Items[4].Text = "Disable";
                m_buttonChange.Image = Properties.Resources.bmpDisable;
                m_buttonChange.ToolTipText = Resources.CustomMenuCreator_Disable_ToolTipText;
                m_buttonChange.Enabled = true;
            }

            // A separator offers only enable or disable and delete; inserting and renaming are
            // hidden.
            if (selectedTreeNode.Text == Resources.CustomMenu_Separator)
            {
                m_contextMenuStrip.Items[0].Visible = false;
                m_buttonAddMenu.Enabled = false;
                m_contextMenuStrip.Items[1].Visible = false;
                m_buttonAddSubMenu.Enabled = false;
                m_contextMenuStrip.Items[2].Visible = false;
                m_buttonAddSeparator.Enabled = false;
                m_contextMenuStrip.Items[3].Visible = false;
                m_buttonRename.Enabled = false;
                m_contextMenuStrip.Items[5].Visible = true;
                m_buttonDelete.Enabled = true;
            }
            else
            {
                m_contextMenuStrip.Items[0].Visible = true;
                m_buttonAddMenu.Enabled = true;
                m_contextMenuStrip.Items[1].Visible = true;
                m_buttonAddSubMenu.Enabled = true;
                m_contextMenuStrip.Items[2].Visible = true;
                m_buttonAddSeparator.Enabled = true;
                m_contextMenuStrip.Items[3].Visible = true;
                m_buttonRename.Enabled = true;
                m_contextMenuStrip.Items[5].Visible = true;
                m_buttonDelete.Enabled = true;

                            
                // Inserting a separator is further limited by CheckInsertSeparatorStatus, so two
                // separators can never be adjacent.
                if (!CheckInsertSeparatorStatus())
                {
                    m_contextMenuStrip.Items[2].Visible = false;
                    m_buttonAddSeparator.Enabled = false;
                }

                // A disabled node cannot get a new submenu item.
                if (selectedTreeNode.ForeColor == Color.Gray)
                {
                    m_contextMenuStrip.Items[1].Visible = false;
                    m_buttonAddSubMenu.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Starts with every editing button disabled and enables each one only when its menu item
        /// is shown. The items are matched by caption, and the captions come from the form's
        /// resources, so an item whose caption differs falls to the default case and is hidden.
        /// </summary>
        private void AssignEmbeddedMenuContextMenu()
        {
            m_buttonRename.Enabled = false;
            m_buttonChange.Enabled = false;
            m_buttonAddMenu.Enabled = false;
            m_buttonAddSubMenu.Enabled = false;
            m_buttonAddSeparator.Enabled = false;
            m_buttonDelete.Enabled = false;
            m_buttonChange.ToolTipText = Resources.CustomMenuCreator_Change_ToolTipText;

            TreeNode selectedTreeNode = m_CutomMenutreeView.SelectedNode;

            // On the root, only inserting a submenu item, which adds a top-level menu, and the
            // separator rule apply; for the root that rule always returns false.
            if (null == selectedTreeNode.Parent)
            {
                foreach (ToolStripItem toolStripItem in m_contextMenuStrip.Items)
                {
                    switch (toolStripItem.Text)
                    {
                        case "Insert Submenu Item":
                            toolStripItem.Visible = true;
                            m_buttonAddSubMenu.Enabled = true;
                            break;
                        case "Insert Separator":
                            if (CheckInsertSeparatorStatus())
                            {
                                toolStripItem.Visible = true;
                                m_buttonAddSeparator.Enabled = true;
                            }
                            else
                            {
                                toolStripItem.Visible = false;
                            }
                            break;
                        default:
                            toolStripItem.Visible = false;
                            break;
                    }
                }
            }
            else
            {
                foreach (ToolStripItem toolStripItem in m_contextMenuStrip.Items)
                {
                    switch (toolStripItem.Text)
                    {
                        case "Insert Submenu Item":
                            // A built-in item can take a new child only if it already has
                            // children, so new items go only into existing built-in submenus.
                            if (selectedTreeNode.Nodes.Count > 0)
                            {
                                toolStripItem.Visible = true;
                                m_buttonAddSubMenu.Enabled = true;
                            }
                            else
                            {
                                toolStripItem.Visible = false;
                            }
                            break;
                        case "Insert Menu Item":
                            toolStripItem.Visible = true;
                            m_buttonAddMenu.Enabled = true;
                            break;
                        case "Insert Separator":
                            if (CheckInsertSeparatorStatus())
                            {
                                toolStripItem.Visible = true;
                                m_buttonAddSeparator.Enabled = true;
                            }
                            else
                            {
                                toolStripItem.Visible = false;
                            }
                            break;
                        default:
                            toolStripItem.Visible = false;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Top-level entries under "MainMenu" never get a separator. A new node allows one only
        /// when a non-separator sibling follows. A built-in node allows one only when the next
        /// sibling is a new non-separator. Example: File &gt; [Open embedded, newMenuItem1 new]:
        /// Open allows it, while newMenuItem1, being last, does not.
        /// </summary>
        private bool CheckInsertSeparatorStatus()
        {
            TreeNode selectedTreeNode = m_CutomMenutreeView.SelectedNode;
            if ((selectedTreeNode.Parent != null) && (selectedTreeNode.Parent.Text == "MainMenu"))
            {
                return false;
            }

            if (selectedTreeNode.ImageIndex == (int)MenuItemType.NewMenuItem)
            {
                if ((selectedTreeNode.NextNode != null) && (selectedTreeNode.NextNode.Text != Resources.CustomMenu_Separator))
                {
                    return true;
                }
            }
            else if ((selectedTreeNode.Text != Resources.CustomMenu_Separator) &&
                    (selectedTreeNode.NextNode != null) && (selectedTreeNode.NextNode.ImageIndex == (int)MenuItemType.NewMenuItem))
            {
                if ((selectedTreeNode.NextNode.Text != Resources.CustomMenu_Separator))
                {
                    return true;
                }
            }
            return false;
        }

        private void insertMenuItemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InsertMenuItem();
        }

        private void insertSubmenuItemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InsertSubmenuItem();
        }

        private void insertSeparatorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InsertSeparator();
        }

        private void renameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RenameMenuItem();
        }

        private void delToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteMenuItem();
        }

        private void disableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ChangeMenuItemStatus();
        }

        /// <summary>
        /// The previous sibling's index is read before removal, so reinserting at it puts the node
        /// just above that sibling. Example: [A,B,C] with C selected: B's index is 1; C is removed
        /// and reinserted at 1, giving [A,C,B].
        /// </summary>
        private void MoveUp()
        {
            TreeNode selectedTreeNode = m_CutomMenutreeView.SelectedNode;

            TreeNode parentTreeNode = selectedTreeNode.Parent;
            TreeNode preNode = selectedTreeNode.PrevNode;

            int index = preNode.Index;
            selectedTreeNode.Remove();

            parentTreeNode.Nodes.Insert(index, selectedTreeNode);

            m_CutomMenutreeView.SelectedNode = selectedTreeNode;
        }

        /// <summary>
        /// The next sibling's index is read before removal; after removal that sibling shifts up
        /// one place, so inserting at the old index puts the node just below it. Example: [A,B,C]
        /// with A selected: B's index is 1; A is removed, giving [B,C]; inserting at 1 gives
        /// [B,A,C].
        /// </summary>
        private void MoveDown()
        {
            TreeNode selectedTreeNode = m_CutomMenutreeView.SelectedNode;

            TreeNode parentTreeNode = selectedTreeNode.Parent;
            TreeNode nextNode = selectedTreeNode.NextNode;

            int index = nextNode.Index;
            selectedTreeNode.Remove();

            parentTreeNode.Nodes.Insert(index, selectedTreeNode);

            m_CutomMenutreeView.SelectedNode = selectedTreeNode;
        }

        /// <summary>
        /// The node becomes the sibling directly after its former parent, one level up. The index
        /// is read before removal; the parent itself is not moved.
        /// </summary>
        private void MoveLeft()
        {
            TreeNode selectedTreeNode = m_CutomMenutreeView.SelectedNode;

            TreeNode parentTreeNode = selectedTreeNode.Parent;
            TreeNode grandpaTreeNode = parentTreeNode.Parent;

            int index = parentTreeNode.Index + 1;

            selectedTreeNode.Remove();

            grandpaTreeNode.Nodes.Insert(index, selectedTreeNode);

            m_CutomMenutreeView.SelectedNode = selectedTreeNode;
        }


        /// <summary>
        /// The node becomes the last child of its previous sibling. Both branches give the same
        /// result, since LastNode.Index + 1 equals the child count.
        /// </summary>
        private void MoveRight()
        {
            TreeNode selectedTreeNode = m_CutomMenutreeView.SelectedNode;
            TreeNode preNode = selectedTreeNode.PrevNode;

            int index = 0;
            if (preNode.Nodes.Count == 0)
            {
                selectedTreeNode.Remove();
                preNode.Nodes.Add(selectedTreeNode);
            }
            else
            {
                index = preNode.LastNode.Index + 1;
                selectedTreeNode.Remove();
                preNode.Nodes.Insert(index, selectedTreeNode);

            }
            m_CutomMenutreeView.SelectedNode = selectedTreeNode;
        }


        /// <summary>
        /// Up is enabled only when there is a node to swap with, so MoveUp can rely on PrevNode.
        /// </summary>
        private void m_buttonUp_Click(object sender, EventArgs e)
        {
            MoveUp();
        }

        private void m_buttonDown_Click(object sender, EventArgs e)
        {
            MoveDown();
        }

        /// <summary>
        /// Refuses the move when the grandparent level already has an item with this text. Passing
        /// the parent checks the parent's own siblings, which is the level the node would join.
        /// </summary>
        private void m_buttonLeft_Click(object sender, EventArgs e)
        {
            string menuName = m_CutomMenutreeView.SelectedNode.Text;
            if (IsDuplicateName(m_CutomMenutreeView.SelectedNode.Parent, menuName))
            {
                string messageInfo = string.Format(Resources.CustomMenuEditor_CannotMove, menuName);
                MessageBox.Show(messageInfo, Resources.CustomMenu_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                MoveLeft();
            }
        }

        /// <summary>
        /// An empty previous sibling cannot clash, so the move goes ahead at once; otherwise the
        /// name is checked against that sibling's children through its last child.
        /// </summary>
        private void m_buttonRight_Click(object sender, EventArgs e)
        {
            string menuName = m_CutomMenutreeView.SelectedNode.Text;
            if (m_CutomMenutreeView.SelectedNode.PrevNode.Nodes.Count == 0)
            {
                MoveRight();
            }
            else if (IsDuplicateName(m_CutomMenutreeView.SelectedNode.PrevNode.LastNode, menuName))
            {
                string messageInfo = string.Format(Resources.CustomMenuEditor_CannotMove, menuName);
                MessageBox.Show(messageInfo, Resources.CustomMenu_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                MoveRight();
            }
        }

        /// <summary>
        /// Builds and saves, but leaves the dialog open; the result of SaveDocument is not used
        /// here.
        /// </summary>
        private void m_buttonOK_Click(object sender, EventArgs e)
        {
            CreateXmlDocument();
            SaveDocument();          
        }

        private void m_buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Selects the clicked node, including on right-click, so the context menu, whose commands
        /// all act on SelectedNode, works on the node under the pointer.
        /// </summary>
        private void m_CutomMenutreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            m_CutomMenutreeView.SelectedNode = e.Node;
            AssignContextMenu();
            UpdateClickButtonStatus();
        }

        private void m_buttonDelete_Click(object sender, EventArgs e)
        {
            DeleteMenuItem();
        }

        private void m_buttonOpenFile_Click(object sender, EventArgs e)
        {
            // Offers to save only when new nodes exist. Cancel stops the open. Yes builds and
            // saves, and stops if saving throws. No discards the new nodes.
            if (IfHasNewMenuItems(m_CutomMenutreeView.Nodes[0]))
            {
                DialogResult result;
                if (string.IsNullOrEmpty(m_fileName))
                {
                    result = MessageBox.Show(Properties.Resources.CustomMenuEditor_SaveCustomMenuFmt1, "CustomMenu Editor",
                                            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    string messageInfo = string.Format(Properties.Resources.CustomMenuEditor_SaveCustomMenuFmt2, m_fileName);
                    result = MessageBox.Show(messageInfo, "CustomMenu Editor", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }

                switch (result)
                {
                    case DialogResult.Cancel:
                        return;
                    case DialogResult.Yes:
                        CreateXmlDocument();
                        if (SaveDocument() == false)
                        {
                            return;
                        }
                        break;
                    case DialogResult.No:
                        break;
                }
            }

            m_openFileDialog.InitialDirectory = m_addButtonDefaultDir;
            m_openFileDialog.FileName = string.Empty;
            if (m_openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // All new nodes are removed before loading, so the chosen file replaces the
                // current custom items.
                RemoveNewMenuItems(this.m_CutomMenutreeView.Nodes[0]);

                string filePath = m_openFileDialog.FileName;
                // The folder and path are recorded before parsing, so a file that fails to parse
                // is still remembered.
                m_addButtonDefaultDir = System.IO.Path.GetDirectoryName(filePath);
                m_fileName = filePath;
                try
                {
                    FileInfo fileInfo = new FileInfo(filePath);
                    XMLMenuParser parser = new XMLMenuParser();
                    Collection<MenuItemInfo> newMenuItemInfoCollection = parser.Parse(fileInfo);

                    foreach (MenuItemInfo menuItem in newMenuItemInfoCollection)
                    {
                        string InsertPoint = menuItem.InsertionPoint;
                        TreeNode menuItemTree = GetExistMenuItemTree(menuItem);
                        InsertExistMenuItem(menuItemTree, InsertPoint);
                    }
                }
                catch (Exception ex)
                {
                    string messageInfo = string.Format(Properties.Resources.MenuParse_LoadCustomFailedFmt2, filePath, ex.Message);
                    MessageBox.Show(messageInfo, Resources.CustomMenu_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }         
        }

        /// <summary>
        /// Picks an argument file for the current command. The file-type filter is set only for the
        /// commands at combo positions 0 and 4; for the others it keeps its previous value,
        /// although UpdateBrowseStatus enables Browse only for those two.
        /// </summary>
        private void m_buttonBrowse_Click(object sender, EventArgs e)
        {
            string ExcutablePath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            m_openFileDialogArg.InitialDirectory = m_browseButtonDefaultDir;

            if (string.Equals(m_comboBoxExecName.Text, m_comboBoxExecName.Items[0].ToString()))
            {
                m_openFileDialogArg.Filter = "VEE Files (*.vee)|*.vee|All files (*.*)|*.*";
            }
            else if (string.Equals(m_comboBoxExecName.Text, m_comboBoxExecName.Items[4].ToString()))
            {
                m_openFileDialogArg.Filter = "Executable Files (*.exe)|*.exe|All files (*.*)|*.*";
            }


            m_openFileDialogArg.FileName = string.Empty;
            if (m_openFileDialogArg.ShowDialog() == DialogResult.OK)
            {
                string filePath = m_openFileDialogArg.FileName;
                m_browseButtonDefaultDir = m_openFileDialogArg.InitialDirectory;

                if (string.Equals(m_comboBoxExecName.Text, m_comboBoxExecName.Items[0].ToString()))
                {
                    // For the command at position 0, a path containing the program's folder is
                    // rewritten relative to "~installDir\". Example: folder C:\App and pick
                    // C:\App\lib\x.vee give "~installDir\lib\x.vee", where Length + 1 skips the
                    // backslash.
                    if (filePath.Contains(ExcutablePath))
                    {
                        filePath = "~installDir\\" + filePath.Substring(ExcutablePath.Length + 1);
                    }
                }

                m_textBoxExecArg.Text = filePath;
                // Setting Text from code does not raise KeyUp, so the Tag is updated here
                // directly.
                UpdateMenuTreeTagStatus();
            }
        }

        private void m_buttonAddMenu_Click(object sender, EventArgs e)
        {
            InsertMenuItem();
        }

        private void m_buttonAddSubMenu_Click(object sender, EventArgs e)
        {
            InsertSubmenuItem();
        }

        private void m_buttonAddSeparator_Click(object sender, EventArgs e)
        {
            InsertSeparator();
        }

        private void m_buttonRename_Click(object sender, EventArgs e)
        {
            RenameMenuItem();
        }

        /// <summary>
        /// Toggles the gray state, then sets the button's image and tooltip to the command that
        /// would undo it. The context-menu caption is refreshed on the next selection.
        /// </summary>
        private void m_buttonChange_Click(object sender, EventArgs e)
        {
            ChangeMenuItemStatus();
            TreeNode selectedTreeNode = m_CutomMenutreeView.SelectedNode;
            if (selectedTreeNode.ForeColor != Color.Gray)
            {
                m_buttonChange.Image = Properties.Resources.bmpDisable;
                m_buttonChange.ToolTipText = Resources.CustomMenuCreator_Disable_ToolTipText;
            }
            else
            {
                m_buttonChange.Image = Properties.Resources.bmpPass;
                m_buttonChange.ToolTipText = Resources.CustomMenuCreator_Enable_ToolTipText;
            }
        }
        /// <summary>
        /// The stored argument for the typed command is loaded before the Tag is written, so the
        /// box and the Tag agree when the name matches a known command.
        /// </summary>
        private void m_comboBoxExecName_KeyUp(object sender, KeyEventArgs e)
        {
            UpdateExecArg();
            UpdateMenuTreeTagStatus();
        }

        /// <summary>
        /// Choosing from the list changes only the display; the Tag is written on KeyUp or
        /// Validated.
        /// </summary>
        private void m_comboBoxExecName_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateExecArg();
            UpdateBrowseStatus();
        }

        private void m_textBoxExecArg_KeyUp(object sender, KeyEventArgs e)
        {
            UpdateMenuTreeTagStatus();
        }

        private void m_comboBoxVisibleWhen_KeyUp(object sender, KeyEventArgs e)
        {
            UpdateMenuTreeTagStatus();
        }

        private void m_textBoxDescription_KeyUp(object sender, KeyEventArgs e)
        {
            UpdateMenuTreeTagStatus();
        }

        /// <summary>
        /// On leaving the combo, the argument, the Tag and the Browse button are all brought in
        /// line with the final command name.
        /// </summary>
        private void m_comboBoxExecName_Validated(object sender, EventArgs e)
        {
            UpdateExecArg();
            UpdateMenuTreeTagStatus();
            UpdateBrowseStatus();
        }

        /// <summary>
        /// Shows the stored argument for the command named in the combo. It does nothing for
        /// embedded nodes, which have no Tag.
        /// </summary>
        private void UpdateExecArg()
        {
            TreeNode selectedTreeNode = m_CutomMenutreeView.SelectedNode;

            if (selectedTreeNode.ImageIndex == (int)MenuItemType.EmbeddedMenuItem)
            {
                return;
            }

            MenuItemProperty newMenuItemPerperty = (MenuItemProperty)selectedTreeNode.Tag;
            switch (m_comboBoxExecName.Text)
            {
                case "getDevicesFrom":
                    m_textBoxExecArg.Text = newMenuItemPerperty.getDevicesFromArg;
                    break;
                case "help":
                    m_textBoxExecArg.Text = newMenuItemPerperty.helpArg;
                    break;
                case "createObject":
                    m_textBoxExecArg.Text = newMenuItemPerperty.createObjectArg;
                    break;
                case "createObjectByName":
                    m_textBoxExecArg.Text = newMenuItemPerperty.createObjectByNameArg;
                    break;
                case "createProcess":
                    m_textBoxExecArg.Text = newMenuItemPerperty.createProcessArg;
                    break;
                default:
                    break;
            }
        }
        private void m_textBoxExecArg_Validated(object sender, EventArgs e)
        {
            UpdateMenuTreeTagStatus();
        }

        private void m_comboBoxVisibleWhen_Validated(object sender, EventArgs e)
        {
            UpdateMenuTreeTagStatus();
        }

        private void m_textBoxDescription_Validated(object sender, EventArgs e)
        {
            UpdateMenuTreeTagStatus();
        }

        /// <summary>
        /// Browse is enabled only for the commands at positions 0 and 4, the two that get file
        /// filters in the Browse handler. For embedded nodes the combo is cleared, so Browse is
        /// disabled.
        /// </summary>
        private void UpdateBrowseStatus()
        {
            if (string.Equals(m_comboBoxExecName.Text, m_comboBoxExecName.Items[0].ToString()) ||
                string.Equals(m_comboBoxExecName.Text, m_comboBoxExecName.Items[4].ToString()))
            {
                m_buttonBrowse.Enabled = true;
            }
            else
            {
                m_buttonBrowse.Enabled = false;
            }
        }


        /// <summary>
        /// Stored boxed in each new node's Tag. The per-command argument fields keep one argument
        /// for each command across combo changes; execArg is the one written to the file.
        /// </summary>
        public struct MenuItemProperty
        {
            public string name;
            public string execName;
            public string execArg;
            public string visibleWhen;
            public string description;
            public string getDevicesFromArg;
            public string helpArg;
            public string createObjectArg;
            public string createObjectByNameArg;
            public string createProcessArg;
            public bool IsSeparator;
        }

        /// <summary>
        /// KeyPreview is set on the form, so these keys reach it before the focused control. Escape
        /// closes without asking about unsaved items.
        /// </summary>
        private void CustomMenuCreator_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
            else if (e.KeyCode == Keys.F1)
            {
                VeerunNativeMethods.showHelp(c_helpTopic);
            }
        }

        /// <summary>
        /// Delete and F2 follow the toolbar buttons' enabled state, so they cannot act on built-in
        /// nodes.
        /// </summary>
        private void m_CutomMenutreeView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                if (m_buttonDelete.Enabled)
                {
                    DeleteMenuItem();
                }
            }
            else if (e.KeyCode == Keys.F2)
            {
                if (m_buttonRename.Enabled)
                {
                    RenameMenuItem();
                }
            }
        }

        private void CustomMenuCreator_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            VeerunNativeMethods.showHelp(c_helpTopic);
            // Cancelling the event stops the form from entering its default context-help mode
            // after the help topic is shown.
            e.Cancel = true;
        }
    }
}
