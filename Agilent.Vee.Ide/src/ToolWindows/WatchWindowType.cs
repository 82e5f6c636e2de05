using Agilent.Vee.Ide.Services;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// The tab number of each watch window, which the engine's watch calls take; the same numbers
    /// as WatchWindowsEnum.
    /// </summary>
    internal static class WatchWindowType
    {
        public const int Variable = (int)WatchWindowsEnum.Variable;
        public const int Global = (int)WatchWindowsEnum.Global;
        public const int Local = (int)WatchWindowsEnum.Local;
        public const int Terminal = (int)WatchWindowsEnum.Terminal;
    }
}
