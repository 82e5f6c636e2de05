/*
 * Drop-down editor for a tree node's value. Hiding it is the commit point: OnVisibleChanged writes
 * Text back through the grid view as a Value edit when it differs, repaints the node and unbinds
 * it. Losing focus hides it, and Return, Tab or a double-click move focus to the tree view, so
 * each of them ends the edit.
 */
using System;
using System.Windows.Forms;

namespace Agilent.Vee.Ide.ToolWindows  
{
	/// <summary>
	/// A specific List Box for editing value 
	/// </summary>
	internal class VeeListBox : ListBox
	{
		private VeeTreeNode m_boundTreeNode;
		private VeeTreeView m_parentTreeView;
		public VeeListBox()
		{
			KeyDown += new KeyEventHandler(VeeListBox_KeyDown);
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

		protected override void OnLostFocus(EventArgs e)
		{
		    // Hiding runs OnVisibleChanged, which does the write-back.
		    Visible = false;
		    base.OnLostFocus(e);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			if(BoundTreeNode!= null && !this.Visible)
			{
				if(BoundTreeNode.Value!=this.Text)
				{
					parentTreeView.ParentVeeTreeGridView.SetContentOnNode(BoundTreeNode,this.Text,VeeTextBox.ContentType.Value);
				}
				parentTreeView.InvalidateNode(BoundTreeNode);
                // Unbinding turns any later hide into a no-op until a node is bound again.
                BoundTreeNode = null;
			}
			base.OnVisibleChanged(e);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			if(BoundTreeNode!=null)
			{
				m_parentTreeView.Focus();
				m_parentTreeView.Refresh();
			}
			base.OnDoubleClick (e);
		}

		private void VeeListBox_KeyDown(object sender, KeyEventArgs k)
		{
			if(k.KeyCode== Keys.Return || k.KeyCode == Keys.Tab)
			{
				m_parentTreeView.Focus();
				m_parentTreeView.Refresh();
			}
		}
	}
}
