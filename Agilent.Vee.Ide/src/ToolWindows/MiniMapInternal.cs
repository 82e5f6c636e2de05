using System;

namespace Agilent.Vee.Ide.Services
{
    /// <summary>
    /// The mini map's service: a request to update the map, from the engine when the workspace
    /// changes or from the presenter when the application is idle, is passed on to the window.
    /// </summary>
    internal class MiniMapInternal : SMiniMapInternal, IMiniMapInternal
    {
        public event EventHandler OnUpdateMiniMap;

        public void RequestUpdateMiniMap()
        {
            EventHandler handler = OnUpdateMiniMap;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
