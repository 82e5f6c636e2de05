/*
 * Connects the native VEE runtime to the managed watch-window tree views. The native side names a
 * window by an integer watch-window kind and a tree node by an IntPtr taken from the node's
 * GCHandle. Each method turns these back into a VeeTreeGridView or VeeTreeNode before it adds,
 * changes, finds or deletes nodes. A window kind goes int → tool-window Guid → WindowManager
 * presenter → control, and the node handles that the add and lookup methods return are what later
 * calls resolve with GCHandle.FromIntPtr. Children load lazily, tracked by fake-child and
 * need-update flags on each node, and two static methods send activation and hiding of a window
 * back to native code.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Agilent.Vee.Services;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.Ide.ToolWindows;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.Services
{
	//
	//  VEE .NET WatchWindow service
	//
	internal class WatchWindowInternal : SWatchWindowInternal, IWatchWindowInternal
	{
		//============================ Private Methods =============================
		//
		private static Guid GetWatchWindowGuid(int windowType)
		{
			// Guid.Empty is the result for any integer outside the four listed kinds, including
			// None; GetWatchWindowByType treats Empty as no window.
			Guid wtype = System.Guid.Empty;

			// The native side passes a plain int, so it is cast to the enum; a value with no
			// matching case falls through the switch and leaves Empty.
			switch ((WatchWindowsEnum)windowType)
			{
				case WatchWindowsEnum.Global:
					wtype = ToolWindowId.GlobalWatchWindow;
					break;

				case WatchWindowsEnum.Local:
					wtype = ToolWindowId.LocalWatchWindow;
					break;

				case WatchWindowsEnum.Terminal:
					wtype = ToolWindowId.TerminalWatchWindow;
					break;

				case WatchWindowsEnum.Variable:
					wtype = ToolWindowId.VariableWatchWindow;
					break;
			}

			return wtype;
		}

		/// <summary>
		/// Inverse of GetWatchWindowGuid, used by the static activate and hide methods; an
		/// unrecognised Guid maps to None, so those methods skip the native call.
		/// </summary>
		private static WatchWindowsEnum GetWatchWindowTypeByGuid(Guid id)
		{
			WatchWindowsEnum wtype = WatchWindowsEnum.None;

			if (id == ToolWindowId.GlobalWatchWindow)
			{
				wtype = WatchWindowsEnum.Global;
			}
			else if (id == ToolWindowId.LocalWatchWindow)
			{
				wtype = WatchWindowsEnum.Local;
			}
			else if (id == ToolWindowId.TerminalWatchWindow)
			{
				wtype = WatchWindowsEnum.Terminal;
			}
			else if (id == ToolWindowId.VariableWatchWindow)
			{
				wtype = WatchWindowsEnum.Variable;
			}

			return wtype;
		}

		/// <summary>
		/// Resolves a native window kind in three steps: int to Guid, Guid to presenter through the
		/// WindowManager service, presenter to control. Null comes back when the service is absent,
		/// the kind is unknown, the presenter is not a WatchWindowPresenter or its control is not a
		/// VeeTreeGridView.
		/// </summary>
		static private VeeTreeGridView GetWatchWindowByType(int windowType)
		{
			Guid wguid = GetWatchWindowGuid(windowType);
			// This is a direct cast, so a null service passes through to the check below, while a
			// registered object of another type would throw InvalidCastException.
			WindowManager wManager = (WindowManager)ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SWindowManager));

			if (wManager != null && wguid != System.Guid.Empty)
			{
				WatchWindowPresenter pPresenter = wManager.GetPresenter(wguid) as WatchWindowPresenter;

				if (pPresenter != null)
				{
					return pPresenter.WatchWindowControl as VeeTreeGridView;
				}
			}

			return null;
		}

		#region Build context menu
		// build the context menu for Global and Local watch windows
		internal static VeeContextMenu CreateContextMenuForGloalAndLocal()
		{
			// Global and Local share this layout, the only one of the three menus with AddWatch
			// and without Delete and DeleteAll.
			VeeContextMenu veeContextMenu = new VeeContextMenu();

			veeContextMenu.AddMenuItem(VeeContextMenu.MenuItemIndex.Copy);
			veeContextMenu.AddMenuItem(VeeContextMenu.MenuItemIndex.CopyNested);
			veeContextMenu.AddSeparator();
			veeContextMenu.AddMenuItem(VeeContextMenu.MenuItemIndex.Locate);
			veeContextMenu.AddMenuItem(VeeContextMenu.MenuItemIndex.Reference);
			veeContextMenu.AddSeparator();
			veeContextMenu.AddMenuItem(VeeContextMenu.MenuItemIndex.SelectAll);
			veeContextMenu.AddSeparator();
			veeContextMenu.AddMenuItem(VeeContextMenu.MenuItemIndex.AddWatch);

			return veeContextMenu;
		}

		// build the context menu for Terminal window
		internal static VeeContextMenu CreateContextMenuForTerminal()
		{
			// Same items as the variable menu except that Reference is absent.
			VeeContextMenu veeContextMenu = new VeeContextMenu();

			veeContextMenu.AddMenuItem(VeeContextMenu.MenuItemIndex.Copy);
			veeContextMenu.AddMenuItem(VeeContextMenu.MenuItemIndex.CopyNested);
			veeContextMenu.AddSeparator();
			veeContextMenu.AddMenuItem(VeeContextMenu.MenuItemIndex.Locate);
			veeContextMenu.AddSeparator();
			veeContextMenu.AddMenuItem(VeeContextMenu.MenuItemIndex.SelectAll);
			veeContextMenu.AddSeparator();
			veeContextMenu.AddMenuItem(VeeContextMenu.MenuItemIndex.Delete);
			veeContextMenu.AddMenuItem(VeeContextMenu.MenuItemIndex.DeleteAll);

			return veeContextMenu;
		}

		// build the context menu for VariableWatch window
		internal static VeeContextMenu CreateContextMenuForVariable()
		{
			// Starts like the Global/Local menu but ends with Delete and DeleteAll instead of
			// AddWatch.
			VeeContextMenu veeContextMenu = new VeeContextMenu();

			veeContextMenu.AddMenuItem(VeeContextMenu.MenuItemIndex.Copy);
			veeContextMenu.AddMenuItem(VeeContextMenu.MenuItemIndex.CopyNested);
			veeContextMenu.AddSeparator();
			veeContextMenu.AddMenuItem(VeeContextMenu.MenuItemIndex.Locate);
			veeContextMenu.AddMenuItem(VeeContextMenu.MenuItemIndex.Reference);
			veeContextMenu.AddSeparator();
			veeContextMenu.AddMenuItem(VeeContextMenu.MenuItemIndex.SelectAll);
			veeContextMenu.AddSeparator();
			veeContextMenu.AddMenuItem(VeeContextMenu.MenuItemIndex.Delete);
			veeContextMenu.AddMenuItem(VeeContextMenu.MenuItemIndex.DeleteAll);

			return veeContextMenu;
		}
		#endregion

		#region Public Properties
		//============================ Public Properties =============================
		//
		// image List for watch window tree node icons, shareable with all watch windows.
		private ImageList m_imageList = null;
		/// <summary>
		/// Instance property: the list is built on first read and then reused, so every caller of
		/// the same service instance shares one ImageList.
		/// </summary>
		internal ImageList WatchWindowImageList
		{
			get
			{
				// lazy initialization
				if (m_imageList == null)
				{
					m_imageList = new ImageList();
					// Magenta pixels in the bitmaps are drawn as transparent.
					m_imageList.TransparentColor = Color.Magenta;

					// order must line up w/ the IconType enum
					m_imageList.Images.Add(Resources.bmpGlobalVariable);
					// Each image's position is its index: bmpGlobalVariable is 0, bmpInput 3 and
					// bmpZoom 9, so inserting or moving one shifts every later index.
					m_imageList.Images.Add(Resources.bmpLibraryVariable);
					m_imageList.Images.Add(Resources.bmpContextVariable);
					m_imageList.Images.Add(Resources.bmpInput);
					m_imageList.Images.Add(Resources.bmpOutput);
					m_imageList.Images.Add(Resources.bmpField);
					m_imageList.Images.Add(Resources.bmpStatic);
					m_imageList.Images.Add(Resources.bmpReadonly);
					m_imageList.Images.Add(Resources.bmpViewProperties);
					m_imageList.Images.Add(Resources.bmpZoom);
				}

				return m_imageList;
			}
		}
		#endregion

		//============================ Public Methods =============================
		//
		// SWatchWindowInternal methods
		// 1. AddToTreeGridView			
		public IntPtr AddToTreeGridView(int aTreeGridView
													, IntPtr aParentVeeTreeNode
													, string name
													, string value
													, string type
													, bool readOnly)
		{
			// aTreeGridView is a watch-window kind from WatchWindowsEnum, not a handle.
			VeeTreeGridView veeTreeGridView = GetWatchWindowByType(aTreeGridView);
			VeeTreeNode parentVeeTreeNode = null;

			// A zero pointer adds the new node at root level; any other value must be a handle
			// returned earlier by this class.
			if (aParentVeeTreeNode != IntPtr.Zero)
			{
				parentVeeTreeNode = System.Runtime.InteropServices.GCHandle.FromIntPtr(aParentVeeTreeNode).Target as VeeTreeNode;
			}

			// Plain entries get the Scope container type and the normal icon;
			// AddContainerToTreeGridView is the variant where the caller chooses both.
			VeeTreeNode newVeeTreeNode = veeTreeGridView.AddNode(parentVeeTreeNode, name, value, type, readOnly, NodeDataContainerType.Scope, IconType.NodeNormal);

			// The node's GCHandle keeps it reachable while the native side holds the returned
			// pointer. Callers pass it back to the methods below, which resolve it with FromIntPtr.
			return newVeeTreeNode.GetGCHandle();
		}

		// 2. DeleteAllValuesFromTreeView			
		public void DeleteAllValuesFromTreeView(int aTreeGridView)
		{
			// A missing view makes this a no-op.
			VeeTreeGridView veeTreeGridView = GetWatchWindowByType(aTreeGridView);

			if (veeTreeGridView != null)
				veeTreeGridView.DeleteAllNodes();
		}

		// 3. ExpandNode			
		public void ExpandNode(int aTreeGridView, IntPtr aTreeNode)
		{
			// The window kind is not used here; the node alone is enough, and the static
			// VeeTreeGridView.ExpandNode does the work.
			VeeTreeNode veeTreeNode = null;

			if (aTreeNode != IntPtr.Zero)
			{
				veeTreeNode = System.Runtime.InteropServices.GCHandle.FromIntPtr(aTreeNode).Target as VeeTreeNode;
			}

			if (veeTreeNode != null)
			{
				VeeTreeGridView.ExpandNode(veeTreeNode);
			}
		}

		// 4. GetOptionalRootNodeNamed			
		public IntPtr GetOptionalRootNodeNamed(int aTreeGridView, string nodeName)
		{
			// IntPtr.Zero signals that no root has this name; otherwise the root's handle is
			// returned so the native side can address it later.
			VeeTreeGridView veeTreeGridView = GetWatchWindowByType(aTreeGridView);

			VeeTreeNode veeTreeNode = veeTreeGridView.GetOptionalRootNodeName(nodeName);
			if (veeTreeNode != null)
			{
				return veeTreeNode.GetGCHandle();
			}

			return IntPtr.Zero;
		}

		// 5. GetOptionalChildNodeNamed			
		public IntPtr GetOptionalChildNodeNamed(IntPtr aParentTreeNode, string nodeName)
		{
			VeeTreeNode parentVeeTreeNode = null;

			if (aParentTreeNode != IntPtr.Zero)
			{
				parentVeeTreeNode = System.Runtime.InteropServices.GCHandle.FromIntPtr(aParentTreeNode).Target as VeeTreeNode;
			}

			if (parentVeeTreeNode != null)
			{
				// Nodes.Find matches TreeNode.Name, not the displayed text, and false limits the
				// search to direct children; when several match, the first is used.
				TreeNode[] nodes = parentVeeTreeNode.Nodes.Find(nodeName, false);
				if (nodes.Length > 0)
				{
					VeeTreeNode veeTreeNode = nodes[0] as VeeTreeNode;
					if (veeTreeNode != null)
						return veeTreeNode.GetGCHandle();
				}
			}

			return IntPtr.Zero;
		}

		// 6. DeleteRootNodeNamed			
		public void DeleteRootNodeNamed(int aTreeGridView, string nodeName)
		{
			VeeTreeGridView veeTreeGridView = GetWatchWindowByType(aTreeGridView);

			// Removal by name is left to the view, and no handle is returned.
			veeTreeGridView.DeleteRootNode(nodeName);
		}

		// 7. DeleteNodeAndReturnParentNode			
		public IntPtr DeleteNodeAndReturnParentNode(IntPtr aTreeNode)
		{
			VeeTreeNode parentVeeTreeNode = null;

			if (aTreeNode != IntPtr.Zero)
			{
				System.Runtime.InteropServices.GCHandle gc = System.Runtime.InteropServices.GCHandle.FromIntPtr(aTreeNode);
				VeeTreeNode veeTreeNode = gc.Target as VeeTreeNode;

				// Parent and TreeView are read before Remove, because a removed node no longer
				// reports either.
				parentVeeTreeNode = veeTreeNode.Parent as VeeTreeNode;

				VeeTreeView veeTreeView = veeTreeNode.TreeView as VeeTreeView;

				veeTreeNode.Remove();
				// Freed after removal, so the pointer the native side holds for this node must not
				// be passed in again.
				veeTreeNode.FreeGCHandles();

				if (veeTreeView != null)
				{
					// Lets the view drop the removed node from its current selection.
					veeTreeView.RemoveDeletedNodeFromSelection();
				}
			}

			// The parent's own handle is returned. Zero is returned when the deleted node was a
			// root.
			if (parentVeeTreeNode != null)
				return parentVeeTreeNode.GetGCHandle();
			else
				return IntPtr.Zero;
		}

		// 8. GetNumberChildNodes	
		public int GetNumberChildNodes(IntPtr aTreeNode)
		{
			// A zero pointer gives 0. The count includes a placeholder added by AddFakeChild, so a
			// node with only a placeholder reports 1.
			if (aTreeNode != IntPtr.Zero)
			{
				System.Runtime.InteropServices.GCHandle gc = System.Runtime.InteropServices.GCHandle.FromIntPtr(aTreeNode);
				VeeTreeNode veeTreeNode = gc.Target as VeeTreeNode;

				if (veeTreeNode.Nodes != null)
					return veeTreeNode.Nodes.Count;
			}

			return 0;
		}

		// 9. ModifyTreeNode		
		public void ModifyTreeNode(IntPtr aTreeNode, string newValue, string newType, bool newReadOnly)
		{
			// The node's name is left as it is; ModifyTreeNodeName handles renaming.
			if (aTreeNode != IntPtr.Zero)
			{
				System.Runtime.InteropServices.GCHandle gc = System.Runtime.InteropServices.GCHandle.FromIntPtr(aTreeNode);
				VeeTreeNode veeTreeNode = gc.Target as VeeTreeNode;

				veeTreeNode.Value = newValue;
				veeTreeNode.Type = newType;
				veeTreeNode.ReadOnly = newReadOnly;
			}
		}

		// 10. ModifyChildNodeValueByIndex
		//
		public void ModifyChildNodeValueByIndex(IntPtr aTreeNode, string newValue, int index)
		{
			if (aTreeNode != IntPtr.Zero)
			{
				System.Runtime.InteropServices.GCHandle gc = System.Runtime.InteropServices.GCHandle.FromIntPtr(aTreeNode);
				VeeTreeNode veeTreeNode = gc.Target as VeeTreeNode;

				if (veeTreeNode.Nodes != null)
				{
					// An index outside 0..Count-1 is ignored without error; index 3 on a node with
					// three children changes nothing.
					if (index > -1 && index < veeTreeNode.Nodes.Count)
					{
						VeeTreeNode childNode = veeTreeNode.Nodes[index] as VeeTreeNode;

						childNode.Value = newValue;
					}
				}
			}
		}

		//
		// 11. ModifyTreeNodeName
		//
		public void ModifyTreeNodeName(IntPtr aTreeNode, string newName)
		{
			if (aTreeNode != IntPtr.Zero)
			{
				System.Runtime.InteropServices.GCHandle gc = System.Runtime.InteropServices.GCHandle.FromIntPtr(aTreeNode);
				VeeTreeNode veeTreeNode = gc.Target as VeeTreeNode;

				// Renames through NameAndText; the lookups in this class (Nodes.Find, Nodes[key])
				// match on TreeNode.Name.
				veeTreeNode.NameAndText = newName;
			}
		}


		// 12. TreeGridViewRefresh
		public void TreeGridViewRefresh(int aTreeGridView)
		{
			VeeTreeGridView veeTreeGridView = GetWatchWindowByType(aTreeGridView);

			if (veeTreeGridView != null)
			{
				// Turns back on a view that DisableWhenRunning switched off, so a refresh also
				// ends the disabled state.
				if (!veeTreeGridView.Enabled)
				{
					veeTreeGridView.Enabled = true;
				}

				veeTreeGridView.Refresh();
			}
		}

		// 13. DeleteNodesBynames
		public void DeleteNodesBynames(int aTreeGridView, string rootNodeName, string childNodeName)
		{
			VeeTreeGridView veeTreeGridView = GetWatchWindowByType(aTreeGridView);
			// An unknown root name makes the method return without deleting anything.
			VeeTreeNode rootVeeTreeNode = veeTreeGridView.GetOptionalRootNodeName(rootNodeName);

			if (rootVeeTreeNode == null)
				return;

			veeTreeGridView.DeleteChildNode(rootVeeTreeNode, childNodeName);

			// An emptied root goes too: if root R has a single child X, deleting X also deletes R.
			if (rootVeeTreeNode.Nodes.Count == 0)
			{
				veeTreeGridView.DeleteRootNode(rootNodeName);
			}
		}

		// 14. DeleteChildNodes
		public void DeleteChildNodes(IntPtr aExistingNodeGCHandle)
		{
			// Unlike the other handle-based methods, this one does not test the pointer for zero
			// first.
			System.Runtime.InteropServices.GCHandle gc = System.Runtime.InteropServices.GCHandle.FromIntPtr(aExistingNodeGCHandle);
			VeeTreeNode veeTreeNode = gc.Target as VeeTreeNode;

			// Collapse(true) collapses only this node, without changing the expanded state of its
			// children, which are cleared next anyway.
			if (veeTreeNode.IsExpanded)
				veeTreeNode.Collapse(true);

			// Only direct children are visited; each has its handles freed before Clear so that
			// none stays allocated for a node that is gone.
			foreach (VeeTreeNode child in veeTreeNode.Nodes)
				child.FreeGCHandles();
			veeTreeNode.Nodes.Clear();

			VeeTreeView veeTreeView = veeTreeNode.TreeView as VeeTreeView;
			if (veeTreeView != null)
			{
				veeTreeView.RemoveDeletedNodeFromSelection();
			}
		}

		// 15. SetValueLimitsOfEnum
		public bool SetValueLimitsOfEnum(string[] fieldNames, int aTreeGridView)
		{
			// Returns false only when no view exists for the given kind.
			VeeTreeGridView veeTreeGridView = GetWatchWindowByType(aTreeGridView);

			if (veeTreeGridView != null)
			{
				// The field names become the list-box content of the view's tree.
				veeTreeGridView.VeeTreeView.SetListBoxContent(fieldNames);

				return true;
			}

			return false;
		}

		// 16. AddContainerToTreeGridView
		public IntPtr AddContainerToTreeGridView(int aTreeGridView
													, IntPtr aParentVeeTreeNode
													, string aName
													, string aValue
													, string aType
													, bool readOnly
													, int dataType
													, int icontype)
		{
			VeeTreeGridView veeTreeGridView = GetWatchWindowByType(aTreeGridView);
			VeeTreeNode parentVeeTreeNode = null;

			if (aParentVeeTreeNode != IntPtr.Zero)
			{
				parentVeeTreeNode = System.Runtime.InteropServices.GCHandle.FromIntPtr(aParentVeeTreeNode).Target as VeeTreeNode;
			}

			// dataType and icontype must be values of NodeDataContainerType and IconType; the
			// casts pass the raw integers through unchanged.
			VeeTreeNode newVeeTreeNode = veeTreeGridView.AddNode(parentVeeTreeNode
						, aName, aValue, aType, readOnly, (NodeDataContainerType)dataType, (IconType)icontype);

			return newVeeTreeNode.GetGCHandle();
		}

		// 17. NeedUpdateChildNode
		public bool NeedUpdateChildNode(IntPtr aParentVeeTreeNode)
		{
			// The pointer is the child node, despite the parameter name; the result is whether its
			// parent is expanded, and true for a zero pointer or a root node.
			if (aParentVeeTreeNode != IntPtr.Zero)
			{
				System.Runtime.InteropServices.GCHandle gc = System.Runtime.InteropServices.GCHandle.FromIntPtr(aParentVeeTreeNode);
				VeeTreeNode veeTreeNode = gc.Target as VeeTreeNode;

				TreeNode parentNode = veeTreeNode.Parent;
				if (parentNode != null)
					return parentNode.IsExpanded;
			}

			return true;
		}

		// 17. SetNeedUpdateChildNodeFlag
		public void SetNeedUpdateChildNodeFlag(IntPtr aParentVeeTreeNode, bool flag)
		{
			if (aParentVeeTreeNode != IntPtr.Zero)
			{
				System.Runtime.InteropServices.GCHandle gc = System.Runtime.InteropServices.GCHandle.FromIntPtr(aParentVeeTreeNode);
				VeeTreeNode veeTreeNode = gc.Target as VeeTreeNode;

				// Only sets the flag; AddFakeChild and AddChildOfArray set it to true themselves.
				veeTreeNode.NeedUpdateChildren = flag;
			}
		}

		// 18. HighlightItem
		public void HighlightItem(int aTreeGridView, string rootNodeName, string childNodeName)
		{
			VeeTreeGridView veeTreeGridView = GetWatchWindowByType(aTreeGridView);

			if (veeTreeGridView != null)
			{
				VeeTreeView veeTreeView = veeTreeGridView.VeeTreeView;

				VeeTreeNode rootVeeTreeNode = veeTreeGridView.GetOptionalRootNodeName(rootNodeName);

				if (rootVeeTreeNode != null)
				{
					TreeNode[] nodes = rootVeeTreeNode.Nodes.Find(childNodeName, false);

					if (nodes.Length > 0)
					{
						rootVeeTreeNode.Expand();

						VeeTreeNode childNode = nodes[0] as VeeTreeNode;

						veeTreeView.DeselectAll();
						veeTreeView.SelectNode(childNode);
						veeTreeView.SelectedNode = childNode;
					}
				}
			}
		}

		// 19. SetNodeIconType
		public void SetNodeIconType(IntPtr aExistingNodeGCHandle, int iconType)
		{
			if (aExistingNodeGCHandle != IntPtr.Zero)
			{
				System.Runtime.InteropServices.GCHandle gc = System.Runtime.InteropServices.GCHandle.FromIntPtr(aExistingNodeGCHandle);
				VeeTreeNode veeTreeNode = gc.Target as VeeTreeNode;

				veeTreeNode.IconIndex = (IconType)iconType;
			}
		}

		// 20. SetNodeDataType
		public void SetNodeDataType(IntPtr aExistingNodeGCHandle, int dataType)
		{
			if (aExistingNodeGCHandle != IntPtr.Zero)
			{
				System.Runtime.InteropServices.GCHandle gc = System.Runtime.InteropServices.GCHandle.FromIntPtr(aExistingNodeGCHandle);
				VeeTreeNode veeTreeNode = gc.Target as VeeTreeNode;

				veeTreeNode.NodeDataType = (NodeDataContainerType)dataType;
			}
		}

		// 21. AddFakeChild
		public void AddFakeChild(int aTreeGridView, IntPtr parentNodeGCHandle, int numChildNodes)
		{
			// The view is looked up before the pointer is checked, so a zero pointer adds nothing.
			VeeTreeGridView veeTreeGridView = GetWatchWindowByType(aTreeGridView);

			if (parentNodeGCHandle != IntPtr.Zero)
			{
				System.Runtime.InteropServices.GCHandle gc = System.Runtime.InteropServices.GCHandle.FromIntPtr(parentNodeGCHandle);
				VeeTreeNode parentVeeTreeNode = gc.Target as VeeTreeNode;

				// The placeholder's name is the child count as text (42 gives "42"), with empty
				// value and type, as a read-only Simple node, so the parent gets an expander
				// before its real children exist.
				veeTreeGridView.AddNode(parentVeeTreeNode
							, numChildNodes.ToString(), "", "", true, NodeDataContainerType.Simple, IconType.NodeNormal);

				// HasFakeChild marks the single child as a placeholder, and NeedUpdateChildren
				// marks real children as still to be loaded; ClearFakeChildFlag resets only the
				// first.
				parentVeeTreeNode.HasFakeChild = true;
				parentVeeTreeNode.NeedUpdateChildren = true;
			}
		}

		// 22. HasFakeChild
		public bool HasFakeChild(IntPtr parentNodeGCHandle)
		{
			if (parentNodeGCHandle != IntPtr.Zero)
			{
				System.Runtime.InteropServices.GCHandle gc = System.Runtime.InteropServices.GCHandle.FromIntPtr(parentNodeGCHandle);
				VeeTreeNode veeTreeNode = gc.Target as VeeTreeNode;

				// A zero pointer gives false.
				return veeTreeNode.HasFakeChild;
			}

			return false;
		}

		// 23. ClearFakeChildFlag
		public void ClearFakeChildFlag(IntPtr parentNodeGCHandle)
		{
			if (parentNodeGCHandle != IntPtr.Zero)
			{
				System.Runtime.InteropServices.GCHandle gc = System.Runtime.InteropServices.GCHandle.FromIntPtr(parentNodeGCHandle);
				VeeTreeNode veeTreeNode = gc.Target as VeeTreeNode;

				veeTreeNode.HasFakeChild = false;
			}
		}

		// 24. AddDotNetObject
		public IntPtr AddDotNetObject(int aTreeGridView
												, IntPtr aParentVeeTreeNode
												, string nameString
												, ArrayList infoList
												, int iconType)
		{
			VeeTreeGridView veeTreeGridView = GetWatchWindowByType(aTreeGridView);
			VeeTreeNode parentVeeTreeNode = null;
			System.Runtime.InteropServices.GCHandle gc;

			if (aParentVeeTreeNode != IntPtr.Zero)
			{
				gc = System.Runtime.InteropServices.GCHandle.FromIntPtr(aParentVeeTreeNode);
				parentVeeTreeNode = gc.Target as VeeTreeNode;
			}

			// Entry 0 describes the object itself and entries from index 1 on are its members, so
			// the list must hold at least one entry.
			WatchWindowDotNetItemInfo itemInfo = infoList[0] as WatchWindowDotNetItemInfo;

			VeeTreeNode newVeeTreeNode = veeTreeGridView.AddNode(parentVeeTreeNode
						, nameString, itemInfo.NodeValue, itemInfo.NodeType, itemInfo.ReadOnly, NodeDataContainerType.Collection, (IconType)iconType);

			for (int i = 1; i < infoList.Count; i++)
			{
				itemInfo = infoList[i] as WatchWindowDotNetItemInfo;

				// Members become Simple nodes: fields get the NodeAttribute icon and other members
				// NodeReadOnly.
				veeTreeGridView.AddNode(newVeeTreeNode
								, itemInfo.NodeName, itemInfo.NodeValue, itemInfo.NodeType, itemInfo.ReadOnly, NodeDataContainerType.Simple, (itemInfo.IsField ? IconType.NodeAttribute : IconType.NodeReadOnly));
			}

			return newVeeTreeNode.GetGCHandle();
		}

		// 25. ModifyDotNetObject
		public void ModifyDotNetObject(int aTreeGridView, IntPtr aExistingVeeTreeNode, ArrayList infoList)
		{
			VeeTreeGridView veeTreeGridView = GetWatchWindowByType(aTreeGridView);
			VeeTreeNode existingVeeTreeNode = null;
			System.Runtime.InteropServices.GCHandle gc;

			if (aExistingVeeTreeNode != IntPtr.Zero)
			{
				gc = System.Runtime.InteropServices.GCHandle.FromIntPtr(aExistingVeeTreeNode);
				existingVeeTreeNode = gc.Target as VeeTreeNode;
			}

			WatchWindowDotNetItemInfo itemInfo = infoList[0] as WatchWindowDotNetItemInfo;
			// Two paths follow. If the type changed or the list has only the object entry, the
			// node itself is updated, and a rebuild is needed when the type changed or the member
			// count differs: a single-entry list against a node with two children gives 1 ≠ 3 and
			// clears them. Otherwise children are updated in place by name.
			bool bRebuild = false;

			// if type is different or only one element then just update
			if (existingVeeTreeNode.Type.CompareTo(itemInfo.NodeType) != 0 || infoList.Count == 1)
			{
				// check if we have to rebuild
				if (infoList.Count != existingVeeTreeNode.Nodes.Count + 1 || existingVeeTreeNode.Type.CompareTo(itemInfo.NodeType) != 0)
					bRebuild = true;

				// update first element
				existingVeeTreeNode.Type = itemInfo.NodeType;
				existingVeeTreeNode.Value = itemInfo.NodeValue;
				existingVeeTreeNode.ReadOnly = itemInfo.ReadOnly;
			}
			else
			{
				// existing node is the object itself, update this noly if the value changes	(type doesn't change here)
				if (existingVeeTreeNode.Value != itemInfo.NodeValue)
					existingVeeTreeNode.Value = itemInfo.NodeValue;

				// update the childs
				for (int i = 1; i < infoList.Count; i++)
				{
					// Same layout as in AddDotNetObject: members start at index 1.
					itemInfo = infoList[i] as WatchWindowDotNetItemInfo;

					// find the child
					VeeTreeNode childVeeTreeNode = existingVeeTreeNode.Nodes[itemInfo.NodeName] as VeeTreeNode;
					// Nodes[key] gives null when no child has that Name; the loop stops and the
					// whole child list is rebuilt, replacing any updates already made.
					if (childVeeTreeNode != null)
					{
						childVeeTreeNode.Value = itemInfo.NodeValue;
						childVeeTreeNode.Type = itemInfo.NodeType;
						childVeeTreeNode.ReadOnly = itemInfo.ReadOnly;
					}
					else
					{
						bRebuild = true;
						break;
					}
				}
			}

			if (bRebuild)
			{
				// Collapsed before its children are cleared so the view does not show rows for
				// removed nodes.
				existingVeeTreeNode.Collapse();
				foreach (VeeTreeNode child in existingVeeTreeNode.Nodes)
					child.FreeGCHandles();
				existingVeeTreeNode.Nodes.Clear();

				// Marked Collection because it now holds member children, whatever type it had
				// before.
				existingVeeTreeNode.NodeDataType = NodeDataContainerType.Collection;

				for (int i = 1; i < infoList.Count; i++)
				{
					itemInfo = infoList[i] as WatchWindowDotNetItemInfo;

					veeTreeGridView.AddNode(existingVeeTreeNode
											, itemInfo.NodeName, itemInfo.NodeValue, itemInfo.NodeType, itemInfo.ReadOnly, NodeDataContainerType.Simple, IconType.NodeAttribute);
				}

				// make sure selection is reset
				veeTreeGridView.VeeTreeView.RemoveDeletedNodeFromSelection();
			}
		}

		// 26. AddChildOfArray
		public void AddChildOfArray(IntPtr   aParentVeeTreeNode,
											 string   typeString,
											 int      arraySize,
											 int[]	  dimList,
											 int      dimension,
											 bool     readOnly,
											 int      dataType)
		{
			// Creates arraySize child nodes at once, each named by its index tuple in row-major
			// order, with the last dimension changing fastest.
			VeeTreeNode parentVeeTreeNode = null;
			System.Runtime.InteropServices.GCHandle gc;

			if (aParentVeeTreeNode != IntPtr.Zero)
			{
				gc = System.Runtime.InteropServices.GCHandle.FromIntPtr(aParentVeeTreeNode);
				parentVeeTreeNode = gc.Target as VeeTreeNode;
			}

			// name format string, like {0},{1},{2}....
			System.Text.StringBuilder strFormat = new System.Text.StringBuilder("[");
			// For dimension 3 the loop and the last append build "[{0},{1},{2}]"; for dimension 1
			// only "[{0}]".
			int j = 0;

			for (; j < dimension - 1; j++)
			{
				strFormat.Append("{" + string.Format("{0}", j) + "},");
			}

			// last one
			strFormat.Append("{" + string.Format("{0}", j) + "}]");

			// index of each dimension
			int[] indexList = new int[dimension];

			// nodes array for this function
			VeeTreeNode[] childNodes = new VeeTreeNode[arraySize];

			// vlist holds the boxed index values handed to string.Format, while indexList holds
			// the counters.
			object[] vlist = new object[dimension];

			for (j = 0; j < dimension; j++)
			{
				vlist[j] = indexList[j] = 0;
			}

			// Trace with dimension 2, dimList {2,3} and arraySize 6: names are [0,0], [0,1],
			// [0,2]; then index[1] reaches 3, resets to 0 and index[0] becomes 1, giving [1,0],
			// [1,1], [1,2]. dimList[0] is never read.
			for (j = 0; j < arraySize; j++)
			{
				// calculate the index for next element
				if (dimension > 1)
				{
					for (int k = dimension - 1; k > 0; k--)
					{
						if (indexList[k] >= dimList[k])
						{
							indexList[k] = 0;		// reset existing dimension
							indexList[k - 1]++;			// increment the parent dimension

							// set the name tokens
							vlist[k] = indexList[k];
							vlist[k - 1] = indexList[k - 1];
						}
						else
						{
							// set the lowest dimension
							vlist[k] = indexList[k];
							break;
						}
					}
				}
				else
				{
					// With one dimension the name is just the position, for example "[4]" for the
					// fifth element.
					vlist[0] = j;
				}

				// create the current element name
				string elemName = string.Format(strFormat.ToString(), vlist);

				// create the node for the current array element
				childNodes[j] = new VeeTreeNode(elemName, typeString, readOnly, (NodeDataContainerType)dataType, true);

				// The last dimension is stepped after each element, and any carry into earlier
				// dimensions happens at the start of the next iteration.
				indexList[dimension - 1]++;
			}

			// The nodes are built directly rather than through AddNode and added in one AddRange;
			// no handle is returned to the caller.
			parentVeeTreeNode.Nodes.AddRange(childNodes);

			// force update
			parentVeeTreeNode.NeedUpdateChildren = true;
		}

		// 27. DisableWhenRunning
		public void DisableWhenRunning(int windowType)
		{
			VeeTreeGridView veeTreeGridView = GetWatchWindowByType(windowType);

			if (veeTreeGridView != null)
			{
				// Stays disabled until TreeGridViewRefresh turns it back on.
				veeTreeGridView.Enabled = false;
			}
		}

		// 28. Activate Watch Window
		public static void ActivateWatchWindow(Guid id)
		{
			// Maps the tool-window Guid back to a watch-window kind; the int cast gives the number
			// the native side uses.
			WatchWindowsEnum windowType = GetWatchWindowTypeByGuid(id);

			if (windowType != WatchWindowsEnum.None)
			{
				VeerunNativeMethods.WatchWindowActivateTab((int)windowType);
			}
		}

		// 29. Hide Watch Window
		public static void HideWatchWindow(Guid id)
		{
			// Same mapping as ActivateWatchWindow; an unrecognised Guid sends nothing to native
			// code.
			WatchWindowsEnum windowType = GetWatchWindowTypeByGuid(id);

			if (windowType != WatchWindowsEnum.None)
			{
				VeerunNativeMethods.WatchWindowHideTab((int)windowType);
			}
		}
	} // end of class WatchWindowInternal
} //end of namespace Agilent.Vee.Ide.Services
