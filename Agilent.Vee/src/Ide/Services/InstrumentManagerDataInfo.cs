using System;

namespace Agilent.Vee.Ide.Services
{
    /// <summary>
    /// What the instrument manager's tree holds for one item: its text, image, the native data
    /// stored with it and the tree node's handle.
    /// </summary>
    public class InstrumentManagerDataInfo
    {
        public string Name { get; set; }
        public int ImageIndex { get; set; }
        public IntPtr Parameter { get; set; }
        public IntPtr Handle { get; set; }
    }
}
