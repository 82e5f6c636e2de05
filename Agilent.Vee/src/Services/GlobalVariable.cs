using System;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Services {
    /// <summary>
    /// Base for variables that belong to the code model rather than to a context.
    /// </summary>
    public abstract class GlobalVariable : Variable, IGlobalVariable {
        #region Fields
        private ICodeModel m_codeModel;
        #endregion // Fields

        #region Constructors

        protected GlobalVariable(string variableName, ICodeModel codeModel)
            : base(variableName) {
            m_codeModel = codeModel;
        }
        #endregion // Constructors

        #region IGlobalVariable Properties
        /// <summary>
        /// Gets the <see cref="ICodeModel"/> that this <see cref="IGlobalVariable"/> belongs to.
        /// </summary>
        ICodeModel IGlobalVariable.CodeModel {
            get { return m_codeModel; }
        }

        /// <summary>
        /// Gets a Boolean that indicates whether the variable is declared in the code.
        /// </summary>
        bool IGlobalVariable.IsDeclared {
            // Not supported at this level. Only DeclaredGlobalVariable answers it.
            get { throw new NotSupportedException(); }
        }
        #endregion // IGlobalVariable Properties
     }
}
