/*
 * Terminal watch view built on VeeTreeGridView with WatchWindowType.Terminal; unlike the global
 * and local views, it overrides AllowNodesDeletedByUser to return true.
 */
namespace Agilent.Vee.Ide.ToolWindows
{
    using System.Windows.Forms;

    internal class WatchTerminalsWindow : VeeTreeGridView, IWatchWindowView
    {
        public WatchTerminalsWindow(VeeContextMenu veeContextMenu,
                                   ImageList imageList)
            : base(veeContextMenu, WatchWindowType.Terminal, imageList)
        {
        }

        public override bool AllowNodesDeletedByUser()
        {
            return true;
        }
    }
}
