namespace Agilent.Vee.Ide.ToolWindows
{
    partial class IOInstrumentEditDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox m_mainGroupBox;
        private System.Windows.Forms.GroupBox m_propertyGroup1;
        private System.Windows.Forms.ComboBox m_intfComboBox;
        private System.Windows.Forms.TextBox m_instrName;
        private System.Windows.Forms.TextBox m_visaAddress;
        private System.Windows.Forms.TextBox m_visaAlias;
        private System.Windows.Forms.NumericUpDown m_boardNumber;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button m_advancedBtn;
        private System.Windows.Forms.Button m_okButton;
        private System.Windows.Forms.Button m_cancelButton;
        private System.Windows.Forms.Button m_helpButton;
        private System.Windows.Forms.GroupBox m_propertyGroup2;
        private System.Windows.Forms.Button m_gatewayBtn;
        private System.Windows.Forms.TextBox m_siclAddress;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label m_siclAddressLabel;
        private System.Windows.Forms.GroupBox m_propertyGroup3;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox m_nidaqDesc;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button m_nidaqLiveMode;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox m_nidaqAddress;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox m_nidaqDriverTypeCombo;
        private System.Windows.Forms.LinkLabel m_visaAddressSampleLabel;
        private System.Windows.Forms.ComboBox m_instrNameListBox;
        private System.Windows.Forms.ToolTip m_instrumentEditToolTip;
        private System.Windows.Forms.ContextMenuStrip m_blankContextMenu;
        private System.Windows.Forms.Label m_nidaqWarningLabel;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IOInstrumentEditDialog));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.m_mainGroupBox = new System.Windows.Forms.GroupBox();
            this.m_intfComboBox = new System.Windows.Forms.ComboBox();
            this.m_instrNameListBox = new System.Windows.Forms.ComboBox();
            this.m_instrName = new System.Windows.Forms.TextBox();
            this.m_propertyGroup1 = new System.Windows.Forms.GroupBox();
            this.m_visaAddressSampleLabel = new System.Windows.Forms.LinkLabel();
            this.m_visaAddress = new System.Windows.Forms.TextBox();
            this.m_visaAlias = new System.Windows.Forms.TextBox();
            this.m_boardNumber = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.m_advancedBtn = new System.Windows.Forms.Button();
            this.m_okButton = new System.Windows.Forms.Button();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.m_helpButton = new System.Windows.Forms.Button();
            this.m_propertyGroup2 = new System.Windows.Forms.GroupBox();
            this.m_gatewayBtn = new System.Windows.Forms.Button();
            this.m_siclAddress = new System.Windows.Forms.TextBox();
            this.m_blankContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.label7 = new System.Windows.Forms.Label();
            this.m_siclAddressLabel = new System.Windows.Forms.Label();
            this.m_propertyGroup3 = new System.Windows.Forms.GroupBox();
            this.m_nidaqDesc = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.m_nidaqLiveMode = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.m_nidaqAddress = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.m_nidaqDriverTypeCombo = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.m_instrumentEditToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_nidaqWarningLabel = new System.Windows.Forms.Label();
            this.m_mainGroupBox.SuspendLayout();
            this.m_propertyGroup1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_boardNumber)).BeginInit();
            this.m_propertyGroup2.SuspendLayout();
            this.m_propertyGroup3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // m_mainGroupBox
            // 
            this.m_mainGroupBox.Controls.Add(this.m_intfComboBox);
            this.m_mainGroupBox.Controls.Add(this.label2);
            this.m_mainGroupBox.Controls.Add(this.label1);
            this.m_mainGroupBox.Controls.Add(this.m_instrNameListBox);
            this.m_mainGroupBox.Controls.Add(this.m_instrName);
            this.m_mainGroupBox.Controls.Add(this.m_nidaqWarningLabel);
            resources.ApplyResources(this.m_mainGroupBox, "m_mainGroupBox");
            this.m_mainGroupBox.Name = "m_mainGroupBox";
            this.m_mainGroupBox.TabStop = false;
            // 
            // m_intfComboBox
            // 
            this.m_intfComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_intfComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.m_intfComboBox, "m_intfComboBox");
            this.m_intfComboBox.Name = "m_intfComboBox";
            this.m_intfComboBox.SelectedIndexChanged += new System.EventHandler(this.m_intfComboBox_SelectedIndexChanged);
            // 
            // m_instrNameListBox
            // 
            this.m_instrNameListBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_instrNameListBox.FormattingEnabled = true;
            resources.ApplyResources(this.m_instrNameListBox, "m_instrNameListBox");
            this.m_instrNameListBox.Name = "m_instrNameListBox";
            this.m_instrNameListBox.Sorted = true;
            this.m_instrNameListBox.SelectedIndexChanged += new System.EventHandler(this.m_instrNameListBox_SelectedIndexChanged);
            // 
            // m_instrName
            // 
            resources.ApplyResources(this.m_instrName, "m_instrName");
            this.m_instrName.Name = "m_instrName";
            this.m_instrName.LostFocus += new System.EventHandler(this.m_instrName_LostFocus);
            // 
            // m_propertyGroup1
            // 
            this.m_propertyGroup1.Controls.Add(this.m_visaAddressSampleLabel);
            this.m_propertyGroup1.Controls.Add(this.m_visaAddress);
            this.m_propertyGroup1.Controls.Add(this.m_visaAlias);
            this.m_propertyGroup1.Controls.Add(this.m_boardNumber);
            this.m_propertyGroup1.Controls.Add(this.label5);
            this.m_propertyGroup1.Controls.Add(this.label4);
            this.m_propertyGroup1.Controls.Add(this.label3);
            resources.ApplyResources(this.m_propertyGroup1, "m_propertyGroup1");
            this.m_propertyGroup1.Name = "m_propertyGroup1";
            this.m_propertyGroup1.TabStop = false;
            // 
            // m_visaAddressSampleLabel
            // 
            resources.ApplyResources(this.m_visaAddressSampleLabel, "m_visaAddressSampleLabel");
            this.m_visaAddressSampleLabel.Name = "m_visaAddressSampleLabel";
            this.m_visaAddressSampleLabel.TabStop = true;
            this.m_visaAddressSampleLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_visaAddressSampleLabel_LinkClicked);
            // 
            // m_visaAddress
            // 
            this.m_visaAddress.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.m_visaAddress, "m_visaAddress");
            this.m_visaAddress.Name = "m_visaAddress";
            this.m_visaAddress.TextChanged += new System.EventHandler(this.m_visaAddress_TextChanged);
            // 
            // m_visaAlias
            // 
            resources.ApplyResources(this.m_visaAlias, "m_visaAlias");
            this.m_visaAlias.Name = "m_visaAlias";
            this.m_visaAlias.TextChanged += new System.EventHandler(this.m_visaAlias_TextChanged);
            // 
            // m_boardNumber
            // 
            resources.ApplyResources(this.m_boardNumber, "m_boardNumber");
            this.m_boardNumber.Maximum = new decimal(new int[] {
            299,
            0,
            0,
            0});
            this.m_boardNumber.Name = "m_boardNumber";
            this.m_boardNumber.ValueChanged += new System.EventHandler(this.m_boardNumber_ValueChanged);
            this.m_boardNumber.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_boardNumber_KeyUp);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // m_advancedBtn
            // 
            resources.ApplyResources(this.m_advancedBtn, "m_advancedBtn");
            this.m_advancedBtn.Name = "m_advancedBtn";
            this.m_advancedBtn.UseVisualStyleBackColor = true;
            this.m_advancedBtn.Click += new System.EventHandler(this.m_advancedBtn_Click);
            // 
            // m_okButton
            // 
            resources.ApplyResources(this.m_okButton, "m_okButton");
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.UseVisualStyleBackColor = true;
            this.m_okButton.Click += new System.EventHandler(this.Ok_Click);
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_cancelButton, "m_cancelButton");
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            // 
            // m_helpButton
            // 
            resources.ApplyResources(this.m_helpButton, "m_helpButton");
            this.m_helpButton.Name = "m_helpButton";
            this.m_helpButton.UseVisualStyleBackColor = true;
            this.m_helpButton.Click += new System.EventHandler(this.m_helpBtn_Click);
            // 
            // m_propertyGroup2
            // 
            this.m_propertyGroup2.Controls.Add(this.m_gatewayBtn);
            this.m_propertyGroup2.Controls.Add(this.m_siclAddress);
            this.m_propertyGroup2.Controls.Add(this.label7);
            this.m_propertyGroup2.Controls.Add(this.m_siclAddressLabel);
            resources.ApplyResources(this.m_propertyGroup2, "m_propertyGroup2");
            this.m_propertyGroup2.Name = "m_propertyGroup2";
            this.m_propertyGroup2.TabStop = false;
            // 
            // m_gatewayBtn
            // 
            resources.ApplyResources(this.m_gatewayBtn, "m_gatewayBtn");
            this.m_gatewayBtn.Name = "m_gatewayBtn";
            this.m_gatewayBtn.UseVisualStyleBackColor = true;
            this.m_gatewayBtn.Click += new System.EventHandler(this.m_gatewayBtn_Click);
            // 
            // m_siclAddress
            // 
            this.m_siclAddress.ContextMenuStrip = this.m_blankContextMenu;
            resources.ApplyResources(this.m_siclAddress, "m_siclAddress");
            this.m_siclAddress.Name = "m_siclAddress";
            this.m_siclAddress.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.m_siclAddress_KeyPress);
            this.m_siclAddress.LostFocus += new System.EventHandler(this.m_siclAddress_LostFocus);
            // 
            // m_blankContextMenu
            // 
            this.m_blankContextMenu.Name = "m_blankContextMenu";
            resources.ApplyResources(this.m_blankContextMenu, "m_blankContextMenu");
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // m_siclAddressLabel
            // 
            resources.ApplyResources(this.m_siclAddressLabel, "m_siclAddressLabel");
            this.m_siclAddressLabel.Name = "m_siclAddressLabel";
            // 
            // m_propertyGroup3
            // 
            this.m_propertyGroup3.Controls.Add(this.m_nidaqDesc);
            this.m_propertyGroup3.Controls.Add(this.label11);
            this.m_propertyGroup3.Controls.Add(this.m_nidaqLiveMode);
            this.m_propertyGroup3.Controls.Add(this.label10);
            this.m_propertyGroup3.Controls.Add(this.m_nidaqAddress);
            this.m_propertyGroup3.Controls.Add(this.label9);
            this.m_propertyGroup3.Controls.Add(this.m_nidaqDriverTypeCombo);
            this.m_propertyGroup3.Controls.Add(this.label8);
            resources.ApplyResources(this.m_propertyGroup3, "m_propertyGroup3");
            this.m_propertyGroup3.Name = "m_propertyGroup3";
            this.m_propertyGroup3.TabStop = false;
            // 
            // m_nidaqDesc
            // 
            this.m_nidaqDesc.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.m_nidaqDesc, "m_nidaqDesc");
            this.m_nidaqDesc.Name = "m_nidaqDesc";
            this.m_instrumentEditToolTip.SetToolTip(this.m_nidaqDesc, resources.GetString("m_nidaqDesc.ToolTip"));
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // m_nidaqLiveMode
            // 
            resources.ApplyResources(this.m_nidaqLiveMode, "m_nidaqLiveMode");
            this.m_nidaqLiveMode.Name = "m_nidaqLiveMode";
            this.m_nidaqLiveMode.UseVisualStyleBackColor = true;
            this.m_nidaqLiveMode.Click += new System.EventHandler(this.m_nidaqLiveMode_Click);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // m_nidaqAddress
            // 
            resources.ApplyResources(this.m_nidaqAddress, "m_nidaqAddress");
            this.m_nidaqAddress.Name = "m_nidaqAddress";
            this.m_nidaqAddress.TextChanged += new System.EventHandler(this.m_nidaqAddress_TextChanged);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // m_nidaqDriverTypeCombo
            // 
            this.m_nidaqDriverTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_nidaqDriverTypeCombo.FormattingEnabled = true;
            resources.ApplyResources(this.m_nidaqDriverTypeCombo, "m_nidaqDriverTypeCombo");
            this.m_nidaqDriverTypeCombo.Name = "m_nidaqDriverTypeCombo";
            this.m_nidaqDriverTypeCombo.SelectedIndexChanged += new System.EventHandler(this.m_nidaqDriverTypeCombo_SelectedIndexChanged);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // m_nidaqWarningLabel
            // 
            resources.ApplyResources(this.m_nidaqWarningLabel, "m_nidaqWarningLabel");
            this.m_nidaqWarningLabel.Name = "m_nidaqWarningLabel";
            // 
            // IOInstrumentEditDialog
            // 
            this.AcceptButton = this.m_okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cancelButton;
            this.Controls.Add(this.m_helpButton);
            this.Controls.Add(this.m_propertyGroup2);
            this.Controls.Add(this.m_propertyGroup3);
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_advancedBtn);
            this.Controls.Add(this.m_propertyGroup1);
            this.Controls.Add(this.m_mainGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IOInstrumentEditDialog";
            this.ShowInTaskbar = false;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.IOInstrumentEditDialog_KeyDown);
            this.m_mainGroupBox.ResumeLayout(false);
            this.m_mainGroupBox.PerformLayout();
            this.m_propertyGroup1.ResumeLayout(false);
            this.m_propertyGroup1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_boardNumber)).EndInit();
            this.m_propertyGroup2.ResumeLayout(false);
            this.m_propertyGroup2.PerformLayout();
            this.m_propertyGroup3.ResumeLayout(false);
            this.m_propertyGroup3.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
