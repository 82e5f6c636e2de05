/*
 * Wraps one breakpoint held by a native debugger library, identified by an integer handle, so a
 * property grid and other code can read and change it. Each settings getter asks the native side
 * and stores the answer in a matching "previous" field. Each setter compares against that field
 * and calls native code only when the value differs, so the cache is only as fresh as the last get
 * or set. The run count lives only here, set through ResetRunCount and UpdateRunCount.
 * UpdateSymbolTable parses the print message into {local} and $global tokens, which OutputMessage
 * later replaces to build the text shown when the breakpoint is hit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Services
{
    /// <summary>
    /// The grid selects Target by default, although Target itself is marked not browsable.
    /// </summary>
    [DefaultProperty("Target")]
    public class Breakpoint : IEquatable<Breakpoint>, IBreakpoint
    {
        /// <summary>
        /// Prefix of the run count suffix built by UpdateRunCount; UpdateRunCount(7) yields "
        /// (currently 7)".
        /// </summary>
        const string CurrentlyCount     = " (currently ";

        /// <summary>
        /// Kept only in managed code and never sent to native code; OutputMessage substitutes it
        /// for $NAME.
        /// </summary>
        private string m_name;
        private string m_conditionString;
        private string m_hitCountString;
        private string m_whenHitString;
        private string m_runCountString;
        /// <summary>
        /// The handle passed to the constructor, cast to IntPtr for every native call; it is also
        /// the only field Equals compares.
        /// </summary>
        private int m_target;

        // Used to minimize dll calls
        private bool m_activatePrevious;
        /// <summary>
        /// A setter skips the native call whenever the new value equals its cached field, including
        /// the field's type default before any getter has run.
        /// </summary>
        private bool m_gotExpressionPrevious;
        private string m_expressionPrevious;
        private HitCountOption m_hitCountTypePrevious;
        private int m_hitCountPrevious;
        private bool m_gotPrintMessagePrevious;
        private string m_printMessagePrevious;
        private bool m_continueRunPrevious;

        // Runcount is non-native, so cache locally instead of using temp vars
        private int m_runCount;

        // Store local symbol table entry as the symbol and original message snippet
        private Dictionary<string, string> localSymbolTable;

        // Store global symbol table entry as the symbol and original message snippet
        private Dictionary<string, string> globalSymbolTable;

        /// <summary>
        /// Backing delegate for ActivatePropertyChanged, raised only from the Activate setter.
        /// </summary>
        private event EventHandler m_activatePropertyChanged;
        /// <summary>
        /// Subscription changes lock on this instance.
        /// </summary>
        public event EventHandler ActivatePropertyChanged
        {
            add { lock (this) { this.m_activatePropertyChanged += value; } }
            remove { lock (this) { this.m_activatePropertyChanged -= value; } }
        }

        /// <summary>
        /// The defaults below go through the property setters, so each one passes the same change
        /// check as any later assignment. The name is the handle as text, so handle 42 gives "42".
        /// </summary>
        public Breakpoint(int nPortDevice)
        {
            // Don't want to allow these to be null, so assign empty tables
            localSymbolTable = new Dictionary<string,string>();
            globalSymbolTable = new Dictionary<string,string>();

            m_target   = nPortDevice;
            m_name = nPortDevice.ToString();
            // PrintMessage = "" leaves the symbol tables empty, because the setter rebuilds them
            // only for a non-empty message.
            Activate = true;
            GotExpression = false;
            Expression = "";
            HitCountType = HitCountOption.BreakAlways;
            HitCount = 1;
            GotPrintMessage = false;
            PrintMessage = "";
            ContinueRun = false;

            // Starting summaries that match the defaults; each is overwritten whenever its getter
            // runs.
            m_conditionString = "(no condition)";
            m_hitCountString = "break always";
            m_whenHitString = "Break";
            m_runCountString = "";
        }

        [Browsable(false)]
        public int Target
        {
            get { return m_target; }
        }

        /// <summary>
        /// Activate is the only property the grid shows as editable; the others it shows are
        /// read-only summaries.
        /// </summary>
        [Description("Activate")]
        [Browsable(true)]
        [ReadOnly(false)]
        public bool Activate
        {
            get
            {
                // Every read goes to native code, so changes made there are seen, and the result
                // refreshes the cache the setter compares against.
                m_activatePrevious = VeerunNativeMethods.DebuggerInternal_GetActivateBreakpoint((IntPtr)m_target);
                return m_activatePrevious;
            }
            set
            {
                bool val = value;
                if (val != m_activatePrevious) // Avoid unnecessary dll calls
                {
                    m_activatePrevious = val;
                    VeerunNativeMethods.DebuggerInternal_SetActivateBreakpoint((IntPtr)m_target, val);
                    // Handlers run synchronously on the setter's thread, after the native value
                    // has been set.
                    if (m_activatePropertyChanged != null)
                        m_activatePropertyChanged(this, EventArgs.Empty);
                }
            }
        }

        [Browsable(true)]
        [ReadOnly(true)]
        [DefaultValue("")]
        [Description("Name")]
        public string Name
        {
            get { return m_name; }
            // Changing the name affects only later $NAME substitution in OutputMessage.
            set { m_name = value; }
        }

        [Description("Condition")]
        [Browsable(true)]
        [ReadOnly(true)]
        [DefaultValue("")]
        public string ConditionString
        {
            // Makes two native calls. An expression x>5 gives "when 'x>5' is true".
            get
            {
                // Store string version of condition for property grid
                if (GotExpression)
                    m_conditionString = "when '" + Expression + "' is true";
                else
                    m_conditionString = "(no condition)";

                return m_conditionString;
            }
        }

        [Description("Hit Count")]
        [Browsable(true)]
        [ReadOnly(true)]
        [DefaultValue("")]
        public string HitCountString
        {
            get
            {
                // Store string version of hit count for property grid
                HitCountOption hitCountType = this.HitCountType;
                int hitCount = this.HitCount;
                // The summary appends m_runCountString, which begins with a space. So
                // BreakWhenMultiple with hit count 3 after UpdateRunCount(7) gives "when hit count
                // is a multiple of 3  (currently 7)" with two spaces, and with no run count the
                // text ends in one space. An enum value outside these four cases returns the last
                // string built.
                switch (hitCountType)
                {
                    case HitCountOption.BreakAlways:
                        // The hit count value does not appear in this case.
                        m_hitCountString    = "break always " + m_runCountString;
                        break;
                    case HitCountOption.BreakWhenEqual:
                        m_hitCountString    = "when hit count is equal to " + hitCount + " " + m_runCountString;
                        break;
                    case HitCountOption.BreakWhenMultiple:
                        m_hitCountString    = "when hit count is a multiple of " + hitCount + " " + m_runCountString;
                        break;
                    case HitCountOption.BreakWhenGreaterEqual:
                        m_hitCountString    = "when hit count is greater than or equal to " + hitCount + " " + m_runCountString;
                        break;
                }
                return m_hitCountString;
            }
        }

        [Description("When Hit")]
        [Browsable(true)]
        [ReadOnly(true)]
        [DefaultValue("")]
        public string WhenHitString
        {
            get
            {
                // Store string version of when hit message for property grid
                bool gotMessage = this.GotPrintMessage;
                string message = this.PrintMessage;
                bool continueRun = this.ContinueRun;
                // ContinueRun only matters when a message exists; without one, the summary is
                // "Break" whatever ContinueRun holds.
                if (gotMessage)
                {
                    if (continueRun)
                        m_whenHitString  = "Print message '" + message + "'";
                    else
                        m_whenHitString = "Break and print message '" + message + "'";
                }
                else
                {
                    m_whenHitString  =  "Break";
                }
                return m_whenHitString;
            }
        }

        [Browsable(false)]
        public bool GotExpression
        {
            get
            {
                m_gotExpressionPrevious = VeerunNativeMethods.DebuggerInternal_GetGotBreakpointExpression((IntPtr)m_target);
                return m_gotExpressionPrevious;
            }
            set
            {
                bool val = value;
                if (val != m_gotExpressionPrevious) // Avoid unnecessary dll calls
                {
                    m_gotExpressionPrevious = val;
                    VeerunNativeMethods.DebuggerInternal_SetGotBreakpointExpression((IntPtr)m_target, val);
                }
            }
        }

        [Browsable(false)]
        public string Expression
        {
            get
            {
                // PtrToStringAnsi copies the native ANSI text into a managed string, and a null
                // pointer gives null.
                m_expressionPrevious = Marshal.PtrToStringAnsi(VeerunNativeMethods.DebuggerInternal_GetBreakpointExpression((IntPtr)m_target));
                return m_expressionPrevious;
            }
            set
            {
                string val = value;
                // String != compares contents, so assigning equal text again makes no native call.
                if (val != m_expressionPrevious) // Avoid unnecessary dll calls
                {
                    m_expressionPrevious = val;
                    VeerunNativeMethods.DebuggerInternal_SetBreakpointExpression((IntPtr)m_target, val);
                }
            }
        }

        [Browsable(false)]
        public HitCountOption HitCountType
        {
            get
            {
                // The cast accepts any integer, including values not defined in HitCountOption.
                m_hitCountTypePrevious = (HitCountOption)VeerunNativeMethods.DebuggerInternal_GetHitCountType((IntPtr)m_target);
                return m_hitCountTypePrevious;
            }
            set
            {
                HitCountOption val = value;
                if (val != m_hitCountTypePrevious) // Avoid unnecessary dll calls
                {
                    m_hitCountTypePrevious = val;
                    VeerunNativeMethods.DebuggerInternal_SetHitCountType((IntPtr)m_target, (int)val);
                }
            }
        }

        [Browsable(false)]
        public int HitCount
        {
            get
            {
                m_hitCountPrevious = VeerunNativeMethods.DebuggerInternal_GetHitCountValue((IntPtr)m_target);
                return m_hitCountPrevious;
            }
            set
            {
                int val = value;
                if (val != m_hitCountPrevious) // Avoid unnecessary dll calls
                {
                    m_hitCountPrevious = val;
                    VeerunNativeMethods.DebuggerInternal_SetHitCountValue((IntPtr)m_target, val);
                }
            }
        }

        [Browsable(false)]
        public bool GotPrintMessage
        {
            get
            {
                m_gotPrintMessagePrevious = VeerunNativeMethods.DebuggerInternal_GetGotBreakpointPrintMessage((IntPtr)m_target);
                return m_gotPrintMessagePrevious;
            }
            set
            {
                bool val = value;
                if (val != m_gotPrintMessagePrevious) // Avoid unnecessary dll calls
                {
                    m_gotPrintMessagePrevious = val;
                    VeerunNativeMethods.DebuggerInternal_SetGotBreakpointPrintMessage((IntPtr)m_target, val);
                }
            }
        }

        [Browsable(false)]
        public string PrintMessage
        {
            get
            {
                // This is the text UpdateSymbolTable tokenizes and OutputMessage rewrites.
                m_printMessagePrevious = Marshal.PtrToStringAnsi(VeerunNativeMethods.DebuggerInternal_GetBreakpointPrintMessage((IntPtr)m_target));
                return m_printMessagePrevious;
            }
            set
            {
                string val = value;
                if (val != m_printMessagePrevious) // Avoid unnecessary dll calls
                {
                    m_printMessagePrevious = val;
                    // The message is sent first, because UpdateSymbolTable reads it back. The
                    // symbol tables are rebuilt only for a non-empty message. Clearing the
                    // message keeps the old tables, and OutputMessage then has nothing of theirs
                    // to replace.
                    VeerunNativeMethods.DebuggerInternal_SetBreakpointPrintMessage((IntPtr)m_target, val);
                    if (!String.IsNullOrEmpty(val))
                        UpdateSymbolTable();
                }
            }
        }

        [Browsable(false)]
        public bool ContinueRun
        {
            get
            {
                m_continueRunPrevious = VeerunNativeMethods.DebuggerInternal_GetContinueRun((IntPtr)m_target);
                return m_continueRunPrevious;
            }
            set
            {
                bool val = value;
                if (val != m_continueRunPrevious) // Avoid unnecessary dll calls
                {
                    m_continueRunPrevious = val;
                    VeerunNativeMethods.DebuggerInternal_SetContinueRun((IntPtr)m_target, val);
                }
            }
        }

        [Browsable(false)]
        public int RunCount
        {
            // Read locally, with no native call; it is the value substituted for $HITCOUNT.
            get { return m_runCount; }
        }

        [Browsable(false)]
        public bool IsImported
        {
            // Not cached; every read calls native code.
            get { return VeerunNativeMethods.DebuggerInternal_GetIsBreakpointImported((IntPtr)m_target); }
        }

        /// <summary>
        /// Clears the grid suffix, but m_runCount still holds resetValue, so $HITCOUNT shows it.
        /// </summary>
        public void ResetRunCount(int resetValue)
        {
            m_runCount = resetValue;
            m_runCountString = "";
        }

        /// <summary>
        /// Sets both the count and the suffix that HitCountString appends.
        /// </summary>
        public void UpdateRunCount(int updateValue)
        {
            m_runCount = updateValue;
            m_runCountString = CurrentlyCount + updateValue.ToString() + ")";
        }

        /// <summary>
        /// Re-reads PrintMessage from native code and splits it on spaces only, so punctuation
        /// stays on the token. For "x={a} at $TIMESTAMP" the token "x={a}" starts with neither {
        /// nor $ and is skipped, while "$TIMESTAMP" becomes global key TIMESTAMP.
        /// </summary>
        public void UpdateSymbolTable()
        {
            // Split the string by spaces, check any entry that starts with { or $
            char[] delimiters = new char[] { ' ' };
            string[] tableEntry = PrintMessage.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
            localSymbolTable.Clear();
            globalSymbolTable.Clear();

            for (int i = 0; i < tableEntry.Length; i++)
            {
                string entry = tableEntry[i];
                // A token needs both braces; "{a}," fails EndsWith and is ignored. The brace check
                // runs first, so "{$x}" becomes a local entry.
                if (entry.StartsWith("{") && entry.EndsWith("}"))
                {
                    // first trim the actual symboltable entry
                    entry = entry.TrimStart('{');
                    // TrimStart and TrimEnd remove every leading and trailing brace, so "{{a}}" is
                    // keyed as "a" but keeps "{{a}}" as the text to replace.
                    entry = entry.TrimEnd('}');

                    // then add this symboltable entry to the local table
                    if (!localSymbolTable.ContainsKey(entry))
                        localSymbolTable.Add(entry, tableEntry[i]);
                }
                else if (entry.StartsWith("$"))
                {
                    // first trim the actual symboltable entry
                    entry = entry.TrimStart('$');

                    // then add this symboltable entry to the global table
                    if (!globalSymbolTable.ContainsKey(entry))
                        globalSymbolTable.Add(entry, tableEntry[i]);
                }
            }
        }

        /// <summary>
        /// Reads the message fresh from native code but uses the tables from the last
        /// UpdateSymbolTable call. Local tokens are replaced first, then global ones, so a local
        /// value containing "$NAME" is itself rewritten later.
        /// </summary>
        public string OutputMessage()
        {
            // Create a temporary copy of the contents of the print message to edit
            string tempString = this.PrintMessage;
            string key, val;

            foreach (KeyValuePair<string, string> pair in localSymbolTable)
            {
                key = pair.Key;
                // The key is the name without braces; an empty or null answer leaves that token in
                // the text unchanged.
                val = VeerunNativeMethods.DebuggerInternal_GetBreakpointSymbolValue((IntPtr)m_target, key);
                if (!String.IsNullOrEmpty(val))
                    while (tempString.Contains(pair.Value))
                        tempString = tempString.Replace(pair.Value, val.ToString());
            }

            foreach (KeyValuePair<string, string> pair in globalSymbolTable)
            {
                // Only NAME, HITCOUNT and TIMESTAMP are recognised; any other $ token stays in the
                // output as written.
                switch (pair.Key)
                {
                    case "NAME":
                        while (tempString.Contains(pair.Value))
                            tempString = tempString.Replace(pair.Value, this.m_name.ToString());
                        break;

                    // Uses the locally kept run count, not the hit count setting; after
                    // UpdateRunCount(4), "$HITCOUNT" becomes "4".
                    case "HITCOUNT":
                        while (tempString.Contains(pair.Value))
                            tempString = tempString.Replace(pair.Value, this.m_runCount.ToString());
                        break;

                    // The current local time in the current culture's long time format, taken each
                    // time OutputMessage runs.
                    case "TIMESTAMP":
                        while (tempString.Contains(pair.Value))
                            tempString = tempString.Replace(pair.Value, DateTime.Now.ToLongTimeString());
                        break;
                }
            }

            return tempString;
        }

        // Implementation of IEquatable<T> interface
        public bool Equals(Breakpoint other)
        {
            // Only the handle decides equality; name, settings and run count are ignored.
            if (other == null)
                return false;

            return this.m_target.Equals(other.m_target);
        }

    }
}
