/*
 * Bridges the native VEE runtime's debugger to managed callers and keeps a bindable list of
 * Breakpoint entries, each identified by an integer Target. Run, Pause, Step, Stop and the state
 * properties pass straight through to native calls. The IDebuggerInternal methods find a
 * breakpoint by Target and raise events that carry the entry's list index so a window can refresh
 * that row. A breakpoint is inserted in two steps: InsertBreakpoint sets currentNPortDevice and
 * calls AddNew, whose AddingNew handler builds the entry; DisplayBreakpoint(s) then commits it
 * with EndNew and subscribes to its activation changes. That subscription keeps the workspace-wide
 * "breakpoints activated" flag in step with whether any entry is active.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using IO = System.IO;
using Interop = Agilent.Vee.VeerunInterop;
using Agilent.Vee.ObjectModel;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace Agilent.Vee.Services
{
	/// <summary>
	///  Summary description for Debugger.
	/// </summary>
	public class VeeDebugger : MarshalByRefObject, SDebugger, IDebugger, IDebuggerInternal
	{
		#region event OnPropertyChange

        /// <summary>
        /// The Update* events carry the affected row's index in m_breakpointResults, so subscribers
        /// must read that index before the list changes again.
        /// </summary>
        public event EventHandler ToolButtonUpdatedOnRunIdle;
        public event EventHandler<ConditionEventArgs> ConditionChange;
		public event EventHandler<IntEventArgs> UpdateBreakpointDisplay;
		public event EventHandler<IntEventArgs> UpdateBreakpointName;
		public event EventHandler<IntEventArgs> UpdateBreakpointHitCount;
		public event EventHandler<IntEventArgs> UpdateBreakpointCondition;
		public event EventHandler<IntEventArgs> UpdateBreakpointActivate;
		public event EventHandler UpdateBreakpointsActivate;

		#endregion

		private const string c_helpTopic = "Breakpoints_Window";

		private SortableBindingList<Breakpoint> m_breakpointResults;
		/// <summary>
		/// Passes the Target from InsertBreakpoint to the AddingNew handler, because
		/// BindingList.AddNew cannot take arguments.
		/// </summary>
		private int currentNPortDevice = 0;

		/// <summary>
		/// Constructor
		/// </summary>
		public VeeDebugger()
		{
			m_breakpointResults = new SortableBindingList<Breakpoint>();
			// AllowNew must be true or AddNew in InsertBreakpoint throws; AllowRemove allows
			// removal through the binding list.
			m_breakpointResults.AllowNew = true;
			m_breakpointResults.AllowRemove = true;
			m_breakpointResults.AddingNew += new AddingNewEventHandler(m_breakpointResults_AddingNew);
		}

        /// <summary>
        /// Supplies a Breakpoint for currentNPortDevice only when no existing entry already has
        /// that Target. Otherwise NewObject stays unset and the list falls back to its default
        /// creation.
        /// </summary>
        void m_breakpointResults_AddingNew(object sender, AddingNewEventArgs e)
        {
            int nPortDevice = currentNPortDevice;
            bool gotPortDevice = false;

            foreach (Breakpoint currentBreakpoint in m_breakpointResults)
            {
                if (currentBreakpoint.Target == nPortDevice)
                {
                    gotPortDevice = true;
                    break;
                }
            }

            if (!gotPortDevice)
            {
                e.NewObject = new Breakpoint(nPortDevice);
            }
        }

        /// <summary>
        /// Recomputes the workspace flag from every entry after any single one changes. With
        /// entries inactive, inactive, active, the loop stops at the third entry and the flag is
        /// turned on if it is off. With none active, the flag is turned off if it is on.
        /// </summary>
        void breakpointResult_ActivatePropertyChanged(object sender, EventArgs e)
        {
            bool anyActive = false;

            foreach (Breakpoint brkPt in m_breakpointResults)
            {
                if (brkPt.Activate)
                {
                    anyActive = true;
                    break;
                }
            }
            if (anyActive)
            {
                if (!Interop.VeerunNativeMethods.workspaceIsBreakpointsActivated())
                {
                    Interop.VeerunNativeMethods.workspaceSyncBreakpointsActivated();
                }
            }
            else
            {
                if (Interop.VeerunNativeMethods.workspaceIsBreakpointsActivated())
                {
                    Interop.VeerunNativeMethods.workspaceSyncBreakpointsDeactivated();
                }
            }
        }

		#region public properties

        /// <summary>
        /// Gets whether Debug mode is Enabled.
        /// </summary>
        public bool DebugEnabled { get { return Interop.VeerunNativeMethods.dbgGetDebuggingEnabled(); } }

        /// <summary>
        /// Gets/Sets whether breakpoints can be encounter
        /// </summary>
        public bool BreakpointsEnabled
        {
            get { return Interop.VeerunNativeMethods.dbgGetBreakpointsEnabled(); }
            set { Interop.VeerunNativeMethods.dbgSetBreakpointsEnabled(value); }
        }

        #endregion

        #region Control methods

        /// <summary>
        /// Gets the current run state
        /// </summary>
        public RunState RunState
        {
            // Checks the states in a fixed order (running, stopped, paused, errored) and returns
            // the first that reports true. If the native side reports none of them, the getter
            // throws.
            get
            {
                if (Interop.VeerunNativeMethods.dbgGetRunStateIsRunning() == true)
                    return RunState.Running;
                if (Interop.VeerunNativeMethods.dbgGetRunStateIsStopped() == true)
                    return RunState.Stopped;
                if (Interop.VeerunNativeMethods.dbgGetRunStateIsPaused() == true)
                    return RunState.Paused;
                if (Interop.VeerunNativeMethods.dbgGetRunStateIsErrored() == true)
                    return RunState.Errored;
                throw new NotImplementedException("Unknown RunState");
            }
        }

        /// <summary>
        /// Force the worksheet running to continue
        /// </summary>
        public void Run()
        {
            Interop.VeerunNativeMethods.dbgRun();
        }

        /// <summary>
        /// Force the worksheet running to pause
        /// </summary>
        public void Pause()
        {
            Interop.VeerunNativeMethods.dbgPause();
        }

        /// <summary>
        /// A bare Step is a step into.
        /// </summary>
        public void Step()
        {
            Step(StepType.StepInto);
        }

        public void Step(StepType stepType)
        {
            switch (stepType)
            {
                case StepType.StepInto:
                    Interop.VeerunNativeMethods.dbgStepIntoFunc();
                    break;
                case StepType.StepOut:
                    Interop.VeerunNativeMethods.dbgStepOutOfFunc();
		            break;
                case StepType.StepOver:
                    Interop.VeerunNativeMethods.dbgStepOverFunc();
		            break;
                default:
                    throw new NotImplementedException("Unknown value for StepType");
            }
        }

        /// <summary>
        /// Force the worksheeet to stop the running
        /// </summary>
        public void Stop()
        {
            Interop.VeerunNativeMethods.dbgStop();
        }

        #endregion

        #region public events

        #region RunStateChanged

        public event EventHandler<RunStateChangedEventArgs> RunStateChanged;

        #endregion

        #endregion

        #region IDebuggerInternal

        /// <summary>
        /// The handler is copied to a local first, so a subscriber that unsubscribes between the
        /// null check and the call cannot cause a null invocation.
        /// </summary>
        public void RaiseRunStateChangedEvent(RunState newState)
        {
            EventHandler<RunStateChangedEventArgs> handler = RunStateChanged;
            if (handler != null)
            {
                var eventArgs = new RunStateChangedEventArgs(newState);
                handler(this, eventArgs);
            }
        }

        /// <summary>
        /// Limits the temp folder's top-level .dmp files to 100 by deleting the first surplus
        /// entries in the order Directory.GetFiles returns them. For example, with 130 files,
        /// indices 0 through 29 are deleted.
        /// </summary>
        public void CheckDiskSpaceForMinidump()
        {
            string[] fileList = Directory.GetFiles(Path.GetTempPath(), "*.dmp", SearchOption.TopDirectoryOnly);
            if (fileList.Length > 100)
            {
                for (int ix = 0; ix < (fileList.Length - 100); ix++)
                {
                    // Skips any file that has already been removed since the directory was listed.
                    if (File.Exists(fileList[ix]))
                    {
                        File.Delete(fileList[ix]);
                    }
                }
            }
        }
        public void RaiseToolButtonUpdatedOnRunIdleEvent()
        {
            if (ToolButtonUpdatedOnRunIdle != null)
            {
                ToolButtonUpdatedOnRunIdle(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises ConditionChange only for the first entry whose Target matches. If nothing
        /// matches, no event is raised.
        /// </summary>
        public void RaiseConditionChangeEvent(int aNPortDevice)
        {
            foreach (Breakpoint currentBreakpoint in m_breakpointResults)
            {
                if (currentBreakpoint.Target == aNPortDevice)
                {
                    // raise the event here
                    OnCallingConditionEventHandler(this.ConditionChange, this, new ConditionEventArgs(currentBreakpoint));
                    break;
                }
            }
        }

        /// <summary>
        /// The order matters: the field must be set before AddNew, because AddNew fires the
        /// AddingNew handler that reads it. The new entry stays pending until EndNew in
        /// DisplayBreakpoint or DisplayBreakpoints.
        /// </summary>
        public void InsertBreakpoint(int nPortDevice)
        {
            currentNPortDevice = nPortDevice;
            m_breakpointResults.AddNew();
        }

        /// <summary>
        /// Unsubscribes every entry before clearing, so breakpoints that are dropped but still
        /// referenced elsewhere no longer change the workspace flag.
        /// </summary>
        public void ClearBreakpoints()
        {
            foreach (Breakpoint currentBreakpoint in m_breakpointResults)
            {
                currentBreakpoint.ActivatePropertyChanged -= breakpointResult_ActivatePropertyChanged;
            }
            m_breakpointResults.Clear();
        }

        /// <summary>
        /// Refreshes each entry's name from the native side, then handles either every entry or
        /// only those whose name points to importLibraryName. The loop runs backwards so RemoveAt
        /// does not shift entries not yet visited.
        /// </summary>
        public void DisplayBreakpoints(string importLibraryName)
        {
            for (int ix = (m_breakpointResults.Count - 1); ix > -1; ix--)
            {
                Breakpoint currentBreakpoint = m_breakpointResults[ix];
                int nPortDevice = currentBreakpoint.Target;
                currentBreakpoint.Name = NportFullName(new IntPtr((long)nPortDevice));
                // A null or empty library name selects all entries; otherwise IsFromLibrary
                // decides using the freshly updated name.
                if (string.IsNullOrEmpty(importLibraryName) || IsFromLibrary(currentBreakpoint.Name, importLibraryName))
                {
                    // Entries in a secured context are removed from the list rather than shown.
                    if (Interop.VeerunNativeMethods.DebuggerInternal_IsContextSecured(new IntPtr((long)nPortDevice)))
                    {
                        //Secured, remove this one.
                        m_breakpointResults.RemoveAt(ix);
                    }
                    else
                    {
                        // Commits a pending AddNew item at this index, turns the workspace flag
                        // on, subscribes to activation changes and notifies the window of the row.
                        m_breakpointResults.EndNew(ix);
                        if (!Interop.VeerunNativeMethods.workspaceIsBreakpointsActivated())
                        {
                            Interop.VeerunNativeMethods.workspaceSyncBreakpointsActivated();
                        }

                        m_breakpointResults[ix].ActivatePropertyChanged += breakpointResult_ActivatePropertyChanged;
                        OnUpdateBreakpointDisplay(ix);
                    }
                }
            }
        }

        /// <summary>
        /// Uses each entry's stored Name, so names must already be set, for example by
        /// DisplayBreakpoints. An empty library name removes nothing, and secured entries are kept.
        /// </summary>
        public void RemoveBreakpoints(string importLibraryName)
        {
            for (int ix = (m_breakpointResults.Count - 1); ix > -1; ix--)
            {
                Breakpoint currentBreakpoint = m_breakpointResults[ix];
                int nPortDevice = currentBreakpoint.Target;
                if (!string.IsNullOrEmpty(importLibraryName) && IsFromLibrary(currentBreakpoint.Name, importLibraryName))
                {
                    // Unsubscribes before removing so the removed entry no longer affects the
                    // workspace flag.
                    if (!Interop.VeerunNativeMethods.DebuggerInternal_IsContextSecured(new IntPtr((long)nPortDevice)))
                    {
                        m_breakpointResults[ix].ActivatePropertyChanged -= breakpointResult_ActivatePropertyChanged;
                        m_breakpointResults.RemoveAt(ix);
                    }
                }
            }
        }

        /// <summary>
        /// Searches from the end, so the last entry with a matching Target is committed and shown,
        /// and then the loop stops.
        /// </summary>
        public void DisplayBreakpoint(int nPortDevice)
        {
            for (int ix = (m_breakpointResults.Count - 1); ix > -1; ix--)
            {
                if (m_breakpointResults[ix].Target == nPortDevice)
                {
                    m_breakpointResults[ix].Name = NportFullName(new IntPtr((long)nPortDevice));
                    m_breakpointResults.EndNew(ix);
                    if (!Interop.VeerunNativeMethods.workspaceIsBreakpointsActivated())
                    {
                        Interop.VeerunNativeMethods.workspaceSyncBreakpointsActivated();
                    }
                    m_breakpointResults[ix].ActivatePropertyChanged += breakpointResult_ActivatePropertyChanged;
                    OnUpdateBreakpointDisplay(ix);
                    break;
                }
            }
        }

        /// <summary>
        /// Removes only the last entry with a matching Target.
        /// </summary>
        public void RemoveBreakpoint(int nPortDevice)
        {
            for (int ix = (m_breakpointResults.Count - 1); ix > -1; ix--)
            {
                if (m_breakpointResults[ix].Target == nPortDevice)
                {
                    m_breakpointResults[ix].ActivatePropertyChanged -= breakpointResult_ActivatePropertyChanged;
                    m_breakpointResults.RemoveAt(ix);
                    break;
                }
            }
        }

        /// <summary>
        /// Renames only the first matching entry and notifies the window with its index.
        /// </summary>
        public void UpdateName(int nPortDevice)
        {
            for (int ix = 0; ix < m_breakpointResults.Count; ix++)
            {
                if (m_breakpointResults[ix].Target == nPortDevice)
                {
                    m_breakpointResults[ix].Name = NportFullName(new IntPtr((long)nPortDevice));
                    OnUpdateBreakpointName(ix);
                    break;
                }
            }
        }

        /// <summary>
        /// Marks every entry active, makes sure the workspace flag is on, and raises one list-wide
        /// event instead of one event per row.
        /// </summary>
        public void ActivateBreakpoints()
        {
            foreach (Breakpoint currentBreakpoint in m_breakpointResults)
            {
                if (!currentBreakpoint.Activate)
                {
                    currentBreakpoint.Activate = true;
                }
            }
            if (!Interop.VeerunNativeMethods.workspaceIsBreakpointsActivated())
            {
                Interop.VeerunNativeMethods.workspaceSyncBreakpointsActivated();
            }
            OnUpdateBreakpointsActivate();
        }

        /// <summary>
        /// The mirror of ActivateBreakpoints: marks every entry inactive, turns the workspace flag
        /// off if it is on, and raises the list-wide event.
        /// </summary>
        public void DeactivateBreakpoints()
        {
            foreach (Breakpoint currentBreakpoint in m_breakpointResults)
            {
                if (currentBreakpoint.Activate)
                {
                    currentBreakpoint.Activate = false;
                }
            }
            if (Interop.VeerunNativeMethods.workspaceIsBreakpointsActivated())
            {
                Interop.VeerunNativeMethods.workspaceSyncBreakpointsDeactivated();
            }
            OnUpdateBreakpointsActivate();
        }

        /// <summary>
        /// Unlike most lookups here, this does not stop at the first match: every inactive entry
        /// with that Target is activated and reported by its own index.
        /// </summary>
        public void ActivateBreakpoint(int nPortDevice)
        {
            int bpCount = m_breakpointResults.Count;
            for (int ix = 0; ix < bpCount; ix++)
            {
                Breakpoint currentBreakpoint = m_breakpointResults[ix];
                if (currentBreakpoint.Target == nPortDevice && !currentBreakpoint.Activate)
                {
                    currentBreakpoint.Activate = true;
                    if (!Interop.VeerunNativeMethods.workspaceIsBreakpointsActivated())
                    {
                        Interop.VeerunNativeMethods.workspaceSyncBreakpointsActivated();
                    }
                    OnUpdateBreakpointActivate(ix);
                }
            }
        }

        /// <summary>
        /// Deactivates every active entry with that Target while counting how many entries are
        /// inactive afterwards. For example, with 3 entries of which 2 were already inactive,
        /// deactivating the third gives a count of 3, so the workspace flag is turned off. An empty
        /// list also gives 0 == 0.
        /// </summary>
        public void DeactivateBreakpoint(int nPortDevice)
        {
            int unActivateCount = 0;
            int bpCount = m_breakpointResults.Count;
            for (int ix = 0; ix < bpCount; ix++)
            {
                Breakpoint currentBreakpoint = m_breakpointResults[ix];
                if (currentBreakpoint.Target == nPortDevice && currentBreakpoint.Activate)
                {
                    currentBreakpoint.Activate = false;
                    OnUpdateBreakpointActivate(ix);
                }
                if (!currentBreakpoint.Activate)
                {
                    unActivateCount++;
                }
            }
            if (bpCount == unActivateCount)
            {
                if (Interop.VeerunNativeMethods.workspaceIsBreakpointsActivated())
                {
                    Interop.VeerunNativeMethods.workspaceSyncBreakpointsDeactivated();
                }
            }
        }

        /// <summary>
        /// Applies the reset to the first matching entry only, then asks the window to refresh its
        /// hit count.
        /// </summary>
        public void ResetRunCount(int nPortDevice, int resetValue)
        {
            for (int ix = 0; ix < m_breakpointResults.Count; ix++)
            {
                if (m_breakpointResults[ix].Target == nPortDevice)
                {
                    m_breakpointResults[ix].ResetRunCount(resetValue);
                    OnUpdateBreakpointHitCount(ix);
                    break;
                }
            }
        }

        /// <summary>
        /// Same lookup as ResetRunCount, but passes updateValue to the entry's UpdateRunCount.
        /// </summary>
        public void UpdateRunCount(int nPortDevice, int updateValue)
        {
            for (int ix = 0; ix < m_breakpointResults.Count; ix++)
            {
                if (m_breakpointResults[ix].Target == nPortDevice)
                {
                    m_breakpointResults[ix].UpdateRunCount(updateValue);
                    OnUpdateBreakpointHitCount(ix);
                    break;
                }
            }
        }

        public void UpdateSymbolTable(int nPortDevice)
        {
            for (int ix = 0; ix < m_breakpointResults.Count; ix++)
            {
                if (m_breakpointResults[ix].Target == nPortDevice)
                {
                    m_breakpointResults[ix].UpdateSymbolTable();
                    break;
                }
            }
        }

        /// <summary>
        /// Writes a message only for the first matching entry, and only when it has GotPrintMessage
        /// set and an output window service is available. The Debug pane is brought forward if
        /// another pane is active before the line is written.
        /// </summary>
        public void PrintMessage(int nPortDevice)
        {
            for (int ix = 0; ix < m_breakpointResults.Count; ix++)
            {
                Breakpoint currentBreakpoint = m_breakpointResults[ix];
                if (currentBreakpoint.Target == nPortDevice)
                {
                    if (currentBreakpoint.GotPrintMessage)
                    {
                        IOutputWindow iwindow = ServiceManager.Instance.GetService(typeof(SOutputWindow)) as IOutputWindow;
                        if (iwindow != null)
                        {
                        string aString = currentBreakpoint.OutputMessage();
                            IOutputWindowPane acPane = iwindow.ActivePane;
                            if (acPane.Name != "Debug")
                            {
                                iwindow.ShowPane("Debug");
                            }
                            iwindow.GetPane("Debug").WriteLine(aString);
                        }
                    }
                    break;
                }
            }
        }

        public int BreakpointsCount()
        {
            return m_breakpointResults.Count;
        }

        #endregion IDebuggerInteral

        #region Code To Bind With Breakpoint Window Buttons 
        #region Event Handling Method

        /// <summary>
        /// The three helpers do nothing when an event has no subscribers.
        /// </summary>
        private static void OnCallingIntEventHandler(EventHandler<IntEventArgs> eventHandler, object sender, IntEventArgs e)
        {
            if (eventHandler != null)
            {
                eventHandler(sender, e);
            }
        }

        private static void OnCallingConditionEventHandler(EventHandler<ConditionEventArgs> eventHandler, object sender, ConditionEventArgs e)
        {
            if (eventHandler != null)
            {
                eventHandler(sender, e);
            }
        }

        private static void OnCallingEventHandler(EventHandler eventHandler, object sender, EventArgs e)
        {
            if (eventHandler != null)
            {
                eventHandler(sender, e);
            }
        }

        #endregion

        /// <summary>
        /// Returns the live list, so any change a caller makes affects the same entries that the
        /// internal methods search.
        /// </summary>
        public SortableBindingList<Breakpoint> BreakpointResults
        {
            get { return m_breakpointResults; }
        }

        /// <summary>
        /// An index outside the list is ignored; otherwise the native side is asked to locate the
        /// object for that row's Target.
        /// </summary>
        public void FindBreakpointVeeObject(int index)
        {
            if (index > -1 && index < m_breakpointResults.Count)
            {
                Interop.VeerunNativeMethods.nportLocateVeeObject(new IntPtr((long)m_breakpointResults[index].Target));
            }
        }

        /// <summary>
        /// Walks the given indices from last to first and toggles each valid row's breakpoint on
        /// the native side. Invalid indices are skipped, and this method does not change
        /// m_breakpointResults itself.
        /// </summary>
        public void RemoveBreakpoints(ReadOnlyCollection<int> indexList)
        {
            int count = indexList.Count;
            int totalCount = m_breakpointResults.Count;
            for (int index = count - 1; index > -1; index--)
            {
                int ix = indexList[index];
                if (ix > -1 && ix < totalCount)
                {
                    int nPortDevice = m_breakpointResults[ix].Target;
                    Interop.VeerunNativeMethods.DebuggerInternal_ToggleBreakpoint(new IntPtr((long)nPortDevice));
                }
            }
        }

        /// <summary>
        /// Copies the seven condition settings from aBreakpoint into the stored entry with the same
        /// Target, then notifies the window of that row. If no entry matches, nothing changes.
        /// </summary>
        public void ChangeCondition(IBreakpoint aBreakpoint)
        {
            int totalCount = m_breakpointResults.Count;
            for (int ix = 0; ix < totalCount; ix++)
            {
                Breakpoint currentBreakpoint = m_breakpointResults[ix];
                if (currentBreakpoint.Target == aBreakpoint.Target)
                {
                    currentBreakpoint.GotExpression = aBreakpoint.GotExpression;
                    currentBreakpoint.Expression = aBreakpoint.Expression;
                    currentBreakpoint.HitCountType = aBreakpoint.HitCountType;
                    currentBreakpoint.HitCount = aBreakpoint.HitCount;
                    currentBreakpoint.GotPrintMessage = aBreakpoint.GotPrintMessage;
                    currentBreakpoint.PrintMessage = aBreakpoint.PrintMessage;
                    currentBreakpoint.ContinueRun = aBreakpoint.ContinueRun;
                    OnUpdateBreakpointCondition(ix);
                    break;
                }
            }
        }

        /// <summary>
        /// Out-of-range indices raise nothing.
        /// </summary>
        public void EditBreakpointCondition(int index)
        {
            int totalCount = m_breakpointResults.Count;
            if (index > -1 && index < totalCount)
            {
                OnCallingConditionEventHandler(this.ConditionChange, this, new ConditionEventArgs(m_breakpointResults[index]));
            }
        }

        /// <summary>
        /// Returns false for any index outside the list instead of throwing.
        /// </summary>
        public bool IsBreakpointImported(int index)
        {
            int totalCount = m_breakpointResults.Count;
            return index > -1 && index < totalCount ? m_breakpointResults[index].IsImported : false;
        }

        private void OnUpdateBreakpointDisplay(int index)
        {
            OnCallingIntEventHandler(this.UpdateBreakpointDisplay, this, new IntEventArgs(index));
        }

        private void OnUpdateBreakpointName(int index)
        {
            OnCallingIntEventHandler(this.UpdateBreakpointName, this, new IntEventArgs(index));
        }

        private void OnUpdateBreakpointCondition(int index)
        {
            OnCallingIntEventHandler(this.UpdateBreakpointCondition, this, new IntEventArgs(index));
        }

        private void OnUpdateBreakpointActivate(int index)
        {
            OnCallingIntEventHandler(this.UpdateBreakpointActivate, this, new IntEventArgs(index));
        }

        private void OnUpdateBreakpointsActivate()
        {
            OnCallingEventHandler(this.UpdateBreakpointsActivate, this, EventArgs.Empty);
        }

        private void OnUpdateBreakpointHitCount(int index)
        {
            OnCallingIntEventHandler(this.UpdateBreakpointHitCount, this, new IntEventArgs(index));
        }

        /// <summary>
        /// Targets are stored as int and widened through long into IntPtr before being passed to
        /// native calls.
        /// </summary>
        private static string NportFullName(IntPtr nportPtr)
        {
            return Interop.VeerunNativeMethods.nportFullName(nportPtr);
        }

        #endregion

        /// <summary>
        /// Takes the text after the last '-' in the name, keeps the part before its first '.',
        /// trims it, and compares it case-sensitively with libraryName. For example, "Main -
        /// MyLib.vee" gives "MyLib". A name with no '-' never matches.
        /// </summary>
        private static bool IsFromLibrary(string nportName, string libraryName)
        {
            if (nportName.Contains("-"))
            {
                string[] itemList = nportName.Split('-');
                string pathName = itemList[itemList.Length - 1];
                string[] fileItemList = pathName.Split('.');
                string fileItem = fileItemList[0];
                return fileItem.Trim().Equals(libraryName);
            }
            else
            {
                return false;
            }
        }

        #region For calling F1 help API

        /// <summary>
        /// Opens the help topic held in c_helpTopic.
        /// </summary>
        public static void CallF1Help()
        {
            Interop.VeerunNativeMethods.showHelp(c_helpTopic);
        }

        #endregion

    }
}
