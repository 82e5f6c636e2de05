namespace Agilent.Vee.Ide.Dialogs
{
    partial class CustomMenuCreator
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomMenuCreator));
            this.m_CutomMenutreeView = new System.Windows.Forms.TreeView();
            this.m_contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.insertMenuItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertSubmenuItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertSeparatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.delToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_ccImageList = new System.Windows.Forms.ImageList(this.components);
            this.m_buttonOK = new System.Windows.Forms.Button();
            this.m_saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.m_comboBoxVisibleWhen = new System.Windows.Forms.ComboBox();
            this.m_labelVisibleWhen = new System.Windows.Forms.Label();
            this.m_comboBoxExecName = new System.Windows.Forms.ComboBox();
            this.m_labelDescription = new System.Windows.Forms.Label();
            this.m_labelExecName = new System.Windows.Forms.Label();
            this.m_labelExecArg = new System.Windows.Forms.Label();
            this.m_groupBoxProperty = new System.Windows.Forms.GroupBox();
            this.m_textBoxDescription = new System.Windows.Forms.TextBox();
            this.m_textBoxExecArg = new System.Windows.Forms.TextBox();
            this.m_buttonBrowse = new System.Windows.Forms.Button();
            this.m_buttonCancel = new System.Windows.Forms.Button();
            this.m_openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.m_toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_openFileDialogArg = new System.Windows.Forms.OpenFileDialog();
            this.m_buttonOpenFile = new System.Windows.Forms.ToolStripButton();
            this.m_buttonAddMenu = new System.Windows.Forms.ToolStripButton();
            this.m_buttonAddSubMenu = new System.Windows.Forms.ToolStripButton();
            this.m_buttonAddSeparator = new System.Windows.Forms.ToolStripButton();
            this.m_toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.m_buttonUp = new System.Windows.Forms.ToolStripButton();
            this.m_buttonDown = new System.Windows.Forms.ToolStripButton();
            this.m_buttonLeft = new System.Windows.Forms.ToolStripButton();
            this.m_buttonRight = new System.Windows.Forms.ToolStripButton();
            this.m_buttonRename = new System.Windows.Forms.ToolStripButton();
            this.m_buttonChange = new System.Windows.Forms.ToolStripButton();
            this.m_buttonDelete = new System.Windows.Forms.ToolStripButton();
            this.m_toolStrip = new System.Windows.Forms.ToolStrip();
            this.m_contextMenuStrip.SuspendLayout();
            this.m_groupBoxProperty.SuspendLayout();
            this.m_toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_CutomMenutreeView
            // 
            this.m_CutomMenutreeView.ContextMenuStrip = this.m_contextMenuStrip;
            this.m_CutomMenutreeView.HideSelection = false;
            resources.ApplyResources(this.m_CutomMenutreeView, "m_CutomMenutreeView");
            this.m_CutomMenutreeView.ImageList = this.m_ccImageList;
            this.m_CutomMenutreeView.Name = "m_CutomMenutreeView";
            this.m_CutomMenutreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.m_CutomMenutreeView_AfterLabelEdit);
            this.m_CutomMenutreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_CutomMenutreeView_AfterSelect);
            this.m_CutomMenutreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.m_CutomMenutreeView_NodeMouseClick);
            this.m_CutomMenutreeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_CutomMenutreeView_KeyDown);
            // 
            // m_contextMenuStrip
            // 
            this.m_contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.insertMenuItemToolStripMenuItem,
            this.insertSubmenuItemToolStripMenuItem,
            this.insertSeparatorToolStripMenuItem,
            this.renameToolStripMenuItem,
            this.disableToolStripMenuItem,
            this.delToolStripMenuItem});
            this.m_contextMenuStrip.Name = "m_contextMenuStrip";
            resources.ApplyResources(this.m_contextMenuStrip, "m_contextMenuStrip");
            // 
            // insertMenuItemToolStripMenuItem
            // 
            this.insertMenuItemToolStripMenuItem.Name = "insertMenuItemToolStripMenuItem";
            resources.ApplyResources(this.insertMenuItemToolStripMenuItem, "insertMenuItemToolStripMenuItem");
            this.insertMenuItemToolStripMenuItem.Click += new System.EventHandler(this.insertMenuItemToolStripMenuItem_Click);
            // 
            // insertSubmenuItemToolStripMenuItem
            // 
            this.insertSubmenuItemToolStripMenuItem.Name = "insertSubmenuItemToolStripMenuItem";
            resources.ApplyResources(this.insertSubmenuItemToolStripMenuItem, "insertSubmenuItemToolStripMenuItem");
            this.insertSubmenuItemToolStripMenuItem.Click += new System.EventHandler(this.insertSubmenuItemToolStripMenuItem_Click);
            // 
            // insertSeparatorToolStripMenuItem
            // 
            this.insertSeparatorToolStripMenuItem.Name = "insertSeparatorToolStripMenuItem";
            resources.ApplyResources(this.insertSeparatorToolStripMenuItem, "insertSeparatorToolStripMenuItem");
            this.insertSeparatorToolStripMenuItem.Click += new System.EventHandler(this.insertSeparatorToolStripMenuItem_Click);
            // 
            // renameToolStripMenuItem
            // 
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            resources.ApplyResources(this.renameToolStripMenuItem, "renameToolStripMenuItem");
            this.renameToolStripMenuItem.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
            // 
            // disableToolStripMenuItem
            // 
            this.disableToolStripMenuItem.Name = "disableToolStripMenuItem";
            resources.ApplyResources(this.disableToolStripMenuItem, "disableToolStripMenuItem");
            this.disableToolStripMenuItem.Click += new System.EventHandler(this.disableToolStripMenuItem_Click);
            // 
            // delToolStripMenuItem
            // 
            this.delToolStripMenuItem.Name = "delToolStripMenuItem";
            resources.ApplyResources(this.delToolStripMenuItem, "delToolStripMenuItem");
            this.delToolStripMenuItem.Click += new System.EventHandler(this.delToolStripMenuItem_Click);
            // 
            // m_ccImageList
            // 
            this.m_ccImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ccImageList.ImageStream")));
            this.m_ccImageList.TransparentColor = System.Drawing.Color.Magenta;
            this.m_ccImageList.Images.SetKeyName(0, "bmpUparw.bmp");
            this.m_ccImageList.Images.SetKeyName(1, "bmpDownarw.bmp");
            this.m_ccImageList.Images.SetKeyName(2, "bmpLeftarw.bmp");
            this.m_ccImageList.Images.SetKeyName(3, "bmpRightarw.bmp");
            this.m_ccImageList.Images.SetKeyName(4, "bmpDelete.bmp");
            this.m_ccImageList.Images.SetKeyName(5, "bmpMenuItemLocked.bmp");
            this.m_ccImageList.Images.SetKeyName(6, "bmpNewMenuItem.bmp");
            this.m_ccImageList.Images.SetKeyName(7, "FileOpen.bmp");
            this.m_ccImageList.Images.SetKeyName(8, "bmpRename.bmp");
            this.m_ccImageList.Images.SetKeyName(9, "bmpDisable.bmp");
            this.m_ccImageList.Images.SetKeyName(10, "bmpSubMenuItem.bmp");
            this.m_ccImageList.Images.SetKeyName(11, "bmpSeparator.bmp");
            this.m_ccImageList.Images.SetKeyName(12, "bmpCfm.bmp");
            // 
            // m_buttonOK
            // 
            resources.ApplyResources(this.m_buttonOK, "m_buttonOK");
            this.m_buttonOK.Name = "m_buttonOK";
            this.m_buttonOK.UseVisualStyleBackColor = true;
            this.m_buttonOK.Click += new System.EventHandler(this.m_buttonOK_Click);
            // 
            // m_saveFileDialog
            // 
            resources.ApplyResources(this.m_saveFileDialog, "m_saveFileDialog");
            // 
            // m_comboBoxVisibleWhen
            // 
            this.m_comboBoxVisibleWhen.FormattingEnabled = true;
            this.m_comboBoxVisibleWhen.Items.AddRange(new object[] {
            resources.GetString("m_comboBoxVisibleWhen.Items"),
            resources.GetString("m_comboBoxVisibleWhen.Items1")});
            resources.ApplyResources(this.m_comboBoxVisibleWhen, "m_comboBoxVisibleWhen");
            this.m_comboBoxVisibleWhen.Name = "m_comboBoxVisibleWhen";
            this.m_comboBoxVisibleWhen.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_comboBoxVisibleWhen_KeyUp);
            this.m_comboBoxVisibleWhen.Validated += new System.EventHandler(this.m_comboBoxVisibleWhen_Validated);
            // 
            // m_labelVisibleWhen
            // 
            resources.ApplyResources(this.m_labelVisibleWhen, "m_labelVisibleWhen");
            this.m_labelVisibleWhen.Name = "m_labelVisibleWhen";
            // 
            // m_comboBoxExecName
            // 
            this.m_comboBoxExecName.FormattingEnabled = true;
            this.m_comboBoxExecName.Items.AddRange(new object[] {
            resources.GetString("m_comboBoxExecName.Items"),
            resources.GetString("m_comboBoxExecName.Items1"),
            resources.GetString("m_comboBoxExecName.Items2"),
            resources.GetString("m_comboBoxExecName.Items3"),
            resources.GetString("m_comboBoxExecName.Items4")});
            resources.ApplyResources(this.m_comboBoxExecName, "m_comboBoxExecName");
            this.m_comboBoxExecName.Name = "m_comboBoxExecName";
            this.m_comboBoxExecName.SelectedIndexChanged += new System.EventHandler(this.m_comboBoxExecName_SelectedIndexChanged);
            this.m_comboBoxExecName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_comboBoxExecName_KeyUp);
            this.m_comboBoxExecName.Validated += new System.EventHandler(this.m_comboBoxExecName_Validated);
            // 
            // m_labelDescription
            // 
            resources.ApplyResources(this.m_labelDescription, "m_labelDescription");
            this.m_labelDescription.Name = "m_labelDescription";
            // 
            // m_labelExecName
            // 
            resources.ApplyResources(this.m_labelExecName, "m_labelExecName");
            this.m_labelExecName.Name = "m_labelExecName";
            // 
            // m_labelExecArg
            // 
            resources.ApplyResources(this.m_labelExecArg, "m_labelExecArg");
            this.m_labelExecArg.Name = "m_labelExecArg";
            // 
            // m_groupBoxProperty
            // 
            this.m_groupBoxProperty.Controls.Add(this.m_textBoxDescription);
            this.m_groupBoxProperty.Controls.Add(this.m_textBoxExecArg);
            this.m_groupBoxProperty.Controls.Add(this.m_buttonBrowse);
            this.m_groupBoxProperty.Controls.Add(this.m_labelExecArg);
            this.m_groupBoxProperty.Controls.Add(this.m_labelExecName);
            this.m_groupBoxProperty.Controls.Add(this.m_labelDescription);
            this.m_groupBoxProperty.Controls.Add(this.m_comboBoxExecName);
            this.m_groupBoxProperty.Controls.Add(this.m_labelVisibleWhen);
            this.m_groupBoxProperty.Controls.Add(this.m_comboBoxVisibleWhen);
            resources.ApplyResources(this.m_groupBoxProperty, "m_groupBoxProperty");
            this.m_groupBoxProperty.Name = "m_groupBoxProperty";
            this.m_groupBoxProperty.TabStop = false;
            // 
            // m_textBoxDescription
            // 
            resources.ApplyResources(this.m_textBoxDescription, "m_textBoxDescription");
            this.m_textBoxDescription.Name = "m_textBoxDescription";
            this.m_textBoxDescription.Validated += new System.EventHandler(this.m_textBoxDescription_Validated);
            this.m_textBoxDescription.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_textBoxDescription_KeyUp);
            // 
            // m_textBoxExecArg
            // 
            resources.ApplyResources(this.m_textBoxExecArg, "m_textBoxExecArg");
            this.m_textBoxExecArg.Name = "m_textBoxExecArg";
            this.m_textBoxExecArg.Validated += new System.EventHandler(this.m_textBoxExecArg_Validated);
            this.m_textBoxExecArg.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_textBoxExecArg_KeyUp);
            // 
            // m_buttonBrowse
            // 
            resources.ApplyResources(this.m_buttonBrowse, "m_buttonBrowse");
            this.m_buttonBrowse.Name = "m_buttonBrowse";
            this.m_buttonBrowse.UseVisualStyleBackColor = true;
            this.m_buttonBrowse.Click += new System.EventHandler(this.m_buttonBrowse_Click);
            // 
            // m_buttonCancel
            // 
            resources.ApplyResources(this.m_buttonCancel, "m_buttonCancel");
            this.m_buttonCancel.Name = "m_buttonCancel";
            this.m_buttonCancel.UseVisualStyleBackColor = true;
            this.m_buttonCancel.Click += new System.EventHandler(this.m_buttonCancel_Click);
            // 
            // m_openFileDialog
            // 
            this.m_openFileDialog.DefaultExt = "mnu";
            resources.ApplyResources(this.m_openFileDialog, "m_openFileDialog");
            // 
            // m_openFileDialogArg
            // 
            this.m_openFileDialogArg.DefaultExt = "vee";
            resources.ApplyResources(this.m_openFileDialogArg, "m_openFileDialogArg");
            // 
            // m_buttonOpenFile
            // 
            this.m_buttonOpenFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_buttonOpenFile, "m_buttonOpenFile");
            this.m_buttonOpenFile.Name = "m_buttonOpenFile";
            this.m_buttonOpenFile.Click += new System.EventHandler(this.m_buttonOpenFile_Click);
            // 
            // m_buttonAddMenu
            // 
            this.m_buttonAddMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_buttonAddMenu, "m_buttonAddMenu");
            this.m_buttonAddMenu.Name = "m_buttonAddMenu";
            this.m_buttonAddMenu.Click += new System.EventHandler(this.m_buttonAddMenu_Click);
            // 
            // m_buttonAddSubMenu
            // 
            this.m_buttonAddSubMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_buttonAddSubMenu, "m_buttonAddSubMenu");
            this.m_buttonAddSubMenu.Name = "m_buttonAddSubMenu";
            this.m_buttonAddSubMenu.Click += new System.EventHandler(this.m_buttonAddSubMenu_Click);
            // 
            // m_buttonAddSeparator
            // 
            this.m_buttonAddSeparator.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_buttonAddSeparator, "m_buttonAddSeparator");
            this.m_buttonAddSeparator.Name = "m_buttonAddSeparator";
            this.m_buttonAddSeparator.Click += new System.EventHandler(this.m_buttonAddSeparator_Click);
            // 
            // m_toolStripSeparator
            // 
            this.m_toolStripSeparator.Name = "m_toolStripSeparator";
            resources.ApplyResources(this.m_toolStripSeparator, "m_toolStripSeparator");
            // 
            // m_buttonUp
            // 
            this.m_buttonUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_buttonUp, "m_buttonUp");
            this.m_buttonUp.Name = "m_buttonUp";
            this.m_buttonUp.Click += new System.EventHandler(this.m_buttonUp_Click);
            // 
            // m_buttonDown
            // 
            this.m_buttonDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_buttonDown, "m_buttonDown");
            this.m_buttonDown.Name = "m_buttonDown";
            this.m_buttonDown.Click += new System.EventHandler(this.m_buttonDown_Click);
            // 
            // m_buttonLeft
            // 
            this.m_buttonLeft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_buttonLeft, "m_buttonLeft");
            this.m_buttonLeft.Name = "m_buttonLeft";
            this.m_buttonLeft.Click += new System.EventHandler(this.m_buttonLeft_Click);
            // 
            // m_buttonRight
            // 
            this.m_buttonRight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_buttonRight, "m_buttonRight");
            this.m_buttonRight.Name = "m_buttonRight";
            this.m_buttonRight.Click += new System.EventHandler(this.m_buttonRight_Click);
            // 
            // m_buttonRename
            // 
            this.m_buttonRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_buttonRename, "m_buttonRename");
            this.m_buttonRename.Name = "m_buttonRename";
            this.m_buttonRename.Click += new System.EventHandler(this.m_buttonRename_Click);
            // 
            // m_buttonChange
            // 
            this.m_buttonChange.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_buttonChange, "m_buttonChange");
            this.m_buttonChange.Name = "m_buttonChange";
            this.m_buttonChange.Tag = "";
            this.m_buttonChange.Click += new System.EventHandler(this.m_buttonChange_Click);
            // 
            // m_buttonDelete
            // 
            this.m_buttonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_buttonDelete, "m_buttonDelete");
            this.m_buttonDelete.Name = "m_buttonDelete";
            this.m_buttonDelete.Click += new System.EventHandler(this.m_buttonDelete_Click);
            // 
            // m_toolStrip
            // 
            this.m_toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_buttonOpenFile,
            this.m_buttonAddMenu,
            this.m_buttonAddSubMenu,
            this.m_buttonAddSeparator,
            this.m_toolStripSeparator,
            this.m_buttonUp,
            this.m_buttonDown,
            this.m_buttonLeft,
            this.m_buttonRight,
            this.m_buttonRename,
            this.m_buttonChange,
            this.m_buttonDelete});
            resources.ApplyResources(this.m_toolStrip, "m_toolStrip");
            this.m_toolStrip.Name = "m_toolStrip";
            // 
            // CustomMenuCreator
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_toolStrip);
            this.Controls.Add(this.m_groupBoxProperty);
            this.Controls.Add(this.m_buttonCancel);
            this.Controls.Add(this.m_CutomMenutreeView);
            this.Controls.Add(this.m_buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomMenuCreator";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.CustomMenuCreator_HelpButtonClicked);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CustomMenuCreator_KeyDown);
            this.m_contextMenuStrip.ResumeLayout(false);
            this.m_groupBoxProperty.ResumeLayout(false);
            this.m_groupBoxProperty.PerformLayout();
            this.m_toolStrip.ResumeLayout(false);
            this.m_toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TreeView m_CutomMenutreeView;
        private System.Windows.Forms.Button m_buttonOK;
        private System.Windows.Forms.ContextMenuStrip m_contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem insertMenuItemToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem delToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertSubmenuItemToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renameToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog m_saveFileDialog;
        private System.Windows.Forms.ToolStripMenuItem insertSeparatorToolStripMenuItem;
        private System.Windows.Forms.ComboBox m_comboBoxVisibleWhen;
        private System.Windows.Forms.Label m_labelVisibleWhen;
        private System.Windows.Forms.ComboBox m_comboBoxExecName;
        private System.Windows.Forms.Label m_labelDescription;
        private System.Windows.Forms.Label m_labelExecName;
        private System.Windows.Forms.Label m_labelExecArg;
        private System.Windows.Forms.GroupBox m_groupBoxProperty;
        private System.Windows.Forms.ImageList m_ccImageList;
        private System.Windows.Forms.Button m_buttonCancel;
        private System.Windows.Forms.OpenFileDialog m_openFileDialog;
        private System.Windows.Forms.ToolTip m_toolTip;
        private System.Windows.Forms.Button m_buttonBrowse;
        private System.Windows.Forms.OpenFileDialog m_openFileDialogArg;
        private System.Windows.Forms.ToolStripMenuItem disableToolStripMenuItem;
        private System.Windows.Forms.TextBox m_textBoxExecArg;
        private System.Windows.Forms.TextBox m_textBoxDescription;
        private System.Windows.Forms.ToolStripButton m_buttonOpenFile;
        private System.Windows.Forms.ToolStripButton m_buttonAddMenu;
        private System.Windows.Forms.ToolStripButton m_buttonAddSubMenu;
        private System.Windows.Forms.ToolStripButton m_buttonAddSeparator;
        private System.Windows.Forms.ToolStripSeparator m_toolStripSeparator;
        private System.Windows.Forms.ToolStripButton m_buttonUp;
        private System.Windows.Forms.ToolStripButton m_buttonDown;
        private System.Windows.Forms.ToolStripButton m_buttonLeft;
        private System.Windows.Forms.ToolStripButton m_buttonRight;
        private System.Windows.Forms.ToolStripButton m_buttonRename;
        private System.Windows.Forms.ToolStripButton m_buttonChange;
        private System.Windows.Forms.ToolStripButton m_buttonDelete;
        private System.Windows.Forms.ToolStrip m_toolStrip;
    }
}
