using System;
using System.Runtime.InteropServices;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.EvsaTroInterop
{
    /// <summary>
    /// The engine's side of the .NET bridge, handed to EvsaTro in its own domain: EvsaTro calls
    /// ShowHelp and FireEvent on it by name, and the calls come back to this domain.
    /// </summary>
    public class Managed2Vee : MarshalByRefObject
    {
        private uint m_veeThreadId;

        /// <summary>
        /// Used only to find the assembly that holds this class.
        /// </summary>
        public Managed2Vee()
        {
        }

        /// <summary>
        /// veeThreadId is the engine's thread, the one events are handed to the engine on.
        /// </summary>
        public Managed2Vee(uint veeThreadId)
        {
            m_veeThreadId = veeThreadId;
        }

        public override object InitializeLifetimeService()
        {
            // Lives as long as the domain that uses it.
            return null;
        }

        public static void ShowHelp(IntPtr hwnd, string assemblyName, string memberType, string nspace, string className, string name)
        {
            VeerunNativeMethods.showDotNetHelp(hwnd, assemblyName, memberType, nspace, className, name);
        }

        public static void ShowHelp(string helpTopic)
        {
            VeerunNativeMethods.showHelp(helpTopic);
        }

        /// <summary>
        /// Calls the user function that handles the event of the .NET object idNPort, with the
        /// event's arguments as VARIANTs, and returns what it returns; null when the event has no
        /// handler or is raised on another thread than the engine's.
        /// </summary>
        public object FireEvent(IntPtr idNPort, string eventName, object[] args)
        {
            if (Win32Interop.Win32NativeMethods.GetCurrentThreadId() != m_veeThreadId)
            {
                return null;
            }
            IntPtr handler = VeerunNativeMethods.getDotNetEventHandlerUF(idNPort, eventName);
            if (handler == IntPtr.Zero)
            {
                return null;
            }

            int variantSize = IntPtr.Size == 8 ? 24 : 16;
            int count = args == null ? 0 : args.Length;
            IntPtr[] variants = new IntPtr[count];
            int[] isByRefs = new int[count];
            IntPtr returnValue = Marshal.AllocCoTaskMem(variantSize);
            try
            {
                Marshal.GetNativeVariantForObject(null, returnValue);
                for (int i = 0; i < count; i++)
                {
                    variants[i] = Marshal.AllocCoTaskMem(variantSize);
                    Marshal.GetNativeVariantForObject(args[i], variants[i]);
                }
                VeerunNativeMethods.ConvertVariantToVdcAndCallVeeUserFunction(variants, count, idNPort,
                    VeerunNativeMethods.nportTitle(handler), returnValue, isByRefs);
                return Marshal.GetObjectForNativeVariant(returnValue);
            }
            finally
            {
                foreach (IntPtr variant in variants)
                {
                    Marshal.FreeCoTaskMem(variant);
                }
                Marshal.FreeCoTaskMem(returnValue);
            }
        }
    }
}
