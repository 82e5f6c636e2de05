using System;
using System.Collections.ObjectModel;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Services
{
    /// <summary>
    /// A user function of a user function library. It is a context of its own (it has no
    /// enclosing context) and a function of its library. An event handler is named after the
    /// object whose event it handles: "Object_Event".
    /// </summary>
    public class UserFunction : Context, IUserFunction, IUserFunctionInternal, IFunctionInternal
    {
        private IUserFunctionLibrary m_library;
        private Collection<IVariable> m_associatedVariables = new Collection<IVariable>();

        public UserFunction(IntPtr ufPtr, IUserFunctionLibrary library)
            : base(ufPtr, null, library.CodeModel)
        {
            m_library = library;
        }

        #region IFunction Members

        public ILibrary Library
        {
            get { return m_library; }
        }

        public bool IsUserFunction
        {
            get { return true; }
        }

        public bool IsCompiledFunction
        {
            get { return false; }
        }

        public bool IsRemoteFunction
        {
            get { return false; }
        }

        public string Name
        {
            get { return Title; }
        }

        /// <summary>
        /// A function of an imported library is called as "Library.Function".
        /// </summary>
        public string CallingName
        {
            get { return IsImported ? m_library.Name + "." + Name : Name; }
        }

        public string CallingNameWithInputParameters
        {
            get
            {
                string prototype = VeerunNativeMethods.funcConstructPrototype(NPortDevicePtr);
                return IsImported ? m_library.Name + "." + prototype : prototype;
            }
        }

        #endregion

        #region IUserFunction Members

        public bool IsPrivate
        {
            get { return VeerunNativeMethods.ufIsPrivate(NPortDevicePtr); }
        }

        public override bool IsImported
        {
            get { return m_library.IsImported; }
        }

        #endregion

        #region IUserFunctionInternal Members

        /// <summary>
        /// The object part of an event handler's name, before the last '_'; empty when there is
        /// none.
        /// </summary>
        public string TargetObjectName
        {
            get
            {
                string name = Name;
                int separator = name.LastIndexOf('_');
                return separator > 0 ? name.Substring(0, separator) : string.Empty;
            }
        }

        public bool IsValidEventHandler
        {
            get { return VeerunNativeMethods.ufIsEventHandler(NPortDevicePtr); }
        }

        public ReadOnlyCollection<IVariable> AssociatedVariables
        {
            get { return new ReadOnlyCollection<IVariable>(m_associatedVariables); }
        }

        public void AddAssociatedVariable(IVariable variable)
        {
            m_associatedVariables.Add(variable);
        }

        public void RemoveAssociatedVariable(IVariable variable)
        {
            m_associatedVariables.Remove(variable);
        }

        #endregion

        #region IFunctionInternal Members

        public IntPtr FunctionPtr
        {
            get { return NPortDevicePtr; }
        }

        #endregion
    }
}
