namespace Agilent.Vee.Ide.Dialogs
{
    partial class CustomMenuConverter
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
            this.m_splitContainer = new System.Windows.Forms.SplitContainer();
            this.m_fileList = new System.Windows.Forms.DataGridView();
            this.fileNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.statusImageDataGridViewImageColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.m_fileBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.m_fileLabel = new System.Windows.Forms.Label();
            this.m_addButton = new System.Windows.Forms.Button();
            this.m_removeButton = new System.Windows.Forms.Button();
            this.m_removeAllButton = new System.Windows.Forms.Button();
            this.m_runButton = new System.Windows.Forms.Button();
            this.m_logRichTextBox = new System.Windows.Forms.RichTextBox();
            this.m_openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.m_toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_splitContainer.Panel1.SuspendLayout();
            this.m_splitContainer.Panel2.SuspendLayout();
            this.m_splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_fileList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_fileBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // m_splitContainer
            // 
            this.m_splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_splitContainer.Location = new System.Drawing.Point(0, 0);
            this.m_splitContainer.Name = "m_splitContainer";
            this.m_splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.m_splitContainer.Panel1.AutoScroll = true;
            // 
            // m_splitContainer.Panel1
            // 
            this.m_splitContainer.Panel1.Controls.Add(this.m_fileList);
            this.m_splitContainer.Panel1.Controls.Add(this.m_fileLabel);
            this.m_splitContainer.Panel1.Controls.Add(this.m_addButton);
            this.m_splitContainer.Panel1.Controls.Add(this.m_removeButton);
            this.m_splitContainer.Panel1.Controls.Add(this.m_removeAllButton);
            this.m_splitContainer.Panel1.Controls.Add(this.m_runButton);
            this.m_splitContainer.Panel1MinSize = 140;
            // 
            // m_splitContainer.Panel2
            // 
            this.m_splitContainer.Panel2.Controls.Add(this.m_logRichTextBox);
            this.m_splitContainer.Size = new System.Drawing.Size(542, 338);
            this.m_splitContainer.SplitterDistance = 221;
            this.m_splitContainer.SplitterWidth = 3;
            this.m_splitContainer.TabIndex = 9;
            // 
            // m_fileList
            // 
            this.m_fileList.AllowUserToAddRows = false;
            this.m_fileList.AllowUserToDeleteRows = false;
            this.m_fileList.AllowUserToResizeColumns = false;
            this.m_fileList.AllowUserToResizeRows = false;
            this.m_fileList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_fileList.AutoGenerateColumns = false;
            this.m_fileList.BackgroundColor = System.Drawing.SystemColors.Window;
            this.m_fileList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_fileList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_fileList.ColumnHeadersVisible = false;
            this.m_fileList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.fileNameDataGridViewTextBoxColumn,
            this.statusImageDataGridViewImageColumn});
            this.m_fileList.DataSource = this.m_fileBindingSource;
            this.m_fileList.GridColor = System.Drawing.SystemColors.Window;
            this.m_fileList.Location = new System.Drawing.Point(0, 29);
            this.m_fileList.Name = "m_fileList";
            this.m_fileList.ReadOnly = true;
            this.m_fileList.RowHeadersVisible = false;
            this.m_fileList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_fileList.ShowCellErrors = false;
            this.m_fileList.ShowEditingIcon = false;
            this.m_fileList.ShowRowErrors = false;
            this.m_fileList.Size = new System.Drawing.Size(459, 191);
            this.m_fileList.TabIndex = 1;
            this.m_fileList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_fileList_KeyDown);
            // 
            // fileNameDataGridViewTextBoxColumn
            // 
            this.fileNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.fileNameDataGridViewTextBoxColumn.DataPropertyName = "FileName";
            this.fileNameDataGridViewTextBoxColumn.HeaderText = "FileName";
            this.fileNameDataGridViewTextBoxColumn.Name = "fileNameDataGridViewTextBoxColumn";
            this.fileNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // statusImageDataGridViewImageColumn
            // 
            this.statusImageDataGridViewImageColumn.DataPropertyName = "StatusImage";
            this.statusImageDataGridViewImageColumn.HeaderText = "StatusImage";
            this.statusImageDataGridViewImageColumn.MinimumWidth = 50;
            this.statusImageDataGridViewImageColumn.Name = "statusImageDataGridViewImageColumn";
            this.statusImageDataGridViewImageColumn.ReadOnly = true;
            this.statusImageDataGridViewImageColumn.Width = 50;
            // 
            // m_fileBindingSource
            // 
            this.m_fileBindingSource.DataSource = typeof(Agilent.Vee.Ide.Dialogs.ImageListData);
            // 
            // m_fileLabel
            // 
            this.m_fileLabel.AutoSize = true;
            this.m_fileLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_fileLabel.Location = new System.Drawing.Point(3, 13);
            this.m_fileLabel.Name = "m_fileLabel";
            this.m_fileLabel.Size = new System.Drawing.Size(102, 13);
            this.m_fileLabel.TabIndex = 8;
            this.m_fileLabel.Text = ".mnu files to convert";
            // 
            // m_addButton
            // 
            this.m_addButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_addButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_addButton.Location = new System.Drawing.Point(465, 29);
            this.m_addButton.Name = "m_addButton";
            this.m_addButton.Size = new System.Drawing.Size(75, 23);
            this.m_addButton.TabIndex = 2;
            this.m_addButton.Text = "&Add...";
            this.m_addButton.UseVisualStyleBackColor = true;
            this.m_addButton.Click += new System.EventHandler(this.m_addButton_Click);
            // 
            // m_removeButton
            // 
            this.m_removeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_removeButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_removeButton.Location = new System.Drawing.Point(465, 58);
            this.m_removeButton.Name = "m_removeButton";
            this.m_removeButton.Size = new System.Drawing.Size(75, 23);
            this.m_removeButton.TabIndex = 3;
            this.m_removeButton.Text = "&Remove";
            this.m_removeButton.UseVisualStyleBackColor = true;
            this.m_removeButton.Click += new System.EventHandler(this.m_removeButton_Click);
            // 
            // m_removeAllButton
            // 
            this.m_removeAllButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_removeAllButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_removeAllButton.Location = new System.Drawing.Point(465, 87);
            this.m_removeAllButton.Name = "m_removeAllButton";
            this.m_removeAllButton.Size = new System.Drawing.Size(75, 23);
            this.m_removeAllButton.TabIndex = 4;
            this.m_removeAllButton.Text = "Re&move All";
            this.m_removeAllButton.UseVisualStyleBackColor = true;
            this.m_removeAllButton.Click += new System.EventHandler(this.m_removeAllButton_Click);
            // 
            // m_runButton
            // 
            this.m_runButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_runButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_runButton.Location = new System.Drawing.Point(465, 197);
            this.m_runButton.MaximumSize = new System.Drawing.Size(75, 23);
            this.m_runButton.MinimumSize = new System.Drawing.Size(75, 23);
            this.m_runButton.Name = "m_runButton";
            this.m_runButton.Size = new System.Drawing.Size(75, 23);
            this.m_runButton.TabIndex = 5;
            this.m_runButton.Text = "&Convert";
            this.m_runButton.UseVisualStyleBackColor = true;
            this.m_runButton.Click += new System.EventHandler(this.m_runButton_Click);
            // 
            // m_logRichTextBox
            // 
            this.m_logRichTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.m_logRichTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_logRichTextBox.Location = new System.Drawing.Point(0, 0);
            this.m_logRichTextBox.Name = "m_logRichTextBox";
            this.m_logRichTextBox.ReadOnly = true;
            this.m_logRichTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.m_logRichTextBox.ShortcutsEnabled = false;
            this.m_logRichTextBox.Size = new System.Drawing.Size(542, 114);
            this.m_logRichTextBox.TabIndex = 6;
            this.m_logRichTextBox.Text = "";
            // 
            // m_openFileDialog
            // 
            this.m_openFileDialog.DefaultExt = "mnu";
            this.m_openFileDialog.Filter = "mnu files (*.mnu)|*.mnu";
            this.m_openFileDialog.Multiselect = true;
            // 
            // CustomMenuConverter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(542, 338);
            this.Controls.Add(this.m_splitContainer);
            this.HelpButton = true;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(550, 372);
            this.Name = "CustomMenuConverter";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "CustomMenu Converter";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.CustomMenuConverter_HelpButtonClicked);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CustomMenuConverter_KeyDown);
            this.m_splitContainer.Panel1.ResumeLayout(false);
            this.m_splitContainer.Panel1.PerformLayout();
            this.m_splitContainer.Panel2.ResumeLayout(false);
            this.m_splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_fileList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_fileBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer m_splitContainer;
        private System.Windows.Forms.DataGridView m_fileList;
        private System.Windows.Forms.Label m_fileLabel;
        private System.Windows.Forms.Button m_addButton;
        private System.Windows.Forms.Button m_removeButton;
        private System.Windows.Forms.Button m_removeAllButton;
        private System.Windows.Forms.Button m_runButton;
        private System.Windows.Forms.RichTextBox m_logRichTextBox;
        private System.Windows.Forms.OpenFileDialog m_openFileDialog;
        private System.Windows.Forms.BindingSource m_fileBindingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn fileNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewImageColumn statusImageDataGridViewImageColumn;
        private System.Windows.Forms.ToolTip m_toolTip;
    }
}
