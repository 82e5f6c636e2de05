/*
 * Global watch view: a VeeTreeGridView set to WatchWindowType.Global, passing the context menu and
 * image list straight to the base.
 */
namespace Agilent.Vee.Ide.ToolWindows
{
    using System.Windows.Forms;

    internal class WatchGlobalsWindow : VeeTreeGridView, IWatchWindowView
    {
        public WatchGlobalsWindow(VeeContextMenu veeContextMenu,
                                 ImageList imageList)
            : base(veeContextMenu, WatchWindowType.Global, imageList)
        {
        }
    }
}
