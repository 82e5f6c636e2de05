/*
 * Turns program explorer nodes into native editor actions through a lazily created single
 * instance. The drag methods read ProgramExplorerDragNode and create a device from a function,
 * user function or variable, choosing a pin style constant and passing name text to an
 * appCreateDevice variant. Cut and copy read ProgramExplorerSelectedNode, find the native carrier
 * behind a context and hand it to the native side. Delete walks the tree view's SelectedNodes.
 * Find opens the native find dialog scoped by node type. Beyond the instance field the class holds
 * no state of its own, and each method works only from the current node at call time.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.Vee.VeerunInterop;
using Agilent.Vee.Ide.ToolWindows;
using Agilent.Vee.Services;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Commands
{
    /// <summary>
    /// Singleton holding the program explorer context-menu actions; the base gets null category,
    /// name and caption because it is never bound to a menu item itself.
    /// </summary>
    class ContextMenuCommands : ProgramExplorerCommandBase
    {
        /// <summary>
        /// The only instance; it stays null until MenuCommands is first read and is never reset
        /// afterwards.
        /// </summary>
        private static ContextMenuCommands m_instance;
        /// <summary>
        /// Private, so MenuCommands is the only way to obtain an instance.
        /// </summary>
        private ContextMenuCommands() : base(null, null, null) 
        { 
        }

        /// <summary>
        /// Lazily created on first use, with no locking, so it is meant to be called from the UI
        /// thread only.
        /// </summary>
        public static ContextMenuCommands MenuCommands
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new ContextMenuCommands();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// Drops a call object for the dragged function. Each Generate method does nothing when the
        /// drag node is the wrong kind or has no function.
        /// </summary>
        public virtual void GenerateFunctionCallObject()
        {
            // The drag node comes from the base class; a variable or user-function node fails this
            // cast, and the method returns.
            ProgramExplorerFunctionTreeNode fTreeNode = ProgramExplorerDragNode as ProgramExplorerFunctionTreeNode;
            if (fTreeNode == null)
            {
                return;
            }
            IFunction function = fTreeNode.Function;
            if (function == null)
            {
                return;
            }
            // Call objects use the bare calling name, while the formula and if-then-else variants
            // below use CallingNameWithInputParameters.
            string name = function.CallingName;
            // Compiled functions get the DLL pin style; all others get the remote-call style.
            short pinStyle = (short)(function.IsCompiledFunction ? VeeConstants.def_USER_FUNC_DLL : VeeConstants.def_USER_FUNC_RPC);
            // This overload takes only the name and style, with no library name and no boolean
            // flag.
            VeerunNativeMethods.appCreateDevice(name, pinStyle);     
        }

        /// <summary>
        /// Creates a built-in formula device from the function's calling text with its parameters;
        /// the function and its library must both be non-null, otherwise nothing is created.
        /// </summary>
        public virtual void GenerateFunctionFormulaObject()
        {
            ProgramExplorerFunctionTreeNode fTreeNode = ProgramExplorerDragNode as ProgramExplorerFunctionTreeNode;
            if (fTreeNode == null)
            {
                return;
            }
            // def_FUNC_BUILT_IN is the style used by every formula object in this class, including
            // the user-function and show/hide panel variants.
            short pinStyle = VeeConstants.def_FUNC_BUILT_IN;
            IFunction function = fTreeNode.Function;
            if (function == null)
            {
                return;
            }
            ILibrary lib = function.Library;
            if (lib == null)
            {
                return;
            }
            // The library name is always passed for built-in functions, so the formula refers to
            // its own library.
            VeerunNativeMethods.appCreateDeviceConfigPinoutRemoveInputNamed(function.CallingNameWithInputParameters, pinStyle, true, lib.Name);
        }

        /// <summary>
        /// Follows the same steps as GenerateFunctionFormulaObject and differs only in the
        /// if-then-else pin style; both pass true as the third argument, along with the library
        /// name.
        /// </summary>
        public virtual void GenerateFunctionIfThenElseObject()
        {
            ProgramExplorerFunctionTreeNode fTreeNode = ProgramExplorerDragNode as ProgramExplorerFunctionTreeNode;
            if (fTreeNode == null)
            {
                return;
            }
            short pinStyle = VeeConstants.def_IF_THEN_ELSE;
            IFunction function = fTreeNode.Function;
            if (function == null)
            {
                return;
            }
            ILibrary lib = function.Library;
            if (lib == null)
            {
                return;
            }
            VeerunNativeMethods.appCreateDeviceConfigPinoutRemoveInputNamed(function.CallingNameWithInputParameters, pinStyle, true, lib.Name);
        }

        /// <summary>
        /// User-function counterpart of GenerateFunctionCallObject: it reads the node's
        /// UserFunction instead of Function and picks its style from IsImported instead of
        /// IsCompiledFunction.
        /// </summary>
        public void GenerateUserFunctionCallObject()
        {
            ProgramExplorerUserFunctionTreeNode ufTreeNode = ProgramExplorerDragNode as ProgramExplorerUserFunctionTreeNode; ;
            if (ufTreeNode == null)
            {
                return;
            }
            IUserFunction function = ufTreeNode.UserFunction;
            if (function == null)
            {
                return;
            }
            bool isExternal = function.IsImported;
            string name = function.CallingName;
            // Imported user functions need the external pin style; local ones resolve inside the
            // program.
            short pinStyle = (short)(isExternal ? VeeConstants.def_USER_FUNC_EXTERNAL : VeeConstants.def_USER_FUNC_LOCAL);
            VeerunNativeMethods.appCreateDevice(name, pinStyle);
        }

        /// <summary>
        /// The library must be non-null even for a local function, although its name is passed only
        /// for imported ones, so a local function with no library creates nothing.
        /// </summary>
        public void GenerateUserFunctionFormulaObject()
        {
            ProgramExplorerUserFunctionTreeNode ufTreeNode = ProgramExplorerDragNode as ProgramExplorerUserFunctionTreeNode; ;
            if (ufTreeNode == null)
            {
                return;
            }
            short pinStyle = VeeConstants.def_FUNC_BUILT_IN;
            IUserFunction function = ufTreeNode.UserFunction;
            if (function == null)
            {
                return;
            }
            ILibrary lib = function.Library;
            if (lib == null)
            {
                return;
            }
            string name = function.CallingNameWithInputParameters;
            // Only imported functions are qualified by library name; local ones pass null.
            string libName = function.IsImported ? lib.Name : null;
            VeerunNativeMethods.appCreateDeviceConfigPinoutRemoveInputNamed(name, pinStyle, true, libName);
        }

        /// <summary>
        /// Mirrors GenerateUserFunctionFormulaObject with the if-then-else pin style and the same
        /// library-name rule.
        /// </summary>
        public void GenerateUserFunctionIfThenElseObject()
        {
            ProgramExplorerUserFunctionTreeNode ufTreeNode = ProgramExplorerDragNode as ProgramExplorerUserFunctionTreeNode; ;
            if (ufTreeNode == null)
            {
                return;
            }
            short pinStyle = VeeConstants.def_IF_THEN_ELSE;
            IUserFunction function = ufTreeNode.UserFunction;
            if (function == null)
            {
                return;
            }
            ILibrary lib = function.Library;
            if (lib == null)
            {
                return;
            }
            string name = function.CallingNameWithInputParameters;
            string libName = function.IsImported ? lib.Name : null;
            VeerunNativeMethods.appCreateDeviceConfigPinoutRemoveInputNamed(name, pinStyle, true, libName);
        }

        /// <summary>
        /// Unlike the formula variants, this uses the plain CallingName, needs no library, and
        /// calls the config-pinout overload without a library argument, passing false as its third
        /// argument.
        /// </summary>
        public void GenerateUserFunctionShowPanelObject()
        {
            ProgramExplorerUserFunctionTreeNode ufTreeNode = ProgramExplorerDragNode as ProgramExplorerUserFunctionTreeNode; 
            if (ufTreeNode == null)
            {
                return;
            }
            short pinStyle = VeeConstants.def_FUNC_BUILT_IN;
            IUserFunction function = ufTreeNode.UserFunction;
            if (function == null)
            {
                return;
            }
            string name = function.CallingName;
            // Builds a formula such as ShowPanel("MyFunc"). The name is not escaped, so a quote in
            // it would break the formula.
            string formula = "ShowPanel(\"" + name + "\")";
            VeerunNativeMethods.appCreateDeviceConfigPinout(formula, pinStyle, false);
        }

        /// <summary>
        /// Same steps as GenerateUserFunctionShowPanelObject, building HidePanel("name") instead,
        /// with the same unescaped name.
        /// </summary>
        public void GenerateUserFunctionHidePanelObject()
        {
            ProgramExplorerUserFunctionTreeNode ufTreeNode = ProgramExplorerDragNode as ProgramExplorerUserFunctionTreeNode;
            if (ufTreeNode == null)
            {
                return;
            }
            short pinStyle = VeeConstants.def_FUNC_BUILT_IN;
            IUserFunction function = ufTreeNode.UserFunction;
            if (function == null)
            {
                return;
            }
            string name = function.CallingName;
            string formula = "HidePanel(\"" + name + "\")";
            VeerunNativeMethods.appCreateDeviceConfigPinout(formula, pinStyle, false);
        }

        /// <summary>
        /// Cut and copy skip the main object, since it cannot be removed or duplicated, and skip
        /// objects that have no carrier.
        /// </summary>
        public void PerformCut()
        {
            // Only context nodes have something to cut; folder, library, function and variable
            // nodes fail this cast.
            ProgramExplorerContextTreeNode teTreeNode = ProgramExplorerSelectedNode as ProgramExplorerContextTreeNode;
            if (teTreeNode == null)
            {
                return;
            }
            IContext context = teTreeNode.Context;
            if (context == null)
            {
                return;
            }
            if (context is IMainUserObject)
            {
                return;
            }
            // A context that is not IVeeObjectInternal exposes no native device pointer, so it is
            // skipped without any message.
            if (context is IVeeObjectInternal veeObject)
            {
                IntPtr nPortDevicePtr = veeObject.NPortDevicePtr;
                IntPtr carrierPtr = VeerunNativeMethods.ctxGetContextCarrier(nPortDevicePtr);
                if (carrierPtr != IntPtr.Zero)
                {
                    // The cut acts on the carrier returned for the device, not on the device
                    // pointer itself.
                    VeerunNativeMethods.ctxCarrierCut(carrierPtr);
                }
            }
        }

        /// <summary>
        /// Runs the same checks as PerformCut and differs only in the final native call, which puts
        /// the carrier on the clipboard without removing it.
        /// </summary>
        public void PerformCopy()
        {
            ProgramExplorerContextTreeNode teTreeNode = ProgramExplorerSelectedNode as ProgramExplorerContextTreeNode;
            if (teTreeNode == null)
            {
                return;
            }
            IContext context = teTreeNode.Context;
            if (context == null)
            {
                return;
            }
            if (context is IMainUserObject)
            {
                return;
            }
            if (context is IVeeObjectInternal veeObject)
            {
                IntPtr nPortDevicePtr = veeObject.NPortDevicePtr;
                IntPtr carrierPtr = VeerunNativeMethods.ctxGetContextCarrier(nPortDevicePtr);
                if (carrierPtr != IntPtr.Zero)
                {
                    VeerunNativeMethods.ctxCarrierCopyToClipboard(carrierPtr);
                }
            }
        }
 
        /// <summary>
        /// The selection is copied into a list first, because deleting changes SelectedNodes while
        /// it is being walked.
        /// </summary>
        public void PerformDelete()
        {
            List<ProgramExplorerTreeNode> nodeList = new List<ProgramExplorerTreeNode>();
            foreach (ProgramExplorerTreeNode node in ProgramExplorerTreeView.SelectedNodes)
            {
                nodeList.Add(node);
            }
            // An empty selection returns before tree updates are suspended, so the suspend flag is
            // never touched.
            if (nodeList.Count == 0)
            {
                return;
            }
            // With more than one node selected, the confirmation dialog is told to word its
            // warning for several deletions.
            bool multiWarningNeeded = nodeList.Count > 1;
            ProgramExplorerTreeView.SuspendTreeViewUpdate = true;
            // Selected nodes that are not context nodes, such as folders, functions or variables,
            // are passed over without any prompt.
            foreach (ProgramExplorerTreeNode node in nodeList)
            {
                if (node is ProgramExplorerContextTreeNode teTreeNode)
                {
                    IContext context = teTreeNode.Context;
                    // The main object and imported contexts are never deleted from here.
                    if (context is IMainUserObject)
                    {
                        continue;
                    }
                    IContextInternal contextInternal = context as IContextInternal;
                    // This assumes every context also implements IContextInternal; any other kind
                    // would throw here.
                    if (contextInternal.IsImported)
                    {
                        continue;
                    }
                    // A context with no open window has no carrier pointer to pass to the delete
                    // calls, so it is left in place.
                    IContextWindow window = context.ContextWindow;
                    if (window == null)
                    {
                        continue;
                    }
                    IVeeViewInternal veeWindow = window as IVeeViewInternal;
                    // Holding Shift deletes without asking for confirmation.
                    if (ProgramExplorerTreeView.Modifier == Keys.Shift)
                    {
                        VeerunNativeMethods.deleteContextCarrierWithoutQuestion(veeWindow.CarrierPtr);
                    }
                    else
                    {
                        // The native return value is cast directly to DialogResult, so the native
                        // side returns values in the same numbering as the Windows Forms
                        // enumeration.
                        DialogResult dialogResult = (DialogResult)VeerunNativeMethods.deleteContextCarrierWithQuestion(veeWindow.CarrierPtr, multiWarningNeeded);
                        if (dialogResult == DialogResult.Cancel)
                        {
                            // Cancel stops the whole batch, so later nodes are kept; any other
                            // answer goes on to the next node.
                            break;
                        }
                    }
                }
            }
            // This line is also reached after a Cancel break, so tree updates resume whether or
            // not the batch finished.
            ProgramExplorerTreeView.SuspendTreeViewUpdate = false;
        }

        /// <summary>
        /// Picks the find scope from the selected node type: a document searches the whole program,
        /// the imported folder searches all imported libraries, a context searches from its object,
        /// and a library searches from that library.
        /// </summary>
        public void PerformFind()
        {
            // The node type checks run in a fixed order (document, folder, context, library), and
            // the first match returns; if no type matches, no find dialog is opened.
            ProgramExplorerDocumentTreeNode deTreeNode = ProgramExplorerSelectedNode as ProgramExplorerDocumentTreeNode;
            int peType = VeeConstants.PE_TYPE_PROGRAM;
            IntPtr findDialog = IntPtr.Zero;
            if (deTreeNode != null)
            {
                // document node
                peType = VeeConstants.PE_TYPE_PROGRAM;
                findDialog = VeerunNativeMethods.appGetFindDlg();
                // IntPtr.Zero as the start object means the search is not tied to any one object.
                VeerunNativeMethods.findDlgFindStartingInContextPeType(findDialog, IntPtr.Zero, peType);
                return;
            }
            ProgramExplorerFolderTreeNode feTreeNode = ProgramExplorerSelectedNode as ProgramExplorerFolderTreeNode;
            if (feTreeNode != null)
            {
                // folder tree node: only imported library functions may want to be searched
                if (feTreeNode.Text == Properties.Resources.ProgramExplorer_ImportedUserfunctions)
                {
                    peType = VeeConstants.PE_TYPE_EXTERNALLIBALL;
                    findDialog = VeerunNativeMethods.appGetFindDlg();
                    VeerunNativeMethods.findDlgFindStartingInContextPeType(findDialog, IntPtr.Zero, peType);
                }
                return;
            }
            ProgramExplorerContextTreeNode tTreeNode = ProgramExplorerSelectedNode as ProgramExplorerContextTreeNode;
            if (tTreeNode != null)
            {
                // context tree node
                IContext context = tTreeNode.Context;
                if (context == null)
                {
                    return;
                }
                peType = VeeConstants.PE_TYPE_USEROBJ;
                findDialog = VeerunNativeMethods.appGetFindDlg();
                // The find dialog has already been fetched, but when the context is not
                // IVeeObjectInternal no search is started.
                if (context is IVeeObjectInternal veeObject)
                {
                    IntPtr nPortDevicePtr = veeObject.NPortDevicePtr;
                    VeerunNativeMethods.findDlgFindStartingInContextPeType(findDialog, nPortDevicePtr, peType);
                }
                return;
            }
            ProgramExplorerLibraryTreeNode teTreeNode = ProgramExplorerSelectedNode as ProgramExplorerLibraryTreeNode;
            if (teTreeNode != null)
            {
                // user function library node (locallib or externallib)
                IUserFunctionLibrary lib = teTreeNode.Library as IUserFunctionLibrary;
                // A library node whose library is not an IUserFunctionLibrary returns before the
                // find dialog is fetched.
                if (lib == null)
                {
                    return;
                }
                if (lib.IsImported)
                {
                    peType = VeeConstants.PE_TYPE_EXTERNALLIB;
                }
                else
                {
                    peType = VeeConstants.PE_TYPE_LOCALLIB;
                }
                findDialog = VeerunNativeMethods.appGetFindDlg();
                if (lib is ILibraryInternal libInternal)
                {
                    // For libraries, the start pointer is the Target from ILibraryInternal instead
                    // of a device pointer as used for contexts.
                    IntPtr nPortDevicePtr = libInternal.Target;
                    VeerunNativeMethods.findDlgFindStartingInContextPeType(findDialog, nPortDevicePtr, peType);
                }
            }
        }

        /// <summary>
        /// Each variable method creates a device named after the dragged variable and differs only
        /// in pin style and text; a wrong node kind or a null variable creates nothing.
        /// </summary>
        public virtual void GenerateVariableGetObject()
        {
            ProgramExplorerVariableTreeNode variableTreeNode = ProgramExplorerDragNode as ProgramExplorerVariableTreeNode;
            if (variableTreeNode != null)
            {
                IVariable variable = variableTreeNode.Variable;
                if (variable == null)
                {
                    return;
                }
                VeerunNativeMethods.appCreateDeviceConfigPinout(variable.Name, VeeConstants.def_GET_VARIABLE, false);
            }
        }

        public virtual void GenerateVariableSetObject()
        {
            ProgramExplorerVariableTreeNode variableTreeNode = ProgramExplorerDragNode as ProgramExplorerVariableTreeNode;
            if (variableTreeNode != null)
            {
                IVariable variable = variableTreeNode.Variable;
                if (variable == null)
                {
                    return;
                }
                VeerunNativeMethods.appCreateDeviceConfigPinout(variable.Name, VeeConstants.def_SET_VARIABLE, false);
            }
        }

        /// <summary>
        /// Uses the operator style with the bare variable name, so the resulting formula simply
        /// reads the variable.
        /// </summary>
        public virtual void GenerateVariableFormulaGetObject()
        {
            ProgramExplorerVariableTreeNode variableTreeNode = ProgramExplorerDragNode as ProgramExplorerVariableTreeNode;
            if (variableTreeNode != null)
            {
                IVariable variable = variableTreeNode.Variable;
                if (variable == null)
                {
                    return;
                }
                VeerunNativeMethods.appCreateDeviceConfigPinout(variable.Name, VeeConstants.def_OPERATOR, false);
            }
        }

        /// <summary>
        /// Uses the same operator style as GenerateVariableFormulaGetObject; only the formula text
        /// differs.
        /// </summary>
        public virtual void GenerateVariableFormulaSetObject()
        {
            ProgramExplorerVariableTreeNode variableTreeNode = ProgramExplorerDragNode as ProgramExplorerVariableTreeNode;
            if (variableTreeNode != null)
            {
                IVariable variable = variableTreeNode.Variable;
                if (variable == null)
                {
                    return;
                }
                // Creates a formula such as "X = 2"; the 2 is a placeholder value for the user to
                // edit.
                VeerunNativeMethods.appCreateDeviceConfigPinout(variable.Name + " = 2", VeeConstants.def_OPERATOR, false);
            }
        }

        /// <summary>
        /// Passes the bare variable name as the if-then-else expression, with false as the third
        /// argument like the other variable methods.
        /// </summary>
        public virtual void GenerateVariableIfThenElseObject()
        {
            ProgramExplorerVariableTreeNode variableTreeNode = ProgramExplorerDragNode as ProgramExplorerVariableTreeNode;
            if (variableTreeNode != null)
            {
                IVariable variable = variableTreeNode.Variable;
                if (variable == null)
                {
                    return;
                }
                VeerunNativeMethods.appCreateDeviceConfigPinout(variable.Name, VeeConstants.def_IF_THEN_ELSE, false);
            }
        }
    }
}
