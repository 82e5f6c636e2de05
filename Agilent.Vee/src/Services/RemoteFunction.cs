using System;
using System.Runtime.InteropServices;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Services
{
    /// <summary>
    /// A function of a remote function library; like the compiled function, its name and
    /// signature are read from native code on every call.
    /// </summary>
    public class RemoteFunction : Function, IRemoteFunction
    {
        public RemoteFunction(IntPtr functionPtr, ILibrary library)
            : base(functionPtr, library)
        {
        }

        public override bool IsRemoteFunction
        {
            get { return true; }
        }

        public override string Name
        {
            get { return Marshal.PtrToStringAnsi(VeerunNativeMethods.remoteFunctionName(m_functionPtr)); }
        }

        public override string CallingNameWithInputParameters
        {
            get { return VeerunNativeMethods.remoteFunctionCallingNameWithInputParameters(m_functionPtr); }
        }

        public string Description
        {
            get { return VeerunNativeMethods.nportDescription(m_functionPtr); }
        }
    }
}
