/*
 * A WinForms view that shows a category tree, a list of functions for the selected category and a
 * read-only description pane, and turns user actions into events for the code that drives it. That
 * code fills the tree and list through the public interface methods, which identify nodes and
 * items by key. It enables toolbar buttons through a bit mask, and the context menu copies those
 * states each time it opens. Tree events carry the path of node keys from the root. List actions
 * carry that path plus the selected item's key. Two flags connect a double-click or a drag to
 * later calls of ShowEventHandlerMessage and GetContextMenuIsClicked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.Vee.Ide.ToolWindows {
    public partial class FOBWindowControl : UserControl, IFOBWindowView {

        /// <summary>
        /// Only bits 0x80 and 0x40 are set, so SetStatusOfButtons enables only the Fob and Help
        /// buttons and disables the other eight. The constructor applies it as the starting state.
        /// </summary>
        private const ushort FOB_BTN_DISABLE = 0xC0;

        /// <summary>
        /// Set to true when a drag starts through the native drag path and cleared by
        /// ShowContextMenu. GetContextMenuIsClicked reports it in between.
        /// </summary>
        private bool m_isContextMenuOpened = false;
        /// <summary>
        /// Write-only from outside. When true, a double-click on a function arms the event handler
        /// confirmation prompt.
        /// </summary>
        private bool m_eventOnly = false;
        /// <summary>
        /// Set by a double-click in event-only mode and cleared by the next ShowEventHandlerMessage
        /// call, so the prompt appears at most once per double-click.
        /// </summary>
        private bool m_isShowEventHandlerMessage = false;
        public bool EventOnly {
            set { m_eventOnly = value; }
        }

        public event EventHandler<CategrotyTreeEventArgs> CategrotyTreeAfterSelect;
        public event EventHandler<FunctionListItemArgs> FunctionListItemSelected;
        public event EventHandler<CategrotyTreeEventArgs> CategoryNodeExpanded;
        public event EventHandler<FunctionListItemArgs> CreateFormula;
        public event EventHandler<FunctionListItemArgs> CreateGetFormula;
        public event EventHandler<FunctionListItemArgs> CreateSetFormula;
        public event EventHandler<FunctionListItemArgs> CreateCall;
        public event EventHandler<FunctionListItemArgs> CreateSelect;
        public event EventHandler<FunctionListItemArgs> CreateEvent;
        public event EventHandler<CategrotyTreeEventArgs> CallDotNetBuilder;
        public event EventHandler<FunctionListItemArgs> CopyToClipboard;
        public event EventHandler<FunctionListItemArgs> CallHelp;
        public event EventHandler CallF1Help;

        /// <summary>
        /// Wires every control event to the private handlers after InitializeComponent has created
        /// the controls. It then builds both image lists and sets the starting button mask. The
        /// image keys added here are the keys that later imageKey arguments must use.
        /// </summary>
        public FOBWindowControl() {
            InitializeComponent();
            this.m_categoryTree.AfterSelect += new TreeViewEventHandler(m_categoryTree_AfterSelect);
            this.m_functionList.SelectedIndexChanged += new EventHandler(m_functionList_SelectedIndexChanged);
            this.m_categoryTree.AfterExpand += new TreeViewEventHandler(m_categoryTree_AfterExpand);
            this.m_buttonCreateFormula.Click += new EventHandler(m_buttonCreateFormula_Click);
            this.m_buttonGet.Click += new EventHandler(m_buttonGet_Click);
            this.m_buttonSet.Click += new EventHandler(m_buttonSet_Click);
            this.m_buttonCall.Click += new EventHandler(m_buttonCall_Click);
            this.m_buttonSelect.Click += new EventHandler(m_buttonSelect_Click);
            this.m_buttonEvent.Click += new EventHandler(m_buttonEvent_Click);
            this.m_buttonDotNetBuilder.Click += new EventHandler(m_buttonDotNetBuilder_Click);
            this.m_buttonCopy.Click += new EventHandler(m_buttonCopy_Click);
            this.m_buttonFob.Click += new EventHandler(m_buttonFob_Click);
            this.m_buttonHelp.Click += new EventHandler(m_buttonHelp_Click);
            this.m_functionList.DoubleClick += new EventHandler(m_functionList_DoubleClick);
            
            // The tree gets its own image list, separate from m_imageList. Root and child nodes
            // pick their icons from it by key through AddNode.
            this.m_categoryTree.ImageList = new ImageList();
            this.m_categoryTree.ImageList.ImageSize = new Size(16, 16);
            this.m_categoryTree.ImageList.TransparentColor = Color.Magenta;
            this.m_categoryTree.ImageList.Images.Add("bmpCategory", Properties.Resources.bmpFolderClosed);
            this.m_categoryTree.ImageList.Images.Add("bmpAssembly", Properties.Resources.bmpAssembly);
            this.m_categoryTree.ImageList.Images.Add("bmpClass", Properties.Resources.bmpMain);
            this.m_categoryTree.ImageList.Images.Add("bmpEnum", Properties.Resources.bmpEnum);
            this.m_categoryTree.ImageList.Images.Add("bmpInterface", Properties.Resources.bmpInterface);
            this.m_categoryTree.ImageList.Images.Add("bmpNamespace", Properties.Resources.bmpNamespace);
            this.m_categoryTree.ImageList.Images.Add("bmpStruct", Properties.Resources.bmpStruct);
            this.m_categoryTree.ImageList.Images.Add("bmpIMNewInstr", Properties.Resources.bmpIMNewInstr);
            this.m_categoryTree.ImageList.Images.Add("bmpIMUsbInterface", Properties.Resources.bmpIMUsbInterface);
            this.m_categoryTree.ImageList.Images.Add("bmpIMVxiInterface", Properties.Resources.bmpIMVxiInterface);
            this.m_categoryTree.ImageList.Images.Add("bmpIMLanInterface", Properties.Resources.bmpIMLanInterface);
            this.m_categoryTree.ImageList.Images.Add("bmpIMComInterface", Properties.Resources.bmpIMComInterface);

            // Magenta pixels in these bitmaps are drawn as transparent. AddToFunctionList resolves
            // list icons by these keys, and "bmpMethod" and "bmpPEMethod" both use the same
            // bitmap.
            this.m_imageList.TransparentColor = Color.Magenta;
            this.m_imageList.ImageSize = new Size(16, 16);
            this.m_imageList.Images.Add("bmpConst", Properties.Resources.bmpConst);
            this.m_imageList.Images.Add("bmpDmethod", Properties.Resources.bmpDmethod);
            this.m_imageList.Images.Add("bmpEnum", Properties.Resources.bmpEnum);
            this.m_imageList.Images.Add("bmpEvent", Properties.Resources.bmpEventHandler);
            this.m_imageList.Images.Add("bmpField", Properties.Resources.bmpField);
            this.m_imageList.Images.Add("bmpMethod", Properties.Resources.bmpPEMethod);
            this.m_imageList.Images.Add("bmpPrivateEventHandler", Properties.Resources.bmpEventHandlerPrivate);
            this.m_imageList.Images.Add("bmpRemoteUF", Properties.Resources.bmpRemoteUF);
            this.m_imageList.Images.Add("bmpCompileUF", Properties.Resources.bmpCompileUF);
            this.m_imageList.Images.Add("bmpSecuredUF", Properties.Resources.bmpSecuredUF);
            this.m_imageList.Images.Add("bmpOleprop", Properties.Resources.bmpViewProperties);
            this.m_imageList.Images.Add("bmpOlesprop", Properties.Resources.bmpOlesprop);
            this.m_imageList.Images.Add("bmpSfield", Properties.Resources.bmpSfield);
            this.m_imageList.Images.Add("bmpSmethod", Properties.Resources.bmpSmethod);
            this.m_imageList.Images.Add("bmpFunction", Properties.Resources.bmpFunction);
            this.m_imageList.Images.Add("bmpPEMethod", Properties.Resources.bmpPEMethod);
            this.m_imageList.Images.Add("bmpPrivateUF", Properties.Resources.bmpPrivateUF);
            // The menu items get their enabled state copied from the toolbar buttons when the menu
            // opens, so SetStatusOfButtons controls both.
            this.m_contextMenuStripFunction.Opening += new CancelEventHandler(m_contextMenuStripFunction_Opening);

            this.m_menuItemCreateFormula.Click += new EventHandler(m_menuItemCreateFormula_Click);
            this.m_menuItemGet.Click += new EventHandler(m_menuItemGet_Click);
            this.m_menuItemSet.Click += new EventHandler(m_menuItemSet_Click);
            this.m_menuItemCall.Click += new EventHandler(m_menuItemCall_Click);
            this.m_menuItemSelect.Click += new EventHandler(m_menuItemSelect_Click);
            this.m_menuItemEvent.Click += new EventHandler(m_menuItemEvent_Click);
            this.m_menuItemDotNetBuilder.Click += new EventHandler(m_menuItemDotNetBuilder_Click);
            this.m_menuItemCopy.Click += new EventHandler(m_menuItemCopy_Click);
            this.m_menuItemFob.Click += new EventHandler(m_menuItemFob_Click);
            this.m_menuItemHelp.Click += new EventHandler(m_menuItemHelp_Click);
            this.m_menuItemGetFormula.Click += new EventHandler(m_menuItemGetFormula_Click);
            this.m_menuItemSetFormula.Click += new EventHandler(m_menuItemSetFormula_Click);
            this.m_functionList.ItemDrag += new ItemDragEventHandler(m_functionList_ItemDrag);

            // The same F1 handler is attached to all three panes, so help opens from whichever of
            // them has focus.
            this.m_categoryTree.KeyDown += new KeyEventHandler(fobHelp_KeyDown);
            this.m_functionList.KeyDown += new KeyEventHandler(fobHelp_KeyDown);
            this.m_functionInfo.KeyDown += new KeyEventHandler(fobHelp_KeyDown);
            SetStatusOfButtons(FOB_BTN_DISABLE);
        }

        #region EvenHandlers
        /// <summary>
        /// The null check does not stop the action when nothing is selected. In that case
        /// HandleButtonClick raises nothing because it loops over an empty collection.
        /// </summary>
        private void m_functionList_DoubleClick(object sender, EventArgs e) {
            if (m_functionList.SelectedItems == null) {
                return;
            }
            // Arms the confirmation prompt so that code handling CreateFormula can ask
            // ShowEventHandlerMessage before it goes on.
            if (m_eventOnly) {
                m_isShowEventHandlerMessage = true;
            }
            HandleButtonClick(sender, CreateFormula);
        }

        private void m_categoryTree_AfterSelect(object sender, TreeViewEventArgs e) {
            HandleTreeViewEvent(sender, e, CategrotyTreeAfterSelect);
        }

        /// <summary>
        /// Raises once for each selected item. The designer turns MultiSelect off, so that is at
        /// most one raise. When the selection becomes empty the loop does not run and no event is
        /// raised.
        /// </summary>
        private void m_functionList_SelectedIndexChanged(object sender, EventArgs e) {
            if (FunctionListItemSelected != null) {
                System.Windows.Forms.ListView.SelectedListViewItemCollection selectedCollection = m_functionList.SelectedItems;
                foreach (ListViewItem item in selectedCollection) {
                    // Passes the item's Name, which is the key given to AddToFunctionList, not its
                    // display text.
                    string methodName = item != null ? item.Name : "";
                    FunctionListItemSelected(sender, new FunctionListItemArgs(GetFullPathFromName(m_categoryTree.SelectedNode), m_categoryTree.PathSeparator, methodName));
                }
            }
        }

        private void m_categoryTree_AfterExpand(object sender, TreeViewEventArgs e) {
            HandleTreeViewEvent(sender, e, CategoryNodeExpanded);
        }

        private void m_buttonCreateFormula_Click(object sender, EventArgs e) {
            HandleButtonClick(sender, CreateFormula);
        }

        private void m_buttonGet_Click(object sender, EventArgs e) {
            HandleButtonClick(sender, CreateGetFormula);
        }

        private void m_buttonSet_Click(object sender, EventArgs e) {
            HandleButtonClick(sender, CreateSetFormula);
        }

        private void m_buttonCall_Click(object sender, EventArgs e) {
            HandleButtonClick(sender, CreateCall);
        }

        private void m_buttonSelect_Click(object sender, EventArgs e) {
            HandleButtonClick(sender, CreateSelect);
        }

        private void m_buttonEvent_Click(object sender, EventArgs e) {
            HandleButtonClick(sender, CreateEvent);
        }

        /// <summary>
        /// Unlike the other tree events, this one also passes the node's display Text. It needs
        /// only a selected category, not a selected function.
        /// </summary>
        private void m_buttonDotNetBuilder_Click(object sender, EventArgs e) {
            if (CallDotNetBuilder != null) {
                System.Windows.Forms.TreeNode node = this.m_categoryTree.SelectedNode;
                if (node != null) {
                    CallDotNetBuilder(sender,
                        new CategrotyTreeEventArgs(GetFullPathFromName(node), node.TreeView.PathSeparator, node.Text));
                }
            }
        }

        private void m_buttonCopy_Click(object sender, EventArgs e) {
            HandleButtonClick(sender, CopyToClipboard);
        }

        private void m_buttonFob_Click(object sender, EventArgs e) {
            // Raises the same named command as the menu item. It does not raise any event of this
            // control.
            Agilent.Vee.ObjectModel.ICommandBarManager commandBarManager = Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SCommandBarManager)) as Agilent.Vee.ObjectModel.ICommandBarManager;
            commandBarManager.RaiseCommand("Device.FunctionObjectBrowser");
        }

        /// <summary>
        /// With a function selected, CallHelp is raised for that item. With only a category
        /// selected, CallF1Help is raised instead. With no category selected, nothing happens.
        /// </summary>
        private void m_buttonHelp_Click(object sender, EventArgs e) {
            if (m_categoryTree.SelectedNode == null) {
                return;
            }
            string categoryText = GetFullPathFromName(m_categoryTree.SelectedNode);
            System.Windows.Forms.ListView.SelectedListViewItemCollection selectedCollection = m_functionList.SelectedItems;
            if (selectedCollection.Count > 0) {
                foreach (ListViewItem item in selectedCollection) {
                    string name = item == null ? null : item.Name;
                    if (CallHelp != null) {
                        CallHelp(sender, new FunctionListItemArgs(categoryText, m_categoryTree.PathSeparator, name));
                    }
                }
            }
            else {
                if (CallF1Help != null) {
                    CallF1Help(sender, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Follows the same rules as the Help button and menu item, but only for the F1 key. Other
        /// keys pass through untouched.
        /// </summary>
        private void fobHelp_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.F1) {
                if (m_categoryTree.SelectedNode == null) {
                    return;
                }
                string categoryText = GetFullPathFromName(m_categoryTree.SelectedNode);
                System.Windows.Forms.ListView.SelectedListViewItemCollection selectedCollection = m_functionList.SelectedItems;
                if (selectedCollection.Count > 0) {
                    foreach (ListViewItem item in selectedCollection) {
                        string name = item == null ? null : item.Name;
                        if (CallHelp != null) {
                            CallHelp(sender, new FunctionListItemArgs(categoryText, m_categoryTree.PathSeparator, name));
                        }
                    }
                }
                else {
                    if (CallF1Help != null) {
                        CallF1Help(sender, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the Enabled state of each toolbar button to its matching menu item. The menu
        /// therefore always matches the last mask given to SetStatusOfButtons, with no separate
        /// bookkeeping.
        /// </summary>
        private void m_contextMenuStripFunction_Opening(object sender, CancelEventArgs e) {

            this.m_menuItemCreateFormula.Enabled = this.m_buttonCreateFormula.Enabled;
            this.m_menuItemGet.Enabled = this.m_buttonGet.Enabled;
            this.m_menuItemSet.Enabled = this.m_buttonSet.Enabled;
            this.m_menuItemCall.Enabled = this.m_buttonCall.Enabled;
            this.m_menuItemSelect.Enabled = this.m_buttonSelect.Enabled;
            this.m_menuItemEvent.Enabled = this.m_buttonEvent.Enabled;
            this.m_menuItemDotNetBuilder.Enabled = this.m_buttonDotNetBuilder.Enabled;
            this.m_menuItemCopy.Enabled = this.m_buttonCopy.Enabled;
            this.m_menuItemFob.Enabled = this.m_buttonFob.Enabled;
            this.m_menuItemHelp.Enabled = this.m_buttonHelp.Enabled;
        }

        private void m_menuItemCreateFormula_Click(object sender, EventArgs e) {
            HandleButtonClick(sender, CreateFormula);
        }

        private void m_menuItemGet_Click(object sender, EventArgs e) {
            HandleButtonClick(sender, CreateGetFormula);
        }

        private void m_menuItemSet_Click(object sender, EventArgs e) {
            HandleButtonClick(sender, CreateSetFormula);
        }

        private void m_menuItemCall_Click(object sender, EventArgs e) {
            HandleButtonClick(sender, CreateCall);
        }

        private void m_menuItemSelect_Click(object sender, EventArgs e) {
            HandleButtonClick(sender, CreateSelect);
        }

        private void m_menuItemEvent_Click(object sender, EventArgs e) {
            HandleButtonClick(sender, CreateEvent);
        }

        private void m_menuItemDotNetBuilder_Click(object sender, EventArgs e) {
            if (CallDotNetBuilder != null) {
                System.Windows.Forms.TreeNode node = this.m_categoryTree.SelectedNode;
                if (node != null) {
                    CallDotNetBuilder(sender,
                        new CategrotyTreeEventArgs(GetFullPathFromName(node), node.TreeView.PathSeparator, node.Text));
                }
            }
        }

        private void m_menuItemCopy_Click(object sender, EventArgs e) {
            HandleButtonClick(sender, CopyToClipboard);
        }

        private void m_menuItemFob_Click(object sender, EventArgs e) {
            Agilent.Vee.ObjectModel.ICommandBarManager commandBarManager = Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SCommandBarManager)) as Agilent.Vee.ObjectModel.ICommandBarManager;
            commandBarManager.RaiseCommand("Device.FunctionObjectBrowser");
        }

        private void m_menuItemHelp_Click(object sender, EventArgs e) {
            if (m_categoryTree.SelectedNode == null) {
                return;
            }
            string categoryText = GetFullPathFromName(m_categoryTree.SelectedNode);
            System.Windows.Forms.ListView.SelectedListViewItemCollection selectedCollection = m_functionList.SelectedItems;
            if (selectedCollection.Count > 0) {
                foreach (ListViewItem item in selectedCollection) {
                    string name = item == null ? null : item.Name;
                    if (CallHelp != null) {
                        CallHelp(sender, new FunctionListItemArgs(categoryText, m_categoryTree.PathSeparator, name));
                    }
                }
            }
            else {
                if (CallF1Help != null) {
                    CallF1Help(sender, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// These two items belong to the Get/Set menu that ShowContextMenu opens, not to the
        /// function list's own menu.
        /// </summary>
        private void m_menuItemGetFormula_Click(object sender, EventArgs e) {
            HandleButtonClick(sender, CreateGetFormula);
        }

        private void m_menuItemSetFormula_Click(object sender, EventArgs e) {
            HandleButtonClick(sender, CreateSetFormula);
        }

        /// <summary>
        /// When both Get and Set are enabled, the drag is handed to the native side, but only if it
        /// reports a detail view. The flag is set first so that later code can ask
        /// GetContextMenuIsClicked. Otherwise the drag acts like the Create Formula command.
        /// </summary>
        private void m_functionList_ItemDrag(object sender, ItemDragEventArgs e) {
            if (m_buttonGet.Enabled && m_buttonSet.Enabled) {
                if (VeerunInterop.VeerunNativeMethods.isDetailView()) {
                    m_isContextMenuOpened = true;
                    VeerunInterop.VeerunNativeMethods.echoBoxDoDragDrop();
                }
            }
            else {
                HandleButtonClick(sender, this.CreateFormula);
            }
        }
        #endregion EventHandlers

        #region Interfaces

        /// <summary>
        /// Returns the new root, or the existing root with the same key. The returned object is the
        /// handle that the child methods take as rootNodeInView.
        /// </summary>
        public object AddRootToCategory(string nodeKey, string rootNodeText, string imageKey) {
            return AddNode(this.m_categoryTree.Nodes, nodeKey, rootNodeText, imageKey);
        }

        /// <summary>
        /// rootNodeInView must be a TreeNode returned by this view. Any other object turns into
        /// null through the as-cast, and the Nodes access then fails.
        /// </summary>
        public object AddChildinCategory(object rootNodeInView, string nodeKey, string childNodeText, string imageKey) {
            TreeNode rootNode = rootNodeInView as TreeNode;
            return AddNode(rootNode.Nodes, nodeKey, childNodeText, imageKey);
        }

        /// <summary>
        /// Removes only a direct child with that key. A null or non-TreeNode root is ignored.
        /// </summary>
        public void DeleteChildInCategoryByKey(object rootNodeInView, string childNodeKey) {
            TreeNode rootNode = rootNodeInView as TreeNode;
            if (rootNode != null) {
                rootNode.Nodes.RemoveByKey(childNodeKey);
            }
        }

        /// <summary>
        /// If the current selection lies below rootNode, selection first moves to rootNode. This
        /// keeps the selection from staying on a node that Clear is about to remove. The root
        /// itself stays in the tree, collapsed and empty.
        /// </summary>
        public void DeleteAllChildren(object rootNodeInView) {

            TreeNode rootNode = rootNodeInView as TreeNode;
            if (m_categoryTree.SelectedNode != null) {
                for (TreeNode pNode = m_categoryTree.SelectedNode.Parent; pNode != null; pNode = pNode.Parent) {
                    if (pNode == rootNode) {
                        m_categoryTree.SelectedNode = rootNode;
                        break;
                    }
                }
            }
            if (rootNode != null) {
                if (rootNode.IsExpanded) {
                    rootNode.Collapse();
                }
                rootNode.Nodes.Clear();
            }
        }

        /// <summary>
        /// The key becomes the item's Name, which every list event reports. An imageKey missing
        /// from m_imageList gives index -1, so the item shows no icon.
        /// </summary>
        public void AddToFunctionList(string key, string itemText, string imageKey) {
            m_functionList.Items.Add(key, itemText, m_imageList.Images.IndexOfKey(imageKey));
        }

        public void RemoveInFunctionList(string itemText) {
            for (int i = 0; i < m_functionList.Items.Count; ++i) {
                string funcName = m_functionList.Items[i].Name;
                if (funcName == itemText) {
                    m_functionList.Items.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// The item is removed by its old key and added again with newItemText as both key and
        /// text. The renamed entry therefore moves to the end of the list, and its key changes to
        /// the new text.
        /// </summary>
        public void RenameInFunctionList(string key, string newItemText, string imageKey) {

            RemoveInFunctionList(key);
            AddToFunctionList(newItemText, newItemText, imageKey);
        }

        public void ClearCategoryTree() {
            m_categoryTree.Nodes.Clear();
        }

        public void ClearFunctionList() {
            m_functionList.Items.Clear();
        }

        /// <summary>
        /// A blank line separates the signature text from the description in the read-only pane.
        /// </summary>
        public void UpdateDescription(String funcString, String desc) {
            this.m_functionInfo.Text = funcString + "\n\n" + desc;
        }

        /// <summary>
        /// Walks down one level per key, matching on node keys among direct children only, and
        /// takes the first match at each level. Example: ["Builtin", "Math"] finds root "Builtin"
        /// and then its child "Math". The method returns null as soon as any level has no match.
        /// keylist must hold at least one key.
        /// </summary>
        public object GetNodeByKeyList(List<string> keylist) {
            
            TreeNode[] nodes = this.m_categoryTree.Nodes.Find(keylist[0], false);
            if (nodes.Length == 0) {
                return null;
            }
            for (int i = 1; i < keylist.Count; ++i) {
                nodes = nodes[0].Nodes.Find(keylist[i], false);
                if (nodes.Length == 0) {
                    return null;
                }
            }
            return nodes[0];
        }

        /// <summary>
        /// Despite the parameter name, this matches on the node key (Name), not the display text,
        /// and searches only direct children.
        /// </summary>
        public object GetChildNodeNamed(object rootNodeInView, string childNodeName) {
            
            TreeNode rootNode = rootNodeInView as TreeNode;
            TreeNode[] childNodes = rootNode.Nodes.Find(childNodeName, false);
            if (childNodes.Length == 0) {
                return null;
            }
            return childNodes[0];
        }

        /// <summary>
        /// Each of the top ten bits of the word enables one button, from 0x8000 for Create Formula
        /// down to 0x40 for Help. The low six bits are not read. Example: 0xC040 enables Create
        /// Formula, Get and Help and disables the rest.
        /// </summary>
        public void SetStatusOfButtons(ushort controlWord) {
            
            this.m_buttonCreateFormula.Enabled = Convert.ToBoolean(controlWord & 0x8000);
            this.m_buttonGet.Enabled = Convert.ToBoolean(controlWord & 0x4000);
            this.m_buttonSet.Enabled = Convert.ToBoolean(controlWord & 0x2000);
            this.m_buttonCall.Enabled = Convert.ToBoolean(controlWord & 0x1000);
            this.m_buttonSelect.Enabled = Convert.ToBoolean(controlWord & 0x800);
            this.m_buttonEvent.Enabled = Convert.ToBoolean(controlWord & 0x400);
            this.m_buttonDotNetBuilder.Enabled = Convert.ToBoolean(controlWord & 0x200);
            this.m_buttonCopy.Enabled = Convert.ToBoolean(controlWord & 0x100);
            this.m_buttonFob.Enabled = Convert.ToBoolean(controlWord & 0x80);
            this.m_buttonHelp.Enabled = Convert.ToBoolean(controlWord & 0x40);
        }

        /// <summary>
        /// Out-of-range indexes, including negative ones, are ignored without error.
        /// </summary>
        public void SelectItemInFunctionList(int index) {
            
            if (index < this.m_functionList.Items.Count && index >= 0) {
                this.m_functionList.SelectedIndices.Add(index);
            }
        }

        /// <summary>
        /// Selects among root nodes only. The selection change raises CategrotyTreeAfterSelect
        /// through the AfterSelect handler.
        /// </summary>
        public void SelectItemInRootOfCategoryTree(int index) {

            if (index < this.m_categoryTree.Nodes.Count && index >= 0) {
                this.m_categoryTree.SelectedNode = this.m_categoryTree.Nodes[index];
            }
        }

        /// <summary>
        /// A null or empty title restores the default resource title. If no window manager service
        /// is found, the caption is left unchanged.
        /// </summary>
        public void UpdateTitle(string titleName) {

            Agilent.Vee.ObjectModel.IWindowManager windowManager = Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SWindowManager)) as Agilent.Vee.ObjectModel.IWindowManager;
            if (windowManager == null) {
                return;
            }
            if (string.IsNullOrEmpty(titleName)) {
                windowManager.ToolWindows[ToolWindowId.FunctionAndObjectBrowserWindow].Caption = Properties.Resources.FOBWindow_Title;
                return;
            }
            windowManager.ToolWindows[ToolWindowId.FunctionAndObjectBrowserWindow].Caption = titleName;
        }

        /// <summary>
        /// Compares the selected node's key only. A node at any depth with that key also makes this
        /// true.
        /// </summary>
        public bool isRootNodeSelected(string rootNodeKey) {
            return (this.m_categoryTree.SelectedNode != null) && (this.m_categoryTree.SelectedNode.Name == rootNodeKey);
        }

        /// <summary>
        /// After expanding everything, it selects the last child of the last child of the last
        /// root. Example: last root R has children X and Y, and Y has children p and q, so q is
        /// selected. The tree must hold at least one root.
        /// </summary>
        public void ExpandAllCategoryTree() {

            this.m_categoryTree.ExpandAll();
            int maxRootNumber = this.m_categoryTree.Nodes.Count;
            TreeNode firstProductLeafNode = this.m_categoryTree.Nodes[maxRootNumber - 1].LastNode;
            if (firstProductLeafNode != null) {
                this.m_categoryTree.SelectedNode = firstProductLeafNode.LastNode;
            }
        }

        /// <summary>
        /// Opens the Get/Set menu at the current cursor position and clears the drag flag set in
        /// m_functionList_ItemDrag.
        /// </summary>
        public void ShowContextMenu() {
            this.m_contextMenuStripGetSet.Show(Control.MousePosition);
            this.m_isContextMenuOpened = false;
        }

        public bool GetContextMenuIsClicked() {
            return this.m_isContextMenuOpened;
        }

        /// <summary>
        /// Returns true at once unless a double-click in event-only mode armed the prompt. When
        /// armed, it shows an OK/Cancel box, returns true only for OK, and disarms it either way.
        /// The caption comes from the parent control, so the view must be parented.
        /// </summary>
        public bool ShowEventHandlerMessage() {
            bool retValue = false;
            if (m_isShowEventHandlerMessage) {
                DialogResult dlg = MessageBox.Show(Properties.Resources.EventHandlerMessage, this.Parent.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                retValue = dlg == DialogResult.OK ? true : false;
                m_isShowEventHandlerMessage = false;
            }
            else {
                retValue = true;
            }
            return retValue;
        }

        /// <summary>
        /// The message is built from a front and a back resource string with the function name
        /// placed between them.
        /// </summary>
        public void ShowAlreadyExistsMessage(string functionName) {
            MessageBox.Show(Properties.Resources.AlreadyExistMessageFront + functionName + Properties.Resources.AlreadyExistMessageBack, this.Parent.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        }

        #endregion

        /// <summary>
        /// If the key already exists, the existing node is returned unchanged, and its text and
        /// image are not updated. An empty imageKey adds the node with image index -1, meaning no
        /// icon. imageKey must not be null.
        /// </summary>
        private static TreeNode AddNode(TreeNodeCollection collection, string key, string nodeText, string imageKey) {
            if (collection.IndexOfKey(key) == -1) {
                if (imageKey.Length == 0) {
                    return collection.Add(key, nodeText, -1, -1);
                }
                else {
                    return collection.Add(key, nodeText, imageKey, imageKey);
                }
            }
            else {
                return collection[collection.IndexOfKey(key)];
            }
        }

        /// <summary>
        /// Joins node keys (Name, not Text) from the root down with the tree's PathSeparator.
        /// Example: root "A", child "B", leaf "C" with separator "\" gives "A\B\C". The node must
        /// belong to a TreeView.
        /// </summary>
        private static string GetFullPathFromName(TreeNode node) {
            string category = node.Name;
            for (TreeNode pNode = node.Parent; pNode != null; pNode = pNode.Parent) {
                category = pNode.Name + node.TreeView.PathSeparator + category;
            }
            return category;
        }

        /// <summary>
        /// Needs a selected category. It raises eventHandler once per selected function, with the
        /// category path and the item key. Nothing is raised when no function is selected or no one
        /// is subscribed.
        /// </summary>
        private void HandleButtonClick(object sender, EventHandler<FunctionListItemArgs> eventHandler) {
            if ((m_categoryTree.SelectedNode == null) || (m_functionList.SelectedItems == null)) {
                return;
            }
            if (eventHandler != null) {
                string categoryText = GetFullPathFromName(m_categoryTree.SelectedNode);
                System.Windows.Forms.ListView.SelectedListViewItemCollection selectedCollection = m_functionList.SelectedItems;
                foreach (ListViewItem item in selectedCollection) {
                    eventHandler(sender, new FunctionListItemArgs(categoryText, m_categoryTree.PathSeparator, item.Name));
                }
            }
        }

        /// <summary>
        /// Tree events carry only the key path of the affected node and the separator, without a
        /// function name.
        /// </summary>
        private static void HandleTreeViewEvent(object sender, TreeViewEventArgs e, EventHandler<CategrotyTreeEventArgs> eventHandler) {

            if (eventHandler != null) {
                eventHandler(sender, new CategrotyTreeEventArgs(GetFullPathFromName(e.Node), e.Node.TreeView.PathSeparator));
            }
        }
    }
}
