/*
 * Connects the IDE's profiler UI with the native VEE runtime in both directions. Methods in the
 * external-services region turn incoming profiler data and state changes into .NET events, raised
 * only when a handler is attached. Methods in the internal-services region forward their arguments
 * one-to-one to VeerunNativeMethods, keeping no state and doing no checks. ProfilerEventArgs
 * carries one cell of result data to subscribers. ProfilerOptionsChangedEventArgs holds the same
 * five option values that ProfilerOptionsChanged passes on.
 */
using System;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;
using Agilent.Vee.Services;

namespace Agilent.Vee.Ide.Services
{
    internal class ProfilerInternal : SProfilerInternal, IProfilerInternal
    {        
        /// <summary>
        /// Each event delivers one cell: its text, row, column, image index and the tagUF handle,
        /// passed through unchanged.
        /// </summary>
        public event EventHandler<ProfilerEventArgs> SetProfilerResults;
        public event EventHandler<IntEventArgs> RemoveProfilerItem;
        public event EventHandler UpdateProfilerRunningState;
        public event EventHandler UpdateProfilerClosedState;
        public event EventHandler HighlightProfilerLastItem;

        #region Profiler external services
        public void SetProfilerData(string data, int row, int column, int image, IntPtr tagUF)
        {
            // The delegate is copied to a local before the null check. A subscriber that removes
            // itself between the check and the call then cannot cause a NullReferenceException.
            // The other raisers repeat this pattern.
            EventHandler<ProfilerEventArgs> handler = SetProfilerResults;
            if (handler != null)
            {
                handler(this, new ProfilerEventArgs(data, row, column, image, tagUF));
            }
        }
        public void RemoveProfilerData(int itemDelTag)
        {
            // itemDelTag reaches subscribers unchanged inside IntEventArgs.
            EventHandler<IntEventArgs> handler = RemoveProfilerItem;
            if (handler != null)
            {
                handler(this, new IntEventArgs(itemDelTag));
            }
        }
        public void UpdateProfilerState()
        {
            // No data accompanies this notification, only EventArgs.Empty.
            EventHandler handler = UpdateProfilerRunningState;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        public void ProfilerClosed()
        {
            EventHandler handler = UpdateProfilerClosedState;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        public void HighlightProfilerLastSelectedItem()
        {
            EventHandler handler = HighlightProfilerLastItem;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Profiler internal services
        /// <summary>
        /// Each method here forwards straight to the matching native call, so argument ranges and
        /// error handling are left to the native side.
        /// </summary>
        public void StartProfiling()
        {
            VeerunNativeMethods.profilerStart();
        }
        public void StopProfiling()
        {
            VeerunNativeMethods.profilerStop();
        }
        public void ClearProfilerResults()
        {
            VeerunNativeMethods.profilerClearResults();
        }
        public void RefreshProfiler()
        {
            VeerunNativeMethods.profilerRefresh();
        }
        public void SaveProfilerResults(string profilerFileName)
        {
            // The file name is passed on as given, with no path checks here.
            VeerunNativeMethods.profilerSaveResults(profilerFileName);
        }
        public void HelpProfiler()
        {
            VeerunNativeMethods.profilerHelp();
        }
        public void DoubleClickProfilerItem(int deviceIndex)
        {
            VeerunNativeMethods.profilerDoubleClickItem(deviceIndex);
        }
        public void ProfilerColumnSort(int columNum)
        {
            VeerunNativeMethods.profilerColumnSort(columNum);
        }
        public void ProfilerOptionsChanged(int digitsPerTime, int digitsTime, bool showZeroExecution, bool overwriteData, bool commaDelimited)
        {
            // The five options are forwarded together in one call, in the same order that
            // ProfilerOptionsChangedEventArgs stores them.
            VeerunNativeMethods.profilerOptionsChanged(digitsPerTime, digitsTime, showZeroExecution, overwriteData, commaDelimited);
        }
        public void ActiveProfilerWindow()
        {
            VeerunNativeMethods.profilerActiveWindow();
        }
        public void CloseProfilerWindow()
        {
            VeerunNativeMethods.profilerCloseWindow();
        }
        #endregion
    }

    /// <summary>
    /// All values are set once in the internal constructor and exposed through read-only internal
    /// properties, so only code in this assembly can build or read them.
    /// </summary>
    internal sealed class ProfilerEventArgs : EventArgs
    {
        private int m_row;
        private int m_column;
        private int m_image;
        private string m_data;
        private IntPtr m_tagUF;

        internal ProfilerEventArgs(string data, int row, int column, int image, IntPtr tagUF)
        {
            m_row = row;
            m_column = column;
            m_data = data;
            m_image = image;
            m_tagUF = tagUF;
        }

        internal int Row
        {
            get { return m_row; }
        }

        internal int Column
        {
            get { return m_column; }
        }

        internal int Image
        {
            get { return m_image; }
        }

        internal string Data
        {
            get { return m_data; }
        }

        internal IntPtr TagUF
        {
            get { return m_tagUF; }
        }
    }

    /// <summary>
    /// The type is public, but its constructor and getters are internal. Code outside this assembly
    /// can receive an instance but cannot create one or read its values.
    /// </summary>
    public sealed class ProfilerOptionsChangedEventArgs : EventArgs
    {
        private int m_digitsPerTime;
        private int m_digitsTime;
        private bool m_showZeroExecution;
        private bool m_overwriteData;
        private bool m_commaDelimited;

        internal ProfilerOptionsChangedEventArgs(int digitsPerTime, int digitsTime, bool showZeroExecution, bool overwriteData, bool commaDelimited)
        {
            m_digitsPerTime = digitsPerTime;
            m_digitsTime = digitsTime;
            m_showZeroExecution = showZeroExecution;
            m_overwriteData = overwriteData;
            m_commaDelimited = commaDelimited;
        }

        internal int DigitsPerTime
        {
            get { return m_digitsPerTime; }
        }

        internal int DigitsTime
        {
            get { return m_digitsTime; }
        }

        internal bool ShowZeroExecution
        {
            get { return m_showZeroExecution; }
        }

        internal bool OverwriteData
        {
            get { return m_overwriteData; }
        }

        internal bool CommaDelimited
        {
            get { return m_commaDelimited; }
        }
    }
}
