/*
 * Every value must equal the Win32 number, because a raw message or key code cast to these enums
 * matches a member only when the numbers agree.
 */
namespace Agilent.Vee.Win32Interop
{
    /// <summary>
    /// Win32 window messages and virtual key codes as enums.
    /// </summary>
    public static class Win32Enum
    {
        /// <summary>
        /// Each mouse button has three consecutive messages, in the order down, up, double-click:
        /// left from 0x0201, right from 0x0204, middle from 0x0207.
        /// </summary>
        public enum WindowsMessage
        {
            WM_KEYDOWN = 0x0100,
            WM_CHAR = 0x0102,
            /// <summary>
            /// Windows sends this instead of WM_KEYDOWN for F10 and for keys pressed while Alt is
            /// held.
            /// </summary>
            WM_SYSKEYDOWN = 0x0104,
            WM_LBUTTONDOWN = 0x0201,
            WM_LBUTTONUP = 0x0202,
            WM_LBUTTONDBLCLK = 0x0203,
            WM_RBUTTONDOWN = 0x0204,
            WM_RBUTTONUP = 0x0205,
            WM_RBUTTONDBLCLK = 0x0206,
            WM_MBUTTONDOWN = 0x0207,
            WM_MBUTTONUP = 0x0208,
            WM_MBUTTONDBLCLK = 0x0209
        }

        /// <summary>
        /// A letter's code is its uppercase ASCII code, e.g. VK_C is 0x43 ('C'); function keys
        /// count up from VK_F1, so VK_F10 is 0x70 + 9 = 0x79.
        /// </summary>
        public enum VirtualKeyStates
        {
            VK_CANCEL = 0x03,
            VK_TAB = 0x09,
            VK_CONTROL = 0x11,
            VK_UP = 0x26,
            VK_RIGHT = 0x27,
            VK_DOWN = 0x28,
            VK_INSERT = 0x2D,
            VK_DELETE = 0x2E,
            VK_C = 0x43,
            VK_D = 0x44,
            VK_E = 0x45,
            VK_F = 0x46,
            VK_G = 0x47,
            VK_H = 0x48,
            VK_I = 0x49,
            VK_J = 0x4A,
            VK_K = 0x4B,
            VK_L = 0x4C,
            VK_M = 0x4D,
            VK_N = 0x4E,
            VK_O = 0x4F,
            VK_P = 0x50,
            VK_Q = 0x51,
            VK_R = 0x52,
            VK_S = 0x53,
            VK_T = 0x54,
            VK_U = 0x55,
            VK_V = 0x56,
            VK_W = 0x57,
            VK_X = 0x58,
            VK_Y = 0x59,
            VK_Z = 0x5A,
            VK_F1 = 0x70,
            VK_F5 = 0x74,
            VK_F10 = 0x79,
            VK_F11 = 0x7A
        }
    }
}
