/*
 * A modal options dialog for profiler display and saving that keeps its settings in private
 * fields, exposed through properties that only read, except ProfileName, which can also be set.
 * The constructor seeds the fields from the designer defaults and from the name it is given. The
 * browse button changes the name at once, while OK copies every control into the fields and
 * commits that name. Cancel, Escape or any close other than OK writes the stored fields back into
 * the controls and restores the last committed name. The show-zero-execution setting is stored as
 * the inverse of its checkbox.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// Options dialog for the profiler view and saved profile data.
    /// </summary>
    public class ProfilerOptionsControl : Form
    {
        /// <summary>
        /// Holds the full path of the chosen file for the save button, which is owned by the
        /// components container and so is disposed with it.
        /// </summary>
        private System.Windows.Forms.ToolTip m_toolTipSaveFileName;

        /// <summary>
        /// number of digits shown after decimal on time per execution
        /// </summary>
        int m_digitsPerTime;

        /// <summary>
        /// Number of digits showing for total time
        /// </summary>
        int m_digitsTime;

        /// <summary>
        /// Show blocks that have never been executed
        /// </summary>
        bool m_showZeroExecution = false;

        /// <summary>
        /// Select file name to save with profile data
        /// </summary>
        string m_profileName;
        /// <summary>
        /// Overwrite files to the same profile name
        /// </summary>
        bool m_overwriteData = false;
        /// <summary>
        /// Save comma delimited file
        /// </summary>
        bool m_commaDelimited = false;
        /// <summary>
        /// Revert back to last saved name when cancel
        /// </summary>
        string m_lastProfileName;

        /// <summary>
        /// These getters return only what the constructor or the last OK copied from the controls;
        /// edits made while the dialog is open do not show here until OK.
        /// </summary>
        public int DigitsPerTime
        {
            get
            {
                return m_digitsPerTime;
            }
        }
        public int DigitsTime
        {
            get
            {
                return m_digitsTime;
            }
        }
        public bool ShowZeroExecution
        {
            get
            {
                return m_showZeroExecution;
            }
        }
        /// <summary>
        /// Reflects a browsed name at once, before OK; Cancel puts back the last accepted one.
        /// </summary>
        public string ProfileName
        {
            get
            {
                return m_profileName;
            }
            set
            {
                m_profileName = value;
            }
        }
        public bool OverwriteData
        {
            get
            {
                return m_overwriteData;
            }
        }
        public bool CommaDelimited
        {
            get
            {
                return m_commaDelimited;
            }
        }
        /// <summary>
        /// Copies the designer defaults (2 and 3 digits, overwrite on) into the fields so the
        /// properties and a later Cancel have values even if OK is never clicked.
        /// </summary>
        public ProfilerOptionsControl(string profileName)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            m_profileName = profileName;
            // Starting the committed name equal to the given one means an immediate Cancel
            // restores exactly what the caller passed in.
            m_lastProfileName = m_profileName;
            m_toolTipSaveFileName.SetToolTip(this.m_button_SavePath, m_profileName);
            // The button shows only the file name; the full path is in the tooltip.
            this.m_button_SavePath.Text = Path.GetFileName(m_profileName);

            // The spin boxes hold decimal values, and the cast keeps the whole part, so with the
            // designer values this gives 2 here and 3 on the next line.
            m_digitsPerTime = (int)this.m_numericUpDown_DigitsPerTime.Value;
            m_digitsTime = (int)this.m_numericUpDown_DigitsTime.Value;
            // The checkbox holds the inverse of m_showZeroExecution; OK and Cancel must keep this
            // same inversion in both directions.
            m_showZeroExecution = !this.m_checkBoxShowExecution.Checked;
            m_overwriteData = this.m_checkBox_OverwriteData.Checked;
            m_commaDelimited = this.m_checkBox_CommaDelimited.Checked;
        }

        /// <summary>
        /// Only OK in the save dialog replaces the name, and it stays uncommitted until this
        /// dialog's OK copies it to m_lastProfileName.
        /// </summary>
        private void m_button_SavePath_Click(object sender, System.EventArgs e)
        {
            // The filter is set again on every browse, before the save dialog is shown.
            m_SaveProfilerResults.Filter = Agilent.Vee.Ide.Properties.Resources.ProfilerSaveFileDefaultFormat;
            // Opens on the current name, which may be a browsed name that has not yet been
            // committed.
            m_SaveProfilerResults.FileName = this.m_profileName;
            // Any result other than OK leaves the name, the tooltip and the button text unchanged.
            if (m_SaveProfilerResults.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                m_profileName = m_SaveProfilerResults.FileName;
                m_toolTipSaveFileName.SetToolTip(this.m_button_SavePath, m_profileName);
                this.m_button_SavePath.Text = Path.GetFileName(m_profileName);
            }
        }


        /// <summary>
        /// The button's DialogResult of OK becomes the form's result, and that result is what lets
        /// OnFormClosing skip the revert.
        /// </summary>
        private void m_buttonOK_Click(object sender, System.EventArgs e)
        {
            // Both digit counts are capped at 15 by the spin box Maximum.
            m_digitsPerTime = (int)this.m_numericUpDown_DigitsPerTime.Value;
            m_digitsTime = (int)this.m_numericUpDown_DigitsTime.Value;
            m_showZeroExecution = !this.m_checkBoxShowExecution.Checked;
            m_overwriteData = this.m_checkBox_OverwriteData.Checked;
            m_commaDelimited = this.m_checkBox_CommaDelimited.Checked;
            // Commits the browsed name so a later Cancel reverts only to here.
            m_lastProfileName = m_profileName;
        }

        /// <summary>
        /// Puts every control back to the last accepted values so reopening this instance shows
        /// them rather than the cancelled edits.
        /// </summary>
        private void m_buttonCancel_Click(object sender, System.EventArgs e)
        {
            // Name, tooltip and button text are restored together so the button never shows a
            // different file from the tooltip.
            m_profileName = m_lastProfileName;
            m_toolTipSaveFileName.SetToolTip(this.m_button_SavePath, m_profileName);
            this.m_button_SavePath.Text = Path.GetFileName(m_profileName);

            // The fields were read from these same spin boxes, so writing them back stays within
            // the Maximum of 15.
            m_numericUpDown_DigitsPerTime.Value = m_digitsPerTime;
            m_numericUpDown_DigitsTime.Value = m_digitsTime;
            m_checkBoxShowExecution.Checked = !m_showZeroExecution;
            m_checkBox_OverwriteData.Checked = m_overwriteData;
            m_checkBox_CommaDelimited.Checked = m_commaDelimited;
        }

        /// <summary>
        /// Closing by any route other than OK (such as the title-bar close box) reverts like Cancel.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The base call runs first so FormClosing handlers can cancel the close; the revert
            // happens only if the close goes ahead.
            base.OnFormClosing(e);
            // After a Cancel click this runs the revert a second time with the same stored values,
            // which changes nothing.
            if (!e.Cancel && this.DialogResult != System.Windows.Forms.DialogResult.OK)
                m_buttonCancel_Click(this, EventArgs.Empty);
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so the form sees this key before the focused
        /// control does.
        /// </summary>
        private void ProfilerOptionsControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Goes through the Cancel button so Escape reverts the controls the same way a click
            // does.
            if (e.KeyCode == Keys.Escape)
                this.m_buttonCancel.PerformClick();
        }

		/// <summary>
		/// Owns components created with it, such as the tooltip, so that Dispose releases them.
		/// </summary>
		private System.ComponentModel.IContainer components;

        private System.Windows.Forms.GroupBox groupBoxSaveOptions;
        private System.Windows.Forms.Button m_button_SavePath;
        private System.Windows.Forms.Label FileName;
        private System.Windows.Forms.CheckBox m_checkBox_CommaDelimited;
        private System.Windows.Forms.CheckBox m_checkBox_OverwriteData;
        private System.Windows.Forms.GroupBox groupBoxView;
        private System.Windows.Forms.Label label_TimeDigits;
        private System.Windows.Forms.Label label_PerTimeDigits;
        private System.Windows.Forms.CheckBox m_checkBoxShowExecution;
        private System.Windows.Forms.Button m_buttonOK;
        private System.Windows.Forms.Button m_buttonCancel;
        /// <summary>
        /// The designer sets "profile.dat" and the "dat" extension, but each browse replaces
        /// FileName with the current profile name.
        /// </summary>
        private System.Windows.Forms.SaveFileDialog m_SaveProfilerResults;
        private NumericUpDown m_numericUpDown_DigitsTime;
        private NumericUpDown m_numericUpDown_DigitsPerTime;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit dispose and not when called from a
			// finalizer.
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfilerOptionsControl));
            this.groupBoxSaveOptions = new System.Windows.Forms.GroupBox();
            this.m_button_SavePath = new System.Windows.Forms.Button();
            this.FileName = new System.Windows.Forms.Label();
            this.m_checkBox_CommaDelimited = new System.Windows.Forms.CheckBox();
            this.m_checkBox_OverwriteData = new System.Windows.Forms.CheckBox();
            this.groupBoxView = new System.Windows.Forms.GroupBox();
            this.m_numericUpDown_DigitsTime = new System.Windows.Forms.NumericUpDown();
            this.m_numericUpDown_DigitsPerTime = new System.Windows.Forms.NumericUpDown();
            this.label_TimeDigits = new System.Windows.Forms.Label();
            this.label_PerTimeDigits = new System.Windows.Forms.Label();
            this.m_checkBoxShowExecution = new System.Windows.Forms.CheckBox();
            this.m_buttonOK = new System.Windows.Forms.Button();
            this.m_buttonCancel = new System.Windows.Forms.Button();
            this.m_SaveProfilerResults = new System.Windows.Forms.SaveFileDialog();
            this.m_toolTipSaveFileName = new System.Windows.Forms.ToolTip(this.components);
            this.groupBoxSaveOptions.SuspendLayout();
            this.groupBoxView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numericUpDown_DigitsTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numericUpDown_DigitsPerTime)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxSaveOptions
            // 
            this.groupBoxSaveOptions.Controls.Add(this.m_button_SavePath);
            this.groupBoxSaveOptions.Controls.Add(this.FileName);
            this.groupBoxSaveOptions.Controls.Add(this.m_checkBox_CommaDelimited);
            this.groupBoxSaveOptions.Controls.Add(this.m_checkBox_OverwriteData);
            resources.ApplyResources(this.groupBoxSaveOptions, "groupBoxSaveOptions");
            this.groupBoxSaveOptions.Name = "groupBoxSaveOptions";
            this.groupBoxSaveOptions.TabStop = false;
            // 
            // m_button_SavePath
            // 
            resources.ApplyResources(this.m_button_SavePath, "m_button_SavePath");
            this.m_button_SavePath.Name = "m_button_SavePath";
            this.m_button_SavePath.UseVisualStyleBackColor = true;
            this.m_button_SavePath.Click += new System.EventHandler(this.m_button_SavePath_Click);
            // 
            // FileName
            // 
            resources.ApplyResources(this.FileName, "FileName");
            this.FileName.Name = "FileName";
            // 
            // m_checkBox_CommaDelimited
            // 
            resources.ApplyResources(this.m_checkBox_CommaDelimited, "m_checkBox_CommaDelimited");
            this.m_checkBox_CommaDelimited.Name = "m_checkBox_CommaDelimited";
            this.m_checkBox_CommaDelimited.UseVisualStyleBackColor = true;
            // 
            // m_checkBox_OverwriteData
            // 
            resources.ApplyResources(this.m_checkBox_OverwriteData, "m_checkBox_OverwriteData");
            this.m_checkBox_OverwriteData.Checked = true;
            this.m_checkBox_OverwriteData.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_checkBox_OverwriteData.Name = "m_checkBox_OverwriteData";
            this.m_checkBox_OverwriteData.UseVisualStyleBackColor = true;
            // 
            // groupBoxView
            // 
            this.groupBoxView.Controls.Add(this.m_numericUpDown_DigitsTime);
            this.groupBoxView.Controls.Add(this.m_numericUpDown_DigitsPerTime);
            this.groupBoxView.Controls.Add(this.label_TimeDigits);
            this.groupBoxView.Controls.Add(this.label_PerTimeDigits);
            this.groupBoxView.Controls.Add(this.m_checkBoxShowExecution);
            resources.ApplyResources(this.groupBoxView, "groupBoxView");
            this.groupBoxView.Name = "groupBoxView";
            this.groupBoxView.TabStop = false;
            // 
            // m_numericUpDown_DigitsTime
            // 
            resources.ApplyResources(this.m_numericUpDown_DigitsTime, "m_numericUpDown_DigitsTime");
            this.m_numericUpDown_DigitsTime.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.m_numericUpDown_DigitsTime.Name = "m_numericUpDown_DigitsTime";
            this.m_numericUpDown_DigitsTime.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // m_numericUpDown_DigitsPerTime
            // 
            resources.ApplyResources(this.m_numericUpDown_DigitsPerTime, "m_numericUpDown_DigitsPerTime");
            this.m_numericUpDown_DigitsPerTime.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.m_numericUpDown_DigitsPerTime.Name = "m_numericUpDown_DigitsPerTime";
            this.m_numericUpDown_DigitsPerTime.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // label_TimeDigits
            // 
            resources.ApplyResources(this.label_TimeDigits, "label_TimeDigits");
            this.label_TimeDigits.Name = "label_TimeDigits";
            // 
            // label_PerTimeDigits
            // 
            resources.ApplyResources(this.label_PerTimeDigits, "label_PerTimeDigits");
            this.label_PerTimeDigits.Name = "label_PerTimeDigits";
            // 
            // m_checkBoxShowExecution
            // 
            resources.ApplyResources(this.m_checkBoxShowExecution, "m_checkBoxShowExecution");
            this.m_checkBoxShowExecution.Name = "m_checkBoxShowExecution";
            this.m_checkBoxShowExecution.UseVisualStyleBackColor = true;
            // 
            // m_buttonOK
            // 
            this.m_buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.m_buttonOK, "m_buttonOK");
            this.m_buttonOK.Name = "m_buttonOK";
            this.m_buttonOK.UseVisualStyleBackColor = true;
            this.m_buttonOK.Click += new System.EventHandler(this.m_buttonOK_Click);
            // 
            // m_buttonCancel
            // 
            this.m_buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_buttonCancel, "m_buttonCancel");
            this.m_buttonCancel.Name = "m_buttonCancel";
            this.m_buttonCancel.UseVisualStyleBackColor = true;
            this.m_buttonCancel.Click += new System.EventHandler(this.m_buttonCancel_Click);
            // 
            // m_SaveProfilerResults
            // 
            this.m_SaveProfilerResults.DefaultExt = "dat";
            this.m_SaveProfilerResults.FileName = "profile.dat";
            resources.ApplyResources(this.m_SaveProfilerResults, "m_SaveProfilerResults");
            // 
            // m_toolTipSaveFileName
            // 
            this.m_toolTipSaveFileName.AutomaticDelay = 10;
            this.m_toolTipSaveFileName.AutoPopDelay = 10000;
            this.m_toolTipSaveFileName.InitialDelay = 10;
            this.m_toolTipSaveFileName.ReshowDelay = 2;
            this.m_toolTipSaveFileName.ShowAlways = true;
            // 
            // ProfilerOptionsControl
            // 
            this.AcceptButton = this.m_buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_buttonCancel;
            this.Controls.Add(this.m_buttonCancel);
            this.Controls.Add(this.m_buttonOK);
            this.Controls.Add(this.groupBoxView);
            this.Controls.Add(this.groupBoxSaveOptions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProfilerOptionsControl";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ProfilerOptionsControl_KeyDown);
            this.groupBoxSaveOptions.ResumeLayout(false);
            this.groupBoxSaveOptions.PerformLayout();
            this.groupBoxView.ResumeLayout(false);
            this.groupBoxView.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numericUpDown_DigitsTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numericUpDown_DigitsPerTime)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
