using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Ide.Utilities;

namespace Agilent.Vee.Ide.ToolWindows
{
    public partial class ConditionDialog : Form, IBreakpoint
    {
        private const string StringPattern = @"^[^;]*";
        private const string IntergerPattern = @"^[1-9]+[0-9]*$";

        int m_target;
        bool m_gotConditionExpression;
        string m_conditionExpression;
        HitCountOption m_hitCountType;
        int m_hitCount;
        int m_runCount;
        bool m_gotPrintMessage;
        string m_printMessage;
        bool m_continueRun;

        private IContainer components = null;
        private GroupBox m_conditionGroupBox;
        private CheckBox m_conditionCheckBox;
        private Label m_conditionLabel;
        private GroupBox m_hitCountGroupBox;
        private RegexTextBox m_conditionTextBox;
        private Label m_countValueLabel;
        private Label m_countLabel;
        private RegexTextBox m_hitCountTextBox;
        private ComboBox m_hitCountComboBox;
        private Label m_whenLabel;
        private Label m_hitCountLabel;
        private GroupBox m_whenHitGroupBox;
        private CheckBox m_continueCheckBox;
        private RegexTextBox m_messageTextBox;
        private CheckBox m_messageCheckBox;
        private Button m_okButton;
        private Button m_cancelButton;

        /// <summary>
        /// Create the dialog class.
        /// </summary>
        public ConditionDialog(IBreakpoint breakpoint)
        {
            InitializeComponent();
            m_target = breakpoint.Target;

            //  Initialize the fields of the conditional group.
            m_conditionCheckBox.CheckedChanged += new EventHandler(m_conditionCheckBox_CheckedChanged);
            m_conditionCheckBox.Checked = breakpoint.GotExpression;
            m_conditionTextBox.Text = breakpoint.Expression;
            m_conditionTextBox.Enabled = breakpoint.GotExpression;
            m_conditionTextBox.CausesValidation = true;
            m_conditionTextBox.CustomPattern = StringPattern;
            m_conditionTextBox.Validating += new CancelEventHandler(m_conditionTextBox_Validating);

            //  Initialize the fields of the hit count group.
            m_hitCountComboBox.SelectedIndexChanged += new EventHandler(m_hitCountComboBox_SelectedIndexChanged);
            m_hitCountComboBox.SelectedIndex = (int) breakpoint.HitCountType;
            
            m_hitCountTextBox.Text = breakpoint.HitCount.ToString();
            m_countValueLabel.Text = breakpoint.RunCount.ToString();
            m_hitCountTextBox.CausesValidation = true;
            m_hitCountTextBox.CustomPattern = IntergerPattern;
            m_hitCountTextBox.Validating += new CancelEventHandler(m_hitCountTextBox_Validating);

            //  Initialize the fields of the when hit group.
            m_messageCheckBox.Checked = breakpoint.GotPrintMessage ? true : false;
            m_messageTextBox.Text = breakpoint.PrintMessage;
            m_messageTextBox.Enabled = breakpoint.GotPrintMessage;
            m_continueCheckBox.Checked = breakpoint.ContinueRun;
            if (m_messageCheckBox.Checked == false)
            {
                m_continueCheckBox.Checked = false;
                m_continueCheckBox.Enabled = false;
            }

            m_messageCheckBox.CheckedChanged += new EventHandler(m_messageCheckBox_CheckedChanged);
            m_messageTextBox.CausesValidation = true;
            m_messageTextBox.CustomPattern = StringPattern;
            m_messageTextBox.Validating += new CancelEventHandler(m_messageTextBox_Validating);

            //OK,Cancel button
            m_okButton.Click += new EventHandler(m_okButton_Click);
        }

        public int Target
        {
            get { return m_target; }
        }

        public bool GotExpression
        {
            get
            {
                return m_gotConditionExpression;
            }
            set { m_gotConditionExpression = value; }
        }

        public string Expression
        {
            get
            {
                return m_conditionExpression;
            }

            set { m_conditionExpression = value; }
        }

        public HitCountOption HitCountType
        {
            get
            {
                return m_hitCountType;
            }

            set { m_hitCountType = value; }
        }

        public int HitCount
        {
            get
            {
                return m_hitCount;
            }

            set { m_hitCount = value; }
        }

        public int RunCount
        {
            get
            {
                return m_runCount;                
            }            
        }

        public bool GotPrintMessage
        {
            get
            {
                return m_gotPrintMessage;
            }

            set { m_gotPrintMessage = value; }
        }

        public string PrintMessage
        {
            get
            {
                return m_printMessage;
            }

            set { m_printMessage = value; }
        }

        public bool ContinueRun
        {
            get
            {
                return m_continueRun;
            }

            set { m_continueRun = value; }
        }

        private void m_conditionCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            bool enabled = m_conditionCheckBox.Checked;
            m_conditionTextBox.Enabled = enabled;
        }

        private void m_conditionTextBox_Validating(object sender, CancelEventArgs e)
        {
            if ((m_conditionTextBox.Valid == false) && string.IsNullOrEmpty(m_conditionTextBox.Text) == false)
            {
                e.Cancel = true;
                System.Windows.Forms.MessageBox.Show(this,
                        string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.Resources.ConditionDialog_StringInvalid,
                            m_conditionTextBox.Text),
                            Properties.Resources.DialogTitle_Warning,
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Warning);
                m_conditionTextBox.Text = m_conditionTextBox.OldValue;
            }
        }

        private void m_hitCountComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_hitCountComboBox.SelectedIndex == 0)
            {
                m_hitCountTextBox.Visible = false;
            }
            else
            {
                m_hitCountTextBox.Visible = true;
            }
        }

        private void m_hitCountTextBox_Validating(object sender, CancelEventArgs e)
        {
            if (m_hitCountTextBox.Valid == false)
            {
                e.Cancel = true;
                System.Windows.Forms.MessageBox.Show(this,
                        string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.Resources.ConditionDialog_IntergerInvalid,
                            m_hitCountTextBox.Text),
                            Properties.Resources.DialogTitle_Warning,
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Warning);
                m_hitCountTextBox.Text = m_hitCountTextBox.OldValue;
            }
        }

        private void m_messageCheckBox_CheckedChanged(object sender, EventArgs e)
        {            
            bool enabled = m_messageCheckBox.Checked ? true : false;
            m_messageTextBox.Enabled = enabled;
            m_continueCheckBox.Enabled = enabled;
            m_continueCheckBox.Checked = enabled;
        }

        private void m_messageTextBox_Validating(object sender, CancelEventArgs e)
        {
            if ((m_messageTextBox.Valid == false) && string.IsNullOrEmpty(m_messageTextBox.Text) == false)
            {
                e.Cancel = true;
                System.Windows.Forms.MessageBox.Show(this,
                        string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.Resources.ConditionDialog_StringInvalid,
                            m_messageTextBox.Text),
                            Properties.Resources.DialogTitle_Warning,
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Warning);
                m_messageTextBox.Text = m_messageTextBox.OldValue;
            }
        }

        private void m_okButton_Click(object sender, EventArgs e)
        {
            //  update all properties.
            this.Expression = m_conditionTextBox.Text;
            if (string.IsNullOrEmpty(m_conditionTextBox.Text))
            {
                this.GotExpression = false;
            }
            else
            {
                this.GotExpression = m_conditionCheckBox.Checked;
            }

            this.HitCountType = (HitCountOption)Enum.ToObject(typeof(HitCountOption), m_hitCountComboBox.SelectedIndex);
            if (this.HitCountType == HitCountOption.BreakAlways)
            {
                this.HitCount = 0;                
            }
            else
            {
                this.HitCount = Convert.ToInt32(m_hitCountTextBox.Text);
            }
            m_runCount = Convert.ToInt32(m_countValueLabel.Text);

            this.PrintMessage = m_messageTextBox.Text;
            if (string.IsNullOrEmpty(m_messageTextBox.Text) || (m_messageCheckBox.Checked == false))
            {
                this.GotPrintMessage = false;
                this.ContinueRun = false;
            }
            else
            {
                this.GotPrintMessage = m_messageCheckBox.Checked;
                this.ContinueRun = m_continueCheckBox.Checked;
            }

            Close();
        }

        #region Component designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConditionDialog));
            this.m_conditionGroupBox = new System.Windows.Forms.GroupBox();
            this.m_conditionTextBox = new Agilent.Vee.Ide.Utilities.RegexTextBox();
            this.m_conditionCheckBox = new System.Windows.Forms.CheckBox();
            this.m_conditionLabel = new System.Windows.Forms.Label();
            this.m_hitCountGroupBox = new System.Windows.Forms.GroupBox();
            this.m_hitCountTextBox = new Agilent.Vee.Ide.Utilities.RegexTextBox();
            this.m_countValueLabel = new System.Windows.Forms.Label();
            this.m_hitCountComboBox = new System.Windows.Forms.ComboBox();
            this.m_countLabel = new System.Windows.Forms.Label();
            this.m_whenLabel = new System.Windows.Forms.Label();
            this.m_hitCountLabel = new System.Windows.Forms.Label();
            this.m_whenHitGroupBox = new System.Windows.Forms.GroupBox();
            this.m_continueCheckBox = new System.Windows.Forms.CheckBox();
            this.m_messageTextBox = new Agilent.Vee.Ide.Utilities.RegexTextBox();
            this.m_messageCheckBox = new System.Windows.Forms.CheckBox();
            this.m_okButton = new System.Windows.Forms.Button();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.m_conditionGroupBox.SuspendLayout();
            this.m_hitCountGroupBox.SuspendLayout();
            this.m_whenHitGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_conditionGroupBox
            // 
            this.m_conditionGroupBox.Controls.Add(this.m_conditionTextBox);
            this.m_conditionGroupBox.Controls.Add(this.m_conditionCheckBox);
            this.m_conditionGroupBox.Controls.Add(this.m_conditionLabel);
            resources.ApplyResources(this.m_conditionGroupBox, "m_conditionGroupBox");
            this.m_conditionGroupBox.Name = "m_conditionGroupBox";
            this.m_conditionGroupBox.TabStop = false;
            // 
            // m_conditionTextBox
            // 
            this.m_conditionTextBox.CustomPattern = "^()$";
            resources.ApplyResources(this.m_conditionTextBox, "m_conditionTextBox");
            this.m_conditionTextBox.Name = "m_conditionTextBox";
            // 
            // m_conditionCheckBox
            // 
            resources.ApplyResources(this.m_conditionCheckBox, "m_conditionCheckBox");
            this.m_conditionCheckBox.Name = "m_conditionCheckBox";
            this.m_conditionCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_conditionLabel
            // 
            resources.ApplyResources(this.m_conditionLabel, "m_conditionLabel");
            this.m_conditionLabel.Name = "m_conditionLabel";
            // 
            // m_hitCountGroupBox
            // 
            this.m_hitCountGroupBox.Controls.Add(this.m_hitCountTextBox);
            this.m_hitCountGroupBox.Controls.Add(this.m_countValueLabel);
            this.m_hitCountGroupBox.Controls.Add(this.m_hitCountComboBox);
            this.m_hitCountGroupBox.Controls.Add(this.m_countLabel);
            this.m_hitCountGroupBox.Controls.Add(this.m_whenLabel);
            this.m_hitCountGroupBox.Controls.Add(this.m_hitCountLabel);
            resources.ApplyResources(this.m_hitCountGroupBox, "m_hitCountGroupBox");
            this.m_hitCountGroupBox.Name = "m_hitCountGroupBox";
            this.m_hitCountGroupBox.TabStop = false;
            // 
            // m_hitCountTextBox
            // 
            this.m_hitCountTextBox.CustomPattern = "^()$";
            resources.ApplyResources(this.m_hitCountTextBox, "m_hitCountTextBox");
            this.m_hitCountTextBox.Name = "m_hitCountTextBox";
            // 
            // m_countValueLabel
            // 
            resources.ApplyResources(this.m_countValueLabel, "m_countValueLabel");
            this.m_countValueLabel.Name = "m_countValueLabel";
            // 
            // m_hitCountComboBox
            // 
            this.m_hitCountComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_hitCountComboBox.FormattingEnabled = true;
            this.m_hitCountComboBox.Items.AddRange(new object[] {
            resources.GetString("m_hitCountComboBox.Items"),
            resources.GetString("m_hitCountComboBox.Items1"),
            resources.GetString("m_hitCountComboBox.Items2"),
            resources.GetString("m_hitCountComboBox.Items3")});
            resources.ApplyResources(this.m_hitCountComboBox, "m_hitCountComboBox");
            this.m_hitCountComboBox.Name = "m_hitCountComboBox";
            // 
            // m_countLabel
            // 
            resources.ApplyResources(this.m_countLabel, "m_countLabel");
            this.m_countLabel.Name = "m_countLabel";
            // 
            // m_whenLabel
            // 
            resources.ApplyResources(this.m_whenLabel, "m_whenLabel");
            this.m_whenLabel.Name = "m_whenLabel";
            // 
            // m_hitCountLabel
            // 
            resources.ApplyResources(this.m_hitCountLabel, "m_hitCountLabel");
            this.m_hitCountLabel.Name = "m_hitCountLabel";
            // 
            // m_whenHitGroupBox
            // 
            this.m_whenHitGroupBox.Controls.Add(this.m_continueCheckBox);
            this.m_whenHitGroupBox.Controls.Add(this.m_messageTextBox);
            this.m_whenHitGroupBox.Controls.Add(this.m_messageCheckBox);
            resources.ApplyResources(this.m_whenHitGroupBox, "m_whenHitGroupBox");
            this.m_whenHitGroupBox.Name = "m_whenHitGroupBox";
            this.m_whenHitGroupBox.TabStop = false;
            // 
            // m_continueCheckBox
            // 
            resources.ApplyResources(this.m_continueCheckBox, "m_continueCheckBox");
            this.m_continueCheckBox.Name = "m_continueCheckBox";
            this.m_continueCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_messageTextBox
            // 
            this.m_messageTextBox.CustomPattern = "^()$";
            resources.ApplyResources(this.m_messageTextBox, "m_messageTextBox");
            this.m_messageTextBox.Name = "m_messageTextBox";
            // 
            // m_messageCheckBox
            // 
            resources.ApplyResources(this.m_messageCheckBox, "m_messageCheckBox");
            this.m_messageCheckBox.Name = "m_messageCheckBox";
            this.m_messageCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_okButton
            // 
            this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.m_okButton, "m_okButton");
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.UseVisualStyleBackColor = true;
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_cancelButton, "m_cancelButton");
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            // 
            // ConditionDialog
            // 
            this.AcceptButton = this.m_okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cancelButton;
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_whenHitGroupBox);
            this.Controls.Add(this.m_hitCountGroupBox);
            this.Controls.Add(this.m_conditionGroupBox);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConditionDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.m_conditionGroupBox.ResumeLayout(false);
            this.m_conditionGroupBox.PerformLayout();
            this.m_hitCountGroupBox.ResumeLayout(false);
            this.m_hitCountGroupBox.PerformLayout();
            this.m_whenHitGroupBox.ResumeLayout(false);
            this.m_whenHitGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
