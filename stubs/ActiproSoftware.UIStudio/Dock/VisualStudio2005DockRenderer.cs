// Stand-in for the ActiproSoftware dock renderer: the fills of the title bar buttons.
using ActiproSoftware.Drawing;

namespace ActiproSoftware.UIStudio.Dock
{
    /// <summary>Fills for the container title bar buttons while hot and while pressed.</summary>
    public class VisualStudio2005DockRenderer
    {
        public BackgroundFill DockContainerTitleBarButtonHotBackgroundFill { get; set; }
        public BackgroundFill DockContainerTitleBarButtonHotPressedBackgroundFill { get; set; }
    }
}
