using System;
using System.Collections.Generic;
using Agilent.Vee.Ide.ToolWindows;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// Whether the function and object browser has been filled by the engine.
	/// </summary>
	internal enum FobState
	{
		NONE,
		INITIALIZED
	}

	/// <summary>
	/// What the engine does to the category tree between BeginModifyCategoryTree and
	/// EndModifyCategoryTree (the engine's numbers).
	/// </summary>
	internal enum CategoryUpdateMode
	{
		ReloadTree,
		AddChildren,
		DeleteChildren,
		ReplaceAllChildren,
		AddGrandChildren
	}

	/// <summary>
	/// An entry of the browser's function list. Entries are the same when their keys are.
	/// </summary>
	internal class FunctionListItem
	{
		public FunctionListItem(string key, string itemText, string imageKey)
		{
			Key = key;
			ItemText = itemText;
			ImageKey = imageKey;
		}

		public string Key { get; private set; }
		public string ItemText { get; private set; }
		public string ImageKey { get; private set; }

		/// <summary>
		/// The image the entry shows instead of ImageKey (e.g. after a rename), or null.
		/// </summary>
		public string NewImageKey { get; set; }

		public override bool Equals(object obj)
		{
			FunctionListItem other = obj as FunctionListItem;
			return other != null && other.Key == Key;
		}

		public override int GetHashCode()
		{
			return Key == null ? 0 : Key.GetHashCode();
		}
	}

	/// <summary>
	/// The function and object browser's data: the engine builds the category tree, the function
	/// list of the selected category and the description of the selected function here, and the
	/// browser window shows each change when it is raised. The browser's requests go to the engine.
	/// </summary>
	internal class FOBInternal : SFOBInternal, IFOBInternal
	{
		private readonly List<CategoryNode> m_categoryTree = new List<CategoryNode>();
		private readonly List<FunctionListItem> m_functionList = new List<FunctionListItem>();
		private readonly List<FunctionListItem> m_functionListForUpdate = new List<FunctionListItem>();
		private List<CategoryNode> m_modifiedNodes = new List<CategoryNode>();
		private CategoryUpdateMode m_modifyType;
		private bool m_isModifyingFunctionList;
		private bool m_activated;
		private bool m_eventOnly;
		private bool m_userFunctionsOnly;
		private FobState m_fobMode = FobState.NONE;
		private string m_funcString = string.Empty;
		private string m_description = string.Empty;
		private string m_titleName = string.Empty;

		public event EventHandler<CategoryTreeModifyEventArgs> CategoryTreeModified;
		public event EventHandler FunctionListAddAll;
		public event EventHandler DescriptionUpdated;
		public event EventHandler<ButtonStatusEventArgs> ButtonStatusSet;
		public event EventHandler<CategoryTreeEventArgs> FunctionListAddItems;
		public event EventHandler<CategoryTreeEventArgs> FunctionListRemoveItems;
		public event EventHandler<CategoryTreeEventArgs> FunctionListRenameItems;
		public event EventHandler TitleUpdated;
		public event EventHandler InitializeCompleted;
		public event EventHandler ShowContextMenu;
		public event EventHandler<BoolEventArgs> GetContextMenuIsClicked;
		public event EventHandler<BoolEventArgs> IsEventOnly;
		public event EventHandler<BoolEventArgs> ShowEventHandlerMessage;
		public event EventHandler<StringEventArgs> ShowAlreadyExistsMessage;

		#region Properties

		/// <summary>
		/// Set while the browser window is open.
		/// </summary>
		public bool Activated
		{
			get { return m_activated; }
			set { m_activated = value; }
		}

		public FobState FobMode
		{
			get { return m_fobMode; }
		}

		/// <summary>
		/// The roots of the category tree.
		/// </summary>
		public List<CategoryNode> CategoryTree
		{
			get { return m_categoryTree; }
		}

		/// <summary>
		/// The functions of the selected category, as the window shows them.
		/// </summary>
		public List<FunctionListItem> FunctionList
		{
			get { return m_functionList; }
		}

		/// <summary>
		/// The functions of the last add, remove or rename; for a rename, Key is the old name and
		/// ItemText the new one.
		/// </summary>
		public List<FunctionListItem> FunctionListForUpdate
		{
			get { return m_functionListForUpdate; }
		}

		public string FuncString
		{
			get { return m_funcString; }
		}

		public string Description
		{
			get { return m_description; }
		}

		public string TitleName
		{
			get { return m_titleName; }
		}

		#endregion

		/// <summary>
		/// Has the engine fill the browser in the mode it was last opened in (every category at
		/// first); the tree is then shown expanded, once the engine has given it its categories.
		/// </summary>
		public void Initialize()
		{
			m_fobMode = FobState.INITIALIZED;
			VeerunNativeMethods.fobInitialize(m_eventOnly, m_userFunctionsOnly);
			if (IsEventOnly != null)
			{
				IsEventOnly(this, new BoolEventArgs(m_eventOnly));
			}
			if (InitializeCompleted != null && m_categoryTree.Count > 0)
			{
				InitializeCompleted(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Fills the browser with the events only, the user functions only, or every category.
		/// </summary>
		public void Initialize(bool eventOnly, bool userFunctionsOnly)
		{
			m_eventOnly = eventOnly;
			m_userFunctionsOnly = userFunctionsOnly;
			Initialize();
		}

		/// <summary>
		/// Asks the engine for the children of the node's children, before the node is expanded.
		/// The engine finds the node by its path.
		/// </summary>
		public void AddGrandsonToNodeInCategory(string fullPathByKey, string pathSeparator)
		{
			VeerunNativeMethods.fobAddGrandsonToNodeInCategory(fullPathByKey, pathSeparator, IntPtr.Zero);
		}

		#region Requests to the engine

		public static void UpdateFunctionList(string fullPath, string separator)
		{
			VeerunNativeMethods.fobUpdateFunctionList(fullPath, separator);
		}

		public static void UpdateDescription(string fullPathByKey, string pathSeparator, string keyInFunctionList)
		{
			VeerunNativeMethods.fobUpdateDescription(fullPathByKey, pathSeparator, keyInFunctionList);
		}

		public static void CreateDevice(string fullPath, string pathSeparator, string keyInFunctionList, bool isSetProp)
		{
			VeerunNativeMethods.fobCreateDevice(fullPath, pathSeparator, keyInFunctionList, isSetProp);
		}

		public static void CallDotNetBuilder(string fullPath, string pathSeparator, string typeName)
		{
			VeerunNativeMethods.fobGotoDotNetBuilder(fullPath, pathSeparator, typeName);
		}

		public static void CopyToClipboard(string fullPath, string pathSeparator, string keyInFunctionList, bool isSetProp)
		{
			VeerunNativeMethods.fobCopyToClipboard(fullPath, pathSeparator, keyInFunctionList, isSetProp);
		}

		public static void CallHelp(string fullPath, string pathSeparator, string keyInFunctionList)
		{
			VeerunNativeMethods.fobHelp(fullPath, pathSeparator, keyInFunctionList);
		}

		public static void CallF1Help()
		{
			VeerunNativeMethods.fobF1Help();
		}

		#endregion

		#region IFOBInternal Members

		public bool IsActivated()
		{
			return m_activated;
		}

		public void AddRootToCategory(string nodeName, string itemKey, string imageKey, bool shouldHaveGrandson)
		{
			m_categoryTree.Add(new CategoryNode(itemKey, nodeName, imageKey));
		}

		public ICategoryNode GetRootInCategoryByName(string nodeName)
		{
			return m_categoryTree.Find(delegate(CategoryNode node) { return node.ItemText == nodeName; });
		}

		public ICategoryNode GetRootInCategoryByKey(string nodeKey)
		{
			return m_categoryTree.Find(delegate(CategoryNode node) { return node.ItemKey == nodeKey; });
		}

		/// <summary>
		/// While the tree is reloaded the child joins its node at once; otherwise it is one of the
		/// nodes the window adds when the change ends.
		/// </summary>
		public void AddChildToCategory(ICategoryNode root, string childName, string itemKey, string imageKey, bool shouldHaveGrandson)
		{
			CategoryNode child = new CategoryNode(itemKey, childName, imageKey);
			if (m_modifyType == CategoryUpdateMode.ReloadTree)
			{
				root.AddChild(child);
			}
			else
			{
				m_modifiedNodes.Add(child);
			}
		}

		public void DeleteChildNode(ICategoryNode root, string keyOfChildNode)
		{
			ICategoryNode child = GetChildInCategoryByKey(root, keyOfChildNode);
			if (child != null)
			{
				m_modifiedNodes.Add((CategoryNode)child);
			}
		}

		public ICategoryNode GetChildInCategoryByKey(ICategoryNode root, string childKey)
		{
			for (int i = 0; i < root.ChildNodeNumber(); i++)
			{
				if (root.GetChildAt(i).ItemKey == childKey)
				{
					return root.GetChildAt(i);
				}
			}
			return null;
		}

		/// <summary>
		/// A reload starts from an empty tree.
		/// </summary>
		public void BeginModifyCategoryTree(int modifyType)
		{
			m_modifyType = (CategoryUpdateMode)modifyType;
			m_modifiedNodes = new List<CategoryNode>();
			if (m_modifyType == CategoryUpdateMode.ReloadTree)
			{
				m_categoryTree.Clear();
			}
		}

		public void EndModifyCategoryTree(ICategoryNode root)
		{
			List<CategoryNode> modifiedNodes = m_modifiedNodes;
			m_modifiedNodes = new List<CategoryNode>();
			if (CategoryTreeModified != null)
			{
				CategoryTreeModified(this, new CategoryTreeModifyEventArgs(m_modifyType, (CategoryNode)root, modifiedNodes));
			}
			m_modifyType = CategoryUpdateMode.ReloadTree;
		}

		/// <summary>
		/// Between BeginModifyFunctionList and an End call the entry is one of a change; otherwise
		/// it joins the whole list being filled.
		/// </summary>
		public void AddToFunctionList(string key, string functionName, string imageKey, string newImageKey)
		{
			FunctionListItem item = new FunctionListItem(key, functionName, imageKey);
			item.NewImageKey = newImageKey;
			if (m_isModifyingFunctionList)
			{
				m_functionListForUpdate.Add(item);
			}
			else
			{
				m_functionList.Add(item);
			}
		}

		public void BeginAddAllToFunctionList()
		{
			m_isModifyingFunctionList = false;
			m_functionList.Clear();
		}

		public void EndAddAllToFunctionList()
		{
			if (FunctionListAddAll != null)
			{
				FunctionListAddAll(this, EventArgs.Empty);
			}
		}

		public void EndUpdateDescription(string funcName, string desc)
		{
			m_funcString = funcName;
			m_description = desc;
			if (DescriptionUpdated != null)
			{
				DescriptionUpdated(this, EventArgs.Empty);
			}
		}

		public void SetStatusOfButtons(UInt16 controlWord)
		{
			if (ButtonStatusSet != null)
			{
				ButtonStatusSet(this, new ButtonStatusEventArgs(controlWord));
			}
		}

		public void BeginModifyFunctionList()
		{
			m_isModifyingFunctionList = true;
			m_functionListForUpdate.Clear();
		}

		public void EndAddToFunctionList(string keyOfCategoryNode)
		{
			EndModifyFunctionList(FunctionListAddItems, keyOfCategoryNode);
		}

		public void EndRemoveInFunctionList(string keyOfCategoryNode)
		{
			EndModifyFunctionList(FunctionListRemoveItems, keyOfCategoryNode);
		}

		public void EndRenameInFunctionList(string keyOfCategoryNode)
		{
			EndModifyFunctionList(FunctionListRenameItems, keyOfCategoryNode);
		}

		public void SetTitle(string titleName)
		{
			m_titleName = titleName;
			if (TitleUpdated != null)
			{
				TitleUpdated(this, EventArgs.Empty);
			}
		}

		public void RaiseContextMenuEvent()
		{
			if (ShowContextMenu != null)
			{
				ShowContextMenu(this, EventArgs.Empty);
			}
		}

		public bool RaiseContextMenuIsClicked()
		{
			return AskWindow(GetContextMenuIsClicked);
		}

		public bool ShowEventHandlerMessageEvent()
		{
			return AskWindow(ShowEventHandlerMessage);
		}

		public void ShowAlreadyExistsMessageEvent(string name)
		{
			if (ShowAlreadyExistsMessage != null)
			{
				ShowAlreadyExistsMessage(this, new StringEventArgs(name));
			}
		}

		public bool IsFirstTime()
		{
			return m_fobMode == FobState.NONE;
		}

		public void RefreshFob()
		{
			Initialize();
		}

		#endregion

		/// <summary>
		/// Ends a change of the function list; the window shows it when the category it belongs to
		/// is the one selected.
		/// </summary>
		private void EndModifyFunctionList(EventHandler<CategoryTreeEventArgs> handler, string keyOfCategoryNode)
		{
			m_isModifyingFunctionList = false;
			CategoryNode node = (CategoryNode)GetRootInCategoryByKey(keyOfCategoryNode);
			if (handler != null && node != null)
			{
				handler(this, new CategoryTreeEventArgs(node));
			}
		}

		/// <summary>
		/// The window's answer to a question (a yes/no message box, whether a context menu item was
		/// clicked); false when no window listens.
		/// </summary>
		private bool AskWindow(EventHandler<BoolEventArgs> handler)
		{
			BoolEventArgs e = new BoolEventArgs(false);
			if (handler != null)
			{
				handler(this, e);
			}
			return e.IsTrue;
		}
	}
}
