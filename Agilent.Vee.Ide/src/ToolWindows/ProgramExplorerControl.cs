/*
 * Shows the open program as a tree: a root document node, the main user object and nested user
 * objects, local, imported, remote and compiled libraries with their functions, event handlers and
 * variables. The IProgramExplorerView callbacks (solution opened or closed, library loaded or
 * deleted, function, variable or object added, deleted or renamed) build, patch or remove nodes,
 * and ImageKeyForUO and ImageKeyForFunction pick each node's icon from keys that ReassignIcon
 * loads into m_imageList. Event-handler user functions are linked to .NET or COM object variables
 * by matching TargetObjectName and a "variableName_" name prefix, both in the object model and as
 * extra nodes under the variable. The cached folder fields must point at current nodes, and
 * CreateTreeViewInfo resets them before any later callback runs. Mouse, key and drag events on the
 * tree are turned into this control's own events or into native drag and drop with a follow-up
 * context menu.
 */
namespace Agilent.Vee.Ide.ToolWindows
{
	using System;
	using System.Collections;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;
	using System.Security.Permissions;

	using Agilent.Vee.ObjectModel;
	using Agilent.Vee.Services;
	using Agilent.Vee.VeerunInterop;

	using static Agilent.Vee.Ide.Commands.ContextMenuCommands;
	using Agilent.Vee.Ide.Properties;
	using Agilent.Vee.Ide.Services;
	using Agilent.Vee.Ide.Utilities;

	using ActiproSoftware.UIStudio.Bar;

	public partial class ProgramExplorerControl : UserControl, IProgramExplorerView
	{
		#region Event Section

		/// <summary>
		/// Occurs when a tree node is double-clicked.
		/// </summary>
		public event EventHandler<ProgramExplorerTreeNodeMouseClickEventArgs> TreeViewNodeMouseDoubleClick;

		/// <summary>
		/// Occurs when a tree node is right-clicked.
		/// </summary>
		public event EventHandler<ProgramExplorerTreeNodeMouseClickEventArgs> TreeViewNodeMouseClick;

		/// <summary>
		/// Occurs when a key is pressed while a tree node is selected.
		/// </summary>
		public event EventHandler<ProgramExplorerTreeNodeKeyDownEventArgs> TreeViewNodeKeyDownEvent;

		#endregion

		#region Constants Section

		/// <summary>
		/// Image keys that ReassignIcon registers in m_imageList and that nodes receive as ImageKey
		/// or SelectedImageKey. A node key has to match a registered key to show that bitmap, so a
		/// new icon needs both a constant here and an Add in ReassignIcon.
		/// </summary>
		const string c_veeDocumentKey = "veeDocument";
		const string c_folderOpenKey = "folderOpen";
		const string c_folderClosedKey = "folderClosed";
		const string c_ufFolderOpenKey = "ufFolderOpen";
		const string c_ufFolderClosedKey = "ufFolderClosed";
		const string c_privateUfFolderOpenKey = "privateUfFolderOpen";
		const string c_privateUfFolderClosedKey = "privateUfFolderClosed";
		const string c_userObjectKey = "userObject";
		const string c_userObjectDescKey = "userObjectDesc";
		const string c_userFunctionKey = "userFunction";
		const string c_securedUserFunctionKey = "securedUserFunction";
		const string c_securedUserFunctionDescKey = "securedUserFunctionDesc";
		const string c_securedLibraryFolderClosedKey = "securedLibraryFolderClosed";
		const string c_securedLibraryFolderOpenKey = "securedLibraryFolderOpen";
		const string c_userObjectMainKey = "userObjectMain";
		const string c_userObjectMainDescKey = "userObjectMainDesc";
		const string c_userObjectMainPanelKey = "userObjectMainPanel";
		const string c_userObjectMainPanelDescKey = "userObjectMainPanelDesc";
		/// <summary>
		/// Folder keys come in closed and open pairs: CreateFolderTreeNode_Internal and
		/// CreateLibraryTreeNode_Internal put the closed key in ImageKey and the open key in
		/// SelectedImageKey, so a folder shows its open bitmap only while selected.
		/// </summary>
		const string c_eventHandlerFolderOpenKey = "eventHandlerFolderOpen";
		const string c_eventHandlerFolderCloseKey = "eventHandlerFolderClosed";
		const string c_variableFolderOpenKey = "variableFolderOpened";
		const string c_variableFolderCloseKey = "variableFolderClosed";

		/// <summary>
		/// The Panel and Desc suffixes are combined by the icon pickers: Panel when the native
		/// context reports a panel view, Desc when the object's Description is non-empty, giving
		/// four variants per kind.
		/// </summary>
		const string c_privateUserFunctionKey = "privateUserFunction";
		const string c_privateUserFunctionDescKey = "privateUserFunctionDesc";
		const string c_userFunctionPanelKey = "userFunctionPanel";
		const string c_userFunctionPanelDescKey = "userFunctionPanelDesc";
		const string c_userObjectPanelKey = "userObjectPanel";
		const string c_userObjectPanelDescKey = "userObjectPanelDesc";
		const string c_threadObjectKey = "threadObject";
		const string c_threadObjectDescKey = "threadObjectDesc";
		const string c_threadObjectPanelKey = "threadObjectPanel";
		const string c_threadObjectPanelDescKey = "threadObjectPanelDesc";
		const string c_eventHandlerDescKey = "eventHandlerDesc";
		const string c_eventHandlerPanelKey = "eventHandlerPanel";
		const string c_eventHandlerPanelDescKey = "eventHandlerPanelDesc";
		const string c_eventHandlerPrivateKey = "privateEventHandler";
		const string c_eventHandlerPrivateDescKey = "privateEventHandlerDesc";
		const string c_eventHandlerPrivatePanelKey = "privateEventHandlerPanel";
		const string c_eventHandlerPrivatePanelDescKey = "privateEventHandlerPanelDesc";
		const string c_privateUserFunctionPanelKey = "privateUserFunctionPanel";
		const string c_privateUserFunctionPanelDescKey = "privateUserFunctionPanelDesc";

		/// <summary>
		/// Chosen in CreateVariableTreeNode_Internal by which variable interface the object
		/// implements.
		/// </summary>
		const string c_libraryVariableKey = "libraryVariable";
		const string c_contextVariableKey = "contextVariable";


		/// <summary>
		/// Remote, compiled and imported folder keys are matched to folders by name in
		/// CreateFolderTreeNode_Internal.
		/// </summary>
		const string c_remoteUserFunctionKey = "remoteUserFunction";
		const string c_remoteUserFunctionDescKey = "remoteUserFunctionDesc";
		const string c_remoteUserFunctionFolderClosed = "remoteUserFunctionFolderClosed";
		const string c_remoteUserFunctionFolderOpen = "remoteUserFunctionFolderOpen";
		const string c_compiledUserFunctionFolderClosed = "compiledUserFunctionFolderClosed";
		const string c_compiledUserFunctionFolderOpen = "compiledUserFunctionFolderOpen";
		const string c_importUserFunctionFolderClosed = "importUserFunctionFolderClosed";
		const string c_importUserFunctionFolderOpen = "importUserFunctionFolderOpen";
		const string c_eventHandlerKey = "eventHandler";
		const string c_userFunctionDescKey = "userFunctionDesc";
		const string c_compiledFunctionKey = "compiledFunction";
		const string c_globalVariableKey = "globalVariable";
		const string c_localVariableKey = "localVariable";

		/// <summary>
		/// Used only for the plain VeeObject nodes that appear when the native debug level is above
		/// zero.
		/// </summary>
		const string c_veeObjectKey = "veeObject";
		#endregion

		#region Fields Section

		/// <summary>
		/// The local user-function library node, made by the first local library load and hung
		/// directly under m_fileNode. It may be detached from the tree when it empties while this
		/// field keeps it, so callers test Parent for null and add it back.
		/// </summary>
		ProgramExplorerLibraryTreeNode m_localLibraryNode;
		/// <summary>
		/// Imported, compiled and remote folders are created on first use under m_fileNode;
		/// OnLibraryDeleted detaches an emptied folder but keeps the field, and OnLibraryLoaded
		/// reattaches it when Parent is null.
		/// </summary>
		ProgramExplorerFolderTreeNode m_importedLibraryNode;
		ProgramExplorerFolderTreeNode m_compiledLibraryNode;
		ProgramExplorerFolderTreeNode m_remoteLibraryNode;
		/// <summary>
		/// Unlike the library folders, this field is set back to null by OnVariableDeleted when the
		/// last global is removed, so the next global creates a fresh folder.
		/// </summary>
		ProgramExplorerFolderTreeNode m_globalVariablesNode;
		/// <summary>
		/// Root document node; nearly every handler dereferences it, so the callbacks assume a
		/// solution has been opened.
		/// </summary>
		ProgramExplorerDocumentTreeNode m_fileNode;
		/// <summary>
		/// Holds the variable node most recently created by OnVariableAdded, whatever the variable
		/// kind; UpdateEventHandler and OnVariableAdded pass it to
		/// PopulateEventHandlerForNewAddedVariable.
		/// </summary>
		ProgramExplorerVariableTreeNode m_contextVariablesNode;
		/// <summary>
		/// Set by CreateMainUserObjectTreeNode; OnLibraryLoaded and RemoveEventHandlerNode read its
		/// ContextVariablesNode without a null check on this field.
		/// </summary>
		ProgramExplorerMainUserObjectTreeNode m_rootContext;

		/// <summary>
		/// Built in code by InitializeCustomComponent rather than in the designer part, after the
		/// designer has created m_imageList.
		/// </summary>
		MultipleSelectionTreeView<ProgramExplorerTreeNode> m_treeView;
		/// <summary>
		/// Last right-clicked or dragged node; exposed as DragNode and used by
		/// ShowDragDropContextMenu to choose which menu strip to show.
		/// </summary>
		ProgramExplorerTreeNode m_dragNode;

		/// <summary>
		/// Designer-owned components; the container is disposed in the Dispose override, which also
		/// disposes m_imageList and the three menu strips created with it.
		/// </summary>
		private IContainer components;
		private ImageList m_imageList;
		private ContextMenuStrip m_userFunctionContextMenuStrip;
		private ToolStripMenuItem m_userFunctionGenerateTitleToolStripMenuItem;
		private ToolStripSeparator m_userFunctionToolStripSeparator;
		private ToolStripMenuItem m_userFunctionCallToolStripMenuItem;
		private ToolStripMenuItem m_userFunctionFormulaCallToolStripMenuItem;
		private ToolStripMenuItem m_userFunctionIfThenElseCallToolStripMenuItem;
		private ToolStripMenuItem m_userFunctionShowPanelToolStripMenuItem;
		private ToolStripMenuItem m_userFunctionHidePanelToolStripMenuItem;
		private ContextMenuStrip m_functionContextMenuStrip;
		private ToolStripMenuItem m_functionGenerateTitleToolStripMenuItem;
		private ToolStripSeparator m_functionToolStripSeparator;
		private ToolStripMenuItem m_functionGenerateCallToolStripMenuItem;
		private ToolStripMenuItem m_functionGenerateFormulaToolStripMenuItem;
		private ToolStripMenuItem m_functionGenerateIfThenElseToolStripMenuItem;
		private ContextMenuStrip m_variableContextMenuStrip;
		private ToolStripMenuItem m_variableGenerateTitleToolStripMenuItem;
		private ToolStripSeparator m_variableToolStripSeparator;
		private ToolStripMenuItem m_variableGetToolStripMenuItem;
		private ToolStripMenuItem m_variableSetToolStripMenuItem;
		private ToolStripMenuItem m_variableFormulaGetToolStripMenuItem;
		private ToolStripMenuItem m_variableFormulaSetToolStripMenuItem;
		private ToolStripMenuItem m_variableIfThenElseToolStripMenuItem;
		/// <summary>
		/// Set at the end of the constructor and read by ReassignIcon to choose the solution
		/// bitmap; the first ReassignIcon call happens in CreateTreeViewInfo, after construction.
		/// </summary>
		bool m_isExpressVer;
		/// <summary>
		/// True from the start of a native drag until a menu item is clicked or a strip closes;
		/// ShowDragDropContextMenu does nothing while it is false.
		/// </summary>
		private bool m_isContextMenuOpened;
		/// <summary>
		/// Taken from the main object's IsSecured while the tree is built; the delete callbacks for
		/// libraries, local functions and variables return at once while it is true.
		/// </summary>
		bool m_isSecuredLibrary;
		/// <summary>
		/// True after construction; the public SuspendTreeViewUpdate property reads and writes this
		/// field, and OnNPortDeviceHighlighted does nothing while it is false.
		/// </summary>
		bool m_wantUpdateTreeview;

		#endregion

		#region Constructor

		/// <summary>
		/// InitializeComponent must run first, because InitializeCustomComponent hands m_imageList
		/// to the tree view it builds.
		/// </summary>
		public ProgramExplorerControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Initial custom component.
			InitializeCustomComponent();
			m_wantUpdateTreeview = true;
			// Nodes are kept ordered by TreeNodeRankingSorter; the rename handlers remove a node
			// and add it back to its parent so the sorter places it again under its new text.
			m_treeView.TreeViewNodeSorter = new TreeNodeRankingSorter<ProgramExplorerTreeNode>();
			
			// Registers the user-function and event-handler node types in the multiple-selection
			// tree view's ConstraintType list.
			m_treeView.ConstraintType.Add(typeof(ProgramExplorerUserFunctionTreeNode));
			m_treeView.ConstraintType.Add(typeof(ProgramExplorerEventHandlerTreeNode));
			// The application service is looked up through ServiceManager and must be an
			// IdeApplication, since its edition is read on the next line.
			IdeApplication veeApp = Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SApplication)) as IdeApplication;
			m_isExpressVer = veeApp.ProductEdition == ProductEdition.VeeExpress;


		}

		#endregion

		#region Initialization Section

		/// <summary>
		/// Configures the tree view, hooks its events, adds it to the control and subscribes to the
		/// main form's command updates.
		/// </summary>
		private void InitializeCustomComponent()
		{
			m_treeView = new MultipleSelectionTreeView<ProgramExplorerTreeNode>();

			m_treeView.AllowDrop = true;
			m_treeView.Dock = DockStyle.Fill;
			m_treeView.HideSelection = false;
			// Index 0 is the solution bitmap because ReassignIcon adds it first, so a node with no
			// image key of its own shows the solution icon.
			m_treeView.ImageIndex = 0;
			m_treeView.ImageList = m_imageList;
			m_treeView.Location = new System.Drawing.Point(0, 0);
			m_treeView.Name = "m_treeView";
			m_treeView.SelectedImageIndex = 0;
			m_treeView.ShowNodeToolTips = true;
			m_treeView.ShowRootLines = false;
			m_treeView.Size = new System.Drawing.Size(150, 150);
			m_treeView.TabIndex = 0;
			// This later assignment wins, so node tooltips end up off.
			m_treeView.ShowNodeToolTips = false;

			// Each tree view event is forwarded to a handler further down; the
			// NodeMouseDoubleClick, NodeMouseClick and KeyDown handlers raise this control's
			// public events.
			m_treeView.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(m_treeView_NodeMouseDoubleClick);
			m_treeView.BeforeExpand += new TreeViewCancelEventHandler(m_treeView_BeforeExpanded);
			m_treeView.BeforeCollapse += new TreeViewCancelEventHandler(m_treeView_BeforeCollapse);
			
			m_treeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(m_treeView_NodeMouseClick);
			m_treeView.KeyDown += new KeyEventHandler(m_treeView_KeyDown);
			m_treeView.AfterLabelEdit += new NodeLabelEditEventHandler(m_treeView_AfterLabelEdit);
			
			m_treeView.ItemDrag += new ItemDragEventHandler(m_treeView_ItemDrag);

			// Adds the TreeView to the control.
			this.Controls.Add(m_treeView);

			// Main form command updates end any label edit in progress and switch label editing
			// off, through BarManager_CommandUpdate.
			Form mainForm = AppControllerPro.Instance.MainForm;
			((MainForm)mainForm).BarManager.CommandUpdate += new BarCommandLinkEventHandler(BarManager_CommandUpdate);
		}

		#endregion

		#region Create Tree View Infomation

		/// <summary>
		/// Create the Tree view infomation about the current solution.
		/// </summary>
		void CreateTreeViewInfo(ISolution solution)
		{
			// m_treeView_BeforeExpanded is detached while every node is cleared and attached again
			// afterward, keeping it out of the teardown; removal uses an equal delegate, which
			// matches by target and method.
			m_treeView.BeforeExpand -= new TreeViewCancelEventHandler(m_treeView_BeforeExpanded);
			m_treeView.Nodes.Clear();
			m_treeView.BeforeExpand += new TreeViewCancelEventHandler(m_treeView_BeforeExpanded);

			// Cached folder nodes point into the old tree, so they are cleared; later callbacks
			// recreate them on demand. m_fileNode and m_rootContext are replaced only when new
			// nodes are built.
			m_localLibraryNode = null;
			m_importedLibraryNode = null;
			m_compiledLibraryNode = null;
			m_remoteLibraryNode = null;
			m_globalVariablesNode = null;

			// Reloads the icon list on every rebuild, so the solution bitmap follows
			// m_isExpressVer.
			ReassignIcon();

			// A null solution, as passed by OnSolutionClosed, leaves an empty tree.
			if (solution == null) return;

			// Only a single project can be shown; a solution with two or more projects fails here
			// with NotImplementedException.
			if (solution.Projects.Count > 1)
			{
				string msg = "Need to add code to show multiple Projects in the Program Explorer";
				Debug.Fail(msg);
				throw new NotImplementedException(msg);
			}

			foreach (IProject project in solution.Projects)
			{
				ICodeModel codeModel = project.CodeModel;
				// The secured flag comes from the project's main object and is reused by the
				// delete callbacks and the root node.
				m_isSecuredLibrary = codeModel.Main.IsSecured;

				// Add a Root node for the Program.
				Services.ISourceFileInternal file = (project as Agilent.Vee.Ide.Services.IProjectInternal).SourceFile;
				// Root text: the untitled resource string when there is no source file or its name
				// is null or empty, the secured-program string for a secured main, otherwise the
				// file name as stored.
				if (file == null || string.IsNullOrEmpty(file.FileName))
				{
					m_fileNode = new ProgramExplorerDocumentTreeNode(
						Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_Untitled,
						m_isSecuredLibrary);
				}
				else
				{
					if (m_isSecuredLibrary)
					{
						m_fileNode = new ProgramExplorerDocumentTreeNode(
							Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_SecuredProgram,
							m_isSecuredLibrary);
					}
					else
					{
						m_fileNode = new ProgramExplorerDocumentTreeNode(file.FileName, m_isSecuredLibrary);
					}
				}
				m_fileNode.ImageKey = m_fileNode.SelectedImageKey = c_veeDocumentKey;

				m_treeView.Nodes.Add(m_fileNode);
				// For a secured program a blank folder child is added so the root can be expanded,
				// then removed again, leaving no visible placeholder.
				if (m_isSecuredLibrary)
				{
					ProgramExplorerFolderTreeNode dummyNode = new ProgramExplorerFolderTreeNode("");
					m_fileNode.Nodes.Add(dummyNode);
					m_fileNode.Expand();
					dummyNode.Remove();
				}

			}

		}

		/// <summary>
		/// Returns null and adds nothing for a secured user object. Otherwise it adds the node,
		/// then walks the object's VeeObjects, which calls back here for nested user objects, so
		/// the whole nested tree is built depth-first before the local-variables folder.
		/// </summary>
		private ProgramExplorerUserObjectTreeNode CreateUserObjectTreeNode(Agilent.Vee.ObjectModel.IUserObject uo, TreeNode parentNode)
		{
			if (uo.IsSecured)
			{
				return null;
			}
			ProgramExplorerUserObjectTreeNode node = new ProgramExplorerUserObjectTreeNode(uo, uo.Title);
			node.ImageKey = node.SelectedImageKey = ImageKeyForUO(uo);
			parentNode.Nodes.Add(node);

			//VeeObject Collection.
			this.CreateContextSubVeeObjectCollectionTreeNodes(uo.VeeObjects, node);

			//ContextVariable Collection.
			this.CreateContextVariablesCollectionTreeNodes(uo.ContextVariables, node);

			return node;
		}

		/// <summary>
		/// Like CreateUserObjectTreeNode but without the secured check; it also records
		/// m_rootContext and expands the parent so the main node is visible under the root.
		/// </summary>
		private ProgramExplorerMainUserObjectTreeNode CreateMainUserObjectTreeNode(Agilent.Vee.ObjectModel.IMainUserObject main, TreeNode parentNode)
		{
			ProgramExplorerMainUserObjectTreeNode node = new ProgramExplorerMainUserObjectTreeNode(main, main.Title);
			node.ImageKey = node.SelectedImageKey = ImageKeyForUO(main);
			m_rootContext = node;
			parentNode.Nodes.Add(node);
			parentNode.Expand();

			//VeeObject Collection.
			this.CreateContextSubVeeObjectCollectionTreeNodes(main.VeeObjects, node);

			//ContextVariable Collection.
			this.CreateContextVariablesCollectionTreeNodes(main.ContextVariables, node);

			return node;
		}

		/// <summary>
		/// Called from a thread other than the control's, Invoke runs the internal method on the
		/// control's thread and blocks until it returns, and the boxed result is cast back.
		/// </summary>
		private ProgramExplorerUserFunctionTreeNode CreateUserFunctionTreeNode(Agilent.Vee.ObjectModel.IUserFunction uf, TreeNode parentNode)
		{
			if (this.InvokeRequired)
			{
				object result =  this.Invoke(new InvokeCreateUserFunctionTreeNode(this.CreateUserFunctionTreeNode_Internal), uf, parentNode);
				return (ProgramExplorerUserFunctionTreeNode)result;
			}

			return CreateUserFunctionTreeNode_Internal(uf, parentNode);
		}

		private ProgramExplorerUserFunctionTreeNode CreateUserFunctionTreeNode_Internal(Agilent.Vee.ObjectModel.IUserFunction uf, TreeNode parentNode)
		{
			Debug.Assert(uf != null, "IUserFunction is NULL");
			Debug.Assert(parentNode != null, "Parent node is NULL");

			// A private function is refused when asked to go directly under the local library;
			// private functions reach the tree through CreatePrivateUserFunctionTreeNode, which
			// passes the private folder as parent. The cast to UserFunction is dereferenced, so uf
			// must be that concrete type.
			if (((uf as Agilent.Vee.Services.UserFunction).IsPrivate) && (parentNode == m_localLibraryNode))
			{
				return null;
			}

			ProgramExplorerUserFunctionTreeNode node = null;
			// Duplicate guard: if a direct child (searchAllChildren false) already has uf.Name as
			// its key, nothing is added and null is returned.
			if (parentNode.Nodes.Find(uf.Name, false).Length > 0)
			{
				return null;
			}

			// A secured function gets its node and icon but no child nodes for its objects or
			// variables.
			bool isLibUf = uf.IsSecured;
			node = new ProgramExplorerUserFunctionTreeNode(uf, uf.Title);

			node.ImageKey = node.SelectedImageKey = ImageKeyForFunction(uf);
			parentNode.Nodes.Add(node);

			if (isLibUf)
			{
				return node;
			}

			//VeeObject Collection.
			this.CreateContextSubVeeObjectCollectionTreeNodes(uf.VeeObjects, node);

			//ContextVariable Collection.
			this.CreateContextVariablesCollectionTreeNodes(uf.ContextVariables, node);

			#region Event Handler
			// When the function is a valid event handler, each .NET or COM context variable it
			// owns has matching handlers added under it, using the parent node as the place to
			// look for handler nodes.
			if (uf.ContextVariables != null)
			{
				foreach (IContextVariable contextVariable in uf.ContextVariables)
				{
					// Select the DotNet Object if it has specific event handler. 
					if (((uf as Agilent.Vee.Services.UserFunction).IsValidEventHandler))
					{
						Debug.Assert(contextVariable is Agilent.Vee.Services.IVariableInternal);
						Agilent.Vee.Services.IVariableInternal internalVariable = contextVariable as Agilent.Vee.Services.IVariableInternal;
						if (internalVariable.IsDotNetObject || internalVariable.IsExternalCOMObject)
						{
							this.PopulateEventHandler(contextVariable, parentNode as ProgramExplorerTreeNode, true);
						}
					}

				}
			}
			#endregion




			return node;
		}

		/// <summary>
		/// Returns null for a function that is both imported and private. Otherwise it finds or
		/// creates the event-handler folder under parentNode, builds the handler node with its
		/// objects and local variables, and adds it only when the folder has no child keyed by
		/// uf.Name; the new node is returned whether or not it was attached.
		/// </summary>
		private ProgramExplorerEventHandlerTreeNode CreateEventHandlerTreeNode(Agilent.Vee.ObjectModel.IUserFunction uf, TreeNode parentNode)
		{
			if (uf.IsImported && uf.IsPrivate)
			{
				return null;
			}
			// The folder is found by the event-handler resource text, so there is at most one
			// reused folder per parent and a new one is created only when none exists.
			ProgramExplorerTreeNode eventFolderNode = ProgramExplorerSearchableTreeNode.SearchTreeNodeWithKey((ProgramExplorerTreeNode)parentNode, Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_EventHandler);

			if (eventFolderNode == null)
			{
				eventFolderNode = CreateFolderTreeNode(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_EventHandler, parentNode);
			}


			// The last argument tells the node whether its owner is a library node rather than a
			// variable or other node.
			ProgramExplorerEventHandlerTreeNode node = new ProgramExplorerEventHandlerTreeNode(uf, (uf as Agilent.Vee.Services.UserFunction).Title, (parentNode is ProgramExplorerLibraryTreeNode));
			node.ImageKey = node.SelectedImageKey = ImageKeyForFunction(uf);

			//VeeObject Collection.
			this.CreateContextSubVeeObjectCollectionTreeNodes(uf.VeeObjects, node);

			//ContextVariable Collection.
			this.CreateContextVariablesCollectionTreeNodes(uf.ContextVariables, node);

			if (!eventFolderNode.Nodes.ContainsKey(uf.Name))
			{
				eventFolderNode.Nodes.Add(node);
			}

			return node;
		}

		/// <summary>
		/// Same as CreateEventHandlerTreeNode but without child nodes for the function's objects
		/// and variables; PopulateEventHandlerInternal uses it for the lighter copies placed under
		/// variable nodes.
		/// </summary>
		private ProgramExplorerEventHandlerTreeNode CreateEventHandlerTreeNode2(Agilent.Vee.ObjectModel.IUserFunction uf, TreeNode parentNode)
		{
			if (uf.IsImported && uf.IsPrivate)
			{
				return null;
			}
			ProgramExplorerTreeNode eventFolderNode = ProgramExplorerSearchableTreeNode.SearchTreeNodeWithKey((ProgramExplorerTreeNode)parentNode, Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_EventHandler);

			if (eventFolderNode == null)
			{
				eventFolderNode = CreateFolderTreeNode(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_EventHandler, parentNode);
			}


			ProgramExplorerEventHandlerTreeNode node = new ProgramExplorerEventHandlerTreeNode(uf, (uf as Agilent.Vee.Services.UserFunction).Title, (parentNode is ProgramExplorerLibraryTreeNode));
			node.ImageKey = node.SelectedImageKey = ImageKeyForFunction(uf);

			if (!eventFolderNode.Nodes.ContainsKey(uf.Name))
			{
				eventFolderNode.Nodes.Add(node);
			}

			return node;
		}

		/// <summary>
		/// Finds or creates the private-functions folder under parentNode and builds the function
		/// node inside it through CreateUserFunctionTreeNode.
		/// </summary>
		private ProgramExplorerUserFunctionTreeNode CreatePrivateUserFunctionTreeNode(Agilent.Vee.ObjectModel.IUserFunction uf, TreeNode parentNode)
		{
			ProgramExplorerTreeNode privateUfFolderNode = ProgramExplorerSearchableTreeNode.SearchTreeNodeWithKey((ProgramExplorerTreeNode)parentNode, Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_PrivateUserFunctions);
			if (privateUfFolderNode == null)
			{
				privateUfFolderNode = CreateFolderTreeNode(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_PrivateUserFunctions, parentNode);

				// The private folder gets its own closed and open icons after CreateFolderTreeNode
				// has given it the generic folder icons.
				privateUfFolderNode.ImageKey = c_privateUfFolderClosedKey;
				privateUfFolderNode.SelectedImageKey = c_privateUfFolderOpenKey;
			}


			// The result is whatever CreateUserFunctionTreeNode produced, which is null when the
			// folder already holds a child with the same key.
			ProgramExplorerUserFunctionTreeNode node = CreateUserFunctionTreeNode(uf, privateUfFolderNode);

			if (!privateUfFolderNode.Nodes.ContainsKey(uf.Name))
			{
				privateUfFolderNode.Nodes.Add(node);
			}


			return node;
		}

		/// <summary>
		/// Remote and compiled functions get leaf nodes named by function.Name rather than a title,
		/// with no children.
		/// </summary>
		private static ProgramExplorerFunctionTreeNode CreateFunctionTreeNode(Agilent.Vee.ObjectModel.IFunction function, TreeNode parentNode)
		{
			ProgramExplorerFunctionTreeNode node = new ProgramExplorerFunctionTreeNode(function, function.Name);
			node.ImageKey = node.SelectedImageKey = ImageKeyForFunction(function);
			parentNode.Nodes.Add(node);

			return node;
		}

		/// <summary>
		/// Same Invoke pattern as CreateUserFunctionTreeNode, so library nodes are always created
		/// on the control's thread.
		/// </summary>
		private ProgramExplorerLibraryTreeNode CreateLibraryTreeNode(Agilent.Vee.ObjectModel.ILibrary library, TreeNode parentNode)
		{
			if (this.InvokeRequired)
			{
				object result = this.Invoke(new InvokeCreateLibraryTreeNode(CreateLibraryTreeNode_Internal), library, parentNode);
				return (ProgramExplorerLibraryTreeNode)result;
			}
			return CreateLibraryTreeNode_Internal(library, parentNode);

		}

		/// <summary>
		/// Library nodes start with the user-function folder icons; a secured user-function library
		/// switches to the secured-library pair.
		/// </summary>
		private static ProgramExplorerLibraryTreeNode CreateLibraryTreeNode_Internal(Agilent.Vee.ObjectModel.ILibrary library, TreeNode parentNode)
		{
			ProgramExplorerLibraryTreeNode libNode = new ProgramExplorerLibraryTreeNode(library, library.Name);
			libNode.ImageKey = c_ufFolderClosedKey;
			libNode.SelectedImageKey = c_ufFolderOpenKey;

			if (library.IsUserFunctionLibrary)
			{
				Agilent.Vee.ObjectModel.IUserFunctionLibrary ufLib = library as Agilent.Vee.ObjectModel.IUserFunctionLibrary;
				if (ufLib != null && ufLib.IsSecured)
				{
					libNode.ImageKey = c_securedLibraryFolderClosedKey;
					libNode.SelectedImageKey = c_securedLibraryFolderOpenKey;
				}
			}
			parentNode.Nodes.Add(libNode);
			return libNode;
		}

		/// <summary>
		/// The folder kind is recognised only by comparing the name with the localized resource
		/// strings, so the same strings must be used when folders are created and searched. For
		/// example a name equal to ProgramExplorer_Globals gets the variable-folder icons; any
		/// unmatched name gets the generic pair.
		/// </summary>
		private ProgramExplorerFolderTreeNode CreateFolderTreeNode_Internal(string name, TreeNode parentNode)
		{
			ProgramExplorerFolderTreeNode node = new ProgramExplorerFolderTreeNode(name);

			if (name.Equals(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_EventHandler))
			{
				node.ImageKey = c_eventHandlerFolderCloseKey;
				node.SelectedImageKey = c_eventHandlerFolderOpenKey;
			}
			else if (name.Equals(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_LocalVariables) ||
					name.Equals(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_LibraryGlobals) ||
					name.Equals(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_Globals))
			{
				node.ImageKey = c_variableFolderCloseKey;
				node.SelectedImageKey = c_variableFolderOpenKey;
			}
			else if (name.Equals(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_RemoteUserfunctions))
			{
				node.ImageKey = c_remoteUserFunctionFolderClosed;
				node.SelectedImageKey = c_remoteUserFunctionFolderOpen;
			}
			else if (name.Equals(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_CompiledUserfunctions))
			{
				node.ImageKey = c_compiledUserFunctionFolderClosed;
				node.SelectedImageKey = c_compiledUserFunctionFolderOpen;
			}
			else if (name.Equals(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_ImportedUserfunctions))
			{
				node.ImageKey = c_importUserFunctionFolderClosed;
				node.SelectedImageKey = c_importUserFunctionFolderOpen;
			}
			else
			{
				node.ImageKey = c_folderClosedKey;
				node.SelectedImageKey = c_folderOpenKey;
			}
			// A null parentNode ends up here; in debug builds an assertion dialog appears before
			// the exception is rethrown unchanged.
			try
			{
				parentNode.Nodes.Add(node);
			}
			catch (System.NullReferenceException)
			{
				Debug.Fail("Possible cause: at some point there is a node that we cannot find in our data structure.");
				throw;
			}
			// New folders under the main user object are shown at once by expanding it.
			if (parentNode is ProgramExplorerMainUserObjectTreeNode)
			{
				parentNode.Expand();
			}
			return node;
		}
		private ProgramExplorerFolderTreeNode CreateFolderTreeNode(string name, TreeNode parentNode)
		{
			if (this.InvokeRequired)
			{
				object result = this.Invoke(new InvokeCreateFolderTreeNode(CreateFolderTreeNode_Internal), name, parentNode);
				return (ProgramExplorerFolderTreeNode)result;
			}

			return CreateFolderTreeNode_Internal(name, parentNode);
		}

		/// <summary>
		/// Same Invoke pattern as the other creators, marshalling variable node creation onto the
		/// control's thread.
		/// </summary>
		private ProgramExplorerVariableTreeNode CreateVariableTreeNode(Agilent.Vee.ObjectModel.IVariable variable, TreeNode parentNode)
		{
			if (this.InvokeRequired)
			{
				object result = this.Invoke(new InvokeCreateVariableTreeNode(CreateVariableTreeNode_Internal), variable, parentNode);
				return (ProgramExplorerVariableTreeNode)result;
			}
			return CreateVariableTreeNode_Internal(variable, parentNode);
		}


		private ProgramExplorerVariableTreeNode CreateVariableTreeNode_Internal(Agilent.Vee.ObjectModel.IVariable variable, TreeNode parentNode)
		{
			// The icon comes from the first matching interface in the order context, library,
			// global; a variable matching none gets no key and shows the tree's default index 0.
			ProgramExplorerVariableTreeNode node = new ProgramExplorerVariableTreeNode(variable, variable.Name);
			Agilent.Vee.ObjectModel.IContextVariable localVariable = null;
			Agilent.Vee.ObjectModel.ILibraryVariable libVariable = null;
			Agilent.Vee.ObjectModel.IGlobalVariable globalVariable = null;

			if ((localVariable = variable as Agilent.Vee.ObjectModel.IContextVariable) != null)
			{
				node.SelectedImageKey = node.ImageKey = c_contextVariableKey;
			}
			else if ((libVariable = variable as Agilent.Vee.ObjectModel.ILibraryVariable) != null)
			{
				node.SelectedImageKey = node.ImageKey = c_libraryVariableKey;
			}
			else if ((globalVariable = variable as Agilent.Vee.ObjectModel.IGlobalVariable) != null)
			{
				node.SelectedImageKey = node.ImageKey = c_globalVariableKey;
			}

			parentNode.Nodes.Add(node);
			
			// For .NET or COM object variables, handlers are looked up in the local library and
			// added under the variable's owner: the context node for a context variable, the
			// library's variables folder for a library variable, and m_globalVariablesNode for a
			// global.
			Agilent.Vee.Services.IVariableInternal internalVariable = variable as Agilent.Vee.Services.IVariableInternal;

			// Select the DotNet Object if it has specific event handler. 
			if (internalVariable.IsDotNetObject || internalVariable.IsExternalCOMObject)
			{

				if (localVariable != null)
				{
					ProgramExplorerContextTreeNode contextNode = this.ContextTreeNode(localVariable.Context);
					this.PopulateEventHandler(variable, (ProgramExplorerTreeNode)m_localLibraryNode,
						(ProgramExplorerTreeNode)contextNode, true);

				}
				else if (libVariable != null)
				{
					ProgramExplorerLibraryTreeNode libNode = LibraryTreeNode(libVariable.Library);
					this.PopulateEventHandler(variable, (ProgramExplorerTreeNode)m_localLibraryNode, libNode.LibraryVariablesNode, true);
				}
				else if (globalVariable != null)
				{
					this.PopulateEventHandler(variable, (ProgramExplorerTreeNode)m_localLibraryNode, m_globalVariablesNode, true);
				}
			}


			return node;
		}

		/// <summary>
		/// Add courtesy tree node.
		/// </summary>
		private void CreateContextSubVeeObjectCollectionTreeNodes(System.Collections.Generic.IList<Agilent.Vee.ObjectModel.IVeeObject> veeObjects, TreeNode parentNode)
		{
			// User objects get a full user-object node. When the native debug level is above zero
			// every object, user objects included, also gets a plain VeeObject node, so a user
			// object then appears twice under the same parent.
			foreach (Agilent.Vee.ObjectModel.IVeeObject obj in veeObjects)
			{
				Agilent.Vee.ObjectModel.IUserObject uo = obj as Agilent.Vee.ObjectModel.IUserObject;
				if (uo != null)
				{
					this.CreateUserObjectTreeNode(uo, parentNode);
				}
				int debugLevel = Agilent.Vee.VeerunInterop.VeerunNativeMethods.getDebugLevel();

				if (debugLevel > 0)
				{
					string title = obj.Title;
					ProgramExplorerVeeObjectTreeNode node = new ProgramExplorerVeeObjectTreeNode(obj, title);
					node.ImageKey = c_veeObjectKey;
					node.SelectedImageKey = c_veeObjectKey;
	
					parentNode.Nodes.Add(node);
				}
			}
		}

		/// <summary>
		/// Add courtesy tree node.
		/// </summary>
		private void CreateContextVariablesCollectionTreeNodes(System.Collections.Generic.IList<Agilent.Vee.ObjectModel.IContextVariable> variables, ProgramExplorerContextTreeNode parentNode)
		{
			// An empty list adds no folder. Otherwise the local-variables folder is created once
			// per context node and reattached if it exists but is detached, before each variable
			// is added.
			if (variables.Count == 0)
			{
				return;
			}

			if (parentNode.ContextVariablesNode == null)
			{
				parentNode.ContextVariablesNode = CreateFolderTreeNode(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_LocalVariables, parentNode);
			}
			if (parentNode.ContextVariablesNode.Parent == null)
			{
				parentNode.Nodes.Add(parentNode.ContextVariablesNode);
			}

			foreach (IVariable variable in variables)
			{
				this.CreateVariableTreeNode(variable, parentNode.ContextVariablesNode);
			}
		}

		/// <summary>
		/// Main objects (the code model's Main, compared by reference) are tested before thread
		/// objects, and both before ordinary user objects. Example: an ordinary user object with a
		/// panel view and description "x" returns c_userObjectPanelDescKey.
		/// </summary>
		private static string ImageKeyForUO(Agilent.Vee.ObjectModel.IUserObject uo)
		{
			Agilent.Vee.Services.IVeeObjectInternal internalObj = uo as Agilent.Vee.Services.IVeeObjectInternal;
			bool hasDescription = false;
			// The native context reports the panel view through the object's device pointer, so uo
			// must implement IVeeObjectInternal.
			bool hasView = Agilent.Vee.VeerunInterop.VeerunNativeMethods.contextHasPanelView(internalObj.NPortDevicePtr);

			if (string.IsNullOrEmpty(uo.Description) == false)
			{
				hasDescription = true;
			}

			if (uo.CodeModel.Main == uo)
			{
				if (hasView)
				{
					if (hasDescription)
					{
						return c_userObjectMainPanelDescKey;
					}
					else
					{
						return c_userObjectMainPanelKey;
					}
				}
				else
				{
					if (hasDescription)
					{
						return c_userObjectMainDescKey;
					}
					else
					{
						return c_userObjectMainKey;
					}
				}
			}

			if (Agilent.Vee.VeerunInterop.VeerunNativeMethods.ctxIsThreadObject(internalObj.NPortDevicePtr) == true)
			{
				if (hasView)
				{
					if (hasDescription)
					{
						return c_threadObjectPanelDescKey;
					}
					else
					{
						return c_threadObjectPanelKey;
					}
				}
				else
				{
					if (hasDescription)
					{
						return c_threadObjectDescKey;
					}
					else
					{
						return c_threadObjectKey;
					}
				}
			}

			if (hasView)
			{
				if (hasDescription)
				{
					return c_userObjectPanelDescKey;
				}
				else
				{
					return c_userObjectPanelKey;
				}
			}
			else
			{
				if (hasDescription)
				{
					return c_userObjectDescKey;
				}
				else
				{
					return c_userObjectKey;
				}
			}
		}
		/// <summary>
		/// Tests run in a fixed order: compiled, then for objects with an internal form secured,
		/// valid event handler, panel view, private; then remote; then plain with or without
		/// description. Example: a public non-handler user function without panel but with a
		/// description passes all tests and returns c_userFunctionDescKey.
		/// </summary>
		private static string ImageKeyForFunction(Agilent.Vee.ObjectModel.IFunction function)
		{
			if (function.IsCompiledFunction)
			{
				return c_compiledFunctionKey;
			}

			bool hasDescription = false;
			bool hasSecured = false;

			Agilent.Vee.Services.IVeeObjectInternal internalObj = function as Agilent.Vee.Services.IVeeObjectInternal;
			// Objects without IVeeObjectInternal, such as remote functions, skip every
			// user-function test and keep hasDescription false.
			if (internalObj != null)
			{
				Agilent.Vee.Services.UserFunction userFunction = function as Agilent.Vee.Services.UserFunction;
				bool hasView = Agilent.Vee.VeerunInterop.VeerunNativeMethods.contextHasPanelView(internalObj.NPortDevicePtr);

				if (string.IsNullOrEmpty(userFunction.Description) == false)
				{
					hasDescription = true;
				}
				hasSecured = userFunction.IsSecured;
				// Secured wins over every event-handler, panel or private flag.
				if (hasSecured)
				{
					if (hasDescription)
					{
						return c_securedUserFunctionDescKey;
					}
					else
					{
						return c_securedUserFunctionKey;
					}
				}


				if (userFunction.IsValidEventHandler)
				{
					if (userFunction.IsPrivate)
					{
						if (hasView)
						{
							if (hasDescription)
							{
								return c_eventHandlerPrivatePanelDescKey;
							}
							else
							{
								return c_eventHandlerPrivatePanelKey;
							}
						}
						else
						{
							if (hasDescription)
							{
								return c_eventHandlerPrivateDescKey;
							}
							else
							{
								return c_eventHandlerPrivateKey;
							}
						}
					}
					else
					{
						if (hasView)
						{
							if (hasDescription)
							{
								return c_eventHandlerPanelDescKey;
							}
							else
							{
								return c_eventHandlerPanelKey;
							}
						}
						else
						{
							if (hasDescription)
							{
								return c_eventHandlerDescKey;
							}
							else
							{
								return c_eventHandlerKey;
							}
						}

					}
				}
				// Queries the same panel state as hasView; a non-handler with a panel view always
				// returns one of the four panel keys.
				if (Agilent.Vee.VeerunInterop.VeerunNativeMethods.contextHasPanelView(internalObj.NPortDevicePtr))
				{
					if (userFunction.IsPrivate)
					{
						if (hasDescription)
						{
							return c_privateUserFunctionPanelDescKey;
						}
						else
						{
							return c_privateUserFunctionPanelKey;
						}
					}
					else
					{
						if (hasDescription)
						{
							return c_userFunctionPanelDescKey;
						}
						else
						{
							return c_userFunctionPanelKey;
						}
					}
				}

				if (userFunction != null)
				{
					if (userFunction.IsPrivate)
					{

						if (hasDescription == true)
						{
							return c_privateUserFunctionDescKey;
						}
					}

					if (userFunction.IsPrivate)
					{
						return c_privateUserFunctionKey;
					}
				}
			}

			// Remote functions read their own Description through IRemoteFunction, since
			// hasDescription was never set for them.
			if (function.IsRemoteFunction)
			{
				Agilent.Vee.ObjectModel.IRemoteFunction remoteFunction = function as Agilent.Vee.ObjectModel.IRemoteFunction;
				if (string.IsNullOrEmpty(remoteFunction.Description) == false)
				{
					return c_remoteUserFunctionDescKey;
				}
				else
				{
					return c_remoteUserFunctionKey;
				}

			}
			if (hasDescription == true)
			{
				return c_userFunctionDescKey;
			}
			return c_userFunctionKey;
		}

		#endregion

		#region TreeNodeSearch

		/// <summary>
		/// Searches the whole tree through ProgramExplorerSearchableTreeNode; callers treat a null
		/// result as not found.
		/// </summary>
		ProgramExplorerVeeObjectTreeNode VeeObjectTreeNode(Agilent.Vee.ObjectModel.IVeeObject veeObj)
		{
			ProgramExplorerVeeObjectTreeNode resultNode = ProgramExplorerSearchableTreeNode.VeeObjectTreeNode(m_treeView.Nodes, veeObj);
			return resultNode;
		}

		ProgramExplorerLibraryTreeNode LibraryTreeNode(Agilent.Vee.ObjectModel.ILibrary library)
		{
			ProgramExplorerLibraryTreeNode resultNode = ProgramExplorerSearchableTreeNode.LibraryTreeNode(m_treeView.Nodes, library);
			return resultNode;
		}


		ProgramExplorerContextTreeNode ContextTreeNode(Agilent.Vee.ObjectModel.IContext context)
		{
			ProgramExplorerContextTreeNode resultNode = ProgramExplorerSearchableTreeNode.ContextTreeNode(m_treeView.Nodes, context);
			return resultNode;
		}

		/// <summary>
		/// For each top-level child holding a descendant keyed by keyNode.Name, an imported, remote
		/// or compiled folder yields the first library child whose FullPath is a prefix of
		/// keyNode's, and the local library yields itself. Example with separator "\":
		/// "P\Imported\LibA\f" starts with "P\Imported\LibA", so LibA is returned; no match gives
		/// null.
		/// </summary>
		private ProgramExplorerLibraryTreeNode GetLibraryNode(ProgramExplorerTreeNode keyNode)
		{
			foreach (ProgramExplorerTreeNode childNode in m_fileNode.Nodes)
			{
				if (childNode.Nodes.Find(keyNode.Name, true).Length == 0)
				{
					continue;
				}

				if (childNode.Text.Equals(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_ImportedUserfunctions) ||
					childNode.Text.Equals(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_RemoteUserfunctions) ||
					childNode.Text.Equals(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_CompiledUserfunctions))
				{
					foreach (ProgramExplorerLibraryTreeNode libNode in childNode.Nodes)
					{
						if (keyNode.FullPath.StartsWith(libNode.FullPath))
						{
							return libNode;
						}
					}
				}

				if (childNode.Text.Equals(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_LocalUserFunctions))
				{
					ProgramExplorerLibraryTreeNode localNode = childNode as ProgramExplorerLibraryTreeNode;
					if (keyNode.FullPath.StartsWith(localNode.FullPath))
					{
						return localNode;
					}
				}
			}
			return null;
		}

		#endregion TreeNodeSearch

		#region IProgramExplorerView Members

		#region EventHandler Section

		/// <summary>
		/// Passing null clears the tree and all cached folder fields.
		/// </summary>
		void IProgramExplorerView.OnSolutionClosed()
		{
			this.CreateTreeViewInfo(null);
		}

		void IProgramExplorerView.OnSolutionOpened(SolutionEventArgs ea, ICommandBarManager commandBarManager)
		{
			// Every open rebuilds the tree from scratch for the new solution.
			this.CreateTreeViewInfo(ea.Solution);
		}

		/// <summary>
		/// Opens the object or variable of the double-clicked node.
		/// </summary>
		/// <param name="args"></param>
		void IProgramExplorerView.OnTreeViewNodeMouseDoubleClick(ProgramExplorerTreeNodeMouseClickEventArgs args)
		{
			// User-object and user-function nodes bring their window into view; other object nodes
			// are located through the native device pointer; variable nodes open the variable
			// viewer; any other node does nothing.
			ProgramExplorerTreeNode node = args.ProgramExplorerTreeNode;
			ProgramExplorerVeeObjectTreeNode co = node as ProgramExplorerVeeObjectTreeNode;
			if (co != null)
			{
				Agilent.Vee.ObjectModel.IVeeObject contexObj = co.VeeObject;
				if (node is ProgramExplorerUserObjectTreeNode ||
						node is ProgramExplorerUserFunctionTreeNode)
				{
					contexObj.MakeVisible();
					return;
				}

				Agilent.Vee.Services.IVeeObjectInternal internalObj = contexObj as Agilent.Vee.Services.IVeeObjectInternal;
				Agilent.Vee.VeerunInterop.VeerunNativeMethods.nportLocateVeeObject(internalObj.NPortDevicePtr);
				return;
			}

			ProgramExplorerVariableTreeNode variableNode = node as ProgramExplorerVariableTreeNode;

			if (variableNode != null)
			{
				IVariable variable = variableNode.Variable;
				variable.ViewVariable();
			}
		}

		/// <summary>
		/// Shows the context menu for the clicked node.
		/// </summary>
		/// <param name="args"></param>
		void IProgramExplorerView.OnTreeViewNodeMouseClick(ProgramExplorerTreeNodeMouseClickEventArgs args)
		{
			// The menu is chosen by node type in this order, and since user-object and
			// user-function nodes also pass the object-node test, the order decides which branch a
			// node takes; a null menu shows nothing.
			IContextMenu cm = null;
			ProgramExplorerTreeNode node = args.ProgramExplorerTreeNode;

			if (node is ProgramExplorerMainUserObjectTreeNode)
			{
				cm = ContextMenuRetriever.GetContextMenu(ContextMenuNameCollection.MainUserObjectContextMenuText);
			}
			else if (node is ProgramExplorerUserObjectTreeNode)
			{
				cm = ContextMenuRetriever.GetContextMenu(ContextMenuNameCollection.UserObjectContextMenuText);
			}
			else if (node is ProgramExplorerUserFunctionTreeNode)
			{
				ProgramExplorerUserFunctionTreeNode temp = (ProgramExplorerUserFunctionTreeNode)node;
				Agilent.Vee.ObjectModel.IUserFunction tempNodeFunc = temp.UserFunction;
				if (tempNodeFunc.IsImported)
				{
					cm = ContextMenuRetriever.GetContextMenu(ContextMenuNameCollection.ImportedUserFunctionContextMenuText);
				}
				else
				{
					cm = ContextMenuRetriever.GetContextMenu(ContextMenuNameCollection.UserFunctionContextMenuText);
				}

				// With more than one node selected an imported function gets no menu and a local
				// one gets the multi-selection menu.
				if (m_treeView.SelectedNodes.Count > 1)
				{
					if (tempNodeFunc.IsImported)
					{
						cm = null;
					}
					else
					{
						cm = ContextMenuRetriever.GetContextMenu(ContextMenuNameCollection.NPrivateUserFunctionContextMenuText);
					}
				}

				// An imported private function always ends with the private menu, even when
				// several nodes are selected, because this test runs last.
				if (tempNodeFunc.IsPrivate && tempNodeFunc.IsImported)
				{
					cm = ContextMenuRetriever.GetContextMenu(ContextMenuNameCollection.PrivateUserFunctionContextMenuText);
				}
			}
			else if (node is ProgramExplorerVeeObjectTreeNode)
			{
				// Other object nodes deliberately get no menu.
				;
			}
			else if (node is ProgramExplorerVariableTreeNode)
			{
				cm = ContextMenuRetriever.GetContextMenu(ContextMenuNameCollection.VariableContextMenuText);
			}
			else if (node is ProgramExplorerFunctionTreeNode)
			{
				ProgramExplorerFunctionTreeNode temp = (ProgramExplorerFunctionTreeNode)node;
				Agilent.Vee.ObjectModel.IFunction tempNodeFunc = temp.Function;
				if (tempNodeFunc.IsCompiledFunction)
				{
					cm = ContextMenuRetriever.GetContextMenu(ContextMenuNameCollection.CompiledFunctionContextMenuText);
				}
				else
				{
					cm = ContextMenuRetriever.GetContextMenu(ContextMenuNameCollection.RemotedFunctionContextMenuText);
				}
			}
			else if (node is ProgramExplorerLibraryTreeNode)
			{
				ProgramExplorerLibraryTreeNode temp = (ProgramExplorerLibraryTreeNode)node;
				Agilent.Vee.ObjectModel.ILibrary tempLib = temp.Library;

				// Only user-function libraries have a menu; other library nodes return without
				// showing anything.
				if (!tempLib.IsUserFunctionLibrary)
				{
					return;
				}
				cm = ContextMenuRetriever.GetContextMenu(ContextMenuNameCollection.LibraryContextMenuText);
			}
			else if (node is ProgramExplorerDocumentTreeNode)
			{
				if (((ProgramExplorerDocumentTreeNode)node).IsSecured)
				{
					cm = null;
				}
				else
				{
					cm = ContextMenuRetriever.GetContextMenu(ContextMenuNameCollection.DocumentContextMenuText);
				}
			}
			else if (node is ProgramExplorerFolderTreeNode && (node as ProgramExplorerFolderTreeNode).Text.Equals(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_ImportedUserfunctions))
			{
				cm = ContextMenuRetriever.GetContextMenu(ContextMenuNameCollection.ExternalUserFunctionContextMenuText);
			}

			if (cm != null)
			{
				// args.X and args.Y come from the tree view's click coordinates; the tree fills
				// this control from (0, 0), so the same point is used here.
				cm.Show(this, new Point(args.X, args.Y));
			}



		}

		/// <summary>
		/// Keys are ignored while the native program runs or is paused, when the selection is not a
		/// context node, and for imported contexts.
		/// </summary>
		void IProgramExplorerView.OnTreeViewNodeKeyDownEvent(ProgramExplorerTreeNodeKeyDownEventArgs ea, ICommandBarManager commandBarManager)
		{
			bool isRunning = VeerunNativeMethods.dbgGetRunStateIsRunning();
			bool isPausing = VeerunNativeMethods.dbgGetRunStateIsPaused();
			if (isPausing || isRunning)
			{
				return;
			}

			ProgramExplorerContextTreeNode node = m_treeView.SelectedNode as ProgramExplorerContextTreeNode;
			if (node == null)
			{
				return;
			}

			Agilent.Vee.Services.IContextInternal internalContext = node.Context as Agilent.Vee.Services.IContextInternal;

			if (internalContext.IsImported)
			{
				return;
			}

			KeyEventArgs keyArgs = ea.KeyEventArgs;

			// Delete, Return and F2 are matched on the key code alone, so Ctrl+Delete also
			// deletes; copy, cut and paste need Control held.
			if (keyArgs.KeyCode == Keys.Delete)
			{
				MenuCommands.PerformDelete();
			}
			else if (keyArgs.KeyCode == Keys.Return)
			{
				node.Context.MakeVisible();
			}
			else if (keyArgs.KeyCode == Keys.F2)
			{
				((IProgramExplorerView)this).RenameVeeObjectNode();
			}
			else if (keyArgs.Control == true && keyArgs.KeyCode == Keys.C)
			{
				MenuCommands.PerformCopy();
			}
			else if (keyArgs.Control == true && keyArgs.KeyCode == Keys.X)
			{
				MenuCommands.PerformCut();
			}
			else if (keyArgs.Control == true && keyArgs.KeyCode == Keys.V)
			{
				// Paste is handled by the native workspace rather than through MenuCommands.
				VeerunNativeMethods.workspacePerformPasteAction();
			}
		}

		/// <summary>
		/// Recomputes icons after a description change. For event handlers every handler node with
		/// the same text under the local library and under the root is updated, since copies may
		/// sit under several variables.
		/// </summary>
		void IProgramExplorerView.OnDescriptionChanged(ProgramExplorerVeeObjectEventArgs ea)
		{
			Agilent.Vee.ObjectModel.IVeeObject veeObject = ea.IVeeObject;

			Agilent.Vee.ObjectModel.IUserObject uo = veeObject as Agilent.Vee.ObjectModel.IUserObject;

			if (uo != null)//User Object
			{
				ProgramExplorerVeeObjectTreeNode uoNode = this.VeeObjectTreeNode(veeObject);


				if (uoNode != null)
				{
					string imageKey = ImageKeyForUO(uo);
					uoNode.ImageKey = imageKey;
					uoNode.SelectedImageKey = imageKey;
				}
			}
			else// Function
			{
				Agilent.Vee.Services.UserFunction uf = veeObject as Agilent.Vee.Services.UserFunction;
				if (uf != null)
				{
					ProgramExplorerVeeObjectTreeNode node = this.VeeObjectTreeNode(veeObject);

					if (node != null)
					{
						if (uf.IsValidEventHandler)
						{
							foreach (ProgramExplorerEventHandlerTreeNode localNode in ProgramExplorerSearchableTreeNode.EventHandlerTreeNodeCollections(m_localLibraryNode, node.Text))
							{
								localNode.ImageKey = localNode.SelectedImageKey = ImageKeyForFunction(uf);
							}
							foreach (ProgramExplorerEventHandlerTreeNode localNode in ProgramExplorerSearchableTreeNode.EventHandlerTreeNodeCollections(m_fileNode, node.Text))
							{
								localNode.ImageKey = localNode.SelectedImageKey = ImageKeyForFunction(uf);
							}
							// Selection is moved back to the function node only when a single node
							// is selected, leaving a multi-selection alone.
							if (m_treeView.SelectedNodes.Count == 1)
							{
								m_treeView.SelectedNode = node;
							}
						}
						else
						{
							string imageKey = ImageKeyForFunction(uf);
							node.ImageKey = imageKey;
							node.SelectedImageKey = imageKey;
						}
					}
				}
			}
		}

		/// <summary>
		/// Panel show or hide changes only the icon, recomputed for user-function or user-object
		/// nodes and left alone for other object nodes.
		/// </summary>
		void IProgramExplorerView.OnPanelViewChanged(ProgramExplorerVeeObjectEventArgs ea)
		{
			Agilent.Vee.ObjectModel.IVeeObject veeObject = ea.IVeeObject;
			ProgramExplorerVeeObjectTreeNode node = this.VeeObjectTreeNode(veeObject);

			if (node != null)
			{
				ProgramExplorerUserFunctionTreeNode ufNode = node as ProgramExplorerUserFunctionTreeNode;
				if (ufNode != null)
				{
					node.ImageKey = node.SelectedImageKey = ImageKeyForFunction(ufNode.UserFunction);
				}
				else
				{
					ProgramExplorerUserObjectTreeNode uoNode = node as ProgramExplorerUserObjectTreeNode;

					if (uoNode != null)
					{
						node.ImageKey = node.SelectedImageKey = ImageKeyForUO(uoNode.UserObject);
					}
				}

			}
		}

		/// <summary>
		/// For event handlers only icons change. Otherwise the node is rebuilt where the new
		/// private flag puts it, in the private folder or directly under the local library, and the
		/// old node is removed after the new one exists.
		/// </summary>
		void IProgramExplorerView.OnPrivateAttributeChanged(ProgramExplorerVeeObjectEventArgs ea)
		{
			Agilent.Vee.ObjectModel.IVeeObject veeObject = ea.IVeeObject;
			Agilent.Vee.Services.UserFunction uf = veeObject as Agilent.Vee.Services.UserFunction;

			if (uf != null)
			{
				ProgramExplorerTreeNode newNode;
				ProgramExplorerVeeObjectTreeNode oldVeeObjectNode = this.VeeObjectTreeNode(veeObject);

				if (oldVeeObjectNode != null)
				{
					if (uf.IsValidEventHandler)
					{
						foreach (ProgramExplorerEventHandlerTreeNode localNode in ProgramExplorerSearchableTreeNode.EventHandlerTreeNodeCollections(m_localLibraryNode, oldVeeObjectNode.Text))
						{
							localNode.ImageKey = localNode.SelectedImageKey = ImageKeyForFunction(uf);
						}
						foreach (ProgramExplorerEventHandlerTreeNode localNode in ProgramExplorerSearchableTreeNode.EventHandlerTreeNodeCollections(m_fileNode, oldVeeObjectNode.Text))
						{
							localNode.ImageKey = localNode.SelectedImageKey = ImageKeyForFunction(uf);
						}
						if (m_treeView.SelectedNodes.Count == 1)
						{
							m_treeView.SelectedNode = oldVeeObjectNode;
						}
					}
					else
					{
						if (uf.IsPrivate)
						{
							newNode = this.CreatePrivateUserFunctionTreeNode(uf, m_localLibraryNode);
							oldVeeObjectNode.Remove();
						}
						else
						{
							newNode = this.CreateUserFunctionTreeNode(uf, m_localLibraryNode);
							oldVeeObjectNode.Remove();

							// After a function becomes public, the private folder is removed once
							// it has no children left.
							ProgramExplorerTreeNode privateFolder = ProgramExplorerSearchableTreeNode.SearchTreeNodeWithKey(m_localLibraryNode, Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_PrivateUserFunctions);
							if (privateFolder != null && privateFolder.Nodes.Count == 0)
							{
								privateFolder.Remove();
							}
						}

						if (m_treeView.SelectedNodes.Count == 1)
						{
							m_treeView.SelectedNode = newNode;
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads and writes m_wantUpdateTreeview, which starts true; while false,
		/// OnNPortDeviceHighlighted neither expands nor selects.
		/// </summary>
		public bool SuspendTreeViewUpdate
		{
			get
			{

				return m_wantUpdateTreeview;
			}
			set
			{
				m_wantUpdateTreeview = value;
			}
		}


		/// <summary>
		/// Redraws are suspended while the printer captures the tree; ea.FilePath receives the path
		/// of the saved image before the printer's resources are released.
		/// </summary>
		void IProgramExplorerView.OnSolutionPrintRequested(SolutionPrintEventArgs ea)
		{

			TreeViewPrinter printer = new TreeViewPrinter();
			m_treeView.BeginUpdate();
			printer.Initialize(this.m_treeView);
			ea.FilePath = printer.ImageSavedPath;
			printer.ReleaseResources();
			m_treeView.EndUpdate();
			return;


		}


		/// <summary>
		/// Adds one loaded library: user-function libraries go under the imported folder or become
		/// the local library node, while remote and compiled libraries go under their own folders
		/// with leaf function nodes.
		/// </summary>
		void IProgramExplorerView.OnLibraryLoaded(Agilent.Vee.ObjectModel.LibraryEventArgs ea)
		{
			Agilent.Vee.ObjectModel.ILibrary library = ea.Library;
			if (library == null)
				return;

			ProgramExplorerFolderTreeNode folderNode = null;
			ProgramExplorerLibraryTreeNode libNode = null;
			Agilent.Vee.ObjectModel.IUserFunctionLibrary ufLib = library as Agilent.Vee.ObjectModel.IUserFunctionLibrary;
			bool isImport = false;
			// The cast result ufLib is used in this branch without a null check, so a
			// user-function library must implement IUserFunctionLibrary.
			if (library.IsUserFunctionLibrary)
			{
				//for imported libraries
				if (ufLib.IsImported)
				{
					isImport = true;
					if (m_importedLibraryNode == null)
					{
						m_importedLibraryNode = CreateFolderTreeNode(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_ImportedUserfunctions, m_fileNode);
					}
					folderNode = m_importedLibraryNode;
					libNode = CreateLibraryTreeNode(library, folderNode);
					// The imported folder may have been detached when its last library was
					// deleted; it is added back to the root here.
					if (folderNode.Parent == null)
					{
						m_fileNode.Nodes.Add(folderNode);
					}
				}

				//for local libraries
				else
				{
					// Only the first local library creates the node; later local libraries reuse
					// it and add their functions to it.
					if (m_localLibraryNode == null)
					{
						m_localLibraryNode = CreateLibraryTreeNode(library, m_fileNode);
					}
					libNode = m_localLibraryNode;
				}
				//userfunctions
				foreach (Agilent.Vee.ObjectModel.IFunction function in ufLib.Functions)
				{
					Agilent.Vee.Services.UserFunction uf = function as Agilent.Vee.Services.UserFunction;

					foreach (IContextVariable v in uf.ContextVariables)
					{
						Agilent.Vee.Services.IVariableInternal internalVariable = v as Agilent.Vee.Services.IVariableInternal;
						// Select the DotNet Object if it has specific event handler. 
						if (internalVariable.IsDotNetObject || internalVariable.IsExternalCOMObject)
						{
							PopulateEventHandlerCollection(v, ufLib.Functions);
						}
					}


					if (uf.IsValidEventHandler)
					{
						if (isImport)
						{
							if (!uf.IsPrivate)
							{
								ProgramExplorerTreeNode eventFolderNode = ProgramExplorerSearchableTreeNode.EventHandlerTreeNode(libNode);

								if (eventFolderNode == null)
								{
									eventFolderNode = CreateFolderTreeNode(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_EventHandler, libNode);
								}
								this.CreateUserFunctionTreeNode(uf, eventFolderNode);
							}
						}
						else
						{
							this.CreateEventHandlerTreeNode(uf, libNode);
						}
					}
					else
					{
						if (uf.IsPrivate)
						{
							this.CreatePrivateUserFunctionTreeNode(uf, libNode);
						}
						else
						{
							this.CreateUserFunctionTreeNode(uf, libNode);
						}
					}

				}
				//globals
				foreach (Agilent.Vee.ObjectModel.IVariable v in ufLib.LibraryVariables)
				{
					if (libNode.LibraryVariablesNode == null)
					{
						libNode.LibraryVariablesNode = CreateFolderTreeNode(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_LibraryGlobals, libNode);

					}
					this.CreateVariableTreeNode(v, libNode.LibraryVariablesNode);
					if (isImport)
					{
						this.PopulateEventHandler(v, (ProgramExplorerTreeNode)m_localLibraryNode, true);
					}
				}
				// After all functions are in place, every variable in the main object's
				// local-variables folder is matched again against the local library's handlers;
				// m_rootContext must already exist.
				ProgramExplorerTreeNode vaiableNodes = m_rootContext.ContextVariablesNode;
				if (vaiableNodes != null)
				{
					foreach (ProgramExplorerVariableTreeNode variable in vaiableNodes.Nodes)
					{
						this.PopulateEventHandler(variable.Variable, (ProgramExplorerTreeNode)m_localLibraryNode, vaiableNodes, true);
					}
				}
			}
			else // remote or compiled function library
			{
				// Remote and compiled libraries count as imported, and each kind gets its own
				// lazily created folder under the root.
				isImport = true;
				if (library.IsRemoteFunctionLibrary)
				{
					if (m_remoteLibraryNode == null)
					{
						m_remoteLibraryNode = CreateFolderTreeNode(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_RemoteUserfunctions, m_fileNode);
					}
					folderNode = m_remoteLibraryNode;
				}
				else
				{
					if (m_compiledLibraryNode == null)
					{
						m_compiledLibraryNode = CreateFolderTreeNode(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_CompiledUserfunctions, m_fileNode);
					}
					folderNode = m_compiledLibraryNode;
				}

				libNode = CreateLibraryTreeNode(library, folderNode);
				if (folderNode.Parent == null)
				{
					m_fileNode.Nodes.Add(folderNode);
				}
				foreach (Agilent.Vee.ObjectModel.IFunction func in library.Functions)
				{
					CreateFunctionTreeNode(func, libNode);
				}
			}

		}

		/// <summary>
		/// Only imported, remote and compiled libraries are removed; a local user-function library
		/// returns at once, as does everything in a secured program.
		/// </summary>
		void IProgramExplorerView.OnLibraryDeleted(Agilent.Vee.ObjectModel.LibraryEventArgs ea)
		{
			if (m_isSecuredLibrary)
			{
				return;
			}
			Agilent.Vee.ObjectModel.ILibrary library = ea.Library;
			if (library == null)
				return;

			ProgramExplorerFolderTreeNode folderNode = null;
			if (library.IsUserFunctionLibrary)
			{
				Agilent.Vee.ObjectModel.IUserFunctionLibrary ufLib = library as Agilent.Vee.ObjectModel.IUserFunctionLibrary;
				if (!ufLib.IsImported)
				{
					return;
				}
				folderNode = m_importedLibraryNode;
			}
			else if (library.IsRemoteFunctionLibrary)
			{
				folderNode = m_remoteLibraryNode;
			}
			else // compiled function library
			{
				folderNode = m_compiledLibraryNode;
			}

			// The first library node with the same library reference is removed; breaking out
			// right after is also needed because the collection has just been changed during the
			// foreach.
			foreach (ProgramExplorerLibraryTreeNode libNode in folderNode.Nodes)
			{
				if (libNode.Library == library)
				{
					folderNode.Nodes.Remove(libNode);
					// An emptied folder is detached from the root but its field still points at
					// it, so the next load of that kind reattaches it.
					if (folderNode.Nodes.Count == 0)
					{
						m_fileNode.Nodes.Remove(folderNode);
					}

					break;
				}
			}
		}

		/// <summary>
		/// Adds one local function. m_localLibraryNode must already exist; it is reattached when it
		/// was detached after its last function was deleted.
		/// </summary>
		void IProgramExplorerView.OnLocalLibraryUserFunctionAdded(Agilent.Vee.ObjectModel.UserFunctionEventArgs ea)
		{
			Agilent.Vee.Services.UserFunction userFunction = ea.UserFunction as Agilent.Vee.Services.UserFunction;
			//for main and local object library


			if (m_localLibraryNode.Parent == null)
			{
				m_fileNode.Nodes.Add(m_localLibraryNode);
			}
			if (userFunction is Agilent.Vee.Services.IVeeObjectInternal && userFunction.IsValidEventHandler)
			{

				// For a valid handler, each top-level branch except the external folders is
				// searched for variable nodes named after the handler's target object.
				string targetName = userFunction.TargetObjectName;
				foreach (TreeNode programExplorerChild in m_fileNode.Nodes)
				{
					if (programExplorerChild == m_remoteLibraryNode || programExplorerChild == m_importedLibraryNode
					  || programExplorerChild == m_compiledLibraryNode)
					{
						continue;
					}
					TreeNode[] variableNodes = ProgramExplorerSearchableTreeNode.VariableTreeNodes(programExplorerChild.Nodes, targetName);
					if (variableNodes != null)
					{

						foreach (TreeNode varNode in variableNodes)
						{
							ProgramExplorerVariableTreeNode variable = varNode as ProgramExplorerVariableTreeNode;
							if (variable != null)
							{
								Agilent.Vee.Services.IVariableInternal internalVariable = variable.Variable as Agilent.Vee.Services.IVariableInternal;
								// Select the DotNet Object if it has specific event handler. 
								if (internalVariable.IsDotNetObject || internalVariable.IsExternalCOMObject)
								{
									// Only variable nodes that are expanded or have no children
									// get the new handler node and the association; collapsed
									// nodes with children are left as they are.
									if (varNode.IsExpanded || (varNode.LastNode == null))
									{
										this.CreateEventHandlerTreeNode(userFunction, varNode);
										userFunction.AddAssociatedVariable(variable.Variable);
									}
								}
							}
						}
					}
				}
			}

			// The function's own node goes into the event-handler folder, the private folder or
			// directly under the local library, following the same rules as OnLibraryLoaded.
			if (userFunction.IsValidEventHandler)
			{
				this.CreateEventHandlerTreeNode(userFunction, m_localLibraryNode);
			}
			else// Normal private function or nonprivate function
			{
				if (userFunction.IsPrivate)
				{
					this.CreatePrivateUserFunctionTreeNode(userFunction, m_localLibraryNode);
				}
				else
				{
					this.CreateUserFunctionTreeNode(userFunction, m_localLibraryNode);
				}
			}
		}

		/// <summary>
		/// Removes a local function's node and tidies up around it; secured programs are left
		/// untouched.
		/// </summary>
		void IProgramExplorerView.OnLocalLibraryUserFunctionDeleted(Agilent.Vee.ObjectModel.UserFunctionEventArgs ea)
		{
			if (m_isSecuredLibrary)
			{
				return;
			}
			TreeNodeCollection treeNode = m_localLibraryNode.Nodes;
			Agilent.Vee.ObjectModel.IVeeObject obj = ea.UserFunction;
			ProgramExplorerFolderTreeNode privateFolder = null;

			ProgramExplorerVeeObjectTreeNode deletedNode = ProgramExplorerSearchableTreeNode.VeeObjectTreeNode(treeNode, obj);
			if (deletedNode != null)
			{
				ProgramExplorerUserFunctionTreeNode node = deletedNode as ProgramExplorerUserFunctionTreeNode;
				if (node != null)
				{
					//disconnect this function from all assigned variable
					Agilent.Vee.Services.UserFunction associatedObj = node.UserFunction as Agilent.Vee.Services.UserFunction;
					// Before the node goes, the function is unregistered from every variable it
					// was attached to, so no variable keeps a handler whose function is gone.
					foreach (Agilent.Vee.ObjectModel.IVariable v in associatedObj.AssociatedVariables)
					{
						Agilent.Vee.Services.IVariableInternal internalVariable = v as Agilent.Vee.Services.IVariableInternal;
						internalVariable.RemoveEventHandler(node.UserFunction);
					}
					if (associatedObj.IsPrivate)
					{
						// The parent of a private function is remembered so the private folder can
						// be removed once it is empty.
						privateFolder = deletedNode.Parent as ProgramExplorerFolderTreeNode;
					}
				}
				deletedNode.Remove();
				if (privateFolder != null && privateFolder.Nodes.Count == 0)
				{
					privateFolder.Remove();
				}
			}


			// An event-handler folder emptied by this deletion is removed as well.
			ProgramExplorerTreeNode eventFolder = ProgramExplorerSearchableTreeNode.EventHandlerTreeNode(m_localLibraryNode);
			if (eventFolder != null && eventFolder.Nodes.Count == 0)
			{
				eventFolder.Remove();
			}

			if (m_localLibraryNode.Nodes.Count == 0)
			{
				m_localLibraryNode.Remove();
				// The field keeps the node, so a later add can attach it again.
			}

			//for the deleted user function, we need to remove the associate from the var and the node.


			foreach (ProgramExplorerTreeNode childNode in this.m_fileNode.Nodes)
			{
				if (childNode == m_importedLibraryNode || childNode == m_remoteLibraryNode
					|| childNode == m_compiledLibraryNode)
				{
					continue;
				}

				// Find matches node keys anywhere below each branch; RemoveEventHandlerNode
				// ignores nodes that are not event-handler nodes, so same-titled nodes of other
				// kinds are kept.
				TreeNode[] nodes = childNode.Nodes.Find(obj.Title, true);

				foreach (TreeNode handlerNode in nodes)
				{
					this.RemoveEventHandlerNode((ProgramExplorerTreeNode)handlerNode);
				}
			}
		}

		/// <summary>
		/// Adds a variable under its owner: the globals folder, the library's variables folder, or
		/// the context's local-variables folder. A missing library or context node ends the call
		/// without adding anything.
		/// </summary>
		void IProgramExplorerView.OnVariableAdded(VariableEventArgs ea)
		{
			Agilent.Vee.ObjectModel.IVariable variable = ea.Variable;
			if (variable == null)
			{
				return;
			}

			Agilent.Vee.ObjectModel.IContext context = null;
			if (variable is Agilent.Vee.ObjectModel.IGlobalVariable)
			{
				if (m_globalVariablesNode == null)
				{
					m_globalVariablesNode = CreateFolderTreeNode(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_Globals, m_fileNode);
				}
				if (m_globalVariablesNode.Parent == null)
				{
					m_fileNode.Nodes.Add(m_globalVariablesNode);
				}
				// m_contextVariablesNode is overwritten by every kind of variable, so the code
				// after the branch always works on the node just created.
				m_contextVariablesNode = CreateVariableTreeNode(variable, m_globalVariablesNode);

			}
			else if (variable is Agilent.Vee.ObjectModel.ILibraryVariable)
			{
				Agilent.Vee.ObjectModel.ILibraryVariable libVariable = variable as Agilent.Vee.ObjectModel.ILibraryVariable;

				ProgramExplorerLibraryTreeNode libNode = LibraryTreeNode(libVariable.Library);

				if (libNode == null)
				{
					return;
				}

				if (libNode.LibraryVariablesNode == null)
				{
					libNode.LibraryVariablesNode = CreateFolderTreeNode(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_LibraryGlobals, libNode);
				}
				m_contextVariablesNode = CreateVariableTreeNode(variable, libNode.LibraryVariablesNode);
			}
			else // context variables
			{
				Agilent.Vee.ObjectModel.IContextVariable ctxVariable = variable as Agilent.Vee.ObjectModel.IContextVariable;
				context = ctxVariable.Context;
				if (context == null)
				{
					return;
				}

				ProgramExplorerContextTreeNode contextNode = ContextTreeNode(context);
				if (contextNode == null)
				{
					return;
				}

				if (contextNode.ContextVariablesNode == null)
				{
					contextNode.ContextVariablesNode = CreateFolderTreeNode(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_LocalVariables, contextNode);
				}
				m_contextVariablesNode = CreateVariableTreeNode(variable, contextNode.ContextVariablesNode);
			}
			// For .NET or COM object variables, matching handlers are linked and placed under the
			// variable, and plain function nodes in the local library named with the variable's
			// prefix are turned into handler nodes.
			Agilent.Vee.Services.IVariableInternal internalVariable = variable as Agilent.Vee.Services.IVariableInternal;
			// Select the DotNet Object if it has specific event handler. 
			if (internalVariable.IsDotNetObject || internalVariable.IsExternalCOMObject)
			{

				this.PopulateEventHandler(variable, (ProgramExplorerTreeNode)m_localLibraryNode, true);
				this.PopulateEventHandlerForNewAddedVariable(m_contextVariablesNode, (ProgramExplorerTreeNode)m_localLibraryNode);

			}
		}

		/// <summary>
		/// Repeats the handler linking of OnVariableAdded for a variable, using whatever node
		/// m_contextVariablesNode last held as the new variable node.
		/// </summary>
		private void UpdateEventHandler(Agilent.Vee.ObjectModel.IVariable variable)
		{

			Agilent.Vee.Services.IVariableInternal internalVariable = variable as Agilent.Vee.Services.IVariableInternal;
			// Select the DotNet Object if it has specific event handler. 
			if (internalVariable.IsDotNetObject || internalVariable.IsExternalCOMObject)
			{
				this.PopulateEventHandler(variable, (ProgramExplorerTreeNode)m_localLibraryNode, true);
				this.PopulateEventHandlerForNewAddedVariable(m_contextVariablesNode, (ProgramExplorerTreeNode)m_localLibraryNode);
			}
		}

		/// <summary>
		/// Removes a variable's node, found by reference equality within its owner's folder, and
		/// then removes any folder, library node or field that became empty. A variable whose node
		/// is not found returns without changes.
		/// </summary>
		void IProgramExplorerView.OnVariableDeleted(VariableEventArgs ea)
		{
			if (m_isSecuredLibrary)
			{
				return;
			}
			Agilent.Vee.ObjectModel.IVariable variable = ea.Variable;
			if (variable == null)
			{
				return;
			}

			ProgramExplorerVariableTreeNode node = null;
			ProgramExplorerFolderTreeNode folderNode = null;

			if (variable is Agilent.Vee.ObjectModel.IGlobalVariable)
			{
				foreach (ProgramExplorerVariableTreeNode varNode in m_globalVariablesNode.Nodes)
				{
					if (varNode.Variable == variable)
					{
						node = varNode;
						break;
					}
				}

				if (node == null)
				{
					return;
				}
				m_globalVariablesNode.Nodes.Remove(node);
				if (m_globalVariablesNode.Nodes.Count == 0)
				{
					// The globals folder is detached and the field cleared, so OnVariableAdded
					// builds a fresh folder next time.
					m_fileNode.Nodes.Remove(m_globalVariablesNode);
					m_globalVariablesNode = null;
				}
			}
			else if (variable is Agilent.Vee.ObjectModel.ILibraryVariable)
			{
				Agilent.Vee.ObjectModel.ILibraryVariable libVariable = variable as Agilent.Vee.ObjectModel.ILibraryVariable;

				ProgramExplorerLibraryTreeNode libNode = LibraryTreeNode(libVariable.Library);

				if (libNode == null)
				{
					return;
				}

				folderNode = libNode.LibraryVariablesNode;
				foreach (ProgramExplorerVariableTreeNode variableNode in folderNode.Nodes)
				{
					if (variableNode.Variable == variable)
					{
						node = variableNode;
						break;
					}
				}
				if (node == null)
				{
					return;
				}

				folderNode.Nodes.Remove(node);
				if (folderNode.Nodes.Count == 0)
				{
					libNode.Nodes.Remove(folderNode);
					libNode.LibraryVariablesNode = null;
				}

				// A library whose last child was its variables folder is removed from its parent
				// folder too.
				if (libNode.Nodes.Count == 0)
				{
					TreeNode parentNode = libNode.Parent;
					parentNode.Nodes.Remove(libNode);
				}
			}
			else // context variables
			{
				Agilent.Vee.ObjectModel.IContextVariable ctxVariable = variable as Agilent.Vee.ObjectModel.IContextVariable;

				// Variables of secured contexts are skipped, since those contexts have no nodes to
				// remove from.
				if (!ctxVariable.Context.IsSecured)
				{
					ProgramExplorerContextTreeNode contextNode = ContextTreeNode(ctxVariable.Context);
					if (contextNode == null)
					{
						return;
					}

					folderNode = contextNode.ContextVariablesNode;
					foreach (ProgramExplorerVariableTreeNode varNode in folderNode.Nodes)
					{
						if (varNode.Variable == variable)
						{
							node = varNode;
							break;
						}
					}
					if (node == null)
					{
						return;
					}

					folderNode.Nodes.Remove(node);
					if (folderNode.Nodes.Count == 0)
					{
						contextNode.Nodes.Remove(folderNode);
						contextNode.ContextVariablesNode = null;
					}
				}
			}
		}

		/// <summary>
		/// The main user object goes under the root; other user objects go under their context's
		/// node if it can be found; any other object kind is ignored.
		/// </summary>
		void IProgramExplorerView.OnContextVeeObjectAdded(VeeObjectEventArgs ea)
		{
			Agilent.Vee.ObjectModel.IVeeObject veeObject = ea.VeeObject;
			Agilent.Vee.ObjectModel.IMainUserObject mainObject = veeObject as Agilent.Vee.ObjectModel.IMainUserObject;
			if (mainObject != null)
			{
				this.CreateMainUserObjectTreeNode(mainObject, m_fileNode);
			}
			else
			{
				Agilent.Vee.ObjectModel.IUserObject userObject = veeObject as Agilent.Vee.ObjectModel.IUserObject;

				if (userObject != null)
				{
					Agilent.Vee.ObjectModel.IContext context = userObject.Context;
					ProgramExplorerVeeObjectTreeNode treeNode = this.VeeObjectTreeNode(context);

					if (treeNode != null)
					{
						this.CreateUserObjectTreeNode(userObject, treeNode);
					}
				}
			}
		}

		void IProgramExplorerView.OnContextVeeObjectDeleted(VeeObjectEventArgs ea)
		{
			Agilent.Vee.ObjectModel.IVeeObject veeObject = ea.VeeObject;
			// Removing the node also removes its whole subtree.
			ProgramExplorerVeeObjectTreeNode deletedNode = ProgramExplorerSearchableTreeNode.VeeObjectTreeNode(m_treeView.Nodes, veeObject);

			if (deletedNode != null)
			{
				deletedNode.Remove();
			}
		}

		/// <summary>
		/// Text and Name are both set because Name is the key used by Find and ContainsKey
		/// elsewhere; removing and adding the node back under its parent lets the sorter re-place
		/// it.
		/// </summary>
		void IProgramExplorerView.OnVeeObjectRenamed(VeeObjectEventArgs ea)
		{
			TreeNodeCollection treeNode = m_treeView.Nodes;
			Agilent.Vee.ObjectModel.IVeeObject obj = ea.VeeObject;
			string oldTitle = null;

			ProgramExplorerVeeObjectTreeNode renamedNode = ProgramExplorerSearchableTreeNode.VeeObjectTreeNode(treeNode, obj);

			if (renamedNode != null)
			{
				oldTitle = renamedNode.Text;
				string title = obj.Title;
				renamedNode.Text = title;
				renamedNode.Name = title;

				//sort the node alphabetically
				ProgramExplorerTreeNode node = renamedNode.Parent as
					ProgramExplorerTreeNode;
				renamedNode.Remove();
				node.Nodes.Add(renamedNode);
				VeerunNativeMethods.workspaceHighlightActiveWindow();
			}

			//only change the names of those user functions under local library folder
			UserFunction uf = obj as Agilent.Vee.Services.UserFunction;
			bool isEventHandler = false;
			if (uf != null)
			{

				isEventHandler = uf.IsValidEventHandler;

				// Handler nodes are rebuilt in the event-handler folder; other functions are
				// passed to CreateUserFunctionTreeNode, which adds nothing when a direct child of
				// the local library already has the same key, and the renamed node is then removed
				// only if it is an event-handler node.
				if (isEventHandler)
				{
					m_localLibraryNode.Nodes.Remove(renamedNode);
					this.CreateEventHandlerTreeNode(uf, m_localLibraryNode);
				}
				else//normal function or private function
				{
					this.CreateUserFunctionTreeNode(uf, m_localLibraryNode);
					this.RemoveEventHandlerNode(renamedNode);

				}
			}

			foreach (ProgramExplorerTreeNode childNode in this.m_fileNode.Nodes)
			{

				if (childNode == m_importedLibraryNode || childNode == m_remoteLibraryNode
					|| childNode == m_compiledLibraryNode)
				{
					continue;
				}
				// For handlers, each matching object variable loses the single node with the old
				// title, if exactly one is found, and gets a fresh handler node; for other
				// functions, handler nodes that refer to this object are removed from every
				// event-handler folder.
				if (isEventHandler == true)
				{
					TreeNode[] variableNodes = childNode.Nodes.Find(uf.TargetObjectName, true);
					foreach (TreeNode node in variableNodes)
					{
						ProgramExplorerVariableTreeNode variableNode = node as ProgramExplorerVariableTreeNode;
						if (variableNode != null)
						{
							Agilent.Vee.Services.IVariableInternal internalVariable = variableNode.Variable as Agilent.Vee.Services.IVariableInternal;
							// Select the DotNet Object if it has specific event handler. 
							if (internalVariable.IsDotNetObject || internalVariable.IsExternalCOMObject)
							{
								TreeNode[] events = node.Nodes.Find(oldTitle, true);
								if (events.Length == 1)
								{
									events[0].Remove();
								}

								this.CreateEventHandlerTreeNode(uf, variableNode);
							}
						}
					}
				}

				else
				{
					TreeNode[] nodes = childNode.Nodes.Find(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_EventHandler, true);

					foreach (TreeNode target in nodes)
					{
						ProgramExplorerFolderTreeNode eventFolderNode = (ProgramExplorerFolderTreeNode)target;

						foreach (ProgramExplorerVeeObjectTreeNode eventHandler in eventFolderNode.Nodes)
						{
							Agilent.Vee.ObjectModel.IVeeObject vObj = eventHandler.VeeObject;

							if (obj == vObj)
							{
								RemoveEventHandlerNode(eventHandler);
								break;
							}
						}
					}
				}

			}

			// Finally handler nodes are added under any variables named after the target object
			// that still lack them.
			if (uf != null && uf.IsValidEventHandler)
			{
				this.PopulateEventHandler(uf.TargetObjectName, (ProgramExplorerTreeNode)m_localLibraryNode, true);
			}
		}

		/// <summary>
		/// Shown after a drag from the tree: the strip is chosen by the dragged node's type and
		/// opened at the current mouse position; nothing is shown unless a drag has set the flag.
		/// </summary>
		void IProgramExplorerView.ShowDragDropContextMenu()
		{
			if (m_isContextMenuOpened == false)
			{
				return;
			}
			if (m_dragNode is ProgramExplorerUserFunctionTreeNode)
			{
				m_userFunctionContextMenuStrip.Show(Control.MousePosition);
			}
			if (m_dragNode is ProgramExplorerFunctionTreeNode)
			{
				m_functionContextMenuStrip.Show(Control.MousePosition);
			}
			if (m_dragNode is ProgramExplorerVariableTreeNode)
			{
				m_variableContextMenuStrip.Show(Control.MousePosition);
			}


		}

		void IProgramExplorerView.RefreshLocalUserFunction(String variableName)
		{
			this.RefreshLocalUserFunction(variableName);
		}
		/// <summary>
		/// Only a single selected context node other than the main object can be renamed; label
		/// editing is switched on here and back off by clicks, command updates and AfterLabelEdit.
		/// </summary>
		void IProgramExplorerView.RenameVeeObjectNode()
		{
			ProgramExplorerContextTreeNode node = m_treeView.SelectedNode as ProgramExplorerContextTreeNode;
			if (node is  ProgramExplorerMainUserObjectTreeNode)
			{
				return;
			}

			if (node != null && m_treeView.SelectedNodes.Count == 1)
			{
				m_treeView.LabelEdit = true;

				if (node.IsEditing == false)
				{
					node.BeginEdit();
				}
			}
		}
		#endregion

		#region Helper Function Section
		/// <summary>
		/// Returns null for null or non-function nodes; for function nodes the context is the
		/// function itself, and a null context asserts in debug builds.
		/// </summary>
		static Agilent.Vee.ObjectModel.IUserFunction ConvertToIUserFunction(ProgramExplorerTreeNode ufNode)
		{
			if (ufNode == null)
			{
				return null;
			}

			if (!(ufNode is ProgramExplorerUserFunctionTreeNode))
			{
				return null;
			}

			ProgramExplorerContextTreeNode temp = ufNode as ProgramExplorerContextTreeNode;

			Agilent.Vee.ObjectModel.IContext context = temp.Context;
			if (context == null)
			{
				Debug.Fail("Only UserFunction have Context.");

				return null;
			}

			Agilent.Vee.ObjectModel.IUserFunction uf = context as Agilent.Vee.ObjectModel.IUserFunction;

			return uf;

		}


		/// <summary>
		/// Finds variable nodes named variableName anywhere under targetNode and collects function
		/// nodes directly under handlerNode whose name starts with variableName plus "_", ignoring
		/// case. Example: for "timer1", "Timer1_Tick" matches because "timer1_tick" starts with
		/// "timer1_", while "timer10_Tick" does not.
		/// </summary>
		private void PopulateEventHandlerInternal(ProgramExplorerTreeNode handlerNode, string variableName, ProgramExplorerTreeNode targetNode, bool init)
		{
			if (handlerNode == null)
			{
				return;
			}

			TreeNode[] targetVariables = targetNode.Nodes.Find(variableName, true);
			if (targetVariables.Length == 0)
			{
				return;
			}
			Collection<ProgramExplorerUserFunctionTreeNode> nodes = new Collection<ProgramExplorerUserFunctionTreeNode>();

			foreach (ProgramExplorerTreeNode node in handlerNode.Nodes)
			{
				ProgramExplorerUserFunctionTreeNode ufNode = node as ProgramExplorerUserFunctionTreeNode;
				if (ufNode != null && node.Name.ToLower().IndexOf(variableName.ToLower() + "_") == 0)
				{
					nodes.Add(ufNode);
				}
			}

			if (nodes.Count == 0)
			{
				return;
			}

			foreach (TreeNode target in targetVariables)
			{
				ProgramExplorerTreeNode targetNode2 = (ProgramExplorerTreeNode)target;
				// With init set, variables that already have an event-handler folder are skipped,
				// so repeated calls do not add duplicate handler nodes.
				if (init)
				{
					ProgramExplorerTreeNode handler = ProgramExplorerSearchableTreeNode.EventHandlerTreeNode(targetNode2);

					if (handler != null)
					{
						continue;
					}
				}

				ProgramExplorerVariableTreeNode variableNode = targetNode2 as ProgramExplorerVariableTreeNode;
				if (variableNode != null)
				{
					Debug.Assert(variableNode.Variable is Agilent.Vee.Services.IVariableInternal);
					Agilent.Vee.Services.IVariableInternal internalVariable = variableNode.Variable as Agilent.Vee.Services.IVariableInternal;
					// Select the DotNet Object if it has specific event handler. 
					if (internalVariable.IsDotNetObject || internalVariable.IsExternalCOMObject)
					{
						foreach (ProgramExplorerUserFunctionTreeNode eventHandlerNode in nodes)
						{
							Agilent.Vee.Services.UserFunction uf = eventHandlerNode.UserFunction as Agilent.Vee.Services.UserFunction;
							// The name check here is case-sensitive, unlike the prefix match
							// above; only imported private handlers are left out.
							if (uf.IsValidEventHandler && uf.TargetObjectName == variableNode.Variable.Name)
							{

								if (!uf.IsPrivate || !uf.IsImported)
								{
									this.CreateEventHandlerTreeNode2(uf, targetNode2);
								}
								// With init set, only the first matching handler is added per
								// variable.
								if (init)
								{
									break;
								}

							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Links the model only and creates no nodes: for a .NET or COM variable each valid handler
		/// whose target name equals the variable name, ignoring case, is added to the variable once
		/// and the variable to the handler's associations once. An empty source list returns at
		/// once.
		/// </summary>
		private static void PopulateEventHandlerCollection(Agilent.Vee.ObjectModel.IVariable variable, System.Collections.Generic.IList<Agilent.Vee.ObjectModel.IFunction> handlerSources)
		{
			if (handlerSources.Count == 0)
			{
				return;
			}
			Agilent.Vee.Services.IVariableInternal internalVariable = variable as Agilent.Vee.Services.IVariableInternal;

			if (!internalVariable.IsDotNetObject && !internalVariable.IsExternalCOMObject)
			{
				return;
			}

			foreach (IFunction function in handlerSources)
			{
				string variableName = variable.Name;
				Agilent.Vee.Services.UserFunction uf = function as Agilent.Vee.Services.UserFunction;
				if (uf.TargetObjectName.Equals(variableName, StringComparison.OrdinalIgnoreCase))
				{
					Agilent.Vee.ObjectModel.IUserFunction userFunction = uf;
					if (uf.IsValidEventHandler && !internalVariable.AssignedEventHandlers.Contains(userFunction))
					{
						internalVariable.AddEventHandler(userFunction);
						if (!uf.AssociatedVariables.Contains(variable))
						{
							uf.AddAssociatedVariable(variable);
						}
					}
				}
			}
		}

		/// <summary>
		/// Links a variable to handler functions found in the tree. When the source is the local
		/// library, its direct children with the name prefix are linked both ways; then the
		/// source's event-handler folder is searched and its matching functions are added to the
		/// variable only.
		/// </summary>
		private void PopulateEventHandlerCollection(Agilent.Vee.ObjectModel.IVariable variable, ProgramExplorerTreeNode handlerSources)
		{
			if (handlerSources == null)
			{
				return;

			}

			Agilent.Vee.Services.IVariableInternal internalVariable = variable as Agilent.Vee.Services.IVariableInternal;

			if (!internalVariable.IsDotNetObject && !internalVariable.IsExternalCOMObject)
			{
				return;
			}

			if ((handlerSources is ProgramExplorerLibraryTreeNode) && (handlerSources == m_localLibraryNode))
			{
				foreach (TreeNode node in handlerSources.Nodes)
				{
					string variableName = variable.Name.ToLower();
					if (node.Name.ToLower().IndexOf(variableName + "_") == 0)
					{
						Agilent.Vee.Services.UserFunction uf = ConvertToIUserFunction(node as ProgramExplorerTreeNode) as Agilent.Vee.Services.UserFunction;
						if (uf.IsValidEventHandler && uf.TargetObjectName == variable.Name)
						{
							if (!internalVariable.AssignedEventHandlers.Contains(uf))
							{
								internalVariable.AddEventHandler(uf);
							}

							if (!uf.AssociatedVariables.Contains(variable))
							{
								uf.AddAssociatedVariable(variable);
							}

						}
					}
				}
			}

			handlerSources = ProgramExplorerSearchableTreeNode.EventHandlerTreeNode(handlerSources);

			if (handlerSources == null)
			{
				return;
			}

			foreach (TreeNode node in handlerSources.Nodes)
			{
				string variableName = variable.Name.ToLower();
				if (node.Name.ToLower().IndexOf(variableName + "_") == 0)
				{
					Agilent.Vee.Services.UserFunction uf = ConvertToIUserFunction(node as ProgramExplorerTreeNode) as Agilent.Vee.Services.UserFunction;
					if (uf != null && uf.IsValidEventHandler && uf.TargetObjectName == variable.Name)
					{
						if (!internalVariable.AssignedEventHandlers.Contains(uf))
						{
							internalVariable.AddEventHandler(uf);
						}
					}
				}
			}
		}

		/// <summary>
		/// Handler nodes in the local library whose function targets variableName, ignoring case,
		/// but is no longer a valid handler are turned back into plain or private function nodes,
		/// and the handler folder is removed when it empties.
		/// </summary>
		private void RefreshLocalUserFunction(String variableName)
		{
			ProgramExplorerTreeNode eventHandler = ProgramExplorerSearchableTreeNode.EventHandlerTreeNode(m_localLibraryNode);
			ProgramExplorerTreeNode selectedNode = this.m_treeView.SelectedNode;

			Collection<ProgramExplorerEventHandlerTreeNode> nodes = new Collection<ProgramExplorerEventHandlerTreeNode>();

			if (eventHandler == null)
			{
				return;
			}

			foreach (ProgramExplorerTreeNode node in eventHandler.Nodes)
			{
				ProgramExplorerEventHandlerTreeNode handlerNode = node as ProgramExplorerEventHandlerTreeNode;
				if (handlerNode != null)
				{
					Agilent.Vee.Services.UserFunction uf = handlerNode.EventHandler as Agilent.Vee.Services.UserFunction;
					if (uf.TargetObjectName.Equals(variableName, StringComparison.OrdinalIgnoreCase) && !uf.IsValidEventHandler)
					{
						nodes.Add(handlerNode);
					}
				}
			}

			if (nodes.Count == 0)
			{
				return;
			}
			ProgramExplorerTreeNode newNode;
			this.m_treeView.BeginUpdate();

			foreach (ProgramExplorerEventHandlerTreeNode handlerNode in nodes)
			{
				Agilent.Vee.Services.UserFunction uf = handlerNode.UserFunction as Agilent.Vee.Services.UserFunction;
				if (uf.IsPrivate)
				{
					newNode = this.CreatePrivateUserFunctionTreeNode(handlerNode.UserFunction, m_localLibraryNode);
				}
				else
				{
					newNode = this.CreateUserFunctionTreeNode(handlerNode.UserFunction, m_localLibraryNode);
				}
				// If the old node was selected, the selection moves to its replacement before the
				// old node is removed.
				if (selectedNode != null && selectedNode.Equals(handlerNode) == true)
				{
					// the new node is selected after the old one has been removed from the tree view.
					selectedNode = newNode;
				}

				handlerNode.Remove();
			}

			if (eventHandler.Nodes.Count == 0)
			{
				eventHandler.Remove();
			}

			this.m_treeView.EndUpdate();
			// Selection is restored after EndUpdate, then the native workspace highlights its
			// active window.
			this.m_treeView.SelectedNode = selectedNode;
			VeerunNativeMethods.workspaceHighlightActiveWindow();
		}

		/// <summary>
		/// Model linking runs before the tree update, and non-object variables stop at the first
		/// check.
		/// </summary>
		private void PopulateEventHandler(Agilent.Vee.ObjectModel.IVariable variable, ProgramExplorerTreeNode handlerSources, bool init)
		{
			Agilent.Vee.Services.IVariableInternal internalVariable = variable as Agilent.Vee.Services.IVariableInternal;
			// Select the DotNet Object if it has specific event handler. 
			if (!internalVariable.IsDotNetObject && !internalVariable.IsExternalCOMObject)
			{
				return;
			}


			this.PopulateEventHandlerCollection(variable, handlerSources);
			this.PopulateEventHandler(variable.Name, handlerSources, init);
		}

		/// <summary>
		/// handlerSources may be the event-handler folder itself or a node that contains one; the
		/// variable nodes are always searched under the local library, so nothing happens while
		/// that node does not exist.
		/// </summary>
		private void PopulateEventHandler(string variableName, ProgramExplorerTreeNode handlerSources, bool init)
		{
			if (handlerSources == null)
			{
				return;
			}
			TreeNode eventHandler = null;
			if (handlerSources is ProgramExplorerFolderTreeNode && handlerSources.Name.Equals(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_EventHandler))
			{
				eventHandler = handlerSources;
			}
			else
			{
				eventHandler = ProgramExplorerSearchableTreeNode.EventHandlerTreeNode(handlerSources);
			}

			if (m_localLibraryNode != null)
			{
				this.PopulateEventHandlerInternal(eventHandler as ProgramExplorerTreeNode, variableName, m_localLibraryNode, init);
			}
		}

		/// <summary>
		/// Variant with an explicit place to search for variable nodes; a null source or target
		/// ends the call.
		/// </summary>
		private void PopulateEventHandler(Agilent.Vee.ObjectModel.IVariable variable, ProgramExplorerTreeNode handlerSources,
			ProgramExplorerTreeNode targetNode, bool init)
		{
			if (handlerSources == null)
			{
				return;
			}
			if (targetNode == null)
			{
				return;
			}

			Agilent.Vee.Services.IVariableInternal internalVariable = variable as Agilent.Vee.Services.IVariableInternal;
			// Select the DotNet Object if it has specific event handler. 
			if (!internalVariable.IsDotNetObject && !internalVariable.IsExternalCOMObject)
			{
				return;
			}
			ProgramExplorerTreeNode eventHandler = ProgramExplorerSearchableTreeNode.EventHandlerTreeNode(handlerSources);
			this.PopulateEventHandlerInternal(eventHandler, variable.Name, targetNode, init);
		}

		/// <summary>
		/// Function nodes directly under variableScope whose names start with the variable's name
		/// plus "_" are converted into handler nodes. Example: for variable "btn", a valid handler
		/// "btn_Click" under the local library gets a handler node under the variable and one in
		/// the library's event-handler folder, and the plain node is removed.
		/// </summary>
		private void PopulateEventHandlerForNewAddedVariable(ProgramExplorerVariableTreeNode variable, ProgramExplorerTreeNode variableScope)
		{
			if (variableScope == null)
			{
				return;
			}

			Agilent.Vee.Services.IVariableInternal internalVariable = variable.Variable as Agilent.Vee.Services.IVariableInternal;
			// Select the DotNet Object if it has specific event handler. 
			if (!internalVariable.IsDotNetObject && !internalVariable.IsExternalCOMObject)
			{
				return;
			}
			Collection<ProgramExplorerUserFunctionTreeNode> nodes = new Collection<ProgramExplorerUserFunctionTreeNode>();

			string variableName = variable.Name.ToLower();
			foreach (ProgramExplorerTreeNode node in variableScope.Nodes)
			{
				ProgramExplorerUserFunctionTreeNode ufNode = node as ProgramExplorerUserFunctionTreeNode;
				if (ufNode != null && node.Name.ToLower().IndexOf(variableName + "_") == 0)
				{
					nodes.Add(ufNode);
				}
			}

			if (nodes.Count == 0)
			{
				return;
			}

			this.m_treeView.BeginUpdate();

			foreach (ProgramExplorerUserFunctionTreeNode node in nodes)
			{
				//there may be some nonuserFunctionNode with the name eventHandlerName, such
				//as UserObject node, deal with that case
				Agilent.Vee.Services.IVeeObjectInternal internalObj = ConvertToIUserFunction(node) as Agilent.Vee.Services.IVeeObjectInternal;
				// Candidates with no function behind them, such as other node kinds with a
				// matching name, are skipped.
				if (internalObj == null)
				{
					continue;
				}

				Agilent.Vee.Services.UserFunction uf = node.UserFunction as Agilent.Vee.Services.UserFunction;
				if (uf.IsValidEventHandler)//user function with event specific
				{
					// The loop stops at the first candidate that already has an event-handler
					// folder under it, leaving the remaining candidates unchanged.
					if (ProgramExplorerSearchableTreeNode.EventHandlerTreeNode(node) != null)
					{
						break;
					}

					this.CreateEventHandlerTreeNode(node.UserFunction, variable);
					this.CreateEventHandlerTreeNode(node.UserFunction, variableScope);
					node.Parent.Nodes.Remove(node);
				}
			}

			this.m_treeView.EndUpdate();
		}

		/// <summary>
		/// Nodes that are not event-handler nodes become null in the cast and are ignored by the
		/// overload below.
		/// </summary>
		private void RemoveEventHandlerNode(ProgramExplorerTreeNode eventHandler)
		{
			RemoveEventHandlerNode(eventHandler as ProgramExplorerEventHandlerTreeNode);
		}

		private void RemoveEventHandlerNode(ProgramExplorerEventHandlerTreeNode eventHandler)
		{
			if (eventHandler == null)
			{
				return;
			}

			// The parent and the grandparent variable node are captured before any removal,
			// because removing the folder clears its Parent.
			ProgramExplorerTreeNode eventNode = eventHandler.Parent as ProgramExplorerTreeNode;
			Debug.Assert(eventNode != null);
			ProgramExplorerVariableTreeNode varNode = eventNode.Parent as ProgramExplorerVariableTreeNode;

			eventNode.Nodes.Remove(eventHandler);
			// Only a folder with the event-handler text is removed when emptied, so other parents
			// stay even without children.
			if (eventNode.Nodes.Count == 0 && eventNode.Text.Equals(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_EventHandler))
			{
				eventNode.Remove();
			}

			if (varNode != null)
			{
				if (eventNode.Nodes.Count == 0)
				{
					varNode.Nodes.Remove(eventNode);
				}
				// After removal, handlers are matched again for the owning variable across the
				// main object's local-variables folder, which needs m_rootContext.
				this.PopulateEventHandler(varNode.Variable, m_localLibraryNode, m_rootContext.ContextVariablesNode, true);
			}
		}

		#endregion

		#region Control's Property

		/// <summary>
		/// Return the Selected Node
		/// </summary>
		ProgramExplorerTreeNode IProgramExplorerView.SelectedNode
		{
			get
			{
				return m_treeView.SelectedNode;
			}
		}

		/// <summary>
		/// Return the dragged or right-clicked Node
		/// </summary>
		ProgramExplorerTreeNode IProgramExplorerView.DragNode
		{
			get
			{
				return m_dragNode;
			}
		}

		Agilent.Vee.Ide.Utilities.MultipleSelectionTreeView<ProgramExplorerTreeNode> IProgramExplorerView.TreeView
		{
			get
			{
				return m_treeView;
			}
		}

		/// <summary>
		/// The root shows the file name without folder or extension; for example "Demo.vee" becomes
		/// "Demo".
		/// </summary>
		void IProgramExplorerView.OnSourceFileChanged(string newName)
		{
			m_fileNode.Text = Path.GetFileNameWithoutExtension(newName);
		}

		void IProgramExplorerView.OnNPortDeviceHighlighted(ProgramExplorerVeeObjectEventArgs ea)
		{
			if (m_wantUpdateTreeview == false)
			{
				return;
			}
			// Brings the highlighted object's node into view by expanding its parent; the node is
			// selected only while the tree view's own SuspendTreeViewUpdate is false.
			ProgramExplorerVeeObjectTreeNode node = this.VeeObjectTreeNode(ea.IVeeObject);
			if (node == null)
			{
				return;
			}
			node.Parent.Expand();
			if (m_treeView.SuspendTreeViewUpdate == false)
			{
				m_treeView.SelectedNode = node;
			}
		}
		#endregion
		#endregion


		#region treeview events

		private void m_treeView_KeyDown(object sender, KeyEventArgs ea)
		{
			ProgramExplorerTreeNode node = m_treeView.SelectedNode;
			if (node == null)
			{
				return;
			}

			// The handler is copied to a local before the null check so the event is raised on the
			// list read at that moment; nothing is raised without a selected node.
			EventHandler<ProgramExplorerTreeNodeKeyDownEventArgs> handler = TreeViewNodeKeyDownEvent;
			if (handler != null)
			{
				ProgramExplorerTreeNodeKeyDownEventArgs args = new ProgramExplorerTreeNodeKeyDownEventArgs(node, ea);
				handler(sender, args);
			}
		}

		private void m_treeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs ea)
		{
			EventHandler<ProgramExplorerTreeNodeMouseClickEventArgs> handler = TreeViewNodeMouseDoubleClick;
			if (handler != null)
			{
				// The selected node is reported rather than the clicked one, with -1, -1 standing
				// for no position.
				ProgramExplorerTreeNode node = ((IProgramExplorerView)this).SelectedNode;
				ProgramExplorerTreeNodeMouseClickEventArgs args = new ProgramExplorerTreeNodeMouseClickEventArgs(node, -1, -1);
				handler(sender, args);
			}
		}

		private void m_treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs ea)
		{
			// Any click ends an open label edit, keeping the new text, and switches label editing
			// off.
			if (m_treeView.SelectedNode != null)
			{
				m_treeView.SelectedNode.EndEdit(false);
			}
			m_treeView.LabelEdit = false;

			if (ea.Clicks == 1 && ea.Button == MouseButtons.Right)
			{
				EventHandler<ProgramExplorerTreeNodeMouseClickEventArgs> handler = TreeViewNodeMouseClick;
				if (handler != null)
				{
					// m_dragNode is set only when someone subscribes to TreeViewNodeMouseClick,
					// just before the event is raised.
					m_dragNode = ea.Node as ProgramExplorerTreeNode;
					ProgramExplorerTreeNodeMouseClickEventArgs args = new ProgramExplorerTreeNodeMouseClickEventArgs(m_dragNode, ea.X, ea.Y);
					handler(sender, args);
				}
			}
		}

		private void m_treeView_BeforeExpanded(object sender, TreeViewCancelEventArgs ea)
		{
			ProgramExplorerTreeNode node = ea.Node as ProgramExplorerTreeNode;
			// During a double click, expansion of context and variable nodes is cancelled, since
			// the double click opens them instead; the rest of the handler still runs.
			if (m_treeView.IsDoubleClick)
			{
				if (node is ProgramExplorerContextTreeNode || node is ProgramExplorerVariableTreeNode)
				{
					ea.Cancel = true;
				}
			}

			if (node == null)
			{
				return;
			}

			// Expanding a local-variables folder fills in handler nodes for each .NET or COM
			// variable in it.
			if (node.Name.Equals(Agilent.Vee.Ide.Properties.Resources.ProgramExplorer_LocalVariables))
			{
				foreach (ProgramExplorerVariableTreeNode variableNode in node.Nodes)
				{
					Agilent.Vee.Services.IVariableInternal internalVariable = variableNode.Variable as Agilent.Vee.Services.IVariableInternal;
					// Select the DotNet Object if it has specific event handler. 
					if (internalVariable.IsDotNetObject || internalVariable.IsExternalCOMObject)
					{
						this.PopulateEventHandler(variableNode.Variable, (ProgramExplorerTreeNode)m_localLibraryNode, node, true);
					}
				}
			}
			else if (node.Parent is ProgramExplorerVariableTreeNode)
			{
				ProgramExplorerVariableTreeNode parentVariableNode = node.Parent as ProgramExplorerVariableTreeNode;
				Agilent.Vee.ObjectModel.IVariable variable = parentVariableNode.Variable;
				m_treeView.BeginUpdate();
				this.PopulateEventHandler(variable, (ProgramExplorerTreeNode)m_localLibraryNode, node.Parent.Parent as ProgramExplorerTreeNode, false);
				m_treeView.EndUpdate();
			}
		}

		private void m_treeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			ProgramExplorerContextTreeNode node = e.Node as ProgramExplorerContextTreeNode;
			// A null label means the edit was cancelled or left unchanged, so the edit is ended
			// without applying it; non-context nodes are never renamed.
			if (node == null || e.Label == null)
			{
				e.Node.EndEdit(true);
				return;
			}

			Agilent.Vee.Services.Context context = node.Context as Agilent.Vee.Services.Context;
			IntPtr devicePtr = context.NPortDevicePtr;
			// The rename is done in the native runtime through the context's device pointer; the
			// node is then looked up again by context and re-added to its parent so the sorter
			// places it.
			VeerunNativeMethods.contextRename(devicePtr, e.Label);
			e.Node.EndEdit(false);
			m_treeView.LabelEdit = false;

			//sort the node alphabetically
			node = ProgramExplorerSearchableTreeNode.ContextTreeNode(m_treeView.Nodes, context);
			if (node == null)
			{
				return;
			}
			ProgramExplorerTreeNode parentNode = node.Parent as ProgramExplorerTreeNode;
			node.Remove();
			parentNode.Nodes.Add(node);
			VeerunNativeMethods.workspaceHighlightActiveWindow();
		}

		private void m_treeView_ItemDrag(object sender, ItemDragEventArgs e)
		{
			m_dragNode = e.Item as ProgramExplorerTreeNode;
			// Dragging is ignored while several nodes are selected.
			if (m_treeView.SelectedNodes.Count > 1)
			{
				return;
			}

			if (m_dragNode is ProgramExplorerFunctionTreeNode
				|| m_dragNode is ProgramExplorerUserFunctionTreeNode
				|| m_dragNode is ProgramExplorerVariableTreeNode)
			{
				ProgramExplorerUserFunctionTreeNode ufNode = m_dragNode as ProgramExplorerUserFunctionTreeNode;
				// Imported private functions cannot be dragged.
				if (ufNode != null && ufNode.UserFunction.IsImported && ufNode.UserFunction.IsPrivate)
				{
					return;
				}
				// The flag is set before the native drag starts so ShowDragDropContextMenu, which
				// checks it, shows the menu after the drop.
				m_isContextMenuOpened = true;
				VeerunNativeMethods.echoBoxDoDragDrop();
			}
		}

		private void BarManager_CommandUpdate(object sender, BarCommandLinkEventArgs e)
		{
			if (m_treeView.SelectedNode == null)
			{
				return;
			}
			// Ends the edit keeping the typed text and switches label editing off whenever a
			// command bar updates.
			m_treeView.SelectedNode.EndEdit(false);
			m_treeView.LabelEdit = false;
		}

		private void m_treeView_BeforeCollapse(object sender, TreeViewCancelEventArgs ea)
		{
			// Folder and library nodes may always collapse; the root document node refuses a
			// user-initiated collapse, and any other node refuses to collapse during a double
			// click.
			if (ea.Node is ProgramExplorerFolderTreeNode
				|| ea.Node is ProgramExplorerLibraryTreeNode)
			{
				return;
			}
			if(	 ea.Node is ProgramExplorerDocumentTreeNode && ea.Action == TreeViewAction.Collapse)
			{
				ea.Cancel = true;
			}
			if (m_treeView.IsDoubleClick)
			{
				ea.Cancel = true;
			}
		}
		#endregion

		#region context menu events

		/// <summary>
		/// Each menu item runs its MenuCommands generator and clears the flag, so the menu does not
		/// show again until the next drag.
		/// </summary>
		private void m_userFunctionCallToolStripMenuItem_Click(object sender, EventArgs e)
		{
			MenuCommands.GenerateUserFunctionCallObject();
			m_isContextMenuOpened = false;
		}

		private void m_userFunctionIfThenElseCallToolStripMenuItem_Click(object sender, EventArgs e)
		{
			MenuCommands.GenerateUserFunctionIfThenElseObject();
			m_isContextMenuOpened = false;
		}

		private void m_userFunctionShowPanelToolStripMenuItem_Click(object sender, EventArgs e)
		{
			MenuCommands.GenerateUserFunctionShowPanelObject();
			m_isContextMenuOpened = false;
		}

		private void m_userFunctionHidePanelToolStripMenuItem_Click(object sender, EventArgs e)
		{
			MenuCommands.GenerateUserFunctionHidePanelObject();
			m_isContextMenuOpened = false;
		}

		private void m_userFunctionFormulaCallToolStripMenuItem_Click(object sender, EventArgs e)
		{
			MenuCommands.GenerateUserFunctionFormulaObject();
			m_isContextMenuOpened = false;
		}

		private void m_functionGenerateCallToolStripMenuItem_Click(object sender, EventArgs e)
		{
			MenuCommands.GenerateFunctionCallObject();
			m_isContextMenuOpened = false;
		}

		private void m_functionGenerateFormulaToolStripMenuItem_Click(object sender, EventArgs e)
		{
			MenuCommands.GenerateFunctionFormulaObject();
			m_isContextMenuOpened = false;
		}

		private void m_functionGenerateIfThenElseToolStripMenuItem_Click(object sender, EventArgs e)
		{
			MenuCommands.GenerateFunctionIfThenElseObject();
			m_isContextMenuOpened = false;
		}

		private void m_variableGetToolStripMenuItem_Click(object sender, EventArgs e)
		{
			MenuCommands.GenerateVariableGetObject();
			m_isContextMenuOpened = false;
		}

		private void m_variableSetToolStripMenuItem_Click(object sender, EventArgs e)
		{
			MenuCommands.GenerateVariableSetObject();
			m_isContextMenuOpened = false;
		}

		private void m_variableFormulaGetToolStripMenuItem_Click(object sender, EventArgs e)
		{
			MenuCommands.GenerateVariableFormulaGetObject();
			m_isContextMenuOpened = false;
		}

		private void m_variableFormulaSetToolStripMenuItem_Click(object sender, EventArgs e)
		{
			MenuCommands.GenerateVariableFormulaSetObject();
			m_isContextMenuOpened = false;
		}

		private void m_variableIfThenElseToolStripMenuItem_Click(object sender, EventArgs e)
		{
			MenuCommands.GenerateVariableIfThenElseObject();
			m_isContextMenuOpened = false;
		}

		/// <summary>
		/// Closing a strip without choosing an item also clears the flag.
		/// </summary>
		private void ContextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			m_isContextMenuOpened = false;
		}

		#endregion
	}
}
