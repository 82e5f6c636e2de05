/*
 * Base for every variable kind: it holds the name and a list of user functions assigned as event
 * handlers. Members that need a type or a view throw NotSupportedException here, so subclasses
 * must reimplement the interfaces to support them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Services {
    public abstract class Variable : IVariable, IVariableInternal {
        protected string m_variableName;
        protected Variable(string variableName) {
            m_variableName = variableName;
        }

        /// <summary>
        /// Any number of handlers may be listed, including the same function more than once.
        /// </summary>
        private Collection<IUserFunction> m_eventHandlers = new Collection<IUserFunction>();

        #region IVariable Members

        string IVariable.Name {
            get { return m_variableName; }
        }

        /// <summary>
        /// Scope, type and dimension are not provided by this class; reading any of them throws.
        /// </summary>
        VariableScope IVariable.Scope {
            get { throw new NotSupportedException(); }
        }

        DataType IVariable.Type {
            get { throw new NotSupportedException(); }
        }

        int IVariable.Dimension{
            get { throw new NotSupportedException(); }
        }

        void IVariable.ViewVariable() {
            throw new NotSupportedException();
        }

        #endregion

        #region IVariableInternal Members

        bool IVariableInternal.IsDotNetObject {
            get { throw new NotSupportedException(); }
        }

        bool IVariableInternal.IsExternalCOMObject {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Returns a read-only view over the live list, not a copy, so later adds and removes show
        /// through.
        /// </summary>
        ReadOnlyCollection<IUserFunction> IVariableInternal.AssignedEventHandlers {
            get { return new ReadOnlyCollection<IUserFunction>(m_eventHandlers); }
        }

        void IVariableInternal.AddEventHandler(IUserFunction userFunction){
            m_eventHandlers.Add(userFunction);
        }

        void IVariableInternal.RemoveEventHandler(IUserFunction userFunction){
            // Removes only the first matching entry, and does nothing if the function is not
            // listed.
            m_eventHandlers.Remove(userFunction);
        }
        #endregion
    }
}
