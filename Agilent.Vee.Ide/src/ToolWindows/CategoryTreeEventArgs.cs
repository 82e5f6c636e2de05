using System;
using System.Collections.Generic;
using Agilent.Vee.Ide.Services;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// Names the category whose function list the engine changed.
    /// </summary>
    internal sealed class CategoryTreeEventArgs : EventArgs
    {
        private readonly CategoryNode m_node;

        public CategoryTreeEventArgs(CategoryNode node)
        {
            m_node = node;
        }

        public CategoryNode Node
        {
            get { return m_node; }
        }
    }

    /// <summary>
    /// A change of the category tree: what was done, the node it was done to and the nodes added,
    /// deleted or put in place (for a reload, the node is null and the tree is read again).
    /// </summary>
    internal sealed class CategoryTreeModifyEventArgs : EventArgs
    {
        private readonly CategoryUpdateMode m_modifyType;
        private readonly CategoryNode m_node;
        private readonly List<CategoryNode> m_dataForModifyCategoryTree;

        public CategoryTreeModifyEventArgs(CategoryUpdateMode modifyType, CategoryNode node, List<CategoryNode> dataForModifyCategoryTree)
        {
            m_modifyType = modifyType;
            m_node = node;
            m_dataForModifyCategoryTree = dataForModifyCategoryTree;
        }

        public CategoryUpdateMode ModifyType
        {
            get { return m_modifyType; }
        }

        public CategoryNode Node
        {
            get { return m_node; }
        }

        public List<CategoryNode> DataForModifyCategoryTree
        {
            get { return m_dataForModifyCategoryTree; }
        }
    }

    /// <summary>
    /// The enable bits of the browser's buttons (see IFOBWindowView.SetStatusOfButtons).
    /// </summary>
    internal sealed class ButtonStatusEventArgs : EventArgs
    {
        private readonly ushort m_status;

        public ButtonStatusEventArgs(ushort status)
        {
            m_status = status;
        }

        public ushort Status
        {
            get { return m_status; }
        }
    }
}
