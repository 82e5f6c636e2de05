/*
 * Stores a tree node's children in a dictionary keyed by the child's text joined with its
 * CommandType name. One mnemonic can therefore sit at one level as a command, a query and a
 * folder. Adding a node whose key already exists with the same type is silently ignored, and
 * enumeration follows the dictionary's order.
 */
using System.Collections.Generic;

namespace Agilent.Vee.UIControls
{
    internal class ScpiTreeNodeCollection : System.Collections.IEnumerable
    {
        Dictionary<string, ScpiTreeNode> m_treeNodeList;

        internal ScpiTreeNodeCollection()
        {
            m_treeNodeList = new Dictionary<string,ScpiTreeNode>();
        }

        #region Public Methods

        internal void Add(ScpiTreeNode treeNode)
        {
            // Enum formatting appends the member name; for example, text FREQ with COMMAND gives
            // key FREQCOMMAND.
            string key = treeNode.Text + treeNode.CommandType;
            if (!IsContainsTreeNode(key, treeNode))
            {
                m_treeNodeList.Add(key, treeNode);
            }

        }

        private bool IsContainsTreeNode(string key, ScpiTreeNode treeNode)
        {
            if (!m_treeNodeList.ContainsKey(key))
            {
                return false;
            }

            // Command type of the same name of the tree node is different
            // Subsystem command type should not repeat
            if (treeNode.CommandType != m_treeNodeList[key].CommandType)
            {
                return false;
            }

            return true;
        }
        #endregion //Public Methods

        #region Implementing System.Collections.IEnumerable interface
        internal void Clear()
        {
            m_treeNodeList.Clear();
        }
        public IEnumerator<ScpiTreeNode> GetEnumerator()
        {
            // Dictionary order is not part of its contract, yet ScpiTree and OptionalNode take the
            // first match found in this order.
            foreach (KeyValuePair<string, ScpiTreeNode> pair in m_treeNodeList)
            {
                yield return pair.Value;
            }
        }

        // Explicit interface is provided to satisfy for
        // foreach over collection.
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion //Implementing System.Collections.IEnumerable interface
    }
}
