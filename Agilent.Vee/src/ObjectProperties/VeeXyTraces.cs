/*
 * Lets a property grid show and edit a native X/Y display's trace settings. VeeXyTraces bundles a
 * display handle, a help link name and a read-only flag. VeeXyTracesConverter makes the grid show
 * a fixed caption instead of the object. VeeXyTracesEditor adds a button that opens a modal
 * DotNetXyTracesEditor dialog built from the handle and the flag.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.UIControls;
using Agilent.Vee.VeerunInterop;
using Agilent.Vee.Properties;

namespace Agilent.Vee.ObjectProperties
{
    public class VeeXyTraces
    {
        // Properties
        private IntPtr m_xyDisplay;
        private string m_helpLinkName;
        private bool m_readOnly;

        public VeeXyTraces(IntPtr xyDisplay, string helpLinkName, bool readOnly)
        {
            m_xyDisplay = xyDisplay;
            m_helpLinkName = helpLinkName;
            m_readOnly = readOnly;
        }

        public IntPtr XyDisplay
        {
            get
            {
                return m_xyDisplay;
            }
        }

        public string HelpLinkName
        {
            get
            {
                return m_helpLinkName;
            }
        }

        public bool ReadOnly
        {
            get 
            {
                return m_readOnly; 
            }
        }
    }

    /// <summary>
    /// Every instance gets the same caption, whatever its handle or flag. Conversions to any type
    /// other than string fall back to the base converter.
    /// </summary>
    public class VeeXyTracesConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return "X, Y Traces Properties";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    public class VeeXyTracesEditor : UITypeEditor
    {
        // Override functions that we are interested in 
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // We use a modal form
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// The dialog receives only the display handle and the read-only flag. The same object is
        /// returned, so the grid never receives a new value: whatever the dialog changes is not
        /// passed back through the return value. value must be a VeeXyTraces, or the cast throws.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            VeeXyTraces traces = (VeeXyTraces)value;
            IntPtr XyDisplay = traces.XyDisplay;
            bool readOnly = traces.ReadOnly;
            DotNetXyTracesEditor dlg = new DotNetXyTracesEditor(XyDisplay, readOnly);
            dlg.StartPosition = FormStartPosition.CenterParent;
            dlg.ShowDialog();
            return value;
        }
    }
}
