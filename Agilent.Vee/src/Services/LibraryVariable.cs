/*
 * Wraps a variable declared in a user function library and answers view and object-kind queries by
 * passing the variable's name and the library's native pointer to the engine.
 */
using System;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Services
{
    /// <summary>
    /// A variable declared in a user function library. Native queries find it by its name
    /// together with the library's pointer.
    /// </summary>
    public class LibraryVariable : Variable, ILibraryVariable, IVariable, IVariableInternal
    {
        /// <summary>
        /// Set once by the constructor and never replaced, so every query targets the same library.
        /// </summary>
        private IUserFunctionLibrary m_library;

        public LibraryVariable(string variableName, IUserFunctionLibrary library)
            : base(variableName)
        {
            m_library = library;
        }

        public IUserFunctionLibrary Library
        {
            get { return m_library; }
        }

        /// <summary>
        /// Cast again on each use, so the library must also implement ILibraryInternal or an
        /// InvalidCastException is thrown.
        /// </summary>
        private IntPtr LibraryPtr
        {
            get { return ((ILibraryInternal)m_library).Target; }
        }

        /// <summary>
        /// Explicit implementation: callers reach it only through an IVariable reference.
        /// </summary>
        void IVariable.ViewVariable()
        {
            VeerunNativeMethods.viewLibraryVariable(m_variableName, LibraryPtr);
        }

        bool IVariableInternal.IsDotNetObject
        {
            get { return VeerunNativeMethods.isDotNetObject(m_variableName, LibraryPtr, 1); }
        }

        bool IVariableInternal.IsExternalCOMObject
        {
            get { return VeerunNativeMethods.isExternalCOMObject(m_variableName, LibraryPtr, 2); }
        }
    }
}
