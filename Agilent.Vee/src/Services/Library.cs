/*
 * Wraps a native library handle and builds a list of functions from it. The constructor stores the
 * handle and code model, then calls CreateLibraryInfo. That method walks the native function
 * collection and hands each item to AddFunction, which each subclass implements. Name and FileName
 * are read from the native library each time they are requested. The three Is*FunctionLibrary
 * flags all return false here and are left for subclasses to override.
 */
using System;
using System.Collections.Generic;

using Interop = Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Services
{
    using System.Runtime.InteropServices;
    using Agilent.Vee.ObjectModel;
    public abstract class Library : ILibrary, ILibraryInternal
    {
        #region constructor

        /// <summary>
        /// Runs CreateLibraryInfo during construction, so a subclass's AddFunction override
        /// executes before that subclass's own constructor body has run.
        /// </summary>
        protected Library(IntPtr libraryPtr, ICodeModel codeModel)
        {
            m_library = libraryPtr;
            m_codeModel = codeModel;
            CreateLibraryInfo();
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Reads the native function collection's size and fetches each item by index from 0 to
        /// size - 1. A size of zero or less adds nothing.
        /// </summary>
        protected virtual void CreateLibraryInfo()
        {
            // create function library list
            IntPtr funcCollection; //will be SCollection pointer
            funcCollection = Interop.VeerunNativeMethods.libraryGetFunctionCollection(m_library);
            int iFuncCount = Interop.VeerunNativeMethods.collectionGetSize(funcCollection);
            if (iFuncCount > 0)
            {
                for (int i = 0; i < iFuncCount; i++)
                {
                    IntPtr ufIntPtr; //will be Func ref ptr
                    //get userfunc/memberfunc ptr from collection
                    ufIntPtr = Interop.VeerunNativeMethods.collectionGetItemAtIndex(funcCollection, i);
                    //create UserFunc object
                    AddFunction(ufIntPtr); 
                }
            }
        }

        /// <summary>
        /// Subclasses turn one native function pointer into an IFunction and are expected to record
        /// it, typically in m_functions.
        /// </summary>
        protected abstract IFunction AddFunction(IntPtr ufIntPtr);

        #endregion

        #region ILibrary properties

        public ICodeModel CodeModel
        {
            get { return m_codeModel; }
        }

        /// <summary>
        /// Converts the native ANSI name into a new managed string on every read; nothing is
        /// cached.
        /// </summary>
        public virtual string Name
        {
            get { return Marshal.PtrToStringAnsi(Agilent.Vee.VeerunInterop.VeerunNativeMethods.libraryGetName(m_library)); }
        }

        public string FileName
        {
            get { return Marshal.PtrToStringAnsi(Agilent.Vee.VeerunInterop.VeerunNativeMethods.libraryGetFileName(m_library)); }
        }

        public virtual bool IsUserFunctionLibrary
        {
            get { return false; }
        }

        public virtual bool IsCompiledFunctionLibrary
        {
            get { return false; }
        }

        public virtual bool IsRemoteFunctionLibrary
        {
            get { return false; }
        }

        /// <summary>
        /// The null check only matters if a subclass sets m_functions to null; otherwise the list
        /// created by the field initializer is returned.
        /// </summary>
        public IList<IFunction> Functions
        {
            get 
            {
                if (m_functions == null)
                {
                    m_functions = new List<IFunction>();
                }
                return m_functions ; 
            }
        }

        public IntPtr Target
        {
            get { return m_library; }
        }

        /// <summary>
        /// Compares handles by identity only, so two different handles are never treated as the
        /// same library.
        /// </summary>
        public bool IsSameNPortDeviceAs(IntPtr aLibrary)
        {
            return (m_library == aLibrary);
        }
        #endregion

        #region members

        protected IntPtr m_library;
        /// <summary>
        /// Initialized inline, so the list already exists when the base constructor calls
        /// CreateLibraryInfo and the derived AddFunction.
        /// </summary>
        protected List<IFunction> m_functions = new List<IFunction>();
        private ICodeModel m_codeModel;

        #endregion members
    }
}
