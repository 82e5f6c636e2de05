/*
 * Inline text editor for a tree node's name or value. When it loses focus while visible and bound,
 * it writes Text through the grid view using the content type set by EditContentType, repaints and
 * unbinds the node, and hides itself. Return or Tab move focus to the tree view to trigger that.
 */
using System;
using System.Windows.Forms;

namespace Agilent.Vee.Ide.ToolWindows  
{
	/// <summary>
	/// A specific TextBox for editing value and name of tree node
	/// </summary>
	internal class VeeTextBox : System.Windows.Forms.TextBox
	{

		public enum ContentType{Name,Value}
		private VeeTreeView m_parentTreeView;
		private VeeTreeNode m_boundTreeNode;
		private ContentType m_contentType=ContentType.Value;

		public VeeTextBox()
		{
			ContextMenu = new ContextMenu();
			KeyDown += new KeyEventHandler(VeeTextBox_KeyDown);
		}

        public VeeTreeNode BoundTreeNode
		{
			get { return m_boundTreeNode; }
			set 
			{
				m_boundTreeNode = value;
			}
		}

		public VeeTreeView parentTreeView
		{
			get{ return m_parentTreeView;}
			set{ m_parentTreeView = value;}
		}

		public ContentType EditContentType
		{
			set{m_contentType = value;}
		}

		protected override void OnLostFocus(EventArgs e)
		{
			if(BoundTreeNode!= null && this.Visible)
			{
				// The test is against Value for both content types; SetNameOnNode runs its own
				// check for an unchanged name.
				if(BoundTreeNode.Value!=this.Text)
				{
					parentTreeView.ParentVeeTreeGridView.SetContentOnNode(BoundTreeNode,this.Text,m_contentType);
				}
				parentTreeView.InvalidateNode(BoundTreeNode);
				BoundTreeNode = null;
			    Visible = false;
			}
			base.OnLostFocus(e);
		}

		private void VeeTextBox_KeyDown(object sender, KeyEventArgs k)
		{		
			if(k.KeyCode== Keys.Return|| k.KeyCode == Keys.Tab)
			{
				m_parentTreeView.Focus();

				m_parentTreeView.Refresh();
			}
		}
	}
}
