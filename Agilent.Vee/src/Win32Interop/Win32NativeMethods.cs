/*
 * Declares P/Invoke entry points into gdi32, kernel32, user32, shlwapi and advapi32, plus two
 * wrappers that unpack a WinForms Message into Msg, WParam and LParam.
 * SuppressUnmanagedCodeSecurity makes calls skip the runtime stack walk for unmanaged code
 * permission.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Security;

namespace Agilent.Vee.Win32Interop
{
	
	[SuppressUnmanagedCodeSecurity]
	public static partial class Win32NativeMethods
	{
		[DllImport("gdi32.dll")]
		public static extern int GetDeviceCaps(IntPtr hDC, int nIndex);

		[DllImport("gdi32.dll")]
		public static extern int GetMapMode(IntPtr hDC);

		/// <summary>
		/// nCount counts points, and a RECT holds two, so a whole rectangle converts with nCount 2.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern bool LPtoDP(IntPtr hDC, ref RECT lpRect, int nCount);

		[DllImport("gdi32.dll")]
		public static extern int SetMapMode(IntPtr hDC, int nMapMode);

		[DllImport("gdi32.dll")]
		public static extern IntPtr CreateCompatibleBitmap(IntPtr hDC, int width, int height);		
		
		[DllImport("kernel32.dll")]
		public static extern uint GetCurrentThreadId();
		
		[DllImport("kernel32.dll")]
		public static extern IntPtr GetProcAddress(IntPtr hModule, string procname);	

		/// <summary>
		/// With no CharSet given, strings marshal as ANSI and the call binds to LoadLibraryA;
		/// IntPtr.Zero signals failure.
		/// </summary>
		[DllImport("kernel32.dll")]
		public static extern IntPtr LoadLibrary(string dllname);
		
		/// <summary>
		/// Multiplies with a 64-bit intermediate, then divides and rounds: MulDiv(10, 96, 72) gives
		/// 960 / 72 = 13.33, returned as 13; a zero denominator or an overflow returns -1.
		/// </summary>
		[DllImport("kernel32.dll")]
		public static extern int MulDiv(int nNumber, int nNumerator, int nDenominator);
		
		[DllImport("user32.dll")]
		public static extern short GetKeyState(int keyCode);
				
		[DllImport("user32.dll")]
		public static extern int GetWindowTextLength(IntPtr hWnd);
		
		/// <summary>
		/// nMaxCount includes the terminating null, so for a title of length 3 from
		/// GetWindowTextLength the buffer needs capacity 4.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int GetWindowText(IntPtr hWnd, [Out()] StringBuilder lpString, int nMaxCount);
		
		[DllImport("user32.dll")]
		public static extern IntPtr PostMessage(IntPtr hwnd, int msg, int wparam, int lparam);

		[DllImport("user32.dll")]
		public static extern IntPtr PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);

		public static IntPtr PostMessage(IntPtr hwnd, System.Windows.Forms.Message message)
		{
			return PostMessage(hwnd, message.Msg, message.WParam, message.LParam);
		}
		
		/// <summary>
		/// Unlike PostMessage, which queues and returns at once, SendMessage waits until the target
		/// window procedure has handled the message and returns its result.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
		
		[DllImport("user32.dll")]
		public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, ref FORMATRANGE lParam);
		
		public static IntPtr SendMessage(IntPtr hwnd, System.Windows.Forms.Message message)
		{
			return SendMessage(hwnd, message.Msg, message.WParam, message.LParam);
		}
		
		[DllImport("user32.dll")]
		public static extern IntPtr SetFocus(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
		
		[DllImport("user32.dll")]
		public static extern bool SetWindowText(IntPtr hWnd, String lpString);

		[DllImport("user32.dll")]
		public static extern IntPtr GetDC(IntPtr hWnd);
		
		[DllImport("user32.dll")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
		
		[DllImport("user32.dll")]
		public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
		
		[DllImport("user32.dll")]
		public static extern int IsIconic(IntPtr hwnd);

		[DllImport("user32.dll")]
		public static extern int SetForegroundWindow(IntPtr hwnd);
		
		[DllImport("user32.dll")]
		public static extern int BringWindowToTop(IntPtr hwnd);
		
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int OpenIcon(IntPtr hwnd);

		/// <summary>
		/// cchMax counts characters including the terminating null, so pszOut needs at least that
		/// capacity; dwFlags is reserved and passed as 0.
		/// </summary>
		[DllImport("shlwapi.dll", CharSet = CharSet.Auto)]
		public static extern bool PathCompactPathEx([Out()] StringBuilder pszOut, String szPath, int cchMax, int dwFlags);
		
		[DllImport("advapi32.dll", CharSet = CharSet.Auto)]
		public static extern int RegOpenKeyEx(UIntPtr hKey, string subKey, int ulOptions, int samDesired, out UIntPtr hkResult);

		/// <summary>
		/// lpcbData is a byte count in and out: a StringBuilder of capacity 260 takes 520, and a
		/// too-small buffer returns ERROR_MORE_DATA with the needed size written back.
		/// </summary>
		[DllImport("advapi32.dll", EntryPoint = "RegQueryValueExW", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern int RegQueryValueEx(UIntPtr hKey, string lpValueName, IntPtr lpReserved, out uint lpType, StringBuilder lpData, ref uint lpcbData);

		[DllImport("advapi32.dll", SetLastError = true)]
		public static extern int RegCloseKey(UIntPtr hKey);
	}
}
