/*
 * Represents one project, holding its solution, a source file built from the given name and a code
 * model made in the constructor. The execution mode is not stored here: each read and write goes
 * through native interop, with a short value converted to and from the enum. Merging a workspace
 * or library also calls into native code, and a native structured exception is reported as a line
 * in the "General" output pane instead of being thrown. ExecutionModeChanged fires only when
 * RaiseExecutionModeChangedEvent is called; setting ExecutionMode does not raise it.
 */
using System;

using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.Services {
    /// <summary>
    /// IProject interface implementation
    /// </summary>
    public class Project : IProject, IProjectInternal {
        private ISolution m_solution = null;
        private ISourceFileInternal m_sourceFile = null;
        private ICodeModel m_codeModel = null;
        public event EventHandler<ExecutionModeEventArgs> ExecutionModeChanged;

        public Project(ISolution solution, string sourceFileName) {
            m_solution = solution;
            m_sourceFile = new SourceFile(sourceFileName);
            // The code model receives this project while the constructor is still running, when
            // m_solution and m_sourceFile are set but m_codeModel is still null.
            m_codeModel = new CodeModel(this);
            CreateProjectInfo();
        }

        private static void CreateProjectInfo() {
        }

        #region IProject Members

        public ISolution Solution {
            get { return m_solution; }
        }

        public ICodeModel CodeModel {
            get { return m_codeModel; }
        }

        public ExecutionMode ExecutionMode {
            get {
                // Nothing is cached, so every read queries the native side again and reflects
                // changes made outside this class.
                return VeeConstants.ConvertShortToExecutionMode(VeerunNativeMethods.slnGetCompatMode());
            }
            set {
                // Callers that need listeners notified must call RaiseExecutionModeChangedEvent
                // themselves after setting the mode.
                short execModeShort = VeeConstants.ConvertExecutionModeToShort(value);
                VeerunNativeMethods.slnSetCompatMode(execModeShort);
            }
        }

        public string GetExecutionModeName() {
            // The current mode is read once and mapped to a display label, for example Vee85
            // becomes "VEE8.5"; any value not listed falls to the default label.
            switch (this.ExecutionMode) {
                case ExecutionMode.Vee3:
                    return "VEE3";
                case ExecutionMode.Vee4:
                    return "VEE4";
                case ExecutionMode.Vee5:
                    return "VEE5";
                case ExecutionMode.Vee6And7:
                    return "VEE6&7";
                case ExecutionMode.Vee8:
                    return "VEE8";
                case ExecutionMode.Vee85:
                    return "VEE8.5";
                case ExecutionMode.Vee9:
                    return "VEE9";
                default:
                    return "Unkown";
            }
        }

        public void Merge(string fileName) {
            try {
                VeerunNativeMethods.workspaceMerge(fileName);
            }
            catch (System.Runtime.InteropServices.SEHException) {
                GeneralOutputWindowPaneWrtieLine(string.Format(Properties.Resources.Project_FailToMergeFromFile_Fmt1, fileName));
                return;
            }
        }

        public void MergeLibrary(string fileName) {
            try {
                VeerunNativeMethods.workspaceMergeLibrary(fileName);
            }
            catch (System.Runtime.InteropServices.SEHException) {
                GeneralOutputWindowPaneWrtieLine(string.Format(Properties.Resources.Project_FailToMergeLibraryFromFile_Fmt1, fileName));
                return;
            }
        }

        #endregion

        #region IProjectInternal Members

        public ISourceFileInternal SourceFile {
            get { return m_sourceFile; }
        }

        public void RaiseExecutionModeChangedEvent(ExecutionMode execMode) {
            ExecutionModeEventArgs e = new ExecutionModeEventArgs(execMode);
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot make the invocation hit null.
            EventHandler<ExecutionModeEventArgs> handler = ExecutionModeChanged;
            if (handler != null) {
                handler(this, e);
            }
        }

        #endregion

        #region Private methods

        private static void GeneralOutputWindowPaneWrtieLine(string message) {
            // The direct casts require the output-window service to be the concrete OutputWindow
            // type and to have a pane named "General".
            OutputWindow pOutputWindow = (OutputWindow)ServiceManager.Instance.GetService(typeof(SOutputWindow));

            OutputWindowPane pOutputWindowPane = (OutputWindowPane)pOutputWindow.GetPane("General");
            pOutputWindowPane.WriteLine(message);
        }

        #endregion
    }
}
