/*
 * Defines the node types that fill the Program Explorer tree and the static searches used to find
 * them. Each node stores its display text as its Name, so TreeNodeCollection key lookups match
 * node text. Nodes backed by the model also hold the object, library, function or variable they
 * show. The searches on ProgramExplorerSearchableTreeNode walk a TreeNodeCollection by reference
 * identity or by key, and Rank overrides give each node kind a fixed or content-dependent value.
 * Two EventArgs types carry tree mouse and key events raised by the view.
 */
using Agilent.Vee.Ide.Utilities;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Agilent.Vee.Ide.ToolWindows
{
    abstract class ProgramExplorerTreeNode : MultipleSelectionTreeNode
    {
        /// <summary>
        /// Copies the text into Name because TreeNodeCollection.Find, ContainsKey and IndexOfKey
        /// match on Name, and the key searches below rely on that.
        /// </summary>
        internal ProgramExplorerTreeNode(string name) : base(name)
        {
            this.Name = name;
        }

        /// <summary>
        /// Default value 0. The overrides in this file give 1 or 2 for folders, 3 for libraries and
        /// 4 for the main user object.
        /// </summary>
        public override int Rank
        {
            get
            {
                return 0;
            }
        }
    }

    abstract class ProgramExplorerSearchableTreeNode : ProgramExplorerTreeNode
    {
        internal ProgramExplorerSearchableTreeNode(string name) : base(name)
        {            
        }

        /// <summary>
        /// Pre-order depth-first search by reference equality. A matching event-handler node is
        /// returned only when IsExpandable is true; otherwise the search continues into its
        /// children and then its later siblings. Example: if one handler appears twice, first not
        /// expandable and then expandable, the expandable node is returned. Returns null when
        /// nothing matches, including for an empty collection.
        /// </summary>
        internal static ProgramExplorerVeeObjectTreeNode VeeObjectTreeNode(TreeNodeCollection cltn, IVeeObject veeObj)
        {
            foreach (TreeNode tn in cltn)
            {
                ProgramExplorerVeeObjectTreeNode pveeobjNode = tn as ProgramExplorerVeeObjectTreeNode;

                if (pveeobjNode != null && pveeobjNode.VeeObject == veeObj)
                {
                    ProgramExplorerEventHandlerTreeNode pEventHandler = pveeobjNode as ProgramExplorerEventHandlerTreeNode;
                    if (pEventHandler == null || pEventHandler.IsExpandable)
                        return pveeobjNode;
                }

                ProgramExplorerVeeObjectTreeNode matchingVeeObjectAsChildNode = VeeObjectTreeNode(tn.Nodes, veeObj);
                if (matchingVeeObjectAsChildNode != null)
                    return matchingVeeObjectAsChildNode;
            }

            return null;
        }

        /// <summary>
        /// Never descends into vee-object nodes, so libraries are found only under folders,
        /// documents and other non-object nodes. A library node that does not match is still
        /// searched inside.
        /// </summary>
        internal static ProgramExplorerLibraryTreeNode LibraryTreeNode(TreeNodeCollection cltn, ILibrary library)
        {
            foreach (TreeNode tn in cltn)
            {
                ProgramExplorerLibraryTreeNode pLibTreeNode = tn as ProgramExplorerLibraryTreeNode;
                if (pLibTreeNode != null)
                {
                    if (pLibTreeNode.Library == library)
                        return pLibTreeNode;
                }
                else if (tn as ProgramExplorerVeeObjectTreeNode != null)
                {
                    continue;
                }

                ProgramExplorerLibraryTreeNode librarynode = LibraryTreeNode(tn.Nodes, library);
                if (librarynode != null)
                    return librarynode;
            }
            return null;
        }

        /// <summary>
        /// Takes the first node VeeObjectTreeNode finds for the context and returns it only if it
        /// is a context node. If that first match is some other node type, the result is null even
        /// when a context node for the same object appears later.
        /// </summary>
        internal static ProgramExplorerContextTreeNode ContextTreeNode(TreeNodeCollection cltn, IContext context)
        {
            if (context == null)
                return null;

            ProgramExplorerVeeObjectTreeNode veeNode = VeeObjectTreeNode(cltn, context);

            ProgramExplorerContextTreeNode contextNode = veeNode as ProgramExplorerContextTreeNode;
            if (contextNode != null)
                return contextNode;
            else
                return null;
        }

        /// <summary>
        /// Matches every node in the whole subtree whose Name equals the variable name, not only
        /// variable nodes; the array is empty when none match.
        /// </summary>
        internal static TreeNode[] VariableTreeNodes(TreeNodeCollection cltn, string variableName)
        {
            return cltn.Find(variableName, true);
        }

        /// <summary>
        /// Looks only at direct children, keyed by the event-handler resource string. A matching
        /// child that is not a ProgramExplorerTreeNode would make the cast throw.
        /// </summary>
        internal static ProgramExplorerTreeNode EventHandlerTreeNode(ProgramExplorerTreeNode parent)
        {
            if (parent == null)
            {
                return null;
            }
            if (parent.Nodes.ContainsKey(Vee.Ide.Properties.Resources.ProgramExplorer_EventHandler))
            {
                return (ProgramExplorerTreeNode)(parent.Nodes[parent.Nodes.IndexOfKey(Vee.Ide.Properties.Resources.ProgramExplorer_EventHandler)]);
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Unlike EventHandlerTreeNode, this searches the full subtree and keeps only event-handler
        /// nodes. parent must not be null because it is used without a check. Returns an empty list
        /// when nothing matches.
        /// </summary>
        internal static List<ProgramExplorerEventHandlerTreeNode> EventHandlerTreeNodeCollections(ProgramExplorerTreeNode parent, string key)
        {
            List<ProgramExplorerEventHandlerTreeNode> nodes = new List<ProgramExplorerEventHandlerTreeNode>();
            TreeNode[] nodeCollection = parent.Nodes.Find(key, true);
            foreach (TreeNode node in nodeCollection)
            {
                ProgramExplorerEventHandlerTreeNode eventHandler = node as ProgramExplorerEventHandlerTreeNode;
                if (eventHandler != null)
                    nodes.Add(eventHandler);
            }
            return nodes;
        }

        /// <summary>
        /// Direct children only. If several children share the key, IndexOfKey gives the first.
        /// </summary>
        internal static ProgramExplorerTreeNode SearchTreeNodeWithKey(ProgramExplorerTreeNode parent, string key)
        {
            if (parent == null)
            {
                return null;
            }
            if (parent.Nodes.ContainsKey(key))
            {
                return (ProgramExplorerTreeNode)(parent.Nodes[parent.Nodes.IndexOfKey(key)]);
            }
            else
            {
                return null;
            }
        }


    }

    class ProgramExplorerDocumentTreeNode : ProgramExplorerTreeNode
    {
        /// <summary>
        /// Fixed at construction; the property has no setter.
        /// </summary>
        private bool m_isSecured;

        internal ProgramExplorerDocumentTreeNode(string name, bool isSecured)
            : base(name)
        {
            m_isSecured = isSecured;
        }
        public bool IsSecured
        {
            get
            {
                return m_isSecured;
            }
        }
    }

    class ProgramExplorerFolderTreeNode : ProgramExplorerTreeNode
    {

        internal ProgramExplorerFolderTreeNode(string name)
            : base(name)
        {
        }
        /// <summary>
        /// Only the first child is checked. Example: a folder whose first child is a variable node
        /// gives 1, while an empty folder or one that starts with any other node gives 2.
        /// </summary>
        public override int Rank
        {
            get
            {
                if (this.Nodes.Count > 0 && this.Nodes[0] is ProgramExplorerVariableTreeNode)
                {
                    return 1;
                }
                return 2;
            }
        }
    }

    class ProgramExplorerVeeObjectTreeNode : ProgramExplorerSearchableTreeNode
    {
        protected IVeeObject m_veeObject;

        public ProgramExplorerVeeObjectTreeNode(IVeeObject veeObj, string name)
            : base(name)
        {
            m_veeObject = veeObj;
        }

        public IVeeObject VeeObject
        {
            get
            {
                return m_veeObject;
            }
        }
    }

    abstract class ProgramExplorerContextTreeNode : ProgramExplorerVeeObjectTreeNode
    {
        /// <summary>
        /// Held by reference only. This class never adds the folder to Nodes, so the code that sets
        /// it must also place it in the tree.
        /// </summary>
        ProgramExplorerFolderTreeNode m_contextVariablesNode;

        public ProgramExplorerContextTreeNode(IContext context, string name)
            : base(context, name)
        {
        }

        /// <summary>
        /// The as-cast yields the IContext given to the constructor.
        /// </summary>
        public IContext Context
        {
            get
            {
                return m_veeObject as IContext;
            }
        }

        public ProgramExplorerFolderTreeNode ContextVariablesNode
        {
            get
            {
                return m_contextVariablesNode;
            }
            set
            {
                m_contextVariablesNode = value;
            }
        }

    }

    class ProgramExplorerUserFunctionTreeNode : ProgramExplorerContextTreeNode
    {
        public ProgramExplorerUserFunctionTreeNode(IUserFunction userFunction, string name)
            : base(userFunction, name)
        {
        }

        public IUserFunction UserFunction
        {
            get
            {
                return m_veeObject as IUserFunction;
            }
        }
    }

    class ProgramExplorerUserObjectTreeNode : ProgramExplorerContextTreeNode
    {
        public ProgramExplorerUserObjectTreeNode(IUserObject userObject, string name)
            : base(userObject, name)
        {
        }

        public IUserObject UserObject
        {
            get
            {
                return m_veeObject as IUserObject;
            }
        }
    }

    class ProgramExplorerMainUserObjectTreeNode : ProgramExplorerUserObjectTreeNode
    {
        public ProgramExplorerMainUserObjectTreeNode(IMainUserObject mainUserObject, string name)
            : base(mainUserObject, name)
        {
        }

        /// <summary>
        /// Fixed rank that sets the main user object apart from other user objects, which inherit
        /// 0.
        /// </summary>
        public override int Rank
        {
            get
            {
                return 4;
            }
        }
    }

    /// <summary>
    /// Holds an IFunction rather than a vee object, so VeeObjectTreeNode never matches this node
    /// but still searches its children.
    /// </summary>
    class ProgramExplorerFunctionTreeNode : ProgramExplorerSearchableTreeNode
    {
        private IFunction m_function;

        public ProgramExplorerFunctionTreeNode(IFunction function, string name)
            : base(name)
        {
            m_function = function;
        }

        public IFunction Function
        {
            get
            {
                return m_function;
            }
        }
    }

    class ProgramExplorerLibraryTreeNode : ProgramExplorerSearchableTreeNode
    {

        ILibrary m_library;
        /// <summary>
        /// Same ownership rule as ContextVariablesNode: set by reference and not added to Nodes
        /// here.
        /// </summary>
        ProgramExplorerFolderTreeNode m_libraryVaribalesNode;

        public ProgramExplorerLibraryTreeNode(ILibrary library, string name)
            : base(name)
        {
            m_library = library;
        }

        public ILibrary Library
        {
            get
            {
                return m_library;
            }
        }

        public ProgramExplorerFolderTreeNode LibraryVariablesNode
        {
            get
            {
                return m_libraryVaribalesNode;
            }
            set
            {
                m_libraryVaribalesNode = value;
            }
        }

        public override int Rank
        {
            get
            {
                return 3;
            }
        }
    }

    class ProgramExplorerVariableTreeNode : ProgramExplorerSearchableTreeNode
    {
        IVariable m_variable;

        internal ProgramExplorerVariableTreeNode(IVariable variable, string name)
            : base(name)
        {
            m_variable = variable;
        }

        public IVariable Variable
        {
            get
            {
                return m_variable;
            }
        }
    }

    class ProgramExplorerEventHandlerTreeNode : ProgramExplorerUserFunctionTreeNode
    {
        /// <summary>
        /// Holds the same object the base class stores as its vee object.
        /// </summary>
        IUserFunction m_eventHandler;
        bool m_isExpandable;

        internal ProgramExplorerEventHandlerTreeNode(IUserFunction eventHandler, string name, bool isExpandable)
            : base(eventHandler, name)
        {
            m_eventHandler = eventHandler;
            m_isExpandable = isExpandable;
        }

        public IUserFunction EventHandler
        {
            get
            {
                return m_eventHandler;
            }
        }

        /// <summary>
        /// Read by VeeObjectTreeNode, which skips a non-expandable handler node as a match.
        /// </summary>
        public bool IsExpandable
        {
            get
            {
                return m_isExpandable;
            }
        }


    }

    /// <summary>
    /// Immutable after construction, and its members are internal, so only this assembly creates or
    /// reads it.
    /// </summary>
    public sealed class ProgramExplorerTreeNodeMouseClickEventArgs : System.EventArgs
    {
        ProgramExplorerTreeNode m_programExplorerTreeNode;
        int m_x;
        int m_y;

        internal ProgramExplorerTreeNodeMouseClickEventArgs(ProgramExplorerTreeNode treeNode, int x, int y)
        {
            m_programExplorerTreeNode = treeNode;
            m_x = x;
            m_y = y;
        }

        internal ProgramExplorerTreeNode ProgramExplorerTreeNode
        {
            get
            {
                return m_programExplorerTreeNode;
            }
        }

        internal int X
        {
            get
            {
                return m_x;
            }
        }

        internal int Y
        {
            get
            {
                return m_y;
            }
        }

    }

    /// <summary>
    /// Exposes the wrapped KeyEventArgs itself, so a handler that sets Handled changes the original
    /// Windows Forms event object.
    /// </summary>
    public sealed class ProgramExplorerTreeNodeKeyDownEventArgs : System.EventArgs
    {
        System.Windows.Forms.KeyEventArgs m_keyEventArgs;

        internal ProgramExplorerTreeNodeKeyDownEventArgs(ProgramExplorerTreeNode treeNode, KeyEventArgs keyEventArgs)
        {
            m_keyEventArgs = keyEventArgs;
        }

        internal KeyEventArgs KeyEventArgs
        {
            get
            {
                return m_keyEventArgs;
            }
        }
    }
}
