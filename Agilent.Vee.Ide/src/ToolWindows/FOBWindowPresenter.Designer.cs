#pragma warning disable 1591

namespace Agilent.Vee.Ide.ToolWindows
{
    using System;
    using System.Windows.Forms;
    using System.ComponentModel.Design;
    using ActiproSoftware.UIStudio.Bar;
    using ActiproSoftware.UIStudio.Dock;
    using Agilent.Vee.ObjectModel;
    using Agilent.Vee.Services;
	using Agilent.Vee.Ide;
	using Agilent.Vee.Ide.Properties;
	using Agilent.Vee.Ide.Services;

    /// <summary>
    /// This class wraps the function and object browser in a tool window.
    /// </summary>
    class FOBWindowPresenter : ToolWindowPresenterInternal
    {
        #region private fields
        FOBInternal m_fobService;
		IFOBWindowView m_fobWindowControl;

        private FOBInternal FOBInternalService
        {
            get
            {
                if (m_fobService == null)
                {
					m_fobService = ServiceManager.Instance.GetService(typeof(SFOBInternal)) as FOBInternal;
                }
                if (m_fobService == null)
                {
                    m_fobService = new FOBInternal();
					ServiceManager.Instance.AddService(typeof(SFOBInternal), m_fobService);
                }
                return m_fobService;
            }
        }

        private IFOBWindowView FOBWindowView
        {
            get
            {
                if (m_fobWindowControl == null)
                {
                    m_fobWindowControl = new FOBWindowControl();
                }
                return m_fobWindowControl;
            }
        }
        #endregion

        #region public Method
        /// <summary>
        /// Creates FOBWindowPresenter.
        /// </summary>
        public FOBWindowPresenter()
        {
            FOBInternalService.CategoryTreeModified += new EventHandler<CategoryTreeModifyEventArgs>(FOBInternalService_CategoryTreeModified);
            FOBInternalService.FunctionListAddAll += new EventHandler(FOBInternalService_FunctionListAddAll);
            FOBInternalService.DescriptionUpdated += new EventHandler(FOBInternalService_DescriptionUpdated);
            FOBInternalService.ButtonStatusSet += new EventHandler<ButtonStatusEventArgs>(FOBInternalService_ButtonStatusSet);
            FOBInternalService.FunctionListAddItems += new EventHandler<CategoryTreeEventArgs>(FOBInternalService_FunctionListAddItems);
            FOBInternalService.FunctionListRemoveItems += new EventHandler<CategoryTreeEventArgs>(FOBInternalService_FunctionListRemoveItems);
            FOBInternalService.TitleUpdated += new EventHandler(FOBInternalService_TitleUpdated);
            FOBInternalService.InitializeCompleted += new EventHandler(FOBInternalService_InitializeCompleted);
            FOBInternalService.ShowContextMenu += new EventHandler(FOBInternalService_ShowContextMenu);
            FOBInternalService.GetContextMenuIsClicked += new EventHandler<BoolEventArgs>(FOBInternalService_GetContextMenuIsClicked);
            FOBInternalService.IsEventOnly += new EventHandler<BoolEventArgs>(FOBInternalService_IsEventOnly);
            FOBInternalService.ShowEventHandlerMessage += new EventHandler<BoolEventArgs>(FOBInternalService_ShowEventHandlerMessage);
            FOBInternalService.ShowAlreadyExistsMessage += new EventHandler<StringEventArgs>(FOBInternalService_ShowAlreadyExistsMessage);
            FOBInternalService.FunctionListRenameItems += new EventHandler<CategoryTreeEventArgs>(FOBInternalService_FunctionListRenameItems);
			

            FOBWindowView.CategrotyTreeAfterSelect +=new EventHandler<CategrotyTreeEventArgs>(FOBWindowView_CategrotyTreeAfterSelect);
            FOBWindowView.FunctionListItemSelected += new EventHandler<FunctionListItemArgs>(FOBWindowView_FunctionListItemSelected);
            FOBWindowView.CategoryNodeExpanded += new EventHandler<CategrotyTreeEventArgs>(FOBWindowView_RootCategoryNodeExpanded);
            FOBWindowView.CreateFormula += new EventHandler<FunctionListItemArgs>(FOBWindowView_CreateFormula);
            FOBWindowView.CreateGetFormula += new EventHandler<FunctionListItemArgs>(FOBWindowView_CreateGetFormula);
            FOBWindowView.CreateSetFormula += new EventHandler<FunctionListItemArgs>(FOBWindowView_CreateSetFormula);
            FOBWindowView.CreateCall += new EventHandler<FunctionListItemArgs>(FOBWindowView_CreateCall);
            FOBWindowView.CreateSelect += new EventHandler<FunctionListItemArgs>(FOBWindowView_CreateSelect);
            FOBWindowView.CreateEvent += new EventHandler<FunctionListItemArgs>(FOBWindowView_CreateEvent);
            FOBWindowView.CallDotNetBuilder += new EventHandler<CategrotyTreeEventArgs>(FOBWindowView_CallDotNetBuilder);
            FOBWindowView.CopyToClipboard += new EventHandler<FunctionListItemArgs>(FOBWindowView_CopyToClipboard);
            FOBWindowView.CallHelp += new EventHandler<FunctionListItemArgs>(FOBWindowView_CallHelp);
            FOBWindowView.CallF1Help += new EventHandler(FOBWindowView_CallF1Help);

            var windowManager = ServiceManager.Instance.GetService(typeof(SWindowManager)) as IWindowManager;
            windowManager.ToolWindowActivated += new EventHandler<ToolWindowEventArgs>(windowManager_ToolWindowActivated);
            windowManager.ToolWindowClosed += new EventHandler<ToolWindowEventArgs>(windowManager_ToolWindowClosed);
        }

        void FOBInternalService_InitializeCompleted(object sender, EventArgs e)
        {
            FOBWindowView.ExpandAllCategoryTree();
        }
        
        void windowManager_ToolWindowClosed(object sender, ToolWindowEventArgs e)
        {
            if (e.ToolWindowId == ToolWindowId.FunctionAndObjectBrowserWindow)
            {
                FOBInternalService.Activated = false;
            }
        }

        void windowManager_ToolWindowActivated(object sender, ToolWindowEventArgs e)
        {
			if (e.ToolWindowId == ToolWindowId.FunctionAndObjectBrowserWindow)
			{
				FOBInternalService.Activated = true;
                if (FOBInternalService.FobMode == FobState.NONE)
				{					
					FOBInternalService.Initialize();
				}
			}		
		}

		void FOBWindowView_CategrotyTreeAfterSelect(object sender, CategrotyTreeEventArgs e)
		{
			FOBInternal.UpdateFunctionList(e.CategoryNodeFullPath, e.CategoryTreePathSeparator);
		}

		void FOBWindowView_FunctionListItemSelected(object sender, FunctionListItemArgs e)
		{
		    FOBInternal.UpdateDescription(e.FullPathByKeyOfSelectedInTree, e.PathSeparator, e.KeyOfSelectedInList);
		}

		void FOBWindowView_RootCategoryNodeExpanded(object sender, CategrotyTreeEventArgs e)
		{
            FOBInternalService.AddGrandsonToNodeInCategory(e.CategoryNodeFullPath, e.CategoryTreePathSeparator);
		}

		void FOBWindowView_CreateFormula(object sender, FunctionListItemArgs e)
		{
		    FOBInternal.CreateDevice(e.FullPathByKeyOfSelectedInTree, e.PathSeparator, e.KeyOfSelectedInList, false);
		}

        void FOBWindowView_CreateGetFormula(object sender, FunctionListItemArgs e)
        {
            FOBInternal.CreateDevice(e.FullPathByKeyOfSelectedInTree, e.PathSeparator, e.KeyOfSelectedInList, false);
        }
        void FOBWindowView_CreateSetFormula(object sender, FunctionListItemArgs e)
        {
            FOBInternal.CreateDevice(e.FullPathByKeyOfSelectedInTree, e.PathSeparator, e.KeyOfSelectedInList, true);
        }

        void FOBWindowView_CreateCall(object sender, FunctionListItemArgs e)
        {
            FOBInternal.CreateDevice(e.FullPathByKeyOfSelectedInTree, e.PathSeparator, e.KeyOfSelectedInList, false);
        }

        void FOBWindowView_CreateSelect(object sender, FunctionListItemArgs e)
        {
            FOBInternal.CreateDevice(e.FullPathByKeyOfSelectedInTree, e.PathSeparator, e.KeyOfSelectedInList, false);
        }

        void FOBWindowView_CreateEvent(object sender, FunctionListItemArgs e)
        {
            FOBInternal.CreateDevice(e.FullPathByKeyOfSelectedInTree, e.PathSeparator, e.KeyOfSelectedInList, false);
        }
        void FOBWindowView_CallDotNetBuilder(object sender, CategrotyTreeEventArgs e)
        {
            FOBInternal.CallDotNetBuilder(e.CategoryNodeFullPath, e.CategoryTreePathSeparator, e.CategoryNodeText);
        }
        void FOBWindowView_CopyToClipboard(object sender, FunctionListItemArgs e)
        {
            FOBInternal.CopyToClipboard(e.FullPathByKeyOfSelectedInTree, e.PathSeparator, e.KeyOfSelectedInList, false);
        }
        void FOBWindowView_CallHelp(object sender, FunctionListItemArgs e)
        {
            FOBInternal.CallHelp(e.FullPathByKeyOfSelectedInTree, e.PathSeparator, e.KeyOfSelectedInList);
        }
        void FOBWindowView_CallF1Help(object sender, EventArgs e)
        {
            FOBInternal.CallF1Help();
        }

		void FOBInternalService_CategoryTreeModified(object sender, CategoryTreeModifyEventArgs e)
		{
		    if (e.ModifyType == CategoryUpdateMode.ReloadTree)
		    {
		        FOBWindowView.ClearCategoryTree();
		        var tempAllData = FOBInternalService.CategoryTree;
		        foreach (var tempCategoryRootNode in tempAllData)
		        {
		            var tempTreeNodeRoot = FOBWindowView.AddRootToCategory(tempCategoryRootNode.ItemKey,
		                tempCategoryRootNode.ItemText,
		                tempCategoryRootNode.ImageKey);
		            for (int i = 0; i < tempCategoryRootNode.ChildNodeNumber(); i++)
		            {
		                AddCategoryNodeToView(tempCategoryRootNode.GetChildAt(i), tempTreeNodeRoot);
		            }
		        }
		        FOBWindowView.SelectItemInRootOfCategoryTree(0);
		    }
		    else if (e.ModifyType == CategoryUpdateMode.AddChildren)
		    {
		        var parentTreeNode = GetRealTreeNodeInTreeView(e.Node);
		        foreach (var tempCategoryNode in e.DataForModifyCategoryTree)
		        {
		            FOBWindowView.AddChildinCategory(parentTreeNode, tempCategoryNode.ItemKey, tempCategoryNode.ItemText,
		                tempCategoryNode.ImageKey);
		            e.Node.AddChild(tempCategoryNode);
		        }
		    }
		    else if (e.ModifyType == CategoryUpdateMode.DeleteChildren)
		    {
                var parentTreeNode = GetRealTreeNodeInTreeView(e.Node);
                foreach (var tempCategoryNode in e.DataForModifyCategoryTree)
                {
                    FOBWindowView.DeleteChildInCategoryByKey(parentTreeNode, tempCategoryNode.ItemKey);
                    e.Node.DeleteChildByKey(tempCategoryNode.ItemKey);
                }
		    }
		    else if (e.ModifyType == CategoryUpdateMode.ReplaceAllChildren)
		    {
		        var parentTreeNode = GetRealTreeNodeInTreeView(e.Node);
                FOBWindowView.DeleteAllChildren(parentTreeNode);
                e.Node.DeleteAllChildren();
                foreach (var tempCategoryNode in e.DataForModifyCategoryTree)
                {
                    FOBWindowView.AddChildinCategory(parentTreeNode, tempCategoryNode.ItemKey, tempCategoryNode.ItemText,
                        tempCategoryNode.ImageKey);
                    e.Node.AddChild(tempCategoryNode);
                }
		    }
            else if (e.ModifyType == CategoryUpdateMode.AddGrandChildren)
            {
                var parentTreeNode = GetRealTreeNodeInTreeView(e.Node);
                for (int i = 0; i < e.Node.ChildNodeNumber(); i++)
                {
                    var tempTreeNode = FOBWindowView.GetChildNodeNamed(parentTreeNode, e.Node.GetChildAt(i).ItemKey);
                    for (int j = 0; j < e.Node.GetChildAt(i).ChildNodeNumber(); j++)
                    {
                        FOBWindowView.AddChildinCategory(tempTreeNode, e.Node.GetChildAt(i).GetChildAt(j).ItemKey, e.Node.GetChildAt(i).GetChildAt(j).ItemText,
                                e.Node.GetChildAt(i).GetChildAt(j).ImageKey);
                    }
                }
            }
		}

		void FOBInternalService_FunctionListAddAll(object sender, EventArgs e)
		{
		    FOBWindowView.ClearFunctionList();
		    var tempAllData = FOBInternalService.FunctionList;
		    foreach (var tempTreeNode in tempAllData)
		    {
		        string tempImageKey = String.IsNullOrEmpty(tempTreeNode.NewImageKey)
		            ? tempTreeNode.ImageKey
		            : tempTreeNode.NewImageKey;
		        FOBWindowView.AddToFunctionList(tempTreeNode.Key, tempTreeNode.ItemText, tempImageKey);
		    }
		    if (tempAllData.Count > 0)
		    {
		        FOBWindowView.SelectItemInFunctionList(0);
		    }
		    else
		    {
                FOBWindowView.UpdateDescription("", "");
		    }
		}

		void FOBInternalService_DescriptionUpdated(object sender, EventArgs e)
		{
            FOBWindowView.UpdateDescription(FOBInternalService.FuncString, FOBInternalService.Description);
		}

		void FOBInternalService_ButtonStatusSet(object sender, ButtonStatusEventArgs e)
		{
		    FOBWindowView.SetStatusOfButtons(e.Status);
		}

		void FOBInternalService_FunctionListAddItems(object sender, CategoryTreeEventArgs e)
		{
            if (this.FOBWindowView.isRootNodeSelected(e.Node.ItemKey))
            {
                var tempAllData = FOBInternalService.FunctionListForUpdate;
                foreach (var tempTreeNode in tempAllData)
                {
                    string tempImageKey = String.IsNullOrEmpty(tempTreeNode.NewImageKey) ? tempTreeNode.ImageKey : tempTreeNode.NewImageKey;
                    FOBWindowView.AddToFunctionList(tempTreeNode.Key, tempTreeNode.ItemText, tempImageKey);
                    FOBInternalService.FunctionList.Add(tempTreeNode);
                }
            }
		}

		void FOBInternalService_FunctionListRemoveItems(object sender, CategoryTreeEventArgs e)
		{
            if (this.FOBWindowView.isRootNodeSelected(e.Node.ItemKey))
            {
                var tempAllData = FOBInternalService.FunctionListForUpdate;
                foreach (var tempTreeNode in tempAllData)
                {
                    FOBWindowView.RemoveInFunctionList(tempTreeNode.ItemText);
                    FOBInternalService.FunctionList.Remove(tempTreeNode);
                }
            }
		}

        void FOBInternalService_FunctionListRenameItems(object sender, CategoryTreeEventArgs e)
        {
            if (this.FOBWindowView.isRootNodeSelected(e.Node.ItemKey))
            {
                var allFunctionListData = FOBInternalService.FunctionListForUpdate;
                foreach (var tempRenameRecord in allFunctionListData)
                {
                    var tempKey = new FunctionListItem(tempRenameRecord.Key, tempRenameRecord.Key, tempRenameRecord.ImageKey);
                    if (FOBInternalService.FunctionList.Contains(tempKey))
                    {
                        FOBInternalService.FunctionList.Remove(tempKey);
                        var tempData = new FunctionListItem(tempRenameRecord.ItemText, tempRenameRecord.ItemText, tempRenameRecord.NewImageKey);
                        FOBInternalService.FunctionList.Add(tempData);
                        FOBWindowView.RenameInFunctionList(tempRenameRecord.Key, tempRenameRecord.ItemText, tempRenameRecord.NewImageKey);
                    }
                }
            }
        }

        void FOBInternalService_TitleUpdated(object sender, EventArgs e)
		{
            FOBWindowView.UpdateTitle(FOBInternalService.TitleName);
		}

        void FOBInternalService_ShowContextMenu(object sender, EventArgs e)
        {
            FOBWindowView.ShowContextMenu();
        }

        void FOBInternalService_GetContextMenuIsClicked(object sender, BoolEventArgs e)
        {
            e.IsTrue = FOBWindowView.GetContextMenuIsClicked();
        }

        void FOBInternalService_IsEventOnly(object sender, BoolEventArgs e)
        {
            FOBWindowView.EventOnly = e.IsTrue;
        }

        void FOBInternalService_ShowEventHandlerMessage(object sender, BoolEventArgs e)
        {
            e.IsTrue = FOBWindowView.ShowEventHandlerMessage();
        }

        void FOBInternalService_ShowAlreadyExistsMessage(object sender, StringEventArgs e)
        {
            FOBWindowView.ShowAlreadyExistsMessage(e.Name);
        }
	    #endregion

		#region private Method
        void AddCategoryNodeToView(CategoryNode categoryNode, Object parentNode)
        {
            var tempTreeNode = FOBWindowView.AddChildinCategory(parentNode, categoryNode.ItemKey, categoryNode.ItemText, categoryNode.ImageKey);
            for (int i = 0; i < categoryNode.ChildNodeNumber(); i++)
            {
                AddCategoryNodeToView(categoryNode.GetChildAt(i), tempTreeNode);
            }
        }

        Object GetRealTreeNodeInTreeView(CategoryNode node)
        {
            var tempKeyList = new System.Collections.Generic.List<String>();
            tempKeyList.Add(node.ItemKey);
            var tempCurrentNode = node.ParentNode;
            while (tempCurrentNode != null)
            {
                tempKeyList.Insert(0, tempCurrentNode.ItemKey);
                tempCurrentNode = tempCurrentNode.ParentNode;
            }
            return this.FOBWindowView.GetNodeByKeyList(tempKeyList);
        }
		#endregion
	
		#region Method to override
		public override Control CreateBuiltInToolWindow(IWindowManager windowManager)
		{	
			var ctrl = FOBWindowView as Control;

		    var tempWindow = windowManager.CreateToolWindow(ToolWindowId.FunctionAndObjectBrowserWindow,
		        ctrl,
		        Agilent.Vee.Ide.Properties.Resources.FOBWindow_Title,
		        AppController.GetBitmapResourceByName("bmpFunction"));
		    if (tempWindow != null)
		    {
                var tempToolWindow = tempWindow as IToolWindowInternal;
                tempToolWindow.IsHiddenWhenRunning = true;
		    }
		    return ctrl;
		}

		public override void DestroyBuiltInToolWindow(IWindowManager windowManager)
		{	
		    if (m_fobService != null)
		    {
                m_fobService.CategoryTreeModified -= new EventHandler<CategoryTreeModifyEventArgs>(FOBInternalService_CategoryTreeModified);
                m_fobService.FunctionListAddAll -= new EventHandler(FOBInternalService_FunctionListAddAll);
                m_fobService.DescriptionUpdated -= new EventHandler(FOBInternalService_DescriptionUpdated);
                m_fobService.ButtonStatusSet -= new EventHandler<ButtonStatusEventArgs>(FOBInternalService_ButtonStatusSet);
                m_fobService.FunctionListAddItems -= new EventHandler<CategoryTreeEventArgs>(FOBInternalService_FunctionListAddItems);
                m_fobService.FunctionListRemoveItems -= new EventHandler<CategoryTreeEventArgs>(FOBInternalService_FunctionListRemoveItems);
                m_fobService.TitleUpdated -= new EventHandler(FOBInternalService_TitleUpdated);
                m_fobService.InitializeCompleted -= new EventHandler(FOBInternalService_InitializeCompleted);
                m_fobService.ShowContextMenu -= new EventHandler(FOBInternalService_ShowContextMenu);
                m_fobService.GetContextMenuIsClicked -= new EventHandler<BoolEventArgs>(FOBInternalService_GetContextMenuIsClicked);
                m_fobService.IsEventOnly -= new EventHandler<BoolEventArgs>(FOBInternalService_IsEventOnly);
                m_fobService.ShowEventHandlerMessage -= new EventHandler<BoolEventArgs>(FOBInternalService_ShowEventHandlerMessage);
                m_fobService.ShowAlreadyExistsMessage -= new EventHandler<StringEventArgs>(FOBInternalService_ShowAlreadyExistsMessage);
                m_fobService.FunctionListRenameItems -= new EventHandler<CategoryTreeEventArgs>(FOBInternalService_FunctionListRenameItems);

                ServiceManager.Instance.RemoveService(typeof(SFOBInternal)); 
		    }

            (windowManager as IWindowManagerInternal).RemovePresenter(ToolWindowId.FunctionAndObjectBrowserWindow);
            windowManager.ToolWindows.RemoveToolWindow(ToolWindowId.FunctionAndObjectBrowserWindow);

            windowManager.ToolWindowActivated -= new EventHandler<ToolWindowEventArgs>(windowManager_ToolWindowActivated);
            windowManager.ToolWindowClosed -= new EventHandler<ToolWindowEventArgs>(windowManager_ToolWindowClosed);

            if (m_fobWindowControl != null)
            {
                var ctrl = m_fobWindowControl as Control;
                ctrl.Parent.Controls.Remove(ctrl);

                m_fobWindowControl.CategrotyTreeAfterSelect -= new EventHandler<CategrotyTreeEventArgs>(FOBWindowView_CategrotyTreeAfterSelect);
                m_fobWindowControl.FunctionListItemSelected -= new EventHandler<FunctionListItemArgs>(FOBWindowView_FunctionListItemSelected);
                m_fobWindowControl.CategoryNodeExpanded -= new EventHandler<CategrotyTreeEventArgs>(FOBWindowView_RootCategoryNodeExpanded);
                m_fobWindowControl.CreateFormula -= new EventHandler<FunctionListItemArgs>(FOBWindowView_CreateFormula);
                m_fobWindowControl.CreateGetFormula -= new EventHandler<FunctionListItemArgs>(FOBWindowView_CreateGetFormula);
                m_fobWindowControl.CreateSetFormula -= new EventHandler<FunctionListItemArgs>(FOBWindowView_CreateSetFormula);
                m_fobWindowControl.CreateCall -= new EventHandler<FunctionListItemArgs>(FOBWindowView_CreateCall);
                m_fobWindowControl.CreateSelect -= new EventHandler<FunctionListItemArgs>(FOBWindowView_CreateSelect);
                m_fobWindowControl.CreateEvent -= new EventHandler<FunctionListItemArgs>(FOBWindowView_CreateEvent);
                m_fobWindowControl.CallDotNetBuilder -= new EventHandler<CategrotyTreeEventArgs>(FOBWindowView_CallDotNetBuilder);
                m_fobWindowControl.CopyToClipboard -= new EventHandler<FunctionListItemArgs>(FOBWindowView_CopyToClipboard);
                m_fobWindowControl.CallHelp -= new EventHandler<FunctionListItemArgs>(FOBWindowView_CallHelp);
                m_fobWindowControl.CallF1Help -= new EventHandler(FOBWindowView_CallF1Help);

                ctrl.Dispose();
            }
		}
	    #endregion
    }
}
#pragma warning restore 1591
