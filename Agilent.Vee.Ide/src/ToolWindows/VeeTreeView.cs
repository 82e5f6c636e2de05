using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.Vee.Ide.ToolWindows
{
	/// <summary>
	/// The tree of a watch window: each VeeTreeNode is drawn as a row of three columns (name,
	/// value, type) whose widths follow the VeeListHeadCtrl above it. Ctrl+click adds nodes to the
	/// selection. Clicking the value of a selected, writable node edits it in place (a list of the
	/// allowed values when the engine gives one, a text box otherwise); in a window that lets the
	/// user type in names, an empty row at the end takes a new name. Expanding a node asks the
	/// engine for its children when they are not there yet.
	/// </summary>
	public class VeeTreeView : TreeView
	{
		private const int c_maxListRows = 8;
		private VeeTreeGridView m_parentVeeTreeGridView;
		private VeeListHeadCtrl m_veeListHeadCtrl;
		private int m_xOffset;
		/// <summary>
		/// Right edges of the name, value and type columns, as fractions of the width.
		/// </summary>
		private float[] m_columnWidthPercentage = new float[] { 0.33f, 0.67f, 1.00f };
		private readonly List<VeeTreeNode> m_selectedNodes = new List<VeeTreeNode>();
		private bool m_canTypeinName;
		private bool m_clickedNodeWasSelected;
		private readonly VeeTextBox m_textBox = new VeeTextBox();
		private readonly VeeListBox m_listBox = new VeeListBox();

		public VeeTreeView()
		{
			m_textBox.Visible = false;
			m_textBox.BorderStyle = BorderStyle.FixedSingle;
			m_textBox.parentTreeView = this;
			m_listBox.Visible = false;
			m_listBox.parentTreeView = this;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				m_textBox.Dispose();
				m_listBox.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Properties

		/// <summary>
		/// The grid view holding this tree; edits and updates go through it to the engine.
		/// </summary>
		public VeeTreeGridView ParentVeeTreeGridView
		{
			get { return m_parentVeeTreeGridView; }
			set { m_parentVeeTreeGridView = value; }
		}

		/// <summary>
		/// The column header drawn above the tree.
		/// </summary>
		public VeeListHeadCtrl VeeListHeadCtrl
		{
			get { return m_veeListHeadCtrl; }
			set { m_veeListHeadCtrl = value; }
		}

		/// <summary>
		/// Horizontal shift of the columns, shared with the header.
		/// </summary>
		public int Xoffset
		{
			get { return m_xOffset; }
			set
			{
				m_xOffset = value;
				if (m_veeListHeadCtrl != null)
				{
					m_veeListHeadCtrl.Xoffset = value;
				}
				Invalidate();
			}
		}

		/// <summary>
		/// The selected nodes, in the order they were selected. Nodes taken off the tree stay in
		/// it until RemoveDeletedNodeFromSelection or DeselectAll.
		/// </summary>
		public List<VeeTreeNode> SelectedNodes
		{
			get { return m_selectedNodes; }
		}

		/// <summary>
		/// True once EnableTypeinName has been called: the tree then ends with an empty row that
		/// takes the name of a new entry.
		/// </summary>
		public bool CanTypeinName
		{
			get { return m_canTypeinName; }
		}

		#endregion

		#region Columns

		/// <summary>
		/// Sets the columns to the given widths in pixels; they keep their proportions when the
		/// tree is resized.
		/// </summary>
		public void SetColumnWidth(int[] columnWidth)
		{
			float total = 0;
			foreach (int width in columnWidth)
			{
				total += width;
			}
			if (total <= 0)
			{
				return;
			}
			float right = 0;
			for (int i = 0; i < columnWidth.Length && i < m_columnWidthPercentage.Length; i++)
			{
				right += columnWidth[i];
				m_columnWidthPercentage[i] = right / total;
			}
			Invalidate();
		}

		/// <summary>
		/// Sets the right edges of the columns as fractions of the width, as the header reports
		/// them after the user drags a separator.
		/// </summary>
		public void SetColumnWidthPercentage(float[] columnWidthPercentage)
		{
			for (int i = 0; i < columnWidthPercentage.Length && i < m_columnWidthPercentage.Length; i++)
			{
				m_columnWidthPercentage[i] = columnWidthPercentage[i];
			}
			HideEditControls();
			Invalidate();
		}

		private int ColumnRight(int column)
		{
			return (int)(ClientSize.Width * m_columnWidthPercentage[column]) + m_xOffset;
		}

		private int ColumnAt(int x)
		{
			for (int i = 0; i < m_columnWidthPercentage.Length; i++)
			{
				if (x < ColumnRight(i))
				{
					return i;
				}
			}
			return m_columnWidthPercentage.Length - 1;
		}

		#endregion

		#region Selection

		public void SelectNode(VeeTreeNode node)
		{
			if (node != null && !m_selectedNodes.Contains(node))
			{
				node.Selected = true;
				m_selectedNodes.Add(node);
				InvalidateNode(node);
			}
		}

		public void DeselectAll()
		{
			foreach (VeeTreeNode node in m_selectedNodes)
			{
				node.Selected = false;
				InvalidateNode(node);
			}
			m_selectedNodes.Clear();
		}

		/// <summary>
		/// Drops the nodes that are no longer in this tree from the selection.
		/// </summary>
		public void RemoveDeletedNodeFromSelection()
		{
			m_selectedNodes.RemoveAll(delegate(VeeTreeNode node)
			{
				if (node.TreeView == this)
				{
					return false;
				}
				node.Selected = false;
				return true;
			});
		}

		/// <summary>
		/// Selects every node that can be seen, that is, every node whose parents are expanded.
		/// </summary>
		public void SelectAllExpanedNodes()
		{
			DeselectAll();
			SelectVisible(Nodes);
		}

		private void SelectVisible(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				SelectNode(node as VeeTreeNode);
				if (node.IsExpanded)
				{
					SelectVisible(node.Nodes);
				}
			}
		}

		public void InvalidateNode(VeeTreeNode node)
		{
			if (node == null || node.TreeView != this)
			{
				return;
			}
			Rectangle bounds = node.Bounds;
			Invalidate(new Rectangle(0, bounds.Top, ClientSize.Width, bounds.Height));
		}

		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			VeeTreeNode node = e.Node as VeeTreeNode;
			if ((ModifierKeys & Keys.Control) != Keys.Control)
			{
				DeselectAll();
			}
			SelectNode(node);
			base.OnAfterSelect(e);
		}

		#endregion

		#region Type-in row and editing

		/// <summary>
		/// Lets the user type in names: an empty row is kept at the end of the tree.
		/// </summary>
		public void EnableTypeinName()
		{
			m_canTypeinName = true;
			if (Nodes.Count == 0 || Nodes[Nodes.Count - 1].Text.Length != 0)
			{
				Nodes.Add(new VeeTreeNode(string.Empty, string.Empty, string.Empty, false));
			}
		}

		/// <summary>
		/// The values the value being edited may take; the engine gives them while the edit
		/// starts, and the edit then offers them in a list.
		/// </summary>
		public void SetListBoxContent(string[] fieldNames)
		{
			m_listBox.Items.Clear();
			m_listBox.Items.AddRange(fieldNames);
		}

		/// <summary>
		/// Hides the edit boxes without writing what they hold.
		/// </summary>
		public void HideEditControls()
		{
			m_textBox.BoundTreeNode = null;
			m_textBox.Visible = false;
			m_listBox.BoundTreeNode = null;
			m_listBox.Visible = false;
		}

		private void BeginEditValue(VeeTreeNode node)
		{
			HideEditControls();
			m_listBox.Items.Clear();
			bool isLimited = m_parentVeeTreeGridView.SetNodeValueLimits(node);
			Rectangle cell = CellBounds(node, 1);
			if (isLimited && m_listBox.Items.Count > 0)
			{
				m_listBox.BoundTreeNode = node;
				m_listBox.SelectedItem = node.Value;
				PlaceEditControl(m_listBox, new Rectangle(cell.Left, cell.Top, cell.Width,
					m_listBox.ItemHeight * Math.Min(m_listBox.Items.Count, c_maxListRows) + 4));
				m_listBox.Visible = true;
				m_listBox.Focus();
			}
			else
			{
				ShowTextBox(node, cell, node.Value, VeeTextBox.ContentType.Value);
			}
		}

		private void BeginEditName(VeeTreeNode node)
		{
			HideEditControls();
			ShowTextBox(node, CellBounds(node, 0), node.Name, VeeTextBox.ContentType.Name);
		}

		private void ShowTextBox(VeeTreeNode node, Rectangle cell, string text, VeeTextBox.ContentType contentType)
		{
			m_textBox.EditContentType = contentType;
			m_textBox.Text = text ?? string.Empty;
			PlaceEditControl(m_textBox, cell);
			m_textBox.BoundTreeNode = node;
			m_textBox.Visible = true;
			m_textBox.Focus();
			m_textBox.SelectAll();
		}

		/// <summary>
		/// The edit boxes sit on the tree's parent, over the cell, so keys typed in them do not
		/// reach the tree's context menu shortcuts (Delete, Ctrl+C, Ctrl+A).
		/// </summary>
		private void PlaceEditControl(Control editControl, Rectangle cell)
		{
			Control host = Parent ?? this;
			if (editControl.Parent != host)
			{
				host.Controls.Add(editControl);
			}
			editControl.Bounds = host == this ? cell : host.RectangleToClient(RectangleToScreen(cell));
			editControl.BringToFront();
		}

		private Rectangle CellBounds(VeeTreeNode node, int column)
		{
			Rectangle bounds = node.Bounds;
			int left = column == 0 ? bounds.Left : ColumnRight(column - 1) + 1;
			int right = ColumnRight(column);
			return new Rectangle(left, bounds.Top, Math.Max(right - left, 20), bounds.Height);
		}

		#endregion

		#region Mouse and keys

		protected override void OnMouseDown(MouseEventArgs e)
		{
			VeeTreeNode node = GetNodeAt(e.X, e.Y) as VeeTreeNode;
			m_clickedNodeWasSelected = node != null && node == SelectedNode && node.Selected && m_selectedNodes.Count == 1;
			// A right click on a node outside the selection selects that node, so the context menu
			// acts on it.
			if (e.Button == MouseButtons.Right && node != null && !node.Selected)
			{
				DeselectAll();
				SelectedNode = node;
				SelectNode(node);
			}
			base.OnMouseDown(e);
		}

		protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
		{
			base.OnNodeMouseClick(e);
			VeeTreeNode node = e.Node as VeeTreeNode;
			if (node == null || e.Button != MouseButtons.Left || (ModifierKeys & Keys.Control) == Keys.Control
				|| m_parentVeeTreeGridView == null || VeeTreeGridView.isRunning())
			{
				return;
			}
			int column = ColumnAt(e.X);
			if (column == 0 && m_canTypeinName && node.Parent == null && (node.Name.Length == 0 || m_clickedNodeWasSelected))
			{
				BeginEditName(node);
			}
			else if (column == 1 && m_clickedNodeWasSelected && !node.ReadOnly && node.Name.Length != 0)
			{
				BeginEditValue(node);
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
			{
				VeeTreeGridView.ShowHelp();
				e.Handled = true;
			}
			base.OnKeyDown(e);
		}

		/// <summary>
		/// Children the engine has not sent yet are asked for before the node opens.
		/// </summary>
		protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
		{
			VeeTreeNode node = e.Node as VeeTreeNode;
			if (node != null && m_parentVeeTreeGridView != null && (node.NeedUpdateChildren || node.HasFakeChild))
			{
				m_parentVeeTreeGridView.UpdateVeeTreeNode(node, 1, true);
			}
			base.OnBeforeExpand(e);
		}

		protected override void OnResize(EventArgs e)
		{
			HideEditControls();
			base.OnResize(e);
			Invalidate();
		}

		#endregion

		#region Drawing

		protected override void OnDrawNode(DrawTreeNodeEventArgs e)
		{
			VeeTreeNode node = e.Node as VeeTreeNode;
			if (node == null || e.Bounds.Height <= 0)
			{
				e.DrawDefault = true;
				base.OnDrawNode(e);
				return;
			}
			Graphics g = e.Graphics;
			Rectangle row = new Rectangle(0, e.Bounds.Top, ClientSize.Width, e.Bounds.Height);
			bool selected = node.Selected;
			Color textColor = selected ? SystemColors.HighlightText : ForeColor;
			using (Brush back = new SolidBrush(selected ? SystemColors.Highlight : BackColor))
			{
				g.FillRectangle(back, row);
			}

			Rectangle label = node.Bounds;
			int imageWidth = ImageList != null ? ImageList.ImageSize.Width : 0;
			int imageLeft = label.Left - imageWidth - 1;
			if (node.Nodes.Count > 0 || node.HasFakeChild)
			{
				DrawExpandGlyph(g, node.IsExpanded, imageLeft - Indent / 2, row.Top + row.Height / 2);
			}
			if (ImageList != null && (int)node.IconIndex < ImageList.Images.Count)
			{
				ImageList.Draw(g, imageLeft, row.Top + (row.Height - ImageList.ImageSize.Height) / 2, (int)node.IconIndex);
			}

			int nameRight = ColumnRight(0);
			int valueRight = ColumnRight(1);
			int typeRight = ColumnRight(2);
			DrawCell(g, node.Text, label.Left, nameRight, row, textColor);
			int valueLeft = nameRight + 2;
			if (node.ZoomEnable && ImageList != null && (int)IconType.Zoom < ImageList.Images.Count)
			{
				ImageList.Draw(g, valueLeft, row.Top + (row.Height - ImageList.ImageSize.Height) / 2, (int)IconType.Zoom);
				valueLeft += imageWidth + 1;
			}
			// A value that changed since the last update is drawn in red.
			DrawCell(g, node.Value, valueLeft, valueRight, row, node.ValueChanged && !selected ? Color.Red : textColor);
			DrawCell(g, node.Type, valueRight + 2, typeRight, row, textColor);

			using (Pen separator = new Pen(SystemColors.ControlLight))
			{
				g.DrawLine(separator, nameRight, row.Top, nameRight, row.Bottom - 1);
				g.DrawLine(separator, valueRight, row.Top, valueRight, row.Bottom - 1);
			}
			base.OnDrawNode(e);
		}

		private void DrawCell(Graphics g, string text, int left, int right, Rectangle row, Color color)
		{
			if (string.IsNullOrEmpty(text) || right <= left)
			{
				return;
			}
			Rectangle cell = new Rectangle(left, row.Top, right - left, row.Height);
			TextRenderer.DrawText(g, text, Font, cell, color,
				TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
		}

		private static void DrawExpandGlyph(Graphics g, bool expanded, int centerX, int centerY)
		{
			Rectangle box = new Rectangle(centerX - 4, centerY - 4, 8, 8);
			g.FillRectangle(SystemBrushes.Window, box);
			g.DrawRectangle(SystemPens.ControlDark, box);
			g.DrawLine(SystemPens.ControlText, box.Left + 2, centerY, box.Right - 2, centerY);
			if (!expanded)
			{
				g.DrawLine(SystemPens.ControlText, centerX, box.Top + 2, centerX, box.Bottom - 2);
			}
		}

		#endregion
	}
}
