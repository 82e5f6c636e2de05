using System;
using System.Drawing;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// View contract of the mini map: it draws the scaled workspace and reports the offset the
    /// user drags the view rectangle to.
    /// </summary>
    internal interface IMiniMapView
    {
        event EventHandler<ScrollWorkspaceEventArgs> ScrollWorkspace;

        void UpdateMiniMap();
        void RaiseScrollWorkspaceEvent(Point offset);
        void ScrollDetailView(int aiOffx, int aiOffy);
        /// <summary>
        /// Set once drawing the map failed; a set flag stops further updates.
        /// </summary>
        bool IsException { get; set; }
    }
}
