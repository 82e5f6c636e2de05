namespace Agilent.Vee.Win32Interop
{
    /// <summary>
    /// Win32 messages that the SCPI edit box looks for in its window procedure.
    /// </summary>
    public static class NativeConstants
    {
        public const int WM_KEYDOWN = Win32NativeMethods.WM_KEYDOWN;
        public const int WM_LBUTTONDOWN = Win32NativeMethods.WM_LBUTTONDOWN;
    }
}
