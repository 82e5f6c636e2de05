using System;
using System.Collections;

namespace Agilent.Vee.Ide.Services
{

	/// <summary>
	/// Defines the C# internal interface of the Watch window.
	/// </summary>
	public interface IWatchWindowInternal
	{
		/// <summary>
		/// AddToTreeGridView() returns the new added node.
		/// </summary>
		IntPtr AddToTreeGridView( int aTreeGridView, IntPtr aParentVeeTreeNode, string aName, string aValue, string aType, bool readOnly );

		// DeleteAllValuesFromTreeView() deletes all the nodes in the TreeGridView
		void DeleteAllValuesFromTreeView( int aTreeGridView );

		/// <summary>
		/// Expanding a node that has a fake child is what fills in its real children.
		/// </summary>
		void ExpandNode( int aTreeGridView, IntPtr aTreeNode );

		/////////////////////////////////////////////////////////////////////////
		//  The following two functions can be used to add some special nodes
		//  for special purposes.  If those optional nodes already exist in the
		//  TreeGridView, just return the TGVNode corresponding to those nodes.
		//  Otherwise, create the node first, then return the TGVNode corresponding
		//  to those nodes:
		IntPtr GetOptionalRootNodeNamed( int aTreeGridView, string nodeName );
		/// <summary>
		/// Returns the existing child node when one has this name, otherwise creates it, so
		/// repeated calls do not add duplicates.
		/// </summary>
		IntPtr GetOptionalChildNodeNamed( IntPtr aParentTreeNode, string nodeName );

		/////////////////////////////////////////////////////////////////////////
		// DeleteRootNodeNamed() deletes the OptionNode in the
		// TreeGridView; as a matter of fact it deletes all the
		// root nodes with name

		void DeleteRootNodeNamed( int aTreeGridView, string nodeName );

		/////////////////////////////////////////////////////////////////////////
		// DeleteNodeAndReturnParentNode() delete node with all its child nodes
		// and return its parent node
		IntPtr DeleteNodeAndReturnParentNode( IntPtr aTreeNode );

		/////////////////////////////////////////////////////////////////////////
		//  GetNumberChildNodes() returns the number of the child nodes of the
		//  given node:
		int GetNumberChildNodes( IntPtr aTreeNode );

		/////////////////////////////////////////////////////////////////////////
		//  ModifyTreeNode() is used to modify node's value
		void ModifyTreeNode( IntPtr aTreeNode, string newValue, string newType, bool newReadOnly );

		/////////////////////////////////////////////////////////////////////////
		//  ModifyChildNodeValueByIndex() is used to modify node's value; this function
		//  is used to modify enum values
		void ModifyChildNodeValueByIndex( IntPtr aTreeNode, string newValue, int index );

		/////////////////////////////////////////////////////////////////////////
		//  ModifyTreeNodeName() is used to modify node's name
		void ModifyTreeNodeName( IntPtr aTreeNode, string newName );
		
		// TreeGridViewRefresh(aTreeGridView) refreshes TreeGridView
		void TreeGridViewRefresh( int aTreeGridView );
		
		/////////////////////////////////////////////////////////////////////////
		//  DeleteNodesBynames() collapse and delete all child nodes with matching
		//  given rootNode name and child node name
		void DeleteNodesBynames( int aTreeGridView, string rootNodeName, string childNodeName );

		// only delete the child nodes
		void DeleteChildNodes( IntPtr aExistingNodeGCHandle );
		
		// Query if the number of child nodes has been changed.
		bool NeedUpdateChildNode( IntPtr aParentVeeTreeNode );
		
		// Sets the flag that something has been changed.
		void SetNeedUpdateChildNodeFlag( IntPtr aParentVeeTreeNode, bool flag );
		
		/////////////////////////////////////////////////////////////////////////
		//  AddContainerToTreeGridView() will add a new Container node to the given aParentVeeTreeNode
		IntPtr AddContainerToTreeGridView( int aTreeGridView, IntPtr aParentVeeTreeNode, string aName, string aValue, string aType, bool readOnly, int dataType, int icontype );
		
		// HighlightItem() will turn off highlight of all items and highlight the matching item
		void HighlightItem( int aTreeGridView, string rootNodeName, string childNodeName );
		
		/////////////////////////////////////////////////////////////////////////
		// SetNodeIconType() set the icon type of the node
		// the graphic type are defined in watchwindow.h
		void SetNodeIconType( IntPtr aExistingNodeGCHandle, int iconType );

		/// <summary>
		/// dataType is the same code that AddContainerToTreeGridView takes.
		/// </summary>
		void SetNodeDataType( IntPtr aExistingNodeGCHandle, int dataType );
		
		/////////////////////////////////////////////////////////////////////////
		// Feature:  Collapsed containers now have a generic subnode, this
		// subnode is placed back into the collapsed container.  This will
		// allow the user to still be able to expand the container and VEE
		// will then populate the children nodes as the container is
		// expanded.
		
		// AddFakeChild() adds the fake node to the parentNode.
		void AddFakeChild( int aTreeGridView, IntPtr parentNodeGCHandle, int numChildNodes );
		
		// hasFakeChild() returns true if the parentNode has a fake node
		bool HasFakeChild( IntPtr parentNodeGCHandle );
		
		// clearFakeChildFlag() clears the hasFakeChild flag of the parentNode
		void ClearFakeChildFlag( IntPtr parentNodeGCHandle );

		// set the enum field names
		bool SetValueLimitsOfEnum( string[] fieldNames, int aTreeGridView );

		// Feature:  DotNet objects now have the "general" (or whatever the name ends up being)
		// tab representation in the watchwindow.  Will populate:  Properties, Fields, Methods.
		//
		// AddDotNetObject adds a DotNetObject to the watchwindow, with the passed in infoList
		// as the data, iconType is a WatchWinNodeIconType
		IntPtr AddDotNetObject( int aTreeGridView, IntPtr aParentVeeTreeNode, string nameString, ArrayList infoList, int iconType );
		
		/// <summary>
		/// Replaces the contents of an existing .NET object node with the data in infoList.
		/// </summary>
		void ModifyDotNetObject( int aTreeGridView, IntPtr aExistingVeeTreeNode, ArrayList infoList );

		/////////////////////////////////////////////////////////////////////////
		//
		//  These functions are added to support multi-dimensional arrays
		//
		/////////////////////////////////////////////////////////////////////////

		/////////////////////////////////////////////////////////////////////////
		//  AddChildOfArray()  add the children of aParentVeeTreeNode.
		void AddChildOfArray( IntPtr aParentVeeTreeNode, String typeString, int arraySize, int[] dimList, int dimension, bool readOnly, int dataType );

		////////////////////////////////////////////////////////////////////////
		// Disable the feature when program is running
		void DisableWhenRunning( int windowType );
	}

}
