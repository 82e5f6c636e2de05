/*
 * Represents a variable declared inside one context. It keeps the variable's name and its owning
 * context, and answers view and type queries by passing both to the native runtime. Because the
 * class lists IVariable and IVariableInternal again, its explicit members replace the base
 * Variable members that throw NotSupportedException.
 */
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Services {
    public class ContextVariable : Variable, IContextVariable, IVariable, IVariableInternal {
        private IContext m_context;

        public ContextVariable(string variableName, IContext context) :base(variableName){
            m_context = context;
        }

        void IVariable.ViewVariable(){
            // Requires the owning context to implement IVeeObjectInternal; otherwise the cast
            // gives null and reading the pointer throws.
            IVeeObjectInternal contextInternal = m_context as IVeeObjectInternal;
            VeerunNativeMethods.viewLocalVariable(m_variableName, contextInternal.NPortDevicePtr);
        }

        /// <summary>
        /// Gets the <see cref="IContext"/> which the variable is declared in.
        /// </summary>
        public IContext Context {
            get { return m_context; }
        }

        /// <summary>
        /// Both type checks pass the name and the context pointer, differing only in the native
        /// call and its last argument.
        /// </summary>
        bool IVariableInternal.IsDotNetObject {
            get {
                IVeeObjectInternal contextInternal = m_context as IVeeObjectInternal;
                return VeerunNativeMethods.isDotNetObject(m_variableName, contextInternal.NPortDevicePtr, 1);
            }
        }

        bool IVariableInternal.IsExternalCOMObject {
            get {
                IVeeObjectInternal contextInternal = m_context as IVeeObjectInternal;
                return VeerunNativeMethods.isExternalCOMObject(m_variableName, contextInternal.NPortDevicePtr, 2);
            }
        }
    }
}
