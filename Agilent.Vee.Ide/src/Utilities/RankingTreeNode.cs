using System;
using System.Windows.Forms;

namespace Agilent.Vee.Ide.Utilities
{
    /// <summary>
    /// Provides an abstraction for sorting that is necessary for using TreeNodeRankingSorter. TreeNodeRankSorter extends the 
    /// simple string sorting of a TreeNode by allowing an arbitrary numeric sorting key for each node of the tree.
    /// </summary>
    /// <remarks>
    /// A TreeNodeRankingSorter object is supplied to a TreeView to provide a basis for sorting its TreeNodes at run time. 
    /// Note that a RankingTreeNode is used in the Rank property so the Rank is ordered by RankingTreeNode basis instead of simple TreeNode basis.
    /// the TreeNode that derived from RankingTreeNode can set its sorting order by setting its Rank property.
    /// </remarks>
    public class RankingTreeNode : TreeNode
    {
        #region Constructors

        public RankingTreeNode() : base() { }

        public RankingTreeNode(String text
            )
            : base(text
            )
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Default sort key for nodes that do not override it. Subclasses override it so
        /// TreeNodeRankingSorter can order siblings by number instead of by text.
        /// </summary>
        public virtual int Rank { get { return 0; } }
        #endregion
    }
}
