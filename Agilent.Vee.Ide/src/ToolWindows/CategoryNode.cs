using System.Collections.Generic;
using Agilent.Vee.Ide.Services;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// A node of the function and object browser's category tree as the engine builds it: its
    /// key, text and image key, its parent and its children. The browser window shows the same
    /// tree, found again through the keys from the root down.
    /// </summary>
    internal class CategoryNode : ICategoryNode
    {
        private readonly string m_itemKey;
        private readonly string m_itemText;
        private readonly string m_imageKey;
        private CategoryNode m_parentNode;
        private readonly List<CategoryNode> m_children = new List<CategoryNode>();

        public CategoryNode(string itemKey, string itemText, string imageKey)
        {
            m_itemKey = itemKey;
            m_itemText = itemText;
            m_imageKey = imageKey;
        }

        public string ItemKey
        {
            get { return m_itemKey; }
        }

        public string ItemText
        {
            get { return m_itemText; }
        }

        public string ImageKey
        {
            get { return m_imageKey; }
        }

        /// <summary>
        /// The node this one was added to, or null for a root.
        /// </summary>
        public CategoryNode ParentNode
        {
            get { return m_parentNode; }
        }

        public int ChildNodeNumber()
        {
            return m_children.Count;
        }

        public CategoryNode GetChildAt(int index)
        {
            return m_children[index];
        }

        public void AddChild(CategoryNode child)
        {
            child.m_parentNode = this;
            m_children.Add(child);
        }

        /// <summary>
        /// Removes the children with the given key; an unknown key changes nothing.
        /// </summary>
        public void DeleteChildByKey(string key)
        {
            foreach (CategoryNode child in m_children.FindAll(delegate(CategoryNode node) { return node.ItemKey == key; }))
            {
                child.m_parentNode = null;
                m_children.Remove(child);
            }
        }

        public void DeleteAllChildren()
        {
            foreach (CategoryNode child in m_children)
            {
                child.m_parentNode = null;
            }
            m_children.Clear();
        }

        ICategoryNode ICategoryNode.GetChildAt(int index)
        {
            return GetChildAt(index);
        }

        void ICategoryNode.AddChild(ICategoryNode child)
        {
            AddChild((CategoryNode)child);
        }
    }
}
