/*
 * Variable watch view built on VeeTreeGridView with WatchWindowType.Variable; its constructor
 * turns on type-in names in the tree view, and AllowNodesDeletedByUser returns true.
 */
namespace Agilent.Vee.Ide.ToolWindows
{
    using System.Windows.Forms;

    internal class WatchVariablesWindow : VeeTreeGridView, IWatchWindowView
    {
        public WatchVariablesWindow(VeeContextMenu veeContextMenu,
                         ImageList imageList)
            : base(veeContextMenu, WatchWindowType.Variable, imageList)
        {
            this.VeeTreeView.EnableTypeinName();
        }

        public override bool AllowNodesDeletedByUser()
        {
            return true;
        }
    }
}
