/*
 * Represents a global variable declared in code. It reimplements the view and type queries through
 * native calls keyed only by name, so they replace the base members that throw.
 */
using System;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Services { 
    public class DeclaredGlobalVariable : GlobalVariable, IDeclaredGlobalVariable, IGlobalVariable, IVariable, IVariableInternal
    {
        #region Constructors
        public DeclaredGlobalVariable(string variableName, ICodeModel codeModel) 
            : base(variableName,codeModel){
        }
        #endregion  Constructors

        #region IVariable Methods
        void IVariable.ViewVariable(){
            VeerunNativeMethods.viewDeclaredGlobalVariable(m_variableName);
        }
        #endregion // IVariable Methods

        #region IGlobalVariable Properties
        /// <summary>
        /// Gets a Boolean that indicates whether the variable is declared in the code.
        /// </summary>
        bool IGlobalVariable.IsDeclared { 
            // Always true, replacing the GlobalVariable member that throws NotSupportedException.
            get { return true; } 
        }
        #endregion // IGlobalVariable Properties

        #region IVariableInternal Properties
        bool IVariableInternal.IsDotNetObject {
            // Passes a zero pointer in place of a context, because a global variable is looked up
            // by name alone.
            get { return VeerunNativeMethods.isDotNetObject(m_variableName, IntPtr.Zero, 3); }
        }

        bool IVariableInternal.IsExternalCOMObject{
            get { return VeerunNativeMethods.isExternalCOMObject(m_variableName, IntPtr.Zero, 3); }
        }
        #endregion // IVariableInternal Properties
    }
}
