namespace Agilent.Vee.Ide.ToolWindows {
    partial class FOBWindowControl {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FOBWindowControl));
            this.m_categoryTree = new System.Windows.Forms.TreeView();
            this.m_contextMenuStripFunction = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_menuItemCreateFormula = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuItemGet = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuItemSet = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuItemCall = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuItemSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuItemEvent = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuItemDotNetBuilder = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuItemSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_menuItemFob = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuItemSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_menuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.m_imageList = new System.Windows.Forms.ImageList(this.components);
            this.m_functionInfo = new System.Windows.Forms.RichTextBox();
            this.m_splitContainerVer = new System.Windows.Forms.SplitContainer();
            this.m_splitContainerHor = new System.Windows.Forms.SplitContainer();
            this.m_functionList = new IconListBox();
            this.functionName = new System.Windows.Forms.ColumnHeader();
            this.m_contextMenuStripGetSet = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_menuItemGetFormula = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuItemSetFormula = new System.Windows.Forms.ToolStripMenuItem();
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_toolStrip = new System.Windows.Forms.ToolStrip();
            this.m_buttonCreateFormula = new System.Windows.Forms.ToolStripButton();
            this.m_buttonGet = new System.Windows.Forms.ToolStripButton();
            this.m_buttonSet = new System.Windows.Forms.ToolStripButton();
            this.m_buttonCall = new System.Windows.Forms.ToolStripButton();
            this.m_buttonSelect = new System.Windows.Forms.ToolStripButton();
            this.m_buttonEvent = new System.Windows.Forms.ToolStripButton();
            this.m_buttonDotNetBuilder = new System.Windows.Forms.ToolStripButton();
            this.m_buttonCopy = new System.Windows.Forms.ToolStripButton();
            this.m_separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_buttonFob = new System.Windows.Forms.ToolStripButton();
            this.m_separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_buttonHelp = new System.Windows.Forms.ToolStripButton();
            this.m_contextMenuStripFunction.SuspendLayout();
            this.m_splitContainerVer.Panel1.SuspendLayout();
            this.m_splitContainerVer.Panel2.SuspendLayout();
            this.m_splitContainerVer.SuspendLayout();
            this.m_splitContainerHor.Panel1.SuspendLayout();
            this.m_splitContainerHor.Panel2.SuspendLayout();
            this.m_splitContainerHor.SuspendLayout();
            this.m_contextMenuStripGetSet.SuspendLayout();
            this.m_tableLayoutPanel.SuspendLayout();
            this.m_toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_categoryTree
            // 
            resources.ApplyResources(this.m_categoryTree, "m_categoryTree");
            this.m_categoryTree.HideSelection = false;
            this.m_categoryTree.Name = "m_categoryTree";
            this.m_categoryTree.ShowNodeToolTips = true;
            // 
            // m_contextMenuStripFunction
            // 
            this.m_contextMenuStripFunction.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_menuItemCreateFormula,
            this.m_menuItemGet,
            this.m_menuItemSet,
            this.m_menuItemCall,
            this.m_menuItemSelect,
            this.m_menuItemEvent,
            this.m_menuItemDotNetBuilder,
            this.m_menuItemCopy,
            this.m_menuItemSeparator1,
            this.m_menuItemFob,
            this.m_menuItemSeparator2,
            this.m_menuItemHelp});
            this.m_contextMenuStripFunction.Name = "m_contextMenuStripFunction";
            resources.ApplyResources(this.m_contextMenuStripFunction, "m_contextMenuStripFunction");
            // 
            // m_menuItemCreateFormula
            // 
            this.m_menuItemCreateFormula.Image = Properties.Resources.bmpCreateFormula;
            resources.ApplyResources(this.m_menuItemCreateFormula, "m_menuItemCreateFormula");
            this.m_menuItemCreateFormula.Name = "m_menuItemCreateFormula";
            // 
            // m_menuItemGet
            // 
            this.m_menuItemGet.Image = Properties.Resources.bmpGetFormula;
            resources.ApplyResources(this.m_menuItemGet, "m_menuItemGet");
            this.m_menuItemGet.Name = "m_menuItemGet";
            // 
            // m_menuItemSet
            // 
            this.m_menuItemSet.Image = Properties.Resources.bmpSetFormula;
            resources.ApplyResources(this.m_menuItemSet, "m_menuItemSet");
            this.m_menuItemSet.Name = "m_menuItemSet";
            // 
            // m_menuItemCall
            // 
            this.m_menuItemCall.Image = Properties.Resources.bmpCall;
            resources.ApplyResources(this.m_menuItemCall, "m_menuItemCall");
            this.m_menuItemCall.Name = "m_menuItemCall";
            // 
            // m_menuItemSelect
            // 
            this.m_menuItemSelect.Image = Properties.Resources.bmpRenameCall;
            resources.ApplyResources(this.m_menuItemSelect, "m_menuItemSelect");
            this.m_menuItemSelect.Name = "m_menuItemSelect";
            // 
            // m_menuItemEvent
            // 
            this.m_menuItemEvent.Image = Properties.Resources.bmpAddEvent;
            resources.ApplyResources(this.m_menuItemEvent, "m_menuItemEvent");
            this.m_menuItemEvent.Name = "m_menuItemEvent";
            // 
            // m_menuItemDotNetBuilder
            // 
            this.m_menuItemDotNetBuilder.Image = Properties.Resources.bmpDotNetBuilder;
            resources.ApplyResources(this.m_menuItemDotNetBuilder, "m_menuItemDotNetBuilder");
            this.m_menuItemDotNetBuilder.Name = "m_menuItemDotNetBuilder";
            // 
            // m_menuItemCopy
            // 
            this.m_menuItemCopy.Image = Properties.Resources.bmpEditCopy;
            resources.ApplyResources(this.m_menuItemCopy, "m_menuItemCopy");
            this.m_menuItemCopy.Name = "m_menuItemCopy";
            // 
            // m_menuItemSeparator1
            // 
            this.m_menuItemSeparator1.Name = "m_menuItemSeparator1";
            resources.ApplyResources(this.m_menuItemSeparator1, "m_menuItemSeparator1");
            // 
            // m_menuItemFob
            // 
            this.m_menuItemFob.Image = Properties.Resources.bmpFunction;
            resources.ApplyResources(this.m_menuItemFob, "m_menuItemFob");
            this.m_menuItemFob.Name = "m_menuItemFob";
            // 
            // m_menuItemSeparator2
            // 
            this.m_menuItemSeparator2.Name = "m_menuItemSeparator2";
            resources.ApplyResources(this.m_menuItemSeparator2, "m_menuItemSeparator2");
            // 
            // m_menuItemHelp
            // 
            this.m_menuItemHelp.Image = Properties.Resources.bmpHelpContents;
            resources.ApplyResources(this.m_menuItemHelp, "m_menuItemHelp");
            this.m_menuItemHelp.Name = "m_menuItemHelp";
            // 
            // m_imageList
            // 
            this.m_imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.m_imageList, "m_imageList");
            this.m_imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // m_functionInfo
            // 
            this.m_functionInfo.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.m_functionInfo, "m_functionInfo");
            this.m_functionInfo.Name = "m_functionInfo";
            this.m_functionInfo.ReadOnly = true;
            // 
            // m_splitContainerVer
            // 
            resources.ApplyResources(this.m_splitContainerVer, "m_splitContainerVer");
            this.m_splitContainerVer.Name = "m_splitContainerVer";
            this.m_splitContainerVer.Panel1.Controls.Add(this.m_categoryTree);
            this.m_splitContainerVer.Panel2.Controls.Add(this.m_splitContainerHor);
            // 
            // m_splitContainerHor
            // 
            resources.ApplyResources(this.m_splitContainerHor, "m_splitContainerHor");
            this.m_splitContainerHor.Name = "m_splitContainerHor";
            this.m_splitContainerHor.Panel1.Controls.Add(this.m_functionList);
            this.m_splitContainerHor.Panel2.Controls.Add(this.m_functionInfo);
            // 
            // m_functionList
            // 
            this.m_functionList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.functionName});
            this.m_functionList.ContextMenuStrip = this.m_contextMenuStripFunction;
            resources.ApplyResources(this.m_functionList, "m_functionList");
            this.m_functionList.FullRowSelect = true;
            this.m_functionList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.m_functionList.HideSelection = false;
            this.m_functionList.MultiSelect = false;
            this.m_functionList.Name = "m_functionList";
            this.m_functionList.SmallImageList = this.m_imageList;
            this.m_functionList.UseCompatibleStateImageBehavior = false;
            this.m_functionList.View = System.Windows.Forms.View.Details;
            // 
            // functionName
            // 
            resources.ApplyResources(this.functionName, "functionName");
            // 
            // m_contextMenuStripGetSet
            // 
            this.m_contextMenuStripGetSet.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_menuItemGetFormula,
            this.m_menuItemSetFormula});
            this.m_contextMenuStripGetSet.Name = "m_contextMenuStripGetSet";
            resources.ApplyResources(this.m_contextMenuStripGetSet, "m_contextMenuStripGetSet");
            // 
            // m_menuItemGetFormula
            // 
            this.m_menuItemGetFormula.Image = Properties.Resources.bmpGetFormula;
            resources.ApplyResources(this.m_menuItemGetFormula, "m_menuItemGetFormula");
            this.m_menuItemGetFormula.Name = "m_menuItemGetFormula";
            // 
            // m_menuItemSetFormula
            // 
            this.m_menuItemSetFormula.Image = Properties.Resources.bmpSetFormula;
            resources.ApplyResources(this.m_menuItemSetFormula, "m_menuItemSetFormula");
            this.m_menuItemSetFormula.Name = "m_menuItemSetFormula";
            // 
            // m_tableLayoutPanel
            // 
            resources.ApplyResources(this.m_tableLayoutPanel, "m_tableLayoutPanel");
            this.m_tableLayoutPanel.Controls.Add(this.m_splitContainerVer, 0, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_toolStrip, 0, 0);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            // 
            // m_toolStrip
            // 
            this.m_toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_buttonCreateFormula,
            this.m_buttonGet,
            this.m_buttonSet,
            this.m_buttonCall,
            this.m_buttonSelect,
            this.m_buttonEvent,
            this.m_buttonDotNetBuilder,
            this.m_buttonCopy,
            this.m_separator1,
            this.m_buttonFob,
            this.m_separator2,
            this.m_buttonHelp});
            resources.ApplyResources(this.m_toolStrip, "m_toolStrip");
            this.m_toolStrip.Name = "m_toolStrip";
            // 
            // m_buttonCreateFormula
            // 
            this.m_buttonCreateFormula.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_buttonCreateFormula.Image = Properties.Resources.bmpCreateFormula;
            resources.ApplyResources(this.m_buttonCreateFormula, "m_buttonCreateFormula");
            this.m_buttonCreateFormula.Name = "m_buttonCreateFormula";
            // 
            // m_buttonGet
            // 
            this.m_buttonGet.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_buttonGet.Image = Properties.Resources.bmpGetFormula;
            resources.ApplyResources(this.m_buttonGet, "m_buttonGet");
            this.m_buttonGet.Name = "m_buttonGet";
            // 
            // m_buttonSet
            // 
            this.m_buttonSet.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_buttonSet.Image = Properties.Resources.bmpSetFormula;
            resources.ApplyResources(this.m_buttonSet, "m_buttonSet");
            this.m_buttonSet.Name = "m_buttonSet";
            // 
            // m_buttonCall
            // 
            this.m_buttonCall.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_buttonCall.Image = Properties.Resources.bmpCall;
            resources.ApplyResources(this.m_buttonCall, "m_buttonCall");
            this.m_buttonCall.Name = "m_buttonCall";
            // 
            // m_buttonSelect
            // 
            this.m_buttonSelect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_buttonSelect.Image = Properties.Resources.bmpRenameCall;
            resources.ApplyResources(this.m_buttonSelect, "m_buttonSelect");
            this.m_buttonSelect.Name = "m_buttonSelect";
            // 
            // m_buttonEvent
            // 
            this.m_buttonEvent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_buttonEvent.Image = Properties.Resources.bmpAddEvent;
            resources.ApplyResources(this.m_buttonEvent, "m_buttonEvent");
            this.m_buttonEvent.Name = "m_buttonEvent";
            // 
            // m_buttonDotNetBuilder
            // 
            this.m_buttonDotNetBuilder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_buttonDotNetBuilder.Image = Properties.Resources.bmpDotNetBuilder;
            resources.ApplyResources(this.m_buttonDotNetBuilder, "m_buttonDotNetBuilder");
            this.m_buttonDotNetBuilder.Name = "m_buttonDotNetBuilder";
            // 
            // m_buttonCopy
            // 
            this.m_buttonCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_buttonCopy.Image = Properties.Resources.bmpEditCopy;
            resources.ApplyResources(this.m_buttonCopy, "m_buttonCopy");
            this.m_buttonCopy.Name = "m_buttonCopy";
            // 
            // m_separator1
            // 
            this.m_separator1.Name = "m_separator1";
            resources.ApplyResources(this.m_separator1, "m_separator1");
            // 
            // m_buttonFob
            // 
            this.m_buttonFob.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_buttonFob.Image = Properties.Resources.bmpFunction;
            resources.ApplyResources(this.m_buttonFob, "m_buttonFob");
            this.m_buttonFob.Name = "m_buttonFob";
            // 
            // m_separator2
            // 
            this.m_separator2.Name = "m_separator2";
            resources.ApplyResources(this.m_separator2, "m_separator2");
            // 
            // m_buttonHelp
            // 
            this.m_buttonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_buttonHelp.Image = Properties.Resources.bmpHelpContents;
            resources.ApplyResources(this.m_buttonHelp, "m_buttonHelp");
            this.m_buttonHelp.Name = "m_buttonHelp";
            // 
            // FOBWindowControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_tableLayoutPanel);
            this.Name = "FOBWindowControl";
            this.m_contextMenuStripFunction.ResumeLayout(false);
            this.m_splitContainerVer.Panel1.ResumeLayout(false);
            this.m_splitContainerVer.Panel2.ResumeLayout(false);
            this.m_splitContainerVer.ResumeLayout(false);
            this.m_splitContainerHor.Panel1.ResumeLayout(false);
            this.m_splitContainerHor.Panel2.ResumeLayout(false);
            this.m_splitContainerHor.ResumeLayout(false);
            this.m_contextMenuStripGetSet.ResumeLayout(false);
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            this.m_toolStrip.ResumeLayout(false);
            this.m_toolStrip.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TreeView m_categoryTree;
        private System.Windows.Forms.RichTextBox m_functionInfo;
        private System.Windows.Forms.ImageList m_imageList;
        private IconListBox m_functionList;
        private System.Windows.Forms.ColumnHeader functionName;
        private System.Windows.Forms.SplitContainer m_splitContainerVer;
        private System.Windows.Forms.SplitContainer m_splitContainerHor;
        private System.Windows.Forms.ContextMenuStrip m_contextMenuStripFunction;
        private System.Windows.Forms.ToolStripMenuItem m_menuItemCreateFormula;
        private System.Windows.Forms.ToolStripMenuItem m_menuItemGet;
        private System.Windows.Forms.ToolStripMenuItem m_menuItemSet;
        private System.Windows.Forms.ToolStripMenuItem m_menuItemCall;
        private System.Windows.Forms.ToolStripMenuItem m_menuItemSelect;
        private System.Windows.Forms.ToolStripMenuItem m_menuItemEvent;
        private System.Windows.Forms.ToolStripMenuItem m_menuItemDotNetBuilder;
        private System.Windows.Forms.ToolStripMenuItem m_menuItemCopy;
        private System.Windows.Forms.ToolStripSeparator m_menuItemSeparator1;
        private System.Windows.Forms.ToolStripMenuItem m_menuItemFob;
        private System.Windows.Forms.ToolStripSeparator m_menuItemSeparator2;
        private System.Windows.Forms.ToolStripMenuItem m_menuItemHelp;
        private System.Windows.Forms.ContextMenuStrip m_contextMenuStripGetSet;
        private System.Windows.Forms.ToolStripMenuItem m_menuItemGetFormula;
        private System.Windows.Forms.ToolStripMenuItem m_menuItemSetFormula;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;
        private System.Windows.Forms.ToolStrip m_toolStrip;
        private System.Windows.Forms.ToolStripButton m_buttonCreateFormula;
        private System.Windows.Forms.ToolStripButton m_buttonGet;
        private System.Windows.Forms.ToolStripButton m_buttonSet;
        private System.Windows.Forms.ToolStripButton m_buttonCall;
        private System.Windows.Forms.ToolStripButton m_buttonSelect;
        private System.Windows.Forms.ToolStripButton m_buttonEvent;
        private System.Windows.Forms.ToolStripButton m_buttonDotNetBuilder;
        private System.Windows.Forms.ToolStripButton m_buttonCopy;
        private System.Windows.Forms.ToolStripSeparator m_separator1;
        private System.Windows.Forms.ToolStripButton m_buttonFob;
        private System.Windows.Forms.ToolStripSeparator m_separator2;
        private System.Windows.Forms.ToolStripButton m_buttonHelp;
    }
}
