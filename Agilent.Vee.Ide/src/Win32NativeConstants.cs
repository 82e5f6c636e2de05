namespace Agilent.Vee.Win32Interop
{
    /// <summary>
    /// Win32 messages that the main windows handle in their window procedures.
    /// </summary>
    internal static class Win32NativeConstants
    {
        public const int WM_ACTIVATE = 0x0006;
    }
}
