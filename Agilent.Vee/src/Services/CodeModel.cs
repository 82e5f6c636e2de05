/*
 * Keeps a managed picture of the native VEE program in step with the runtime: the main user
 * object, the local user-function library, imported libraries and global variables. The
 * constructor reads the initial state through VeerunNativeMethods. After that, the Raise… methods
 * update the collections first and then fire the matching events, so subscribers see the new
 * state. Libraries are matched by their native Target pointer. Device wrappers are found through a
 * dictionary keyed by native pointer, which VeeObject fills as each wrapper is constructed. The
 * public list properties hand out read-only views over the live collections.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.Properties;

namespace Agilent.Vee.Services
{
    public class CodeModel : ICodeModel, ICodeModelGetVeeObjectInternal, ICodeModelGetLibraryInternal, ICodeModelInternal
    {
        private IProject m_project;
        private IUserFunctionLibrary m_localUserFunctionLibrary;
        private IMainUserObject m_main;
        private Collection<ILibrary> m_importedLibraries = new Collection<ILibrary>();
        private Collection<IGlobalVariable> m_globalVariables = new Collection<IGlobalVariable>();
        private Dictionary<IntPtr, IVeeObject> m_nPortDeviceDictionary = new Dictionary<IntPtr, IVeeObject>();

        public CodeModel(IProject project)
        {
            m_project = project;
            CreateCodeModelInfo();
        }

        /// <summary>
        /// Only the first library of the local user-function type is wrapped. If the native
        /// collection is empty, the local library stays null until RaiseLibraryLoadedEvent supplies
        /// one. Every global name found here is treated as declared, and each name is copied from
        /// an ANSI native string.
        /// </summary>
        private void CreateCodeModelInfo()
        {
            // Create Main User Object
            IntPtr main = VeerunNativeMethods.codeModelGetRootContext();
            m_main = new Main(main, this);

            IntPtr libUfnLocal = VeerunNativeMethods.rootCtxGetLibrariesOfType(VeeConstants.def_USER_FUNC_LOCAL);

            if (VeerunNativeMethods.collectionGetSize(libUfnLocal) > 0)
            {
                IntPtr libPtr = VeerunNativeMethods.collectionGetItemAtIndex(libUfnLocal, 0);
                m_localUserFunctionLibrary = (IUserFunctionLibrary)CreateLibrary(libPtr, VeeConstants.def_USER_FUNC_LOCAL);
            }

            // Create list of Declared Global Variables
            int declGlobalVarCount = VeerunNativeMethods.declGlobsNumDeclaredVars();

            for (int i = 0; i < declGlobalVarCount; i++)
            {
                IntPtr pDeclVar = VeerunNativeMethods.declGlobsGetDeclaredGlobalSymbolNameAt(i);
                string declVarName = Marshal.PtrToStringAnsi(pDeclVar);
                IGlobalVariable globalVar = new DeclaredGlobalVariable(declVarName, this);
                m_globalVariables.Add(globalVar);
            }
        }

        /// <summary>
        /// Maps a native library type constant to its wrapper. Local and external user-function
        /// libraries share one class and differ only in the third argument. An unrecognised type
        /// returns null, which RaiseLibraryLoadedEvent treats as nothing to load.
        /// </summary>
        private ILibrary CreateLibrary(IntPtr aLibrary, int aType)
        {
            ILibrary library = null;

            if (aType == VeeConstants.def_USER_FUNC_LOCAL)
            {
                library = new UserFunctionLibrary(aLibrary, this, false);
            }
            else if (aType == VeeConstants.def_USER_FUNC_EXTERNAL)
            {
                library = new UserFunctionLibrary(aLibrary, this, true);
            }
            else if (aType == VeeConstants.def_USER_FUNC_RPC)
            {
                library = new RemoteFunctionLibrary(aLibrary, this);

            }
            else if (aType == VeeConstants.def_USER_FUNC_DLL)
            {
                library = new CompiledFunctionLibrary(aLibrary, this);
            }

            return library;
        }

        /// <summary>
        /// Matches by native pointer, checking the local library before the imported ones. Returns
        /// null when no wrapper holds the pointer.
        /// </summary>
        private ILibrary FindLibrary(IntPtr aLibrary)
        {
            if (m_localUserFunctionLibrary != null)
            {
                if (((ILibraryInternal)m_localUserFunctionLibrary).Target == aLibrary)
                {
                    return m_localUserFunctionLibrary;
                }
            }
            if (m_importedLibraries != null)
            {
                foreach (ILibrary library in m_importedLibraries)
                {
                    ILibraryInternal internalLibary = library as ILibraryInternal;

                    if (internalLibary.Target == aLibrary)
                    {
                        return library;
                    }
                }
            }

            return null;
        }

        #region ICodeModel Members

        public IProject Project
        {
            get { return m_project; }
        }

        public IUserFunctionLibrary LocalUserFunctionLibrary
        {
            get { return m_localUserFunctionLibrary; }
        }

        /// <summary>
        /// ReadOnlyCollection wraps the list rather than copying it, so callers see later loads and
        /// deletions but cannot change the list themselves.
        /// </summary>
        public IList<ILibrary> ImportedLibraries
        {
            get { return new ReadOnlyCollection<ILibrary>(m_importedLibraries); }
        }

        public IMainUserObject Main
        {
            get { return m_main; }
        }

        public IList<IGlobalVariable> GlobalVariables
        {
            get { return new ReadOnlyCollection<IGlobalVariable>(m_globalVariables); }
        }

        #endregion

        #region ICodeModelGetVeeObjectInternal Members

        /// <summary>
        /// An unregistered pointer leaves veeObject at its default, so the result is null rather
        /// than an exception.
        /// </summary>
        public IVeeObject GetVeeObjectFromPointer(IntPtr aNPortDevice)
        {
            IVeeObject veeObject;
            m_nPortDeviceDictionary.TryGetValue(aNPortDevice, out veeObject);
            return veeObject;
        }

        #endregion

        #region ICodeModelGetLibraryInternal Members

        /// <summary>
        /// Searches the same way as FindLibrary. An imported match that is not a user-function
        /// library comes back as null from the as cast, and so does an unknown pointer.
        /// </summary>
        public IUserFunctionLibrary GetUserFunctionLibraryFromPointer(IntPtr aLibrary)
        {
            if (m_localUserFunctionLibrary != null)
            {
                ILibraryInternal localLibaryObj = m_localUserFunctionLibrary as ILibraryInternal;

                if (localLibaryObj.Target == aLibrary)
                {
                    return m_localUserFunctionLibrary;
                }
            }

            foreach (ILibrary library in m_importedLibraries)
            {
                ILibraryInternal libraryObj = library as ILibraryInternal;

                if (libraryObj.Target == aLibrary)
                {
                    IUserFunctionLibrary ufnLibrary = library as IUserFunctionLibrary;
                    return ufnLibrary;
                }
            }

            return null;
        }

        #endregion

        #region ICodeModelInternal Members

        /// <summary>
        /// Dictionary.Add throws on a key that is already present. Each native device pointer can
        /// therefore be registered only once, until RemoveNPortDeviceFromDictionay drops it.
        /// </summary>
        public void AddNPortDeviceToDictionary(IntPtr aNPortDevice, IVeeObject veeObject)
        {
            m_nPortDeviceDictionary.Add(aNPortDevice, veeObject);
        }

        public void RemoveNPortDeviceFromDictionay(IntPtr aNPortDevice)
        {
            // This will not throw an exception if the pointer does not exist in the dictionary
            m_nPortDeviceDictionary.Remove(aNPortDevice);
        }

        /// <summary>
        /// A non-imported user-function library replaces the local library without an output
        /// message. Every other library is appended to the imported list and reported in the output
        /// window. LibraryLoaded fires in both cases, after the collections are updated.
        /// </summary>
        public void RaiseLibraryLoadedEvent(IntPtr aLibrary, int aType)
        {
            ILibrary library = CreateLibrary(aLibrary, aType);

            if (library == null)
            {
                return; // error
            }

            IUserFunctionLibrary ufnLib = library as IUserFunctionLibrary;

            if (ufnLib != null && !ufnLib.IsImported)
            {
                m_localUserFunctionLibrary = ufnLib;
            }
            else
            {
                m_importedLibraries.Add(library);

                OutputWindowWriteLine(string.Format(Resources.LibraryLoadedFmt2,
                    library.Name, library.FileName));
            }

            if (LibraryLoaded != null)
            {
                LibraryLoaded(this, new LibraryEventArgs(library));
            }
        }

        /// <summary>
        /// Reverses RaiseLibraryLoadedEvent. A pointer that FindLibrary doesn't know is ignored,
        /// with no event. The library leaves its collection before its functions' contexts are
        /// cleared and before LibraryDeleted fires, so handlers no longer find it in
        /// ImportedLibraries or LocalUserFunctionLibrary.
        /// </summary>
        public void RaiseLibraryDeletedEvent(IntPtr aLibrary)
        {
            ILibrary library = FindLibrary(aLibrary);

            if (library == null)
            {
                return;
            }
            
            IUserFunctionLibrary userFunctionLibrary = library as IUserFunctionLibrary;
            
            if (userFunctionLibrary != null && !userFunctionLibrary.IsImported)
            {
                m_localUserFunctionLibrary = null;
            }
            else
            {
                m_importedLibraries.Remove(library);

                OutputWindowWriteLine(string.Format(Resources.LibraryDeletedFmt1,
                    library.Name));
            }

            if(userFunctionLibrary != null)
            {
                // The context of each function is cleared, for local and imported user-function
                // libraries alike.
                foreach (IUserFunction ufn in userFunctionLibrary.Functions)
                {
                    IContextInternal internalContext = ufn as IContextInternal;
                    internalContext.Clear();
                }
            }
            
            if (LibraryDeleted != null)
            {
                LibraryDeleted(this, new LibraryEventArgs(library));
            }
        }

        /// <summary>
        /// Writes to the General pane while the debugger is stopped and to the Debug pane
        /// otherwise. If either service is not registered, the message is dropped.
        /// </summary>
        static void OutputWindowWriteLine(string content)
        {
            VeeDebugger debugger = (VeeDebugger)(ServiceManager.Instance.GetService(
                typeof(Agilent.Vee.ObjectModel.SDebugger)));
            IOutputWindow outputWindow = (IOutputWindow) (ServiceManager.Instance.GetService(
                typeof (Agilent.Vee.ObjectModel.SOutputWindow)));

            if (debugger == null || outputWindow == null)
            {
                return;
            }

            string name = debugger.RunState == RunState.Stopped ? "General" : "Debug";
            outputWindow.GetPane(name).WriteLine(content);
        }

        /// <summary>
        /// No check for an existing name is made, so adding the same name twice leaves two entries.
        /// The variable is added before GlobalVariableAdded fires.
        /// </summary>
        public void RaiseGlobalVariableAddedEvent(string variableName, bool isDeclared)
        {
            IGlobalVariable var;

            if (isDeclared)
            {
                var = new DeclaredGlobalVariable(variableName, this);
            }
            else
            {
                var = new UndeclaredGlobalVariable(variableName, this);
            }

            m_globalVariables.Add(var);

            if (GlobalVariableAdded != null)
            {
                GlobalVariableAdded(this, new VariableEventArgs(var));
            }
        }

        /// <summary>
        /// Removes only the first variable with that name. An unknown name returns without raising
        /// GlobalVariableDeleted.
        /// </summary>
        public void RaiseGlobalVariableDeletedEvent(string name)
        {
            IGlobalVariable var = null;
            foreach (IGlobalVariable v in m_globalVariables)
            {
                if (v.Name == name)
                {
                    var = v;
                    break;
                }
            }

            if (var == null)
            {
                return; // error
            }

            m_globalVariables.Remove(var);

            if (GlobalVariableDeleted != null)
            {
                GlobalVariableDeleted(this, new VariableEventArgs(var));
            }
        }

        /// <summary>
        /// Removes every global whose IsDeclared equals the argument, raising GlobalVariableDeleted
        /// for each one while it is still in the list. For example, with globals a (declared), b
        /// (undeclared) and c (declared), passing true raises two events, for a and c, and leaves
        /// only b.
        /// </summary>
        public void RaiseGlobalVariableClearedEvent(bool isDeclared)
        {
            if (m_globalVariables.Count == 0)
            {
                return;
            }

            // We can't remove items from m_globalVariables
            // while iterating through them with the foreach()
            // loop, so we first build up a temporary list of
            // those that we are going to remove.  Then we remove
            // them later.
            Collection<IGlobalVariable> temp = new Collection<IGlobalVariable>();

            foreach(IGlobalVariable v in m_globalVariables)
            {
                if (isDeclared == v.IsDeclared)
                {
                    temp.Add(v);

                    if (GlobalVariableDeleted != null)
                    {
                        GlobalVariableDeleted(this, new VariableEventArgs(v));
                    }
                }
            }

            foreach(IGlobalVariable v in temp)
            {
                m_globalVariables.Remove(v);
            }
        }

        /// <summary>
        /// Builds a throwaway ContextVariable only to carry the name in the event arguments.
        /// Nothing is stored in the code model.
        /// </summary>
        public void RaiseRefreshLocalUserFunctionEvent(string variableName)
        {
            ContextVariable var = new ContextVariable(variableName, null);
            if (RefreshLocalUserFunction != null)
            {
                RefreshLocalUserFunction(this, new VariableEventArgs(var));
            }
        }

        #endregion

        #region ICodeModel Members

        /// <summary>
        /// Each event is null while it has no subscribers, which is why every Raise method checks
        /// it before invoking.
        /// </summary>
        public event EventHandler<LibraryEventArgs> LibraryLoaded;
        public event EventHandler<LibraryEventArgs> LibraryDeleted;
        public event EventHandler<VariableEventArgs> GlobalVariableAdded;
        public event EventHandler<VariableEventArgs> GlobalVariableDeleted;
        public event EventHandler<VariableEventArgs> RefreshLocalUserFunction;
        #endregion
    }
}
