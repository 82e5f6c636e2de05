/*
 * Mirrors one native context in managed form: the objects it holds, the variables it declares and
 * its optional window. The constructor reads the current native state once; after that, the Raise
 * methods keep the mirrors in step with native notifications and then tell subscribers. Object
 * lookup by native pointer searches the whole nested tree of child contexts, and Clear walks the
 * same tree to drop each pointer from the code model's dictionary.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Services {
    public abstract class Context : VeeObject, IContext, IContextInternal, ICodeModelGetVeeObjectInternal {
        #region Fields
        private IContextWindow m_contextWindow;
        private Collection<IVeeObject> m_veeObjects = new Collection<IVeeObject>();
        private Collection<IContextVariable> m_contextVariables = new Collection<IContextVariable>();
        #endregion // Fields

        #region Constructors
        protected Context(IntPtr nportPtr, IContext parent, ICodeModel codeModel)
            : base(nportPtr, parent, codeModel)
        {
            // Fills the child objects, variables and window at construction, so the collections
            // already match native state before any add or delete notification arrives.
            CreateContextInfo();
        }
        #endregion // Constructors

        #region Private Methods
        private void CreateContextInfo() {
            IntPtr deviceCollection = VeerunNativeMethods.codeModelContextGetDeviceCollection(NPortDevicePtr);
            int count = VeerunNativeMethods.collectionGetSize(deviceCollection);
            // A count of zero or less adds nothing, and the lists stay empty.
            if (count > 0) {
                for (int j = 0; j < count; j++) {
                    IntPtr nport = VeerunNativeMethods.collectionGetItemAtIndex(deviceCollection, j);
                    AddVeeObjectForNPortDevice(nport);
                }
            }

            int numberOfDeclaredVars = VeerunNativeMethods.contextGetNumberOfDeclaredVars(NPortDevicePtr);
            if (numberOfDeclaredVars > 0) {
                for (int i = 0; i < numberOfDeclaredVars; i++) {
                    IntPtr varNamePtr = VeerunNativeMethods.contextGetDeclaredVarNameAtIndex(NPortDevicePtr, i);
                    // The name is read as a null-terminated ANSI string; a zero pointer gives a
                    // null name.
                    string varName = Marshal.PtrToStringAnsi(varNamePtr);
                    m_contextVariables.Add(new ContextVariable(varName, this));
                }
            }

            IntPtr ctxCarrierPoint = VeerunNativeMethods.ctxGetContextCarrier(NPortDevicePtr);
            // With no carrier, no window is made and ContextWindow returns null.
            if (IntPtr.Zero != ctxCarrierPoint) {
                m_contextWindow = new ContextWindow(ctxCarrierPoint, this);
            }
        }

        private IVeeObject AddVeeObjectForNPortDevice(IntPtr nport) {
            // User objects get a UserObject wrapper and anything else gets a plain VeeObject.
            // Either way the wrapper goes into this context's own list of direct children.
            bool isUserObject = VeerunNativeMethods.ctxIsUserObject(nport);
            if (isUserObject) {
                IUserObject userObj = new UserObject(nport, this, this.CodeModel);
                m_veeObjects.Add(userObj);
                return userObj;
            }
            else {
                // non-user object could be a section, an object, a facet
                IVeeObject veeObject = new VeeObject(nport, this, this.CodeModel);
                m_veeObjects.Add(veeObject);
                return veeObject;
            }
        }

        /// <summary>
        /// The lookup searches nested contexts too, but the Remove call only affects this context's
        /// direct list. A removed context is cleared recursively; any other object has only its own
        /// pointer dropped from the code model's dictionary. If the pointer is unknown, the null
        /// lookup result takes the else branch, so the dictionary entry is still removed and null
        /// is returned.
        /// </summary>
        private IVeeObject DeleteVeeObjectForNPortDevice(IntPtr nport) {
            IVeeObject veeObject = GetVeeObjectFromPointer(nport);
            m_veeObjects.Remove(veeObject);

            // the nport could be a context or a veeobject. Only a context has the 'Clear' method
            if ((veeObject as IContextInternal) != null) {
                (veeObject as IContextInternal).Clear();
            }
            else {
                (this.CodeModel as ICodeModelInternal).RemoveNPortDeviceFromDictionay(nport);
            }
            return veeObject;
        }
        #endregion // Private Methods

        #region Event Handlers
        /// <summary>
        /// Each event keeps its handlers in a private delegate field through explicit add and
        /// remove accessors. The Raise methods check that field for null, so raising with no
        /// subscribers does nothing.
        /// </summary>
        private EventHandler<VeeObjectEventArgs> m_veeObjectAdded;
        /// <summary>  
        /// Event that is raised when a Vee object is added to the context.
        /// </summary>
        public event EventHandler<VeeObjectEventArgs> VeeObjectAdded {
            add { m_veeObjectAdded += value; }
            remove { m_veeObjectAdded -= value; }
        }

        private EventHandler<VeeObjectEventArgs> m_veeObjectDeleted;
        /// <summary>  
        /// Event that is raised when a Vee object in the context is deleted. Assumes the deletion has occurred.
        /// </summary>
        public event EventHandler<VeeObjectEventArgs> VeeObjectDeleted {
            add { m_veeObjectDeleted += value; }
            remove { m_veeObjectDeleted -= value; }
        }

        private EventHandler<VariableEventArgs> m_variableAdded;
        /// <summary>  
        /// Event that is raised when a variable is added to the context.
        /// </summary>
        public event EventHandler<VariableEventArgs> ContextVariableAdded {
            add { m_variableAdded += value; }
            remove { m_variableAdded -= value; }
        }

        private EventHandler<VariableEventArgs> m_contextVariableDeleted;
        /// <summary>  
        /// Event that is raised when a variable is deleted from the context. Assumes the deletion has occurred.
        /// </summary>
        public event EventHandler<VariableEventArgs> ContextVariableDeleted {
            add { m_contextVariableDeleted += value; }
            remove { m_contextVariableDeleted -= value; }
        }
        #endregion // Event Handlers

        #region Event Raise Methods
        /// <summary>
        /// A pointer already known anywhere in the subtree is ignored, so repeated notices create
        /// no second wrapper and no second event. A new wrapper is stored even when nobody is
        /// subscribed.
        /// </summary>
        public void RaiseNPortDeviceAddedEvent(IntPtr nport){
            IVeeObject vo = GetVeeObjectFromPointer(nport);
            if (vo == null) {
                vo = AddVeeObjectForNPortDevice(nport);
                if (m_veeObjectAdded != null) {
                    VeeObjectEventArgs args = new VeeObjectEventArgs(vo);
                    m_veeObjectAdded(this, args);
                }
            }
        }

        /// <summary>
        /// Unlike the add path, there is no presence check here: the delete runs first and the
        /// event is raised with whatever the lookup found, which may be null.
        /// </summary>
        public void RaiseNPortDeviceDeletedEvent(IntPtr nport){
            IVeeObject veeObj = DeleteVeeObjectForNPortDevice(nport);
            if (m_veeObjectDeleted != null) {
                VeeObjectEventArgs args = new VeeObjectEventArgs(veeObj);
                m_veeObjectDeleted(this, args);
            }
        }

        /// <summary>
        /// Names are not checked for duplicates, so adding the same name twice gives two entries.
        /// The variable is stored before the event, so handlers see it in ContextVariables.
        /// </summary>
        public void RaiseContextVariableAddedEvent(string variableName) {
            IContextVariable newVariable = new ContextVariable(variableName, this);
            m_contextVariables.Add(newVariable);
            if (m_variableAdded != null) {
                m_variableAdded(this, new VariableEventArgs(newVariable));
            }
        }

        /// <summary>
        /// Matching uses string ==, which is case-sensitive and ordinal, and stops at the first
        /// match. An unknown name returns without raising anything. The variable is removed before
        /// handlers run.
        /// </summary>
        public void RaiseContextVariableDeletedEvent(string variableName) {
            IContextVariable deletedVariable = null;
            foreach (IContextVariable variable in m_contextVariables) {
                if (variable.Name == variableName) {
                    deletedVariable = variable;
                    break;
                }
            }

            if (deletedVariable == null) {
                return;
            }

            m_contextVariables.Remove(deletedVariable);
            if (m_contextVariableDeleted != null) {
                m_contextVariableDeleted(this, new VariableEventArgs(deletedVariable));
            }
        }

        /// <summary>
        /// Handlers are told about each variable while every variable is still listed. The actual
        /// removal happens in a second loop because removing from the collection while enumerating
        /// it would make the enumerator throw.
        /// </summary>
        public void RaiseContextVariableClearedEvent() {
            if (m_contextVariables.Count == 0) {
                return;
            }

            Collection<IContextVariable> deletedContextVariables = new Collection<IContextVariable>();
            foreach (IContextVariable variable in m_contextVariables) {
                deletedContextVariables.Add(variable);
                if (m_contextVariableDeleted != null) {
                    m_contextVariableDeleted(this, new VariableEventArgs(variable));
                }
            }

            foreach (IContextVariable variable in deletedContextVariables) {
                m_contextVariables.Remove(variable);
            }
        }
        #endregion // Event Raise Methods

        #region IContext Properties
        /// <summary>
        /// The value comes from the object returned by the inherited Context property, cast to
        /// IContextInternal, rather than from this instance's own native pointer.
        /// </summary>
        public virtual bool IsImported {
            get { return ((this.Context as IContextInternal)).IsImported; }
        }
        #endregion // IContext Properties

        #region IContext Methods
        /// <summary>
        /// Works depth first: each child context is cleared before its own pointer is removed, and
        /// this context's pointer goes last. The wrappers stay in m_veeObjects; only the code
        /// model's dictionary entries are dropped.
        /// </summary>
        public void Clear() {
            foreach (IVeeObject vo in VeeObjects) {
                IContextInternal context = vo as IContextInternal;
                if (context != null) {
                    context.Clear();
                }

                IVeeObjectInternal voInternal = vo as IVeeObjectInternal;
                (this.CodeModel as ICodeModelInternal).RemoveNPortDeviceFromDictionay(voInternal.NPortDevicePtr);
            }

            (this.CodeModel as ICodeModelInternal).RemoveNPortDeviceFromDictionay(NPortDevicePtr);
        }
        #endregion // IContext Methods

        #region IContext Properties
        /// <summary>
        /// Gets a List of <see cref="IVeeObject"/> s that are contained by this <see cref="IContext"/>.
        /// </summary>
        public IList<IVeeObject> VeeObjects {
            // Each call returns a new read-only view over the live list, so later adds and deletes
            // show through and callers cannot modify the list.
            get { return new ReadOnlyCollection<IVeeObject>(m_veeObjects); }
        }

        /// <summary>
        /// Gets the <b>IContextWindow</b> of the <see cref="IContext"/>. If the Context does not have a <b>IContextWindow</b>, returns null.
        /// </summary>
        public IContextWindow ContextWindow {
            get { return m_contextWindow; }
        }

        /// <summary>
        /// Gets a List of <see cref="IContextVariable"/> s that are declared in this <see cref="IContext"/>.
        /// </summary>
        public IList<IContextVariable> ContextVariables {
            get { return new ReadOnlyCollection<IContextVariable>(m_contextVariables); }
        }

        /// <summary>
        /// Gets the <see cref="IConnections"/> for this Context. Connections are not currently supported, so this returns null.
        /// </summary>
        public IConnections Connections {
            get { return null; }
        }

        public bool IsSecured {
            get {
                IVeeObjectInternal thisInternal = this;
                // Asks the native runtime, using this context's own device pointer.
                return null != thisInternal && VeerunNativeMethods.contextIsSecured(thisInternal.NPortDevicePtr);
            }
        }
        #endregion // IContext Properties

        #region IContext Methods
        /// <summary>
        /// Gets a Vee Object with the specified NPortDevice pointer
        /// </summary>
        /// <param name="anNPortDevice">NPortDevice pointer of the VeeObject</param>
        /// <returns><see cref="IVeeObject"/></returns>
        public virtual IVeeObject GetVeeObjectFromPointer(IntPtr anNPortDevice) {
            // The search is depth first. Each direct child's pointer is compared first; if that
            // child is a context, its whole subtree is searched before moving to the next sibling.
            // For example, with children B (a context holding D) and C, a lookup of D checks B,
            // finds D inside B and never reaches C. The result is null when nothing matches.
            foreach (VeeObject vo in m_veeObjects) {
                IVeeObjectInternal veeObject = vo as IVeeObjectInternal;
                if (veeObject != null) {
                    if (veeObject.IsSameNPortDeviceAs(anNPortDevice)) {
                        return vo;
                    }
                    IContext context = vo as IContext;
                    if (context != null)
                    {
                        ICodeModelGetVeeObjectInternal internalCodeModel = (context as ICodeModelGetVeeObjectInternal);
                        if (internalCodeModel != null)
                        {
                            IVeeObject theVeeObject = internalCodeModel.GetVeeObjectFromPointer(anNPortDevice);
                            if (theVeeObject != null)
                            {
                                return theVeeObject;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Shows the object in the user interface
        /// </summary>
        public override void MakeVisible(){
            IVeeObjectInternal internalVeeObj = this;
            IntPtr pointer = internalVeeObj.NPortDevicePtr;
            // Passes only this context's own native pointer to the runtime.
            VeerunNativeMethods.ctxWarpOpen(pointer);
        }
        #endregion // IContext Methods
    }
}
