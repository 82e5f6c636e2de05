using System;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// Defines the C# internal interface of the MiniMap window.
	/// </summary>
	public interface IMiniMapInternal
	{
		/// <summary>
		/// Raised by RequestUpdateMiniMap so listeners redraw the mini map.
		/// </summary>
		event EventHandler OnUpdateMiniMap;
        void RequestUpdateMiniMap();
	}
}
