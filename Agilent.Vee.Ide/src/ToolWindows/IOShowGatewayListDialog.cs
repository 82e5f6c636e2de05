/*
 * A gateway picker: callers fill a sorted combo box through AddGateway, optionally preselect one
 * with SetGatewaySelection, show the dialog, then read SelectedGateway. Pressing OK copies the
 * combo's text, whether picked or typed, into SelectedGateway and keeps a new entry in the list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// Dialog for selecting or entering an IO gateway
    /// </summary>
    public class IOShowGatewayListDialog : Form
    {
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button m_okButton;
        private System.Windows.Forms.Button m_cancelButton;
        private GroupBox m_gatewayGroupBox;
        private Label m_gatewayLabel;
        private ComboBox m_gatewayList;
        /// <summary>
        /// Written only by OK_Click, so it stays null until OK is pressed.
        /// </summary>
        private string m_selectedGateway;

        public IOShowGatewayListDialog()
        {
            InitializeComponent();
        }
        public string SelectedGateway
        {
            get
            {
                return m_selectedGateway;
            }
        }

        public void AddGateway(string gateway)
        {
            if (!m_gatewayList.Items.Contains(gateway))
            {
                m_gatewayList.Items.Add(gateway);
                // Only the first gateway added becomes the default selection; later additions
                // leave the current choice alone.
                if (m_gatewayList.Items.Count == 1)
                {
                    m_gatewayList.SelectedIndex = 0;
                }
            }
        }

        public void SetGatewaySelection(string gateway)
        {
            // Names not in the list are ignored and the current selection is kept.
            if (m_gatewayList.Items.Contains(gateway))
            {
                // The combo is sorted, so the position must be looked up rather than taken from
                // the order of insertion.
                int indexInCombo = m_gatewayList.Items.IndexOf(gateway);
                m_gatewayList.SelectedIndex = indexInCombo;
            }
        }

        private void OK_Click(object sender, System.EventArgs e)
        {
            // Text holds either a listed item or a name the user typed.
            m_selectedGateway = m_gatewayList.Text;
            if (!m_gatewayList.Items.Contains(m_selectedGateway))
            {
                // A typed name is added so this dialog instance offers it again if shown later.
                m_gatewayList.Items.Add(m_selectedGateway);
            }

            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void IOShowGatewayListDialog_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Escape)
                this.Close();
        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.m_okButton = new System.Windows.Forms.Button();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.m_gatewayGroupBox = new System.Windows.Forms.GroupBox();
            this.m_gatewayLabel = new System.Windows.Forms.Label();
            this.m_gatewayList = new System.Windows.Forms.ComboBox();
            this.m_gatewayGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_okButton
            // 
            this.m_okButton.Location = new System.Drawing.Point(12, 51);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new System.Drawing.Size(67, 23);
            this.m_okButton.TabIndex = 1;
            this.m_okButton.Text = "&OK";
            this.m_okButton.UseVisualStyleBackColor = true;
            this.m_okButton.Click += new System.EventHandler(this.OK_Click);
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelButton.Location = new System.Drawing.Point(106, 51);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(67, 23);
            this.m_cancelButton.TabIndex = 2;
            this.m_cancelButton.Text = "&Cancel";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            // 
            // m_gatewayGroupBox
            // 
            this.m_gatewayGroupBox.Controls.Add(this.m_gatewayLabel);
            this.m_gatewayGroupBox.Controls.Add(this.m_gatewayList);
            this.m_gatewayGroupBox.Location = new System.Drawing.Point(12, 3);
            this.m_gatewayGroupBox.Name = "m_gatewayGroupBox";
            this.m_gatewayGroupBox.Size = new System.Drawing.Size(161, 42);
            this.m_gatewayGroupBox.TabIndex = 4;
            this.m_gatewayGroupBox.TabStop = false;
            // 
            // m_gatewayLabel
            // 
            this.m_gatewayLabel.AutoSize = true;
            this.m_gatewayLabel.Location = new System.Drawing.Point(6, 16);
            this.m_gatewayLabel.Name = "m_gatewayLabel";
            this.m_gatewayLabel.Size = new System.Drawing.Size(52, 13);
            this.m_gatewayLabel.TabIndex = 5;
            this.m_gatewayLabel.Text = "Gateway:";
            // 
            // m_gatewayList
            // 
            this.m_gatewayList.FormattingEnabled = true;
            this.m_gatewayList.Location = new System.Drawing.Point(64, 13);
            this.m_gatewayList.Name = "m_gatewayList";
            this.m_gatewayList.Size = new System.Drawing.Size(89, 21);
            this.m_gatewayList.Sorted = true;
            this.m_gatewayList.TabIndex = 4;
            // 
            // IOShowGatewayListDialog
            // 
            this.AcceptButton = this.m_okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new System.Drawing.Size(183, 82);
            this.Controls.Add(this.m_gatewayGroupBox);
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.m_okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IOShowGatewayListDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select or Enter Gateway";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.IOShowGatewayListDialog_KeyDown);
            this.m_gatewayGroupBox.ResumeLayout(false);
            this.m_gatewayGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
