/*
 * Gathers fixed Win32 values for window messages, virtual-key codes and WM_PRINT drawing flags.
 */
namespace Agilent.Vee.Win32Interop
{
    /// <summary>
    /// Win32 message, virtual key and WM_PRINT flag values used with the calls above.
    /// </summary>
    public static partial class Win32NativeMethods
    {
        /// <summary>
        /// The wParam of WM_KEYDOWN holds a virtual-key code to compare with the VK_ values.
        /// </summary>
        public const int WM_KEYDOWN = 0x0100;
        public const int WM_MOUSEWHEEL = 0x020A;
        /// <summary>
        /// Each button has down, up and double-click in that order: left 0x201–0x203, right
        /// 0x204–0x206 and middle 0x207–0x209.
        /// </summary>
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_LBUTTONUP = 0x0202;
        public const int WM_LBUTTONDBLCLK = 0x0203;
        public const int WM_RBUTTONDOWN = 0x0204;
        public const int WM_RBUTTONUP = 0x0205;
        public const int WM_RBUTTONDBLCLK = 0x0206;
        public const int WM_MBUTTONDOWN = 0x0207;
        public const int WM_MBUTTONUP = 0x0208;
        public const int WM_MBUTTONDBLCLK = 0x0209;

        public const int VK_RETURN = 0x0D;
        public const int VK_CONTROL = 0x11;
        public const int VK_ESCAPE = 0x1B;
        /// <summary>
        /// Letter keys equal the ASCII codes of the uppercase letters, so VK_E is 'E' (0x45).
        /// </summary>
        public const int VK_E = 0x45;
        public const int VK_F = 0x46;
        public const int VK_G = 0x47;
        public const int VK_H = 0x48;
        public const int VK_M = 0x4D;
        public const int VK_N = 0x4E;
        public const int VK_O = 0x4F;
        public const int VK_R = 0x52;
        public const int VK_S = 0x53;
        public const int VK_T = 0x54;
        public const int VK_U = 0x55;
        public const int VK_W = 0x57;
        public const int VK_F1 = 0x70;
        public const int VK_F5 = 0x74;

        /// <summary>
        /// These are bits to OR together; PRF_CLIENT | PRF_CHILDREN gives 0x14, which asks for the
        /// client area and child windows.
        /// </summary>
        public const int PRF_NONCLIENT = 0x0002;
        public const int PRF_CLIENT = 0x0004;
        public const int PRF_CHILDREN = 0x0010;
    }
}
