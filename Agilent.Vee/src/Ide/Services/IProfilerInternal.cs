/*
 * Declares the profiler window surface: results are written one cell at a time by row and column,
 * and separate members start, stop, clear, refresh, save, sort and close profiling.
 */
using System;
using System.Windows.Forms;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// Defines the C# internal interface of Profiler.
	/// </summary>
	public interface IProfilerInternal
	{
		/// <summary>
		/// Each call fills one cell at the given row and column, with an image index and an IntPtr
		/// tag.
		/// </summary>
		void SetProfilerData( string data, int row, int column, int image, IntPtr tagUF );
		void RemoveProfilerData( int itemDelTag );
		void UpdateProfilerState();

		void ProfilerClosed();
		void HighlightProfilerLastSelectedItem();
		void StartProfiling();
		void StopProfiling();
		void ClearProfilerResults();
		void RefreshProfiler();
		void SaveProfilerResults( string profilerFileName );
		void HelpProfiler();
		void DoubleClickProfilerItem( int deviceIndex );
		void ProfilerColumnSort( int columNum );
		void ProfilerOptionsChanged( int proDigitsPerTime, int proDigitsTime, bool proShowZeroExecution, bool proOverwriteData, bool proCommaDelimited );
		void ActiveProfilerWindow();
		void CloseProfilerWindow();
	}
}
