using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.Vee.Ide.Utilities
{
    /// <summary>
    /// A tree view in which Ctrl+click adds nodes to the selection. Only nodes of the types in
    /// ConstraintType can be selected together (any type when the list is empty); clicking
    /// without Ctrl, or on a node of another type, selects that node alone. Selected nodes are
    /// highlighted and flagged through MultipleSelectionTreeNode.IsSelected.
    /// </summary>
    public class MultipleSelectionTreeView<T> : TreeView where T : MultipleSelectionTreeNode
    {
        private List<T> m_selectedNodes = new List<T>();
        private List<Type> m_constraintType = new List<Type>();
        private bool m_suspendTreeViewUpdate;
        private bool m_isDoubleClick;
        private Keys m_modifier = Keys.None;

        /// <summary>
        /// The node types that may be selected together.
        /// </summary>
        public List<Type> ConstraintType
        {
            get { return m_constraintType; }
        }

        /// <summary>
        /// The selected nodes still in this tree, in the order they were selected.
        /// </summary>
        public ReadOnlyCollection<T> SelectedNodes
        {
            get
            {
                m_selectedNodes.RemoveAll(delegate(T node) { return node.TreeView != this; });
                return m_selectedNodes.AsReadOnly();
            }
        }

        /// <summary>
        /// The focused node. Setting it selects that node alone; null clears the selection.
        /// </summary>
        public new T SelectedNode
        {
            get { return base.SelectedNode as T; }
            set
            {
                if (value == null)
                {
                    ClearSelectedNodes();
                }
                base.SelectedNode = value;
            }
        }

        /// <summary>
        /// Set by callers while they work through the selection, so that the tree's owner does
        /// not move the selection in the meantime.
        /// </summary>
        public bool SuspendTreeViewUpdate
        {
            get { return m_suspendTreeViewUpdate; }
            set { m_suspendTreeViewUpdate = value; }
        }

        /// <summary>
        /// True while the last mouse press was a double click.
        /// </summary>
        public bool IsDoubleClick
        {
            get { return m_isDoubleClick; }
        }

        /// <summary>
        /// The modifier keys held at the last mouse press or key press.
        /// </summary>
        public Keys Modifier
        {
            get { return m_modifier; }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            m_isDoubleClick = e.Clicks > 1;
            m_modifier = ModifierKeys;
            base.OnMouseDown(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            m_modifier = e.Modifiers;
            base.OnKeyDown(e);
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            T node = e.Node as T;
            bool addToSelection = (ModifierKeys & Keys.Control) == Keys.Control
                && node != null
                && IsConstrained(node)
                && SelectedNodes.Count > 0
                && m_selectedNodes.TrueForAll(IsConstrained);
            if (!addToSelection)
            {
                ClearSelectedNodes();
            }
            if (node != null && !m_selectedNodes.Contains(node))
            {
                m_selectedNodes.Add(node);
                Highlight(node, true);
            }
            base.OnAfterSelect(e);
        }

        private bool IsConstrained(T node)
        {
            if (m_constraintType.Count == 0)
            {
                return true;
            }
            foreach (Type type in m_constraintType)
            {
                if (type.IsInstanceOfType(node))
                {
                    return true;
                }
            }
            return false;
        }

        private void ClearSelectedNodes()
        {
            foreach (T node in m_selectedNodes)
            {
                Highlight(node, false);
            }
            m_selectedNodes.Clear();
        }

        private static void Highlight(T node, bool isSelected)
        {
            node.IsSelected = isSelected;
            node.BackColor = isSelected ? SystemColors.Highlight : Color.Empty;
            node.ForeColor = isSelected ? SystemColors.HighlightText : Color.Empty;
        }
    }
}
