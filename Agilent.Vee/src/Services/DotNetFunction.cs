/*
 * Wraps a native function pointer and its owning library behind IFunction. Function holds the
 * pointer and the library and builds the dotted calling name. Subclasses supply the name and the
 * parameter text, and override the one kind flag that applies. CompiledFunction reads both strings
 * from the native side on each access.
 */
using System;
using Agilent.Vee.ObjectModel;
using System.Runtime.InteropServices;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Services
{
    public abstract class Function : IFunction, IFunctionInternal
    {
        protected IntPtr m_functionPtr;
        protected ILibrary m_library;

        protected Function(IntPtr functionPtr, ILibrary library)
        {
            m_functionPtr = functionPtr;
            m_library = library;
        }

        #region IFunction Members

        public ILibrary Library
        {
            get { return m_library; }
        }

        public virtual bool IsUserFunction
        {
            get { return false; }
        }

        public virtual bool IsCompiledFunction
        {
            get { return false; }
        }

        public virtual bool IsRemoteFunction
        {
            get { return false; }
        }

        public abstract string Name
        {
            get;
        }

        /// <summary>
        /// Built on every access from the library name and Name. For example, library Lib and
        /// function Fn give Lib.Fn.
        /// </summary>
        public string CallingName
        {
            get 
            {
                return m_library.Name + "." + Name;
            }
        }

        public abstract string CallingNameWithInputParameters
        {
            get;
        }

        #endregion

        #region IFunctionInternal Members

        public IntPtr FunctionPtr
        {
            get { return m_functionPtr; }
        }

        #endregion
    }

    public class CompiledFunction : Function, ICompiledFunction
    {
        public CompiledFunction(IntPtr functionPtr, ILibrary library) : 
            base(functionPtr, library) { ;}

        /// <summary>
        /// Only this kind flag is overridden; IsUserFunction and IsRemoteFunction keep the base
        /// value of false.
        /// </summary>
        public override bool IsCompiledFunction
        {
            get { return true; }
        }

        public override string Name
        {
            get 
            {
                // The name is copied from an ANSI native string on every call rather than cached.
                IntPtr pCompiledFunctionName = VeerunNativeMethods.compiledFunctionName(m_functionPtr);
                string CompiledFunctionName = Marshal.PtrToStringAnsi(pCompiledFunctionName);

                return CompiledFunctionName;
            }
        }

        public override string CallingNameWithInputParameters
        {
            get
            {
                return VeerunNativeMethods.compiledFunctionCallingNameWithInputParameters(m_functionPtr);
            }
        }

    }

}
