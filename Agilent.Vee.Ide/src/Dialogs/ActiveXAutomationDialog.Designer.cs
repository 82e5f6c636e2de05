namespace Agilent.Vee.Ide.Dialogs
{
    partial class ActiveXAutomationDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActiveXAutomationDialog));
            this.m_itemDetailsGroupBox = new System.Windows.Forms.GroupBox();
            this.m_clsidText = new System.Windows.Forms.Label();
            this.m_clsidLabel = new System.Windows.Forms.Label();
            this.m_languageText = new System.Windows.Forms.Label();
            this.m_locationText = new System.Windows.Forms.Label();
            this.m_languageLabel = new System.Windows.Forms.Label();
            this.m_locationLabel = new System.Windows.Forms.Label();
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.m_browseButton = new System.Windows.Forms.Button();
            this.m_okButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_modernListViewControl = new Agilent.Vee.Ide.Utilities.ModernListViewControl();
            this.m_itemDetailsGroupBox.SuspendLayout();
            this.m_tableLayoutPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_itemDetailsGroupBox
            // 
            this.m_itemDetailsGroupBox.Controls.Add(this.m_clsidText);
            this.m_itemDetailsGroupBox.Controls.Add(this.m_clsidLabel);
            this.m_itemDetailsGroupBox.Controls.Add(this.m_languageText);
            this.m_itemDetailsGroupBox.Controls.Add(this.m_locationText);
            this.m_itemDetailsGroupBox.Controls.Add(this.m_languageLabel);
            this.m_itemDetailsGroupBox.Controls.Add(this.m_locationLabel);
            resources.ApplyResources(this.m_itemDetailsGroupBox, "m_itemDetailsGroupBox");
            this.m_itemDetailsGroupBox.Name = "m_itemDetailsGroupBox";
            this.m_itemDetailsGroupBox.TabStop = false;
            // 
            // m_clsidText
            // 
            resources.ApplyResources(this.m_clsidText, "m_clsidText");
            this.m_clsidText.Name = "m_clsidText";
            // 
            // m_clsidLabel
            // 
            resources.ApplyResources(this.m_clsidLabel, "m_clsidLabel");
            this.m_clsidLabel.Name = "m_clsidLabel";
            // 
            // m_languageText
            // 
            resources.ApplyResources(this.m_languageText, "m_languageText");
            this.m_languageText.Name = "m_languageText";
            // 
            // m_locationText
            // 
            resources.ApplyResources(this.m_locationText, "m_locationText");
            this.m_locationText.Name = "m_locationText";
            // 
            // m_languageLabel
            // 
            resources.ApplyResources(this.m_languageLabel, "m_languageLabel");
            this.m_languageLabel.Name = "m_languageLabel";
            // 
            // m_locationLabel
            // 
            resources.ApplyResources(this.m_locationLabel, "m_locationLabel");
            this.m_locationLabel.Name = "m_locationLabel";
            // 
            // m_tableLayoutPanel
            // 
            resources.ApplyResources(this.m_tableLayoutPanel, "m_tableLayoutPanel");
            this.m_tableLayoutPanel.Controls.Add(this.m_cancelButton, 2, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_browseButton, 3, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_okButton, 1, 0);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            // 
            // m_cancelButton
            // 
            resources.ApplyResources(this.m_cancelButton, "m_cancelButton");
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            // 
            // m_browseButton
            // 
            resources.ApplyResources(this.m_browseButton, "m_browseButton");
            this.m_browseButton.Name = "m_browseButton";
            this.m_browseButton.UseVisualStyleBackColor = true;
            this.m_browseButton.Click += new System.EventHandler(this.m_browseButton_Click);
            // 
            // m_okButton
            // 
            resources.ApplyResources(this.m_okButton, "m_okButton");
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.UseVisualStyleBackColor = true;
            this.m_okButton.Click += new System.EventHandler(this.m_okButton_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.m_modernListViewControl, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_itemDetailsGroupBox, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.m_tableLayoutPanel, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // m_modernListViewControl
            // 
            resources.ApplyResources(this.m_modernListViewControl, "m_modernListViewControl");
            this.m_modernListViewControl.Name = "m_modernListViewControl";
            // 
            // ActiveXAutomationDialog
            // 
            this.AcceptButton = this.m_okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cancelButton;
            this.Controls.Add(this.tableLayoutPanel1);
            this.HelpButton = true;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ActiveXAutomationDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.HandleHelpButtonClicked);
            this.Activated += new System.EventHandler(this.ActiveXAutomationDialog_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ActiveXAutomationDialog_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ActiveXAutomationDialog_KeyDown);
            this.m_itemDetailsGroupBox.ResumeLayout(false);
            this.m_itemDetailsGroupBox.PerformLayout();
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox m_itemDetailsGroupBox;
        private System.Windows.Forms.Label m_clsidText;
        private System.Windows.Forms.Label m_clsidLabel;
        private System.Windows.Forms.Label m_languageText;
        private System.Windows.Forms.Label m_locationText;
        private System.Windows.Forms.Label m_languageLabel;
        private System.Windows.Forms.Label m_locationLabel;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;
        private System.Windows.Forms.Button m_okButton;
        private System.Windows.Forms.Button m_browseButton;
        private System.Windows.Forms.Button m_cancelButton;
        private Agilent.Vee.Ide.Utilities.ModernListViewControl m_modernListViewControl;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
