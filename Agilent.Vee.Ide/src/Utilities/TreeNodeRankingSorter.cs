using System;
using System.Collections;
using System.Windows.Forms;

namespace Agilent.Vee.Ide.Utilities
{
    /// <summary>
    /// Orders sibling tree nodes by the Rank of their RankingTreeNode, lowest first, and nodes of
    /// equal rank by their text. Nodes of other types rank as 0.
    /// </summary>
    public class TreeNodeRankingSorter<T> : IComparer where T : RankingTreeNode
    {
        public int Compare(object x, object y)
        {
            T nodeX = x as T;
            T nodeY = y as T;
            int rankX = nodeX != null ? nodeX.Rank : 0;
            int rankY = nodeY != null ? nodeY.Rank : 0;
            if (rankX != rankY)
            {
                return rankX.CompareTo(rankY);
            }
            return string.Compare(((TreeNode)x).Text, ((TreeNode)y).Text, StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
