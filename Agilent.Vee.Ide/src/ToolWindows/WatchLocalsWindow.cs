/*
 * Local watch view: a VeeTreeGridView set to WatchWindowType.Local, passing the context menu and
 * image list straight to the base.
 */
namespace Agilent.Vee.Ide.ToolWindows
{
    using System.Windows.Forms;

    internal class WatchLocalsWindow : VeeTreeGridView, IWatchWindowView
    {
        public WatchLocalsWindow(VeeContextMenu veeContextMenu,
                                 ImageList imageList)
            : base(veeContextMenu, WatchWindowType.Local, imageList)
        {
        }
    }
}
