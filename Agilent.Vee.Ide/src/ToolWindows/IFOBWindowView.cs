/*
 * Declares what drives the function and object browser through its window: events carry the user's
 * selections and create requests out, and calls build the category tree, fill the function list
 * and set the description, buttons and title. Tree nodes come back from AddRootToCategory and
 * AddChildinCategory as opaque objects, which the caller keeps and passes back as rootNodeInView
 * to add, find or delete children under that node.
 */
using System;
using System.Collections.Generic;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// View contract of the function and object browser: a category tree, the function list of
    /// the selected category and its description. Tree nodes are handed out as plain objects that
    /// only the view reads.
    /// </summary>
    internal interface IFOBWindowView
    {
        // Events
        event EventHandler<CategrotyTreeEventArgs> CategrotyTreeAfterSelect;
        event EventHandler<FunctionListItemArgs> FunctionListItemSelected;
        event EventHandler<CategrotyTreeEventArgs> CategoryNodeExpanded;
        /// <summary>
        /// Each create request carries the function list item it applies to.
        /// </summary>
        event EventHandler<FunctionListItemArgs> CreateFormula;
        event EventHandler<FunctionListItemArgs> CreateGetFormula;
        event EventHandler<FunctionListItemArgs> CreateSetFormula;
        event EventHandler<FunctionListItemArgs> CreateCall;
        event EventHandler<FunctionListItemArgs> CreateSelect;
        event EventHandler<FunctionListItemArgs> CreateEvent;
        /// <summary>
        /// Unlike the create requests above, this one carries the category tree's arguments rather
        /// than a function list item.
        /// </summary>
        event EventHandler<CategrotyTreeEventArgs> CallDotNetBuilder;
        event EventHandler<FunctionListItemArgs> CopyToClipboard;
        event EventHandler<FunctionListItemArgs> CallHelp;
        event EventHandler CallF1Help;

        // Properties
        bool EventOnly { set; }

        // Category tree
        object AddRootToCategory(string nodeKey, string rootNodeText, string imageKey);
        /// <summary>
        /// Returns the new child, as the same kind of opaque object the other tree calls take.
        /// </summary>
        object AddChildinCategory(object rootNodeInView, string nodeKey, string childNodeText, string imageKey);
        void DeleteChildInCategoryByKey(object rootNodeInView, string childNodeKey);
        void DeleteAllChildren(object rootNodeInView);
        void ClearCategoryTree();
        object GetNodeByKeyList(List<string> keylist);
        object GetChildNodeNamed(object rootNodeInView, string childNodeName);
        void SelectItemInRootOfCategoryTree(int index);
        bool isRootNodeSelected(string rootNodeKey);
        void ExpandAllCategoryTree();

        // Function list
        void AddToFunctionList(string key, string itemText, string imageKey);
        void RemoveInFunctionList(string itemText);
        void RenameInFunctionList(string key, string newItemText, string imageKey);
        void ClearFunctionList();
        void SelectItemInFunctionList(int index);

        // Description, buttons, title and messages
        void UpdateDescription(String funcString, String desc);
        /// <summary>
        /// Sets the states of the buttons in one call, all packed into a single ushort value.
        /// </summary>
        void SetStatusOfButtons(ushort controlWord);
        void UpdateTitle(string titleName);
        void ShowContextMenu();
        bool GetContextMenuIsClicked();
        bool ShowEventHandlerMessage();
        void ShowAlreadyExistsMessage(string functionName);
    }
}
