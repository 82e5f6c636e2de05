namespace Agilent.Vee.Ide.Dialogs.DefaultPreferenceUserControl
{
    partial class NumberUC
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_blankContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_trigModeTitledUserControl = new Agilent.Vee.Ide.Utilities.TitledUserControl();
            this.m_gradianRadioButton = new System.Windows.Forms.RadioButton();
            this.m_radianRadioButton = new System.Windows.Forms.RadioButton();
            this.m_degreeRadioButton = new System.Windows.Forms.RadioButton();
            this.titledUserControl1 = new Agilent.Vee.Ide.Utilities.TitledUserControl();
            this.m_significantDigitTextBox = new System.Windows.Forms.TextBox();
            this.m_realLabel = new System.Windows.Forms.Label();
            this.m_significantDigitLabel = new System.Windows.Forms.Label();
            this.m_realComboBox = new System.Windows.Forms.ComboBox();
            this.m_numberTitledUserControl = new Agilent.Vee.Ide.Utilities.TitledUserControl();
            this.m_integerComboBox = new System.Windows.Forms.ComboBox();
            this.m_integerLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.m_trigModeTitledUserControl.SuspendLayout();
            this.titledUserControl1.SuspendLayout();
            this.m_numberTitledUserControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_blankContextMenu
            // 
            this.m_blankContextMenu.Name = "m_blankContextMenu";
            this.m_blankContextMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.m_trigModeTitledUserControl, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.titledUserControl1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.m_numberTitledUserControl, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(389, 251);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // m_trigModeTitledUserControl
            // 
            this.m_trigModeTitledUserControl.AutoSize = true;
            this.m_trigModeTitledUserControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_trigModeTitledUserControl.Controls.Add(this.m_gradianRadioButton);
            this.m_trigModeTitledUserControl.Controls.Add(this.m_radianRadioButton);
            this.m_trigModeTitledUserControl.Controls.Add(this.m_degreeRadioButton);
            this.m_trigModeTitledUserControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_trigModeTitledUserControl.LabelText = "Trig Mode";
            this.m_trigModeTitledUserControl.Location = new System.Drawing.Point(4, 96);
            this.m_trigModeTitledUserControl.Margin = new System.Windows.Forms.Padding(4);
            this.m_trigModeTitledUserControl.Name = "m_trigModeTitledUserControl";
            this.m_trigModeTitledUserControl.Size = new System.Drawing.Size(381, 84);
            this.m_trigModeTitledUserControl.TabIndex = 11;
            // 
            // m_gradianRadioButton
            // 
            this.m_gradianRadioButton.AutoSize = true;
            this.m_gradianRadioButton.Location = new System.Drawing.Point(19, 64);
            this.m_gradianRadioButton.Name = "m_gradianRadioButton";
            this.m_gradianRadioButton.Size = new System.Drawing.Size(67, 17);
            this.m_gradianRadioButton.TabIndex = 3;
            this.m_gradianRadioButton.TabStop = true;
            this.m_gradianRadioButton.Text = "Gradians";
            this.m_gradianRadioButton.UseVisualStyleBackColor = true;
            this.m_gradianRadioButton.CheckedChanged += new System.EventHandler(this.TriggerMode_Changed);
            // 
            // m_radianRadioButton
            // 
            this.m_radianRadioButton.AutoSize = true;
            this.m_radianRadioButton.Location = new System.Drawing.Point(19, 41);
            this.m_radianRadioButton.Name = "m_radianRadioButton";
            this.m_radianRadioButton.Size = new System.Drawing.Size(64, 17);
            this.m_radianRadioButton.TabIndex = 2;
            this.m_radianRadioButton.TabStop = true;
            this.m_radianRadioButton.Text = "Radians";
            this.m_radianRadioButton.UseVisualStyleBackColor = true;
            this.m_radianRadioButton.CheckedChanged += new System.EventHandler(this.TriggerMode_Changed);
            // 
            // m_degreeRadioButton
            // 
            this.m_degreeRadioButton.AutoSize = true;
            this.m_degreeRadioButton.Location = new System.Drawing.Point(19, 18);
            this.m_degreeRadioButton.Name = "m_degreeRadioButton";
            this.m_degreeRadioButton.Size = new System.Drawing.Size(65, 17);
            this.m_degreeRadioButton.TabIndex = 1;
            this.m_degreeRadioButton.TabStop = true;
            this.m_degreeRadioButton.Text = "Degrees";
            this.m_degreeRadioButton.UseVisualStyleBackColor = true;
            this.m_degreeRadioButton.CheckedChanged += new System.EventHandler(this.TriggerMode_Changed);
            // 
            // titledUserControl1
            // 
            this.titledUserControl1.AutoSize = true;
            this.titledUserControl1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.titledUserControl1.Controls.Add(this.m_significantDigitTextBox);
            this.titledUserControl1.Controls.Add(this.m_realLabel);
            this.titledUserControl1.Controls.Add(this.m_significantDigitLabel);
            this.titledUserControl1.Controls.Add(this.m_realComboBox);
            this.titledUserControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.titledUserControl1.LabelText = "Real Format";
            this.titledUserControl1.Location = new System.Drawing.Point(3, 50);
            this.titledUserControl1.Name = "titledUserControl1";
            this.titledUserControl1.Size = new System.Drawing.Size(383, 39);
            this.titledUserControl1.TabIndex = 8;
            // 
            // m_significantDigitTextBox
            // 
            this.m_significantDigitTextBox.ContextMenuStrip = this.m_blankContextMenu;
            this.m_significantDigitTextBox.Location = new System.Drawing.Point(286, 15);
            this.m_significantDigitTextBox.MaxLength = 2;
            this.m_significantDigitTextBox.Name = "m_significantDigitTextBox";
            this.m_significantDigitTextBox.Size = new System.Drawing.Size(40, 20);
            this.m_significantDigitTextBox.TabIndex = 9;
            this.m_significantDigitTextBox.Leave += new System.EventHandler(this.m_significantDigitTextBox_Leave);
            this.m_significantDigitTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_significantDigitTextBox_KeyUp);
            this.m_significantDigitTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.m_significantDigitTextBox_KeyPress);
            // 
            // m_realLabel
            // 
            this.m_realLabel.AutoSize = true;
            this.m_realLabel.Location = new System.Drawing.Point(16, 18);
            this.m_realLabel.Name = "m_realLabel";
            this.m_realLabel.Size = new System.Drawing.Size(32, 13);
            this.m_realLabel.TabIndex = 4;
            this.m_realLabel.Text = "Real:";
            // 
            // m_significantDigitLabel
            // 
            this.m_significantDigitLabel.AutoSize = true;
            this.m_significantDigitLabel.Location = new System.Drawing.Point(192, 18);
            this.m_significantDigitLabel.Name = "m_significantDigitLabel";
            this.m_significantDigitLabel.Size = new System.Drawing.Size(88, 13);
            this.m_significantDigitLabel.TabIndex = 8;
            this.m_significantDigitLabel.Text = "Significant Digits:";
            // 
            // m_realComboBox
            // 
            this.m_realComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_realComboBox.FormattingEnabled = true;
            this.m_realComboBox.Location = new System.Drawing.Point(65, 15);
            this.m_realComboBox.Name = "m_realComboBox";
            this.m_realComboBox.Size = new System.Drawing.Size(121, 21);
            this.m_realComboBox.TabIndex = 7;
            this.m_realComboBox.SelectedIndexChanged += new System.EventHandler(this.m_realComboBox_SelectedIndexChanged);
            // 
            // m_numberTitledUserControl
            // 
            this.m_numberTitledUserControl.AutoSize = true;
            this.m_numberTitledUserControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_numberTitledUserControl.Controls.Add(this.m_integerComboBox);
            this.m_numberTitledUserControl.Controls.Add(this.m_integerLabel);
            this.m_numberTitledUserControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_numberTitledUserControl.LabelText = "Integer Format";
            this.m_numberTitledUserControl.Location = new System.Drawing.Point(4, 4);
            this.m_numberTitledUserControl.Margin = new System.Windows.Forms.Padding(4);
            this.m_numberTitledUserControl.Name = "m_numberTitledUserControl";
            this.m_numberTitledUserControl.Size = new System.Drawing.Size(381, 39);
            this.m_numberTitledUserControl.TabIndex = 7;
            // 
            // m_integerComboBox
            // 
            this.m_integerComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_integerComboBox.FormattingEnabled = true;
            this.m_integerComboBox.Location = new System.Drawing.Point(65, 15);
            this.m_integerComboBox.Name = "m_integerComboBox";
            this.m_integerComboBox.Size = new System.Drawing.Size(121, 21);
            this.m_integerComboBox.TabIndex = 6;
            this.m_integerComboBox.SelectedIndexChanged += new System.EventHandler(this.m_integerComboBox_SelectedIndexChanged);
            // 
            // m_integerLabel
            // 
            this.m_integerLabel.AutoSize = true;
            this.m_integerLabel.Location = new System.Drawing.Point(16, 18);
            this.m_integerLabel.Name = "m_integerLabel";
            this.m_integerLabel.Size = new System.Drawing.Size(43, 13);
            this.m_integerLabel.TabIndex = 5;
            this.m_integerLabel.Text = "Integer:";
            // 
            // NumberUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "NumberUC";
            this.Size = new System.Drawing.Size(389, 251);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.m_trigModeTitledUserControl.ResumeLayout(false);
            this.m_trigModeTitledUserControl.PerformLayout();
            this.titledUserControl1.ResumeLayout(false);
            this.titledUserControl1.PerformLayout();
            this.m_numberTitledUserControl.ResumeLayout(false);
            this.m_numberTitledUserControl.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Utilities.TitledUserControl m_trigModeTitledUserControl;
        private System.Windows.Forms.RadioButton m_gradianRadioButton;
        private System.Windows.Forms.RadioButton m_radianRadioButton;
        private System.Windows.Forms.RadioButton m_degreeRadioButton;
        private Agilent.Vee.Ide.Utilities.TitledUserControl titledUserControl1;
        private System.Windows.Forms.TextBox m_significantDigitTextBox;
        private System.Windows.Forms.Label m_realLabel;
        private System.Windows.Forms.Label m_significantDigitLabel;
        private System.Windows.Forms.ComboBox m_realComboBox;
        private Agilent.Vee.Ide.Utilities.TitledUserControl m_numberTitledUserControl;
        private System.Windows.Forms.ComboBox m_integerComboBox;
        private System.Windows.Forms.Label m_integerLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ContextMenuStrip m_blankContextMenu;
    }
}
