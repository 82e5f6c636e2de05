using System;
using Agilent.Vee.Services;
using Agilent.Vee.Ide.Services;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// View contract of the profiler window: it lists the profiled functions and reports the
    /// toolbar and list requests as events.
    /// </summary>
    internal interface IProfilerWindowView
    {
        // Events
        event EventHandler StartButtonClicked;
        event EventHandler StopButtonClicked;
        event EventHandler ClearButtonClicked;
        event EventHandler RefreshButtonClicked;
        event EventHandler<StringEventArgs> SaveButtonClicked;
        event EventHandler<ProfilerOptionsChangedEventArgs> OptionsChanged;
        event EventHandler HelpButtonClicked;
        event EventHandler<IntEventArgs> ItemDoubleClicked;
        event EventHandler<IntEventArgs> ColumnClicked;

        // Methods
        /// <summary>
        /// Puts data in the given cell; tagUF identifies the profiled function of the row.
        /// </summary>
        void AddProfilerItem(string data, int row, int column, int image, IntPtr tagUF);
        void DeleteProfilerItem(int itemTag);
        void UpdateProfiler();
        void HighlightSelectedItem();
    }
}
