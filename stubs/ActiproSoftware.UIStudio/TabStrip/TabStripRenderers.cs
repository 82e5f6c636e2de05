// Stand-in for the ActiproSoftware tab strip renderers: plain value holders of the tab strip button fills.
using ActiproSoftware.Drawing;

namespace ActiproSoftware.UIStudio.TabStrip
{
    /// <summary>Fills of the tab strip buttons of the tabbed MDI area.</summary>
    public class VisualStudio2005DocumentWindowTabStripRenderer
    {
        public BackgroundFill TabStripButtonHotBackgroundFill { get; set; }
        public BackgroundFill TabStripButtonHotPressedBackgroundFill { get; set; }
    }

    /// <summary>Fills of the tab strip buttons of tool window containers.</summary>
    public class VisualStudio2005ToolWindowTabStripRenderer
    {
        public BackgroundFill TabStripButtonHotBackgroundFill { get; set; }
        public BackgroundFill TabStripButtonHotPressedBackgroundFill { get; set; }
    }
}
