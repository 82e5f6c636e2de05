/*
 * User control that stacks a VeeListHeadCtrl header over a VeeTreeView, passes header column drags
 * into the tree view's column fractions and keeps both children sized to the control. Nodes are
 * added in alphabetic order, and the delete methods free a node's GC handles before it leaves the
 * tree. Edits from the inline editors arrive through SetContentOnNode and go to native code via
 * VeerunNativeMethods, each call tagged with the WindowTab number given at construction. The
 * static helpers carry out context-menu commands on the selection: delete, copy, locate, add to
 * watch and find reference.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Agilent.Vee.VeerunInterop;
using System.Text;

namespace Agilent.Vee.Ide.ToolWindows  
{
	/// <summary>
	/// User control encapsulates VeeTreeGrid(ListHeaderControl and VeeTreeView) 
	/// and call into API of VeeTreeView.
	/// </summary>
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(Agilent.Vee.Ide.ToolWindows.VeeTreeGridView))]
	public class VeeTreeGridView : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private VeeTreeView m_veeTreeView;
		private VeeListHeadCtrl veeListHeadCtrl;
		/// <summary>
		/// Passed to the native watch calls so they act on this window's tab.
		/// </summary>
		private int m_watchWindowTab;

		public VeeTreeGridView(VeeContextMenu veeContextMenu, int windowtab, ImageList imageList)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			SizeChanged +=new EventHandler(VeeTreeGridView_SizeChanged);
            veeListHeadCtrl.columWidthChanged += new VeeListHeadCtrl.ColumnWidthChangeEventHandler(veeListHeadCtrl_columWidthChanged);
			// InitializeComponent leaves these links null; they are set only here, after the
			// children exist.
			m_veeTreeView.ParentVeeTreeGridView=this;
			m_veeTreeView.VeeListHeadCtrl = veeListHeadCtrl;
			m_veeTreeView.ImageList = imageList;
		
		    if(veeContextMenu!=null)
		    {
		    	veeContextMenu.parentTreeView = m_veeTreeView;
		    	m_veeTreeView.ContextMenu = (ContextMenu) veeContextMenu;
		    }

		    m_watchWindowTab = windowtab;

		}

		private void veeListHeadCtrl_columWidthChanged(object sender, VTLHeaderEventArgs e)
		{
		    // Hands over the header's own fraction array, so the header and the tree view share
		    // the same values.
		    m_veeTreeView.SetColumnWidthPercentage(e.ColumnWidthPercentage());
		}
	    private void VeeTreeGridView_SizeChanged(object sender, EventArgs e)
	    {
	        Size veeTreeGridViewSize = ((VeeTreeGridView)sender).Size;
			// Below 80 pixels the handler sets the width back to 80, which raises SizeChanged
			// again, and that second call does the layout. Example: width 60 becomes 80, and the
			// children become 74 wide.
			if(veeTreeGridViewSize.Width>=80)
			{
				// The children get 6 pixels less width. The tree view's height is what is left
				// under the header minus 5, and it sits directly below the header at (1, header
				// height + 1).
				veeListHeadCtrl.Size = new Size(veeTreeGridViewSize.Width-6,veeListHeadCtrl.Height);
				m_veeTreeView.Size = new Size(veeTreeGridViewSize.Width-6,veeTreeGridViewSize.Height-veeListHeadCtrl.Height-5);
				veeListHeadCtrl.Bounds = new Rectangle(new Point(1,1), veeListHeadCtrl.Size);
				m_veeTreeView.Bounds = new Rectangle(new Point(1,veeListHeadCtrl.Height+1),m_veeTreeView.Size);
			}
			else
			{
				// force the width to be greater than 80;
				veeTreeGridViewSize.Width = 80;
				Size = veeTreeGridViewSize;
			}
	    }

		public int WindowTab
		{
			get {return m_watchWindowTab;}
		}
		/// <returns>selected TreeNode of VeeTreeView </returns>
		public TreeNode SelectedNode()
		{
			return m_veeTreeView.SelectedNode;
		}

		/// <summary>
		/// Returns the VeeTreeView
		/// </summary>
		public VeeTreeView VeeTreeView
		{
			get
			{
				return m_veeTreeView;
			}
		}

		/// <summary>
		/// Add node with name, value and ClassName to parentNode in the VeeTreeView 
		/// </summary>
		public VeeTreeNode AddNode(TreeNode parentTreeNode, string name, string value, string type, bool readOnly, NodeDataContainerType dataType, IconType iconIndex )
		{
		   VeeTreeView veeTreeView = VeeTreeView;
	       // This constructor gives the node the same Name and Text, so key lookups by name and
	       // alphabetic placement by text agree.
	       VeeTreeNode treeNode= new VeeTreeNode(name,value,type,readOnly,dataType,iconIndex);
		   if(parentTreeNode==null)
		   {
			   AddNodeByAlphabeticOrder(veeTreeView.Nodes,treeNode);
		   }
		   else
		   {
			   AddNodeByAlphabeticOrder(parentTreeNode.Nodes,treeNode);
		   }
		   return treeNode;
		}

		/// <summary>
		/// Returns the root node with the given name if it exists, otherwise null
		/// </summary>
		public VeeTreeNode GetOptionalRootNodeName(string nodeName)
		{
			VeeTreeView veeTreeView = VeeTreeView;
			// Find matches Name keys only among root nodes, not children. When several match, the
			// first one wins.
			TreeNode[] searchResults = veeTreeView.Nodes.Find(nodeName, false);
			if(searchResults.Length > 0)
			{
				VeeTreeNode foundNode = (VeeTreeNode) searchResults[0];
				return foundNode;
			}
			else
			{
				return null;
			}
		}

	    /// <summary>
	    /// Remove all nodes in VeeTreeView
	    /// </summary>
	    public void DeleteAllNodes()
	    {
	        VeeTreeView veeTreeView = VeeTreeView;
			// Clears the selection first so it holds no nodes that are about to be removed.
			veeTreeView.DeselectAll();
			// Frees the handles of each root and its whole subtree before Clear detaches them.
			foreach (VeeTreeNode node in veeTreeView.Nodes)
				node.FreeGCHandles();
	        veeTreeView.Nodes.Clear();
			veeTreeView.HideEditControls();
			if(VeeTreeView.CanTypeinName== true)
				VeeTreeView.EnableTypeinName();
	    }

	    public void DeleteChildNode(TreeNode parentNode, string childNodeName)
	    {
	        if(parentNode.Nodes==null)return;
	        // IndexOfKey gives -1 when no child has that key. When several share the key, only the
	        // first is removed.
	        int childIndex = parentNode.Nodes.IndexOfKey(childNodeName);
	        if(childIndex >= 0 && childIndex < parentNode.Nodes.Count)
	        {
	            ((VeeTreeNode)parentNode.Nodes[childIndex]).FreeGCHandles();
	            parentNode.Nodes.RemoveAt(childIndex);
			}
	        // Runs even when nothing was removed.
	        VeeTreeView.RemoveDeletedNodeFromSelection();
	    }

	    public void DeleteRootNode(string nodeName)
	    {
	        VeeTreeView veeTreeView = VeeTreeView;
	        int index = veeTreeView.Nodes.IndexOfKey(nodeName);
	        if(index >= 0 && index < veeTreeView.Nodes.Count)
	        {
	            ((VeeTreeNode)veeTreeView.Nodes[index]).FreeGCHandles();
	            veeTreeView.Nodes.RemoveAt(index);
	        }
	        VeeTreeView.RemoveDeletedNodeFromSelection();
	    }

	    public static void ExpandNode(TreeNode node)
	    {
	        node.Expand();
		}

		internal void SetContentOnNode(VeeTreeNode modifiedNode, string newValue, VeeTextBox.ContentType contenType)
		{
			if(contenType == VeeTextBox.ContentType.Value)
			{
				SetValueOnNode(modifiedNode, newValue);
			}
			else
			{
				SetNameOnNode(modifiedNode, newValue);
			}
		}

		private void SetNameOnNode(VeeTreeNode modifiedNode, string newValue)
		{
		    string newVariableName = newValue;

			// An unchanged name ends the edit with no native call.
			if(modifiedNode.Name.Equals(newVariableName))return;

			// Duplicates are checked among siblings only: the roots for a root node, otherwise the
			// parent's children.
			TreeNodeCollection rootNodesCollection = this.VeeTreeView.Nodes;
			if(modifiedNode.Parent!=null)
			{
				rootNodesCollection= modifiedNode.Parent.Nodes;
			}
			TreeNode[] eqNodes = rootNodesCollection.Find(newVariableName,false);
			// Name already existed
			if(eqNodes.Length>0)
			{
				string warnning="'"+newValue+"'"+" has already been watched!";
				if(string.IsNullOrEmpty(newValue))
				{
					warnning = "Variable name can not be empty!";
				}
				MessageBox.Show(warnning,"Invalid name",
					MessageBoxButtons.OK ,MessageBoxIcon.Stop);

			    return;
			}

		    string formerVariableName = null;
			// A named node is removed from the tree at once and its old name is passed on. A node
			// with no name stays, and null goes to native code as the former name.
			if(modifiedNode.Name.Length!=0)
			{

				// Remove current node no matter whether the changes are successfully written in the model.
				// All the changes on the node will be handle by native IDE.
				formerVariableName = modifiedNode.Name.Substring(0);
				rootNodesCollection.Remove(modifiedNode);
				
			}
            // call native WatchVariablesWindow.EditvarName;
            VeerunNativeMethods.WatchVariablesWindowEditvarName(formerVariableName,newVariableName);
		}

		private void SetValueOnNode(VeeTreeNode modifiedNode, string newValue)
		{
		    if(modifiedNode.Value.Equals(newValue))return;

			string displayValue = null;
            string NodeFullPath = modifiedNode.FullPath;
            int requiredBufferLength;
            string pathSeperator = modifiedNode.TreeView.PathSeparator;
			
            // Two-step native exchange: first it validates the text and reports the buffer length,
            // then it fills a StringBuilder of that capacity. The node shows the native formatted
            // text, not the raw input.
            bool isNewValueValid =VeerunNativeMethods.WatchWindowValueChangedGetIsValidAndLength(NodeFullPath,pathSeperator,modifiedNode.Name,newValue,out requiredBufferLength,WindowTab);
			if(isNewValueValid)
			{
                StringBuilder formattedValueBuffer = new StringBuilder(requiredBufferLength);
                VeerunNativeMethods.WatchWindowGetFormattedValue(NodeFullPath,pathSeperator,modifiedNode.Name,formattedValueBuffer,requiredBufferLength,WindowTab);
				displayValue = formattedValueBuffer.ToString();
					modifiedNode.Value = displayValue;
			}
			else
			{
				MessageBox.Show("'"+newValue+"' is not a valid value","Invalid value",
					MessageBoxButtons.OK,MessageBoxIcon.Stop);
                // Sends a left mouse-up message to the active view after the invalid-value
                // message.
                VeerunNativeMethods.WatchWindowSendLeftMouseUpMessageToActiveView();
            }
		}

	    internal bool SetNodeValueLimits(VeeTreeNode modifiedNode)
	    {
	        bool operationSucceed = VeerunNativeMethods.WatchWindowSetValueLimits(modifiedNode.FullPath,modifiedNode.TreeView.PathSeparator,modifiedNode.Name, WindowTab);
	        return operationSucceed;
	    }
	
		/// <summary>
		/// Remove selected nodes in VeeTreeView and cleaning up directly the Aggregated Execution Info object.
		/// </summary>
		internal static void DeleteSelectedTreeNodes(VeeTreeView treeView)
		{			
			treeView.BeginUpdate();
			// Walks the selection backwards under BeginUpdate so the removals are drawn once at
			// EndUpdate.
			for(int i=treeView.SelectedNodes.Count -1;i >= 0;i--)
			{	
				VeeTreeNode selectedNode = treeView.SelectedNodes[i];

				VeeTreeNode parent = selectedNode.Parent as VeeTreeNode;
				// Skips nodes already out of the tree, such as a child removed with its parent
				// earlier in the loop, and nodes without a name.
				if(selectedNode.TreeView!=null && selectedNode.Name.Length!=0)
				{
                    string selectedNodeFullPath = selectedNode.FullPath; 
                    string pathSeperator = selectedNode.TreeView.PathSeparator;
                    VeerunNativeMethods.WatchWindowDeleteNode(selectedNodeFullPath,pathSeperator,selectedNode.Name,treeView.ParentVeeTreeGridView.WindowTab);

					//Remove current node no matter whether the changes are successfully written in the model.
					// All the changes on the node will be handle by native IDE.

					// Remove this node from TreeView in UI
					treeView.Nodes.Remove(selectedNode);
					// Remove parent node if it is empty
					if(parent != null && parent.Nodes.Count ==0 && !parent.Selected)
					{
						treeView.Nodes.Remove(parent);
					}

					

				}
			}
			// needed for right-click and delete later to appear deselected.
			treeView.DeselectAll();
			treeView.EndUpdate();
		}

		/// <summary>
		/// Delete all nodes from the watch window
		/// </summary>
		internal static void DeleteAllTreeNodes(VeeTreeView treeView)
		{
            // Only notifies native code; the tree's nodes are not touched here.
            VeerunNativeMethods.WatchWindowDeleteAll(treeView.ParentVeeTreeGridView.WindowTab);
		}

		/// <summary>
		/// Locate Device involved in Watch Window
		/// </summary>
		internal static void LocateDevice(VeeTreeView treeView)
		{
			// Needs at least one selected node and uses only the first.
			VeeTreeNode selectedNode = treeView.SelectedNodes[0];
            string NodeFullPath = selectedNode.FullPath;
            string pathSeperator = selectedNode.TreeView.PathSeparator;
			VeerunNativeMethods.WatchWindowLocateDevice(NodeFullPath,
                                                        pathSeperator,
                                                        selectedNode.Name,
                                                        treeView.ParentVeeTreeGridView.WindowTab);
		}

		internal static void CopySelectedToClipBoard(VeeTreeView treeView)
		{
			// With an empty selection the clipboard is left as it was.
			if(treeView.SelectedNodes.Count<=0)return;
			StringBuilder content = new StringBuilder();
			for(int i=treeView.SelectedNodes.Count-1;i>=0;i--)
			{
				VeeTreeNode node =  treeView.SelectedNodes[i];
				// One line per node, such as "x\t5\tInt32\n" for name x, value 5 and type Int32,
				// in reverse selection order.
				content.Append(node.Name+"\t"+node.Value+"\t"+node.Type+"\n");
			}
		    SetTextToClipBoard(content.ToString());
		}

		internal static void CopyNestedToClipBoard(VeeTreeView treeView)
		{
		    treeView.BeginUpdate();
            StringBuilder content = new StringBuilder();
			for(int i=treeView.SelectedNodes.Count-1;i>=0;i--)
			{
				VeeTreeNode node =  treeView.SelectedNodes[i];
				// A non-Simple node with children is refreshed itself, while a Simple node has
				// each of its children refreshed instead. The subtree is then written depth-first.
				if(node.NodeDataType != NodeDataContainerType.Simple)
				{
					if(node.Nodes.Count!=0)
					{
                        treeView.ParentVeeTreeGridView.UpdateVeeTreeNode(node,-1, false); 
					}
				}
				else
				{
					foreach(VeeTreeNode childNode in node.Nodes)
					{
						treeView.ParentVeeTreeGridView.UpdateVeeTreeNode(childNode,-1, false);
					}
				}
						
				CopyNestToStringBuilder(node,content);
			}
            SetTextToClipBoard(content.ToString());
		    treeView.EndUpdate();
		}

        /// <summary>
        /// Puts the given text on the clipboard, ignoring clipboard access failures.
        /// </summary>
        /// <param name="content"></param>
        private static void SetTextToClipBoard(string content)
		{
            // A busy clipboard throws ExternalException, which is swallowed, so the copy does
            // nothing in that case.
            try
            {
                Clipboard.SetText(content);
            }
            catch (ExternalException)
            {
            }

            return;
		}

		/// <summary>
		/// Pre-order walk: a node's line comes before the lines of all its descendants.
		/// </summary>
		private static void CopyNestToStringBuilder(VeeTreeNode node, StringBuilder content)
		{
			content.Append(node.Name+"\t"+node.Value+"\t"+node.Type+"\n");
			foreach(VeeTreeNode child in node.Nodes)
			{
				CopyNestToStringBuilder(child,content);
			}
		}
	
		internal static void AddSelectedNodeToWatch(VeeTreeView treeView)
		{
			foreach(VeeTreeNode node in treeView.SelectedNodes)
			{
				TreeNode parent = node.Parent;
				string libraryName=null,nodeName=null;
				if(parent!=null)
				{
					// A parent named like "Library 'Lib1'" gives startIndex 9, the closing quote
					// at 13 and the library name "Lib1", so variable v is added as "v(Lib1)".
					int startIndex = parent.Name.IndexOf("Library '");
					if(startIndex == 0)
					{
						startIndex +="Library '".Length;
						int endIndex = parent.Name.IndexOf("'",startIndex+1);
						libraryName =parent.Name.Substring(startIndex,endIndex-startIndex);
					}
				}
				if(libraryName!=null)
				{
					nodeName =node.Name+"("+libraryName+")";
				}
				else
				{
					nodeName = node.Name;
				}
				VeerunNativeMethods.WatchVariablesWindowAddVariable(nodeName);
			}
		}
		/// <summary>
		/// Jump to the specified reference page in the find result toolwindow
		/// </summary>
		internal static void LaunchFindResultBySelectedNode(VeeTreeView treeView)
		{
			if(treeView.SelectedNode!=null)
			{
				TreeNode parent = treeView.SelectedNode.Parent;
				string parentName = null;
				if(parent!=null)
				{
					parentName = parent.Text;
				}
				// A root node sends null as the parent name.
				VeerunNativeMethods. WatchWindowFindReference(parentName, treeView.SelectedNode.Text, treeView.ParentVeeTreeGridView.WindowTab); 
			}
		}

		internal static bool isRunning()
		{
			return VeerunNativeMethods.dbgGetRunStateIsRunning();
		}

		/// <summary>
		/// Add node according to alphabetic order
		/// </summary>
		internal static void AddNodeByAlphabeticOrder(TreeNodeCollection nodes,TreeNode treeNode)
		{
			int i = 0;
			for(i=0;i<nodes.Count;i++)
			{
				// Inserts before the first sibling whose Text sorts the same or later, or whose
				// Text is empty. Example: inserting "b" among "a", "c" lands at index 1, and
				// empty-text siblings stay after all named ones.
				if(treeNode.Text.CompareTo(nodes[i].Text)<=0 || nodes[i].Text.Length==0)
				{
					nodes.Insert(i,treeNode);
					break;
				}
			}

			// Covers an empty collection and a node that sorts after every sibling: append at the
			// end.
			if(i==nodes.Count)
			{
				nodes.Add(treeNode);
			}		
		}

        /// <summary>
        /// The handle lives only for this call and is freed on return, so native code can use the
        /// pointer only during WatchWindowUpdateTreeNode. NeedUpdateChildren is cleared before the
        /// call.
        /// </summary>
        public void UpdateVeeTreeNode(VeeTreeNode treeNode, int recursiveLevel, bool isExpanding)
        {
			// Used in MarshalCookie to identify this treenode later on
			GCHandle hCookie = GCHandle.Alloc(treeNode);
            // remove flag to indicate it has been updating	            
            treeNode.NeedUpdateChildren = false;
			
			string fullpath = treeNode.FullPath;
			string pathseperator = treeNode.TreeView.PathSeparator;
			string nodename = treeNode.Name;
			VeerunNativeMethods.WatchWindowUpdateTreeNode(fullpath, pathseperator, nodename,
				GCHandle.ToIntPtr(hCookie), WindowTab, recursiveLevel, Convert.ToInt32(isExpanding));

			hCookie.Free();
        }

		public static void ShowHelp()
		{			
			VeerunNativeMethods.showHelp("vee8/watchwindow");
		}

	    #region Overridable Method(Factory method):
        /// <summary>
        /// Child class should override this method to indicate whether node deleteion with delete button
        /// on Context menu is allowed. Constrain nodes should be configured to return true. All other nodes
        /// return false by default.
        /// </summary>
        public virtual bool AllowNodesDeletedByUser()
        {
            // The default refuses user deletion; derived grids return true to allow it.
            return false;
        }
        #endregion
		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The container is disposed only on an explicit Dispose, not from a finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.veeListHeadCtrl = new Agilent.Vee.Ide.ToolWindows.VeeListHeadCtrl();
			this.m_veeTreeView = new VeeTreeView();
			this.SuspendLayout();

            // veeListHeadCtrl
            this.veeListHeadCtrl.Location = new System.Drawing.Point(3, 0);
            this.veeListHeadCtrl.Name = "veeListHeadCtrl";
            this.veeListHeadCtrl.Size = new System.Drawing.Size(242, 23);
            this.veeListHeadCtrl.TabIndex = 1;
            this.veeListHeadCtrl.Text = "veeListHeadCtrl1";
            this.veeListHeadCtrl.Xoffset = 0;


            // m_veeTreeView
            // 
			m_veeTreeView.BorderStyle = BorderStyle.None;
			m_veeTreeView.SetColumnWidth(new int[]{80,80,80});
			m_veeTreeView.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
			m_veeTreeView.FullRowSelect = true;
			m_veeTreeView.HideSelection = false;
			m_veeTreeView.LineColor = System.Drawing.Color.Brown;
			m_veeTreeView.Location = new System.Drawing.Point(3, 29);
			m_veeTreeView.Name = "m_veeTreeView";
			m_veeTreeView.Size = new System.Drawing.Size(242, 237);
			m_veeTreeView.TabIndex = 0;
			m_veeTreeView.VeeListHeadCtrl = null;
			m_veeTreeView.ParentVeeTreeGridView=null;
			m_veeTreeView.Xoffset=0;

			// 
            // VeeTreeGridView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(veeListHeadCtrl);
			this.Controls.Add(m_veeTreeView);
			this.Name = "VeeTreeGridView";
			this.Size = new System.Drawing.Size(248, 269);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
