/*
 * Extends RankingTreeNode with a per-node selection flag that starts false and is read and written
 * through the virtual IsSelected property, so one tree can mark several nodes at once and
 * subclasses can override that access.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace Agilent.Vee.Ide.Utilities
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class MultipleSelectionTreeNode : RankingTreeNode
    {
        private bool m_isSelected;

        public MultipleSelectionTreeNode()
            : base()
        {
        }

        public MultipleSelectionTreeNode(string text)
            : base(text)
        {
        }

        public virtual bool IsSelected
        {
            get
            {
                return m_isSelected;
            }
            set
            {
                m_isSelected = value;
            }
        }

    }

}
