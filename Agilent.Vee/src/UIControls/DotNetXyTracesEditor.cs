/*
 * Modal dialog that lists every trace of an XY display and edits the selected one in a single
 * shared DotNetXyTraceEditControl. Edits stay in memory: on each list change, the values shown are
 * saved into a per-trace TraceProperty slot. Returning to a trace reloads its native values and
 * then overlays the saved ones. OK writes every saved slot and then the trace currently shown, and
 * refreshes the display. Escape or Cancel close the dialog without writing, because nothing
 * reaches the native side before OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Agilent.Vee.ObjectProperties;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.UIControls
{
    public class DotNetXyTracesEditor : System.Windows.Forms.Form
    {        
        private System.Windows.Forms.ListBox m_lstbxTraces;
        private System.Windows.Forms.GroupBox m_grpbxTraceProperties;
        private System.Windows.Forms.Button m_btnOK;
        private System.Windows.Forms.Button m_btnCancel;

        /// <summary>
        /// One editing control is shared by all traces; only its bound trace handle and shown
        /// values change.
        /// </summary>
        private DotNetXyTraceEditControl m_trace;
        private System.IntPtr m_xyDisplayPtr;
        private int m_numOfTraces;
        /// <summary>
        /// Parallel to m_tracesProperties and to the list box items, all indexed by the display's
        /// trace order.
        /// </summary>
        private System.IntPtr[] m_tracesPtrs;
        /// <summary>
        /// A null slot means that trace has never been left after being shown, so it has no saved
        /// edits.
        /// </summary>
        private TraceProperty[] m_tracesProperties;
        /// <summary>
        /// Index of the trace whose values the control shows now. It starts at 0 to match the
        /// control's initial binding to trace 0.
        /// </summary>
        private int m_selectedTrace;
        private bool m_readOnly;

        /// <summary>
        /// Holds the same index conventions as the control's properties; for example, the line type
        /// is a combo position, not the native value.
        /// </summary>
        private class TraceProperty
        {
            private string m_name;
            private int m_scaleIndex;
            private int m_colorIndex;
            private int m_lineTypeIndex;
            private int m_pointTypeIndex;

            public string TraceName
            {
                get { return m_name; }
                set { m_name = value; }
            }
            public int IndexOfScale
            {
                get { return m_scaleIndex; }
                set { m_scaleIndex = value; }
            }
            public int IndexOfColor
            {
                get { return m_colorIndex; }
                set { m_colorIndex = value; }
            }
            public int IndexOfLineType
            {
                get { return m_lineTypeIndex; }
                set { m_lineTypeIndex = value; }
            }
            public int IndexOfPointType
            {
                get { return m_pointTypeIndex; }
                set { m_pointTypeIndex = value; }
            }            
        }

        public DotNetXyTracesEditor(System.IntPtr xyDisplayPtr, bool readOnly)
        {
            m_xyDisplayPtr = xyDisplayPtr;  
            m_readOnly = readOnly;

            InitializeComponent();
           
            // List positions match the display's trace indexes because both come from the same
            // loop over xyDisplayGetTraceAt.
            m_numOfTraces = VeerunNativeMethods.xyDisplayGetNumOfTraces(m_xyDisplayPtr);

            m_tracesPtrs = new IntPtr[m_numOfTraces];
            m_tracesProperties = new TraceProperty[m_numOfTraces];
            for (int i = 0; i < m_numOfTraces; i++)
            {
                m_tracesPtrs[i] = VeerunNativeMethods.xyDisplayGetTraceAt(m_xyDisplayPtr, i);
                m_lstbxTraces.Items.Add(Marshal.PtrToStringAnsi(VeerunNativeMethods.xyTraceGetName(m_tracesPtrs[i])));
            }

            // Element 0 is read unconditionally, so the display needs at least one trace.
            m_trace = new DotNetXyTraceEditControl(m_tracesPtrs[0], m_xyDisplayPtr);
            m_trace.Location = new Point(5, 12); 
            // In read-only mode the whole editing control is disabled; m_btnOK_Click uses this
            // flag to skip all writes.
            m_trace.Enabled = !m_readOnly; 
            m_grpbxTraceProperties.Controls.Add(m_trace);
        
            // This fires the handler while m_selectedTrace is still 0, so slot 0 is filled right
            // away with trace 0's unedited values.
            m_lstbxTraces.SelectedIndex = 0;        
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new
                System.ComponentModel.ComponentResourceManager(
                typeof(DotNetXyTracesEditor));
            this.m_lstbxTraces = new System.Windows.Forms.ListBox();
            this.m_grpbxTraceProperties = new System.Windows.Forms.GroupBox();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_lstbxTraces
            // 
            this.m_lstbxTraces.FormattingEnabled = true;
            resources.ApplyResources(this.m_lstbxTraces, "m_lstbxTraces");
            this.m_lstbxTraces.Name = "m_lstbxTraces";
        
            this.m_lstbxTraces.SelectedIndexChanged += new System.EventHandler(
                this.m_lstbxTraces_SelectedIndexChanged);
            // 
            // m_grpbxTraceProperties
            // 
            resources.ApplyResources(this.m_grpbxTraceProperties, "m_grpbxTraceProperties");
            this.m_grpbxTraceProperties.Name = "m_grpbxTraceProperties";
            this.m_grpbxTraceProperties.TabStop = false;
            // 
            // m_btnOK
            // 
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.m_btnOK, "m_btnOK");
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // DotNetXyTracesEditor
            // 
            this.AcceptButton = this.m_btnOK;
            this.CancelButton = this.m_btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_grpbxTraceProperties);
            this.Controls.Add(this.m_lstbxTraces);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DotNetXyTracesEditor";
            this.ShowInTaskbar = false;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DotNetXyTracesEditor_KeyDown);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Saves the shown values into the slot of the trace being left, then shows the new one.
        /// Example: change trace 0's color to 5 and select trace 1; slot 0 records color 5 and the
        /// control shows trace 1's native values. Returning to trace 0 reloads its native values
        /// and then restores color 5.
        /// </summary>
        private void m_lstbxTraces_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Slots are created only when their trace is first left.
            if (m_tracesProperties[m_selectedTrace] == null)
                m_tracesProperties[m_selectedTrace] = new TraceProperty();
            // Save the changes made for current selected trace.
            m_tracesProperties[m_selectedTrace].TraceName = m_trace.TraceName;
            m_tracesProperties[m_selectedTrace].IndexOfScale = m_trace.IndexOfScale;
            m_tracesProperties[m_selectedTrace].IndexOfColor = m_trace.IndexOfColor;
            m_tracesProperties[m_selectedTrace].IndexOfLineType = m_trace.IndexOfLineType;
            m_tracesProperties[m_selectedTrace].IndexOfPointType = m_trace.IndexOfPointType;            
            
            // Display the newly selected trace(if there is any changes saved, use them, otherwise, just use the original).
            m_selectedTrace = m_lstbxTraces.SelectedIndex;
            // ChangeTraceTo runs in both cases so the control is rebound to the right trace handle
            // before any saved values overlay the native ones.
            if (m_tracesProperties[m_selectedTrace] == null)
                m_trace.ChangeTraceTo(m_tracesPtrs[m_selectedTrace]);
            else
            { 
                m_trace.ChangeTraceTo(m_tracesPtrs[m_selectedTrace]);
                m_trace.TraceName = m_tracesProperties[m_selectedTrace].TraceName;
                m_trace.IndexOfScale = m_tracesProperties[m_selectedTrace].IndexOfScale;
                m_trace.IndexOfColor = m_tracesProperties[m_selectedTrace].IndexOfColor;
                m_trace.IndexOfLineType = m_tracesProperties[m_selectedTrace].IndexOfLineType;
                m_trace.IndexOfPointType = m_tracesProperties[m_selectedTrace].IndexOfPointType; 
            }
        }

        private void m_btnOK_Click(object sender, EventArgs e)
        {
            // A disabled control means read-only, so nothing is written; the button's DialogResult
            // still closes the dialog with OK.
            if (!m_trace.Enabled)
                return;
            // Writes only traces that have a saved slot. The slot of the trace shown now may be
            // out of date, because it holds the values from when that trace was last left.
            for(int i = 0; i <m_numOfTraces; i++)
            {
                if (m_tracesProperties[i] != null) 
                {
                    VeerunNativeMethods.xyTraceSetName(m_tracesPtrs[i], m_tracesProperties[i].TraceName);
                    VeerunNativeMethods.xyTraceSetIndexOfScale(m_tracesPtrs[i], m_xyDisplayPtr, m_tracesProperties[i].IndexOfScale);
                    VeerunNativeMethods.xyTraceSetColorIndex(m_tracesPtrs[i], m_tracesProperties[i].IndexOfColor);
                    VeerunNativeMethods.xyTraceSetLineType(m_tracesPtrs[i],(int)XyLineTypeConverter.XyLineTypeForIndex(m_tracesProperties[i].IndexOfLineType));
                    VeerunNativeMethods.xyTraceSetPointType(m_tracesPtrs[i], m_tracesProperties[i].IndexOfPointType);
                }
            }

            // Runs after the loop so the control's current values overwrite any older slot for the
            // trace shown.
            m_trace.UpdateXyTrace();
            // A single refresh after all traces are written.
            m_trace.UpdateXyDisplay();
        }

        private void DotNetXyTracesEditor_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set, so the form sees Escape before the focused child control.
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }
    }
    
}
