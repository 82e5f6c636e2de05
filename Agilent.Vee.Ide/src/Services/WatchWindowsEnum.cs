namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// The watch windows by the number the engine gives them (WatchWindowActivateTab, WatchWindowHideTab).
	/// </summary>
	internal enum WatchWindowsEnum
	{
		None = -1,
		Variable = 0,
		Global = 1,
		Local = 2,
		Terminal = 3
	}
}
