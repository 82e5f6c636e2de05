using System;
using System.Runtime.InteropServices;

namespace Agilent.Vee.Win32Interop
{
    /// <summary>
    /// The Win32 RECT: left, top, right and bottom edges.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    /// <summary>
    /// The Win32 CHARRANGE: first and one-past-last character positions.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CHARRANGE
    {
        public int cpMin;
        public int cpMax;
    }

    /// <summary>
    /// The Win32 FORMATRANGE sent with EM_FORMATRANGE: the device contexts, the area to render
    /// into and of the page (in twips) and the range of characters.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct FORMATRANGE
    {
        public IntPtr hdc;
        public IntPtr hdcTarget;
        public RECT rc;
        public RECT rcPage;
        public CHARRANGE chrg;
    }
}
