using System;
using System.Collections.Generic;

using Agilent.Vee.Services;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Ide;
using Agilent.Vee.Ide.ToolWindows;

namespace Agilent.Vee.Ide.Services
{
    /// <summary>
    /// Output window pane that holds the lines of compiler messages and debug output.
    /// </summary>
    internal class OutputWindowPane : IOutputWindowPane
    {
        internal OutputWindowPane(string name)
        {
            m_name = name;
            Removable = true;
            m_output = new List<string>();
        }


        public override string ToString()
        {
            return m_name;
        }

        internal bool Removable
        {
            get;
            set;
        }

        internal List<string> Lines
        {
            get
            {
                return m_output;
            }
        }

        private void OnContentChanged(ContentChangedEventArgs e)
        {
            if (ContentChanged != null)
            {
                ContentChanged(this, e);
            }
        }

        /// <summary>
        /// Retrieves the name of this output window pane.
        /// </summary>
        public string Name
        {
            get
            {
                return m_name;
            }
        }

        /// <summary>
        /// Clear the output window content.
        /// </summary>
        public void Clear()
        {
            Lines.Clear();
            // A row count of 0 tells listeners the pane is empty.
            OnContentChanged(new ContentChangedEventArgs(0));
        }

        /// <summary>
        /// Append a string to the end of the output window.
        /// </summary>
        /// <param name="text"></param>
        public void Write(string text)
        {
            WriteImpl(text, false);
        }

        /// <summary>
        /// Append a string to the end of the output window and append a newline to the text.
        /// </summary>
        /// <param name="text"></param>
        public void WriteLine(string text)
        {
            WriteImpl(text, true);
        }

        private void WriteImpl(string text, bool appendNewLine)
        {
            if (text == null)
            {
                // A null write becomes the literal "<null>" rather than throwing.
                text = "<null>";
            }

            if (appendNewLine)
            {
                text += Environment.NewLine;
            }

            // Seed an empty row so the append to the last row below always has a row to extend.
            if (Lines.Count == 0)
            {
                Lines.Add("");
            }

            // Pay attention to embedded newlines when writing text to pane
            string[] lines = text.Split(s_newline, StringSplitOptions.None);

            // Append to last known row first
            int row = Lines.Count - 1;
            // Split always yields at least one piece, and the first continues the current last
            // row. For example, Lines ["p"] plus "x" + NewLine + "y" gives ["px", "y"]. A trailing
            // newline leaves an empty last row for the next write to fill.
            Lines[row] += lines[0];
            for (int i = 1; i < lines.Length; i++)
            {
                Lines.Add(lines[i]);
            }

            // Trim the lines so that the output window won't consume too much memory.
            const int c_paneCapacity = 65535;
            // Past 65535 rows, the oldest 16383 rows (65535 / 4) are dropped, so 65536 rows shrink
            // to 49153. Only one chunk is removed per write.
            if (Lines.Count > c_paneCapacity)
            {
                Lines.RemoveRange(0, c_paneCapacity / 4);
            }

            // Listeners are notified before the debugger lookup, so they see every change even
            // when no debugger service exists.
            OnContentChanged(new ContentChangedEventArgs(Lines.Count));

            IDebugger debugger
                = (IDebugger)ServiceManager.Instance.GetService(typeof(SDebugger));

            // Without a debugger service the pane never pops up, even on warnings.
            if (debugger == null)
            {
                return;
            }

            // Show the output window when compiler warning has been written
            if (text.StartsWith("COMPILER WARNING>"))
            {
                // Only text that begins with the prefix counts; a warning on a later line of the
                // same write does not trigger this.
                ShowOutputWindow();
            }
        }

        private static void ShowOutputWindow()
        {
            WindowManager windowManager = (WindowManager)ServiceManager.Instance.GetService(typeof(SWindowManager));
            if (windowManager != null)
            {
                // Create the tool window on demand so the indexer below finds it.
                if (!windowManager.ToolWindows.Contains(ToolWindowId.OutputWindow))
                {
                    windowManager.CreateToolWindowById(ToolWindowId.OutputWindow);
                }
                windowManager.ToolWindows[ToolWindowId.OutputWindow].Activate();
            }
        }

        private List<string> m_output;
        private string m_name;
        private static readonly string[] s_newline = new string[] { Environment.NewLine };

        internal event EventHandler<ContentChangedEventArgs> ContentChanged;
    }

    sealed class ContentChangedEventArgs : EventArgs
    {
        internal ContentChangedEventArgs(int rowCount)
        {
            RowCount = rowCount;
        }

        internal int RowCount
        {
            get;
            private set;
        }
    }
}
