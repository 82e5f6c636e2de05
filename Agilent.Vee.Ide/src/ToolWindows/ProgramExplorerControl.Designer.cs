namespace Agilent.Vee.Ide.ToolWindows
{
    using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using Agilent.Vee.Ide.Properties;

	public partial class ProgramExplorerControl
    {
		#region Icons
        private void ReassignIcon()
        {
			m_imageList.Images.Clear();
			if (m_isExpressVer)
			{
				m_imageList.Images.Add(c_veeDocumentKey, Resources.bmpVeeExpressSolution);
			}
			else
			{
				m_imageList.Images.Add(c_veeDocumentKey, Resources.bmpVeeSolution);
			}

			m_imageList.Images.Add(c_userObjectMainKey, Resources.bmpMain);
			m_imageList.Images.Add(c_userObjectMainDescKey, Resources.bmpMainDesc);
			m_imageList.Images.Add(c_userObjectMainPanelKey, Resources.bmpMainPanel);
			m_imageList.Images.Add(c_userObjectMainPanelDescKey, Resources.bmpMainPanelDesc);
			m_imageList.Images.Add(c_userObjectKey, Resources.bmpUO);
			m_imageList.Images.Add(c_userObjectDescKey, Resources.bmpUODesc);
			m_imageList.Images.Add(c_userObjectPanelKey, Resources.bmpUOPanel);
			m_imageList.Images.Add(c_userObjectPanelDescKey, Resources.bmpUOPanelDesc);
			m_imageList.Images.Add(c_threadObjectKey, Resources.bmpThreadObject);
			m_imageList.Images.Add(c_threadObjectDescKey, Resources.bmpThreadObjectDesc);
			m_imageList.Images.Add(c_threadObjectPanelKey, Resources.bmpThreadObjectPanel);
			m_imageList.Images.Add(c_threadObjectPanelDescKey, Resources.bmpThreadObjectPanelDesc);

			m_imageList.Images.Add(c_userFunctionKey, Resources.bmpPEMethod);
			m_imageList.Images.Add(c_userFunctionDescKey, Resources.bmpPEMethodDesc);
			m_imageList.Images.Add(c_userFunctionPanelKey, Resources.bmpUfPanel);
			m_imageList.Images.Add(c_userFunctionPanelDescKey, Resources.bmpUfPanelDesc);
			m_imageList.Images.Add(c_eventHandlerPrivateKey, Resources.bmpEventHandlerPrivate);
			m_imageList.Images.Add(c_eventHandlerPrivateDescKey, Resources.bmpEventHandlerPrivateDesc);
			m_imageList.Images.Add(c_eventHandlerPrivatePanelKey, Resources.bmpEventHandlerPrivatePanel);
			m_imageList.Images.Add(c_eventHandlerPrivatePanelDescKey, Resources.bmpEventHandlerPrivatePanelDesc);
			m_imageList.Images.Add(c_eventHandlerKey, Resources.bmpEventHandler);
			m_imageList.Images.Add(c_eventHandlerDescKey, Resources.bmpEventHandlerDesc);
			m_imageList.Images.Add(c_eventHandlerPanelKey, Resources.bmpEventHandlerPanel);
			m_imageList.Images.Add(c_eventHandlerPanelDescKey, Resources.bmpEventHandlerPanelDesc);
			m_imageList.Images.Add(c_privateUserFunctionKey, Resources.bmpPrivateUF);
			m_imageList.Images.Add(c_privateUserFunctionDescKey, Resources.bmpPrivateUFDesc);
			m_imageList.Images.Add(c_privateUserFunctionPanelKey, Resources.bmpPrivateUfPanel);
			m_imageList.Images.Add(c_privateUserFunctionPanelDescKey, Resources.bmpPrivateUfPanelDesc);
			m_imageList.Images.Add(c_compiledFunctionKey, Resources.bmpCompileUF);
			m_imageList.Images.Add(c_remoteUserFunctionKey, Resources.bmpRemoteUF);
			m_imageList.Images.Add(c_remoteUserFunctionDescKey, Resources.bmpRemoteUFDesc);
			m_imageList.Images.Add(c_securedUserFunctionKey, Resources.bmpSecuredUF);
			m_imageList.Images.Add(c_securedUserFunctionDescKey, Resources.bmpSecuredUFDesc);
			m_imageList.Images.Add(c_globalVariableKey, Resources.bmpGlobalVariable);
			m_imageList.Images.Add(c_contextVariableKey, Resources.bmpContextVariable);
			m_imageList.Images.Add(c_libraryVariableKey, Resources.bmpLibraryVariable);
			m_imageList.Images.Add(c_ufFolderClosedKey, Resources.bmpUfFolderClosed);
			m_imageList.Images.Add(c_ufFolderOpenKey, Resources.bmpUfFolderOpened);
			m_imageList.Images.Add(c_privateUfFolderOpenKey, Resources.bmpPrivateUfFolderOpen);
			m_imageList.Images.Add(c_privateUfFolderClosedKey, Resources.bmpPrivateUfFolderClosed);
			m_imageList.Images.Add(c_remoteUserFunctionFolderClosed, Resources.bmpRemoteUFFolderClosed);
			m_imageList.Images.Add(c_remoteUserFunctionFolderOpen, Resources.bmpRemoteUFFolderOpen);
			m_imageList.Images.Add(c_compiledUserFunctionFolderClosed, Resources.bmpCompileUFFolderClosed);
			m_imageList.Images.Add(c_compiledUserFunctionFolderOpen, Resources.bmpCompileUFFolderOpen);
			m_imageList.Images.Add(c_importUserFunctionFolderClosed, Resources.bmpImportUfFolderClosed);
			m_imageList.Images.Add(c_importUserFunctionFolderOpen, Resources.bmpImportUfFolderOpen);
			m_imageList.Images.Add(c_securedLibraryFolderClosedKey, Resources.bmpSecuredLibraryFolderClosed);
			m_imageList.Images.Add(c_securedLibraryFolderOpenKey, Resources.bmpSecuredLibraryFolderOpen);
			m_imageList.Images.Add(c_eventHandlerFolderCloseKey, Resources.bmpEhFolderClosed);
			m_imageList.Images.Add(c_eventHandlerFolderOpenKey, Resources.bmpEhFolderOpened);
			m_imageList.Images.Add(c_variableFolderCloseKey, Resources.bmpVariableFolderClosed);
			m_imageList.Images.Add(c_variableFolderOpenKey, Resources.bmpVariableFolderOpen);
			m_imageList.Images.Add(c_folderOpenKey, Resources.bmpFolderOpen);
			m_imageList.Images.Add(c_folderClosedKey, Resources.bmpFolderClosed);
			m_imageList.Images.Add(c_veeObjectKey, Resources.bmpViewOutput);
        }
        #endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgramExplorerControl));
			this.m_imageList = new System.Windows.Forms.ImageList(this.components);
			this.m_userFunctionContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.m_userFunctionGenerateTitleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_userFunctionToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.m_userFunctionCallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_userFunctionFormulaCallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_userFunctionIfThenElseCallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_userFunctionShowPanelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_userFunctionHidePanelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_functionContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.m_functionGenerateTitleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_functionToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.m_functionGenerateCallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_functionGenerateFormulaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_functionGenerateIfThenElseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_variableContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.m_variableGenerateTitleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_variableToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.m_variableGetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_variableSetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_variableFormulaGetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_variableFormulaSetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_variableIfThenElseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_userFunctionContextMenuStrip.SuspendLayout();
			this.m_functionContextMenuStrip.SuspendLayout();
			this.m_variableContextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_imageList
			// 
			this.m_imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			resources.ApplyResources(this.m_imageList, "m_imageList");
			this.m_imageList.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// m_userFunctionContextMenuStrip
			// 
			this.m_userFunctionContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_userFunctionGenerateTitleToolStripMenuItem,
            this.m_userFunctionToolStripSeparator,
            this.m_userFunctionCallToolStripMenuItem,
            this.m_userFunctionFormulaCallToolStripMenuItem,
            this.m_userFunctionIfThenElseCallToolStripMenuItem,
            this.m_userFunctionShowPanelToolStripMenuItem,
            this.m_userFunctionHidePanelToolStripMenuItem});
			this.m_userFunctionContextMenuStrip.Name = "m_functionContextMenuStrip";
			this.m_userFunctionContextMenuStrip.ShowItemToolTips = false;
			resources.ApplyResources(this.m_userFunctionContextMenuStrip, "m_userFunctionContextMenuStrip");
			this.m_userFunctionContextMenuStrip.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.ContextMenuStrip_Closed);
			// 
			// m_userFunctionGenerateTitleToolStripMenuItem
			// 
			this.m_userFunctionGenerateTitleToolStripMenuItem.Name = "m_userFunctionGenerateTitleToolStripMenuItem";
			resources.ApplyResources(this.m_userFunctionGenerateTitleToolStripMenuItem, "m_userFunctionGenerateTitleToolStripMenuItem");
			// 
			// m_userFunctionToolStripSeparator
			// 
			this.m_userFunctionToolStripSeparator.Name = "m_userFunctionToolStripSeparator";
			resources.ApplyResources(this.m_userFunctionToolStripSeparator, "m_userFunctionToolStripSeparator");
			// 
			// m_userFunctionCallToolStripMenuItem
			// 
			this.m_userFunctionCallToolStripMenuItem.Name = "m_userFunctionCallToolStripMenuItem";
			resources.ApplyResources(this.m_userFunctionCallToolStripMenuItem, "m_userFunctionCallToolStripMenuItem");
			this.m_userFunctionCallToolStripMenuItem.Click += new System.EventHandler(this.m_userFunctionCallToolStripMenuItem_Click);
			// 
			// m_userFunctionFormulaCallToolStripMenuItem
			// 
			this.m_userFunctionFormulaCallToolStripMenuItem.Name = "m_userFunctionFormulaCallToolStripMenuItem";
			resources.ApplyResources(this.m_userFunctionFormulaCallToolStripMenuItem, "m_userFunctionFormulaCallToolStripMenuItem");
			this.m_userFunctionFormulaCallToolStripMenuItem.Click += new System.EventHandler(this.m_userFunctionFormulaCallToolStripMenuItem_Click);
			// 
			// m_userFunctionIfThenElseCallToolStripMenuItem
			// 
			this.m_userFunctionIfThenElseCallToolStripMenuItem.Name = "m_userFunctionIfThenElseCallToolStripMenuItem";
			resources.ApplyResources(this.m_userFunctionIfThenElseCallToolStripMenuItem, "m_userFunctionIfThenElseCallToolStripMenuItem");
			this.m_userFunctionIfThenElseCallToolStripMenuItem.Click += new System.EventHandler(this.m_userFunctionIfThenElseCallToolStripMenuItem_Click);
			// 
			// m_userFunctionShowPanelToolStripMenuItem
			// 
			this.m_userFunctionShowPanelToolStripMenuItem.Name = "m_userFunctionShowPanelToolStripMenuItem";
			resources.ApplyResources(this.m_userFunctionShowPanelToolStripMenuItem, "m_userFunctionShowPanelToolStripMenuItem");
			this.m_userFunctionShowPanelToolStripMenuItem.Click += new System.EventHandler(this.m_userFunctionShowPanelToolStripMenuItem_Click);
			// 
			// m_userFunctionHidePanelToolStripMenuItem
			// 
			this.m_userFunctionHidePanelToolStripMenuItem.Name = "m_userFunctionHidePanelToolStripMenuItem";
			resources.ApplyResources(this.m_userFunctionHidePanelToolStripMenuItem, "m_userFunctionHidePanelToolStripMenuItem");
			this.m_userFunctionHidePanelToolStripMenuItem.Click += new System.EventHandler(this.m_userFunctionHidePanelToolStripMenuItem_Click);
			// 
			// m_functionContextMenuStrip
			// 
			this.m_functionContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_functionGenerateTitleToolStripMenuItem,
            this.m_functionToolStripSeparator,
            this.m_functionGenerateCallToolStripMenuItem,
            this.m_functionGenerateFormulaToolStripMenuItem,
            this.m_functionGenerateIfThenElseToolStripMenuItem});
			this.m_functionContextMenuStrip.Name = "m_functionContextMenuStrip";
			this.m_functionContextMenuStrip.ShowItemToolTips = false;
			resources.ApplyResources(this.m_functionContextMenuStrip, "m_functionContextMenuStrip");
			this.m_functionContextMenuStrip.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.ContextMenuStrip_Closed);
			// 
			// m_functionGenerateTitleToolStripMenuItem
			// 
			this.m_functionGenerateTitleToolStripMenuItem.Name = "m_functionGenerateTitleToolStripMenuItem";
			resources.ApplyResources(this.m_functionGenerateTitleToolStripMenuItem, "m_functionGenerateTitleToolStripMenuItem");
			// 
			// m_functionToolStripSeparator
			// 
			this.m_functionToolStripSeparator.Name = "m_functionToolStripSeparator";
			resources.ApplyResources(this.m_functionToolStripSeparator, "m_functionToolStripSeparator");
			// 
			// m_functionGenerateCallToolStripMenuItem
			// 
			this.m_functionGenerateCallToolStripMenuItem.Name = "m_functionGenerateCallToolStripMenuItem";
			resources.ApplyResources(this.m_functionGenerateCallToolStripMenuItem, "m_functionGenerateCallToolStripMenuItem");
			this.m_functionGenerateCallToolStripMenuItem.Click += new System.EventHandler(this.m_functionGenerateCallToolStripMenuItem_Click);
			// 
			// m_functionGenerateFormulaToolStripMenuItem
			// 
			this.m_functionGenerateFormulaToolStripMenuItem.Name = "m_functionGenerateFormulaToolStripMenuItem";
			resources.ApplyResources(this.m_functionGenerateFormulaToolStripMenuItem, "m_functionGenerateFormulaToolStripMenuItem");
			this.m_functionGenerateFormulaToolStripMenuItem.Click += new System.EventHandler(this.m_functionGenerateFormulaToolStripMenuItem_Click);
			// 
			// m_functionGenerateIfThenElseToolStripMenuItem
			// 
			this.m_functionGenerateIfThenElseToolStripMenuItem.Name = "m_functionGenerateIfThenElseToolStripMenuItem";
			resources.ApplyResources(this.m_functionGenerateIfThenElseToolStripMenuItem, "m_functionGenerateIfThenElseToolStripMenuItem");
			this.m_functionGenerateIfThenElseToolStripMenuItem.Click += new System.EventHandler(this.m_functionGenerateIfThenElseToolStripMenuItem_Click);
			// 
			// m_variableContextMenuStrip
			// 
			this.m_variableContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_variableGenerateTitleToolStripMenuItem,
            this.m_variableToolStripSeparator,
            this.m_variableGetToolStripMenuItem,
            this.m_variableSetToolStripMenuItem,
            this.m_variableFormulaGetToolStripMenuItem,
            this.m_variableFormulaSetToolStripMenuItem,
            this.m_variableIfThenElseToolStripMenuItem});
			this.m_variableContextMenuStrip.Name = "m_variableContextMenuStrip";
			resources.ApplyResources(this.m_variableContextMenuStrip, "m_variableContextMenuStrip");
			this.m_variableContextMenuStrip.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.ContextMenuStrip_Closed);
			// 
			// m_variableGenerateTitleToolStripMenuItem
			// 
			this.m_variableGenerateTitleToolStripMenuItem.Name = "m_variableGenerateTitleToolStripMenuItem";
			resources.ApplyResources(this.m_variableGenerateTitleToolStripMenuItem, "m_variableGenerateTitleToolStripMenuItem");
			// 
			// m_variableToolStripSeparator
			// 
			this.m_variableToolStripSeparator.Name = "m_variableToolStripSeparator";
			resources.ApplyResources(this.m_variableToolStripSeparator, "m_variableToolStripSeparator");
			// 
			// m_variableGetToolStripMenuItem
			// 
			this.m_variableGetToolStripMenuItem.Name = "m_variableGetToolStripMenuItem";
			resources.ApplyResources(this.m_variableGetToolStripMenuItem, "m_variableGetToolStripMenuItem");
			this.m_variableGetToolStripMenuItem.Click += new System.EventHandler(this.m_variableGetToolStripMenuItem_Click);
			// 
			// m_variableSetToolStripMenuItem
			// 
			this.m_variableSetToolStripMenuItem.Name = "m_variableSetToolStripMenuItem";
			resources.ApplyResources(this.m_variableSetToolStripMenuItem, "m_variableSetToolStripMenuItem");
			this.m_variableSetToolStripMenuItem.Click += new System.EventHandler(this.m_variableSetToolStripMenuItem_Click);
			// 
			// m_variableFormulaGetToolStripMenuItem
			// 
			this.m_variableFormulaGetToolStripMenuItem.Name = "m_variableFormulaGetToolStripMenuItem";
			resources.ApplyResources(this.m_variableFormulaGetToolStripMenuItem, "m_variableFormulaGetToolStripMenuItem");
			this.m_variableFormulaGetToolStripMenuItem.Click += new System.EventHandler(this.m_variableFormulaGetToolStripMenuItem_Click);
			// 
			// m_variableFormulaSetToolStripMenuItem
			// 
			this.m_variableFormulaSetToolStripMenuItem.Name = "m_variableFormulaSetToolStripMenuItem";
			resources.ApplyResources(this.m_variableFormulaSetToolStripMenuItem, "m_variableFormulaSetToolStripMenuItem");
			this.m_variableFormulaSetToolStripMenuItem.Click += new System.EventHandler(this.m_variableFormulaSetToolStripMenuItem_Click);
			// 
			// m_variableIfThenElseToolStripMenuItem
			// 
			this.m_variableIfThenElseToolStripMenuItem.Name = "m_variableIfThenElseToolStripMenuItem";
			resources.ApplyResources(this.m_variableIfThenElseToolStripMenuItem, "m_variableIfThenElseToolStripMenuItem");
			this.m_variableIfThenElseToolStripMenuItem.Click += new System.EventHandler(this.m_variableIfThenElseToolStripMenuItem_Click);
			// 
			// ProgramExplorerControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "ProgramExplorerControl";
			this.m_userFunctionContextMenuStrip.ResumeLayout(false);
			this.m_functionContextMenuStrip.ResumeLayout(false);
			this.m_variableContextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		
		private delegate ProgramExplorerFolderTreeNode InvokeCreateFolderTreeNode(string name, TreeNode parentNode);
		private delegate ProgramExplorerLibraryTreeNode InvokeCreateLibraryTreeNode(Agilent.Vee.ObjectModel.ILibrary library, TreeNode parentNode);
		private delegate ProgramExplorerUserFunctionTreeNode InvokeCreateUserFunctionTreeNode(Agilent.Vee.ObjectModel.IUserFunction uf, TreeNode parentNode);
		private delegate ProgramExplorerVariableTreeNode InvokeCreateVariableTreeNode(Agilent.Vee.ObjectModel.IVariable variable, TreeNode parentNode);

    }
}
