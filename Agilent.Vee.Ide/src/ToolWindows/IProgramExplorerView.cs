using System;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.Ide.Utilities;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// View contract of the Program Explorer: a tree of the program (main, user functions,
    /// libraries, variables) that follows the model events the presenter passes on, and reports
    /// clicks and keys on its nodes.
    /// </summary>
    internal interface IProgramExplorerView
    {
        // Events
        event EventHandler<ProgramExplorerTreeNodeMouseClickEventArgs> TreeViewNodeMouseDoubleClick;
        event EventHandler<ProgramExplorerTreeNodeMouseClickEventArgs> TreeViewNodeMouseClick;
        event EventHandler<ProgramExplorerTreeNodeKeyDownEventArgs> TreeViewNodeKeyDownEvent;

        // Properties
        ProgramExplorerTreeNode SelectedNode { get; }
        /// <summary>
        /// The node last dragged or right-clicked.
        /// </summary>
        ProgramExplorerTreeNode DragNode { get; }
        MultipleSelectionTreeView<ProgramExplorerTreeNode> TreeView { get; }

        // Solution
        void OnSolutionOpened(SolutionEventArgs ea, ICommandBarManager commandBarManager);
        void OnSolutionClosed();
        void OnSolutionPrintRequested(SolutionPrintEventArgs ea);
        void OnSourceFileChanged(string newName);

        // Model changes
        void OnLibraryLoaded(LibraryEventArgs ea);
        void OnLibraryDeleted(LibraryEventArgs ea);
        void OnLocalLibraryUserFunctionAdded(UserFunctionEventArgs ea);
        void OnLocalLibraryUserFunctionDeleted(UserFunctionEventArgs ea);
        void OnVariableAdded(VariableEventArgs ea);
        void OnVariableDeleted(VariableEventArgs ea);
        void OnContextVeeObjectAdded(VeeObjectEventArgs ea);
        void OnContextVeeObjectDeleted(VeeObjectEventArgs ea);
        void OnVeeObjectRenamed(VeeObjectEventArgs ea);
        void OnDescriptionChanged(ProgramExplorerVeeObjectEventArgs ea);
        void OnPanelViewChanged(ProgramExplorerVeeObjectEventArgs ea);
        void OnPrivateAttributeChanged(ProgramExplorerVeeObjectEventArgs ea);
        void OnNPortDeviceHighlighted(ProgramExplorerVeeObjectEventArgs ea);
        void RefreshLocalUserFunction(string variableName);

        // User requests
        void OnTreeViewNodeMouseDoubleClick(ProgramExplorerTreeNodeMouseClickEventArgs args);
        void OnTreeViewNodeMouseClick(ProgramExplorerTreeNodeMouseClickEventArgs args);
        void OnTreeViewNodeKeyDownEvent(ProgramExplorerTreeNodeKeyDownEventArgs ea, ICommandBarManager commandBarManager);
        void ShowDragDropContextMenu();
        void RenameVeeObjectNode();
    }
}
