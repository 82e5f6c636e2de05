using System;
using System.Runtime.InteropServices;

namespace Agilent.Vee.ObjectProperties
{
    /// <summary>
    /// The native property record of Vpropsui.h: which property of its owner this is, and its
    /// type. propertyForVeeCarrierAtIndex and propertyForVeePropertyListAtIndex fill it; the other
    /// prop* calls take it back to name the property. Its size is told to the engine with
    /// propDebugSizeofVeeProperty.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class VeeProperty
    {
        /// <summary>
        /// The engine's handle of the property.
        /// </summary>
        public IntPtr Handle;

        public VeePropertyType PropertyType;

        /// <summary>
        /// Panel and detail filter bits of the property.
        /// </summary>
        public int FilterBits;
    }
}
