/*
 * Edits one trace of an XY display through native handles. The constructor reads the trace's name,
 * scale, color, line type and point type from the runtime into child controls; the designer part
 * supplies the labels and name box, and this code adds the combo boxes at the name box's X and
 * each label's Y. UpdateXyTrace writes the current or given values back to the trace,
 * UpdateXyDisplay asks the display to redraw, and ChangeTraceTo rebinds the control to another
 * trace. The properties expose the selections so a host can cache and restore edits per trace
 * without touching the native trace.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Agilent.Vee.ObjectProperties; 
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.UIControls
{
    public partial class DotNetXyTraceEditControl : System.Windows.Forms.UserControl
    {
        private DotNetVeeColorComboBox m_color;
        private DotNetXyLineTypeComboBox m_lineType;
        private DotNetXyPointTypeComboBox m_pointType;
        private System.Windows.Forms.ComboBox m_scale;
        
        /// <summary>
        /// Passed to every native trace getter and setter; replaced by ChangeTraceTo.
        /// </summary>
        private System.IntPtr m_tracePtr;
        /// <summary>
        /// Set once in the constructor and never changed, so the scale list built from it stays
        /// fixed for the life of the control.
        /// </summary>
        private System.IntPtr m_xyDisplayPtr;

        public DotNetXyTraceEditControl(System.IntPtr tracePtr, System.IntPtr xyDisplayPtr)
        {
            m_tracePtr = tracePtr; 
            m_xyDisplayPtr = xyDisplayPtr;

            // Must run before the lines below, which read m_name and the label positions that it
            // creates.
            InitializeComponent();
            // The native name comes back as a pointer and is read as an ANSI string.
            m_name.Text = Marshal.PtrToStringAnsi(VeerunNativeMethods.xyTraceGetName(m_tracePtr));

            // Scales
            m_scale = new ComboBox();
            // Polar displays label their scales with R and others with Y; both lists have three
            // entries, so a scale index of 0 to 2 means the same slot in either case.
            if (VeerunNativeMethods.xyDisplayGetIsPolar(m_xyDisplayPtr))
            {
                m_scale.Items.Add("R MAIN");
                m_scale.Items.Add("R RIGHT1");
                m_scale.Items.Add("R RIGHT2");
            }
            else
            {
                m_scale.Items.Add("Y MAIN");
                m_scale.Items.Add("Y RIGHT1");
                m_scale.Items.Add("Y RIGHT2"); 
            }
            m_scale.Location = new Point(m_name.Location.X, m_lblScale.Location.Y);
            // With a single scale there is nothing to choose, so the box shows the current scale
            // but cannot be changed.
            if (VeerunNativeMethods.xyDisplayGetNumOfScales(m_xyDisplayPtr) > 1)
                m_scale.Enabled = true;
            else
                m_scale.Enabled = false;
            // The native index must lie within the three items added above, or the ComboBox
            // rejects it.
            m_scale.SelectedIndex = VeerunNativeMethods.xyTraceGetIndexOfScale(m_tracePtr);
            Controls.Add(m_scale);

            // Color
            m_color = new DotNetVeeColorComboBox(VeerunNativeMethods.xyTraceGetColorIndex(m_tracePtr), 
                VeerunNativeMethods.xyTraceGetDefaultColorIndex(m_tracePtr));
            m_color.Location = new Point(m_name.Location.X, m_lblColor.Location.Y);
            Controls.Add(m_color);

            // LineType
            m_lineType = new DotNetXyLineTypeComboBox(XyLineTypeConverter.IndexForXyLineType(
                (XyLineTypeEnum)VeerunNativeMethods.xyTraceGetLineType(m_tracePtr)));
            // The combo works in list positions, not native line-type values; XyLineTypeConverter
            // maps the native value to a position here, and UpdateXyTrace maps it back with
            // XyLineTypeForIndex.
            m_lineType.Location = new Point(m_name.Location.X, m_lblLineType.Location.Y);
            Controls.Add(m_lineType);

            // PointType
            m_pointType = new DotNetXyPointTypeComboBox(VeerunNativeMethods.xyTraceGetPointType(m_tracePtr));
            // Unlike the line type, the point type is used directly as the combo index, both here
            // and when written back.
            m_pointType.Location = new Point(m_name.Location.X, m_lblPointType.Location.Y);
            Controls.Add(m_pointType);
        }

        /// <summary>
        /// Reads all five values from the child controls and passes them to the overload below.
        /// </summary>
        public void UpdateXyTrace()
        {
            UpdateXyTrace(m_name.Text, m_scale.SelectedIndex, m_color.SelectedColorIndex,
                m_lineType.SelectedIndex, m_pointType.SelectedIndex);                
        }        

        /// <summary>
        /// Writes the values to m_tracePtr in order: name, scale, color, line type, point type. The
        /// scale setter also needs the display handle. Nothing is redrawn here; call
        /// UpdateXyDisplay afterwards.
        /// </summary>
        public void UpdateXyTrace(string name, int scaleIndex, int colorIndex,
            int lineTypeIndex, int pointTypeIndex)
        {
            VeerunNativeMethods.xyTraceSetName(m_tracePtr, name);
            VeerunNativeMethods.xyTraceSetIndexOfScale(m_tracePtr, m_xyDisplayPtr, scaleIndex);
            VeerunNativeMethods.xyTraceSetColorIndex(m_tracePtr, colorIndex);
            VeerunNativeMethods.xyTraceSetLineType(m_tracePtr,(int)XyLineTypeConverter.XyLineTypeForIndex(lineTypeIndex));
            VeerunNativeMethods.xyTraceSetPointType(m_tracePtr, pointTypeIndex);
        }

        /// <summary>
        /// Kept separate so a caller can write several traces and then refresh the display once.
        /// </summary>
        public void UpdateXyDisplay()
        {
             VeerunNativeMethods.xyDisplayRefreshBecauseOfTrace(m_xyDisplayPtr);                    
        }
        
        /// <summary>
        /// Only the trace handle changes; the scale items and their enabled state from construction
        /// are kept, so the new trace must belong to the same display.
        /// </summary>
        public void ChangeTraceTo(System.IntPtr tracePtr)
        {
            m_tracePtr = tracePtr; 
      
      
            m_name.Text = Marshal.PtrToStringAnsi(VeerunNativeMethods.xyTraceGetName(m_tracePtr));
            m_scale.SelectedIndex = VeerunNativeMethods.xyTraceGetIndexOfScale(m_tracePtr);
            m_color.SelectedColorIndex = VeerunNativeMethods.xyTraceGetColorIndex(m_tracePtr);
            m_lineType.SelectedIndex =  XyLineTypeConverter.IndexForXyLineType((XyLineTypeEnum)VeerunNativeMethods.xyTraceGetLineType(m_tracePtr));
            m_pointType.SelectedIndex = VeerunNativeMethods.xyTraceGetPointType(m_tracePtr);
        }

        #region Properties
        /// <summary>
        /// These setters change only the child controls; the native trace is unchanged until
        /// UpdateXyTrace runs.
        /// </summary>
        public string TraceName
        {
            get { return m_name.Text; }
            set { m_name.Text = value; }
        }
        public int IndexOfScale
        {
            get { return m_scale.SelectedIndex; }
            set { m_scale.SelectedIndex = value; }
        }
        public int IndexOfColor
        {
            get { return m_color.SelectedColorIndex; }
            set { m_color.SelectedColorIndex = value; }
        }
        public int IndexOfLineType
        {
            get { return m_lineType.SelectedIndex; }
            set { m_lineType.SelectedIndex = value; }
        }
        public int IndexOfPointType
        {
            get { return m_pointType.SelectedIndex; }
            set { m_pointType.SelectedIndex = value; }
        }
        #endregion
    

        #region child controls definition
                   
        /// <summary>
        /// Created and laid out by InitializeComponent in the designer part; the combo boxes above
        /// are built in the constructor instead.
        /// </summary>
        private System.Windows.Forms.Label m_lblName;
        private System.Windows.Forms.TextBox m_name;
        private System.Windows.Forms.Label m_lblScale;
        private System.Windows.Forms.Label m_lblColor;
        private System.Windows.Forms.Label m_lblLineType;
        private System.Windows.Forms.Label m_lblPointType;

        #endregion
    }   
}
