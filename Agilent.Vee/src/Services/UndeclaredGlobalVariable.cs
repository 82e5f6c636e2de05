using System;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Services
{
    /// <summary>
    /// A global variable that the program sets without declaring it. Like the declared one, it is
    /// looked up by name alone.
    /// </summary>
    public class UndeclaredGlobalVariable : GlobalVariable, IGlobalVariable, IVariable, IVariableInternal
    {
        public UndeclaredGlobalVariable(string variableName, ICodeModel codeModel)
            : base(variableName, codeModel)
        {
        }

        void IVariable.ViewVariable()
        {
            VeerunNativeMethods.viewUndeclaredGlobalVariable(m_variableName);
        }

        bool IGlobalVariable.IsDeclared
        {
            get { return false; }
        }

        bool IVariableInternal.IsDotNetObject
        {
            get { return VeerunNativeMethods.isDotNetObject(m_variableName, IntPtr.Zero, 3); }
        }

        bool IVariableInternal.IsExternalCOMObject
        {
            get { return VeerunNativeMethods.isExternalCOMObject(m_variableName, IntPtr.Zero, 3); }
        }
    }
}
