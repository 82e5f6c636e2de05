using System;
using System.Windows.Forms;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// Defines the C# internal interface of Function Object Browser.
	/// </summary>
	public interface IFOBInternal
	{
		bool IsActivated();
		/// <summary>
		/// With shouldHaveGrandson set, the node is created so that it can be expanded before its
		/// children are added.
		/// </summary>
		void AddRootToCategory( string nodeName, string itemKey, string imageKey, bool shouldHaveGrandson );
		ICategoryNode GetRootInCategoryByName( string nodeName );
		ICategoryNode GetRootInCategoryByKey( string nodeKey );
		void AddChildToCategory( ICategoryNode root, string childName, string itemKey, string imageKey, bool shouldHaveGrandson );
		void DeleteChildNode( ICategoryNode root, string keyOfChildNode );
		ICategoryNode GetChildInCategoryByKey( ICategoryNode root, string childKey );
		/// <summary>
		/// Tree changes are bracketed: call BeginModifyCategoryTree, make the edits, then
		/// EndModifyCategoryTree with the root that changed.
		/// </summary>
		void BeginModifyCategoryTree( int modifyType );
		void EndModifyCategoryTree( ICategoryNode root );
		void AddToFunctionList( string key, string functionName, string imageKey, string newImageKey );
		/// <summary>
		/// Bulk additions to the function list go between this call and EndAddAllToFunctionList.
		/// </summary>
		void BeginAddAllToFunctionList();
		void EndAddAllToFunctionList();
		void EndUpdateDescription( string funcName, string desc );
		/// <summary>
		/// Each bit of the control word sets the state of one button.
		/// </summary>
		void SetStatusOfButtons( UInt16 controlWord );
		/// <summary>
		/// Single add, remove and rename operations open with this call and close with the matching
		/// End call that names the category node.
		/// </summary>
		void BeginModifyFunctionList();
		void EndAddToFunctionList( string keyOfCategoryNode );
		void EndRemoveInFunctionList( string keyOfCategoryNode );
		void EndRenameInFunctionList( string keyOfCategoryNode );
		void SetTitle( string titleName );
		void RaiseContextMenuEvent();
		/// <summary>
		/// Calls the <see cref="ContextMenuClicked"/> method from the
		/// client.
		/// </summary>
		bool RaiseContextMenuIsClicked();
		/// <summary>
		/// <returns><c>true</c> if the button on the event handler message box is set to
		/// yes, otherwise <c>false</c>.</returns>
		/// </summary>
		bool ShowEventHandlerMessageEvent();
		void ShowAlreadyExistsMessageEvent( string name );
		bool IsFirstTime();
		void RefreshFob();
	}
}
