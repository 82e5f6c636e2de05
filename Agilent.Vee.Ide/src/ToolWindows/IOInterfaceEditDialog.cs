/*
 * Modal view for editing an IO interface's bus type, board number and gateway, driven through
 * IIOInterfaceEditDialogView and an instrument manager service. EditInterfaceShowDialog opens an
 * edit session, asks the service for properties and shows the form. While the session flag is set,
 * AddBusType fills and selects combo entries, and every bus type or board number change is passed
 * to native code, which returns the board number to keep. KeyDown and MouseDown on the number box
 * record the value before an edit, so SetValidBoardNumber sees both the old and new numbers. OK
 * ends the session and calls a native reset before closing; the combo list is cleared after every
 * showing.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Agilent.Vee.VeerunInterop;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.Ide.Properties;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// IOInterfaceEditDialog.
    /// </summary>
    public sealed class IOInterfaceEditDialog : System.Windows.Forms.Form, IIOInterfaceEditDialogView
    {

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button m_okButton;
        private System.Windows.Forms.Button m_cancelButton;
        private System.Windows.Forms.Button m_helpButton;
        private System.Windows.Forms.GroupBox m_interfaceConfigGroupBox;
        private System.Windows.Forms.Button m_editInterfaceGatewayButton;
        private System.Windows.Forms.NumericUpDown m_editInterfaceAddressNumericUpDown;
        private System.Windows.Forms.ComboBox m_editInterfaceComboBox;
        private System.Windows.Forms.Label m_gatewayLabel;
        private System.Windows.Forms.Label m_addressLabel;
        private System.Windows.Forms.Label m_interfaceLabel;

        private bool m_isRuntime;
        /// <summary>
        /// Set by EditInterfaceShowDialog and cleared only by the OK handler; AddBusType and both
        /// change handlers do nothing while it is false.
        /// </summary>
        private bool m_isEditSessionActive;
        //Store the value of numeric textbox before new input
        private int m_currentBoardNum;
        /// <summary>
        /// Supplies the selected tree item and receives property, gateway list and help requests.
        /// </summary>
        private IInstrumentManagerInternal m_imService;

        /// <summary>
        /// Initializes a new instance of the <see cref="IOInterfaceEditDialog"/> class.
        /// </summary>
        public IOInterfaceEditDialog()
        {
            InitializeComponent();
            m_helpButton.Enabled = !m_isRuntime;
            // Combo entries are ComboBoxInterfaceItem objects, so these names point at its Display
            // and BusType properties for text and value.
            m_editInterfaceComboBox.DisplayMember = "Display";
            m_editInterfaceComboBox.ValueMember = "BusType";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IOInterfaceEditDialog"/> class.
        /// </summary>
        /// <param name="imService">The instance of <see cref="IInstrumentManagerInternal"/>.</param>
        /// <param name="isRuntime">
        /// If set to <c>true</c> the instance is used in Run mode.
        /// </param>
        public IOInterfaceEditDialog(IInstrumentManagerInternal imService, bool isRuntime) : this() 
        {
            m_imService = imService;
            m_isRuntime = isRuntime;
        }

        #region IIOInterfaceEditDialogView
        //Add bus type
        void IIOInterfaceEditDialogView.AddBusType(string typeStr, int value)
        {
            //Recieved dispaly data from VEE_PRIMITIVE_CPP 
            //when users select <Other > from Add Interface/Device.
            if (m_isEditSessionActive)
            {
                // The selected item's name decides below whether the new entry becomes the
                // selection.
                InstrumentManagerDataInfo info = m_imService.IOGetSelectedItem();
                ComboBoxInterfaceItem item = new ComboBoxInterfaceItem(typeStr, value);
                // Contains uses ComboBoxInterfaceItem.Equals, which compares BusType only, so a
                // repeat call with the same value but different text adds nothing.
                if (!m_editInterfaceComboBox.Items.Contains(item))
                {
                    m_editInterfaceComboBox.Items.Add(item);
                }
                int index = 0;
                // When the selected item's name contains typeStr, the entry for this bus type is
                // selected, otherwise the first entry; e.g. with types 1 and 2 listed and a name
                // containing type 2's text, index is 1. Every call reassigns the selection, which
                // raises SelectedIndexChanged and so board number validation.
                if (info.Name.Contains(typeStr))
                {
                    index = m_editInterfaceComboBox.Items.IndexOf(item);
                }
                m_editInterfaceComboBox.SelectedIndex = index;
            }
        }

        //Request info from VEE_PRIMITIVE_CPP and show the dialog
        bool IIOInterfaceEditDialogView.EditInterfaceShowDialog()
        {
            // The flag is raised before the property request so that AddBusType and the change
            // handlers act on anything that arrives during the request and while the form is
            // shown.
            m_isEditSessionActive = true;
            m_imService.RequestProperties();
            // Seeds the previous value that SetValidBoardNumber compares against, in case
            // ValueChanged fires before any key or mouse press.
            m_currentBoardNum = (int)m_editInterfaceAddressNumericUpDown.Value;
            bool isAccepted = (ShowDialog() == DialogResult.OK);

            // The list is emptied after every showing, OK or not, so each session starts with only
            // the bus types added for it.
            m_editInterfaceComboBox.Items.Clear();
            // Resetting to Cancel means IsInterfaceEdited reports false once this method has
            // returned; the caller uses the returned bool instead.
            DialogResult = DialogResult.Cancel;
            return isAccepted;
        }

        //Check if a new interface has been created
        bool IIOInterfaceEditDialogView.IsInterfaceEdited()
        {
            // True only while DialogResult is OK, which the OK handler sets and
            // EditInterfaceShowDialog resets to Cancel after the dialog returns.
            if (this.DialogResult == DialogResult.OK)
            {
                //OK button has been pressed 
                return true;
            }
            return false;
        }
               
        //Get the bus type selected from combo box
        int IIOInterfaceEditDialogView.BusType
        {
            get
            {
                ComboBoxInterfaceItem item = m_editInterfaceComboBox.SelectedItem as ComboBoxInterfaceItem;
                if (item != null)
                {
                    return item.BusType;
                }
                // -1 means nothing is selected, e.g. when the list is empty.
                return -1;
            }
        }

        //Get/Set the board number in Numeric Up Down
        int IIOInterfaceEditDialogView.BoardNumber
        {
            get
            {
                return (int)m_editInterfaceAddressNumericUpDown.Value;
            }
            set
            {
                // Negative numbers are clamped to 0; above the designer maximum of 299, the
                // NumericUpDown.Value setter throws ArgumentOutOfRangeException. Setting Value
                // raises ValueChanged, so during a session the number is also validated.
                if (value < 0)
                {
                    m_editInterfaceAddressNumericUpDown.Value = 0;
                }
                else
                {
                    m_editInterfaceAddressNumericUpDown.Value = value;
                }
            }
        }

        //Get/Set the gateway text in the gateway button
        string IIOInterfaceEditDialogView.Gateway
        {
            get
            {
                return m_editInterfaceGatewayButton.Text;
            }
            set
            {
                m_editInterfaceGatewayButton.Text = value;
            }
        }
        #endregion

        /// <summary>
        /// Pops up the dropdown list box when clicked
        /// </summary>
        private void m_editInterfaceGatewayButton_Click(object sender, System.EventArgs e)
        {
            m_imService.RequestIOInstrShowGatewayListBox();
        }

        /// <summary>
        /// Cancels the InterfaceEdit Dialog when Cancel is clicked.
        /// </summary>
        private void m_cancelButton_Click(object sender, System.EventArgs e)
        {
            // The button also carries DialogResult.Cancel; setting it here keeps the result
            // explicit before Close.
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Request to call help when help is clicked.
        /// </summary>
        private void m_helpButton_Click(object sender, System.EventArgs e)
        {
            // Shared by the Help button and F1 through PerformClick.
            m_imService.RequestIOInterfaceEditHelp();
        }

        /// <summary>
        /// Accepts the InterfaceEdit Dialog when OK is clicked and closes the dialog.
        /// </summary>
        private void m_okButton_Click(object sender, System.EventArgs e)
        {
            // OK must be set before Close so ShowDialog in EditInterfaceShowDialog returns it.
            DialogResult = DialogResult.OK;
            m_isEditSessionActive = false;                      

            //Resets the flags in PRIMITVE_CPP
            VeerunNativeMethods.editInterface_InterfaceProperties();

            Close();
        }

        /// <summary>
        /// Resets DialogResult property when dialog window Loads.
        /// </summary>
        private void IOInterfaceEditDialog_Load(object sender, System.EventArgs e)
        {
            // A shown form starts with no result, so IsInterfaceEdited is false until OK is
            // clicked.
            DialogResult = DialogResult.None;
        }

        #region UI Event Handlers
        /// <summary>
        /// Press F1 to call Help
        /// </summary>
        private void IOInterfaceEditDialog_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview lets the form see keys typed in child controls, so F1 works anywhere and
            // runs the same path as the Help button.
            if (e.KeyCode == Keys.F1)
            {
                this.m_helpButton.PerformClick();
            }
            //To close the dialog if <Esc> key is pressed.
            if (e.KeyCode == Keys.Escape)
            {
                // Closing without a result makes ShowDialog return Cancel, so
                // EditInterfaceShowDialog returns false.
                Close();
            }
        }

        /// <summary>
        /// Set default value in numeric updown when textbox is empty.
        /// </summary>
        private void m_editInterfaceAddressNumericUpDown_KeyUp(object sender, KeyEventArgs e)
        {
            // When the text is erased, the resource default is written back and fully selected, so
            // the next key typed replaces it instead of appending.
            if (m_editInterfaceAddressNumericUpDown.Text.Length == 0)
            {
                m_editInterfaceAddressNumericUpDown.Text = Resources.DefaultNumericValue;
                m_editInterfaceAddressNumericUpDown.Select(0, m_editInterfaceAddressNumericUpDown.Text.Length);
            }
        }

        /// <summary>
        /// Record numeric updown value before each keydown event
        /// </summary>
        private void m_editInterfaceAddressNumericUpDown_KeyDown(object sender, KeyEventArgs e)
        {
            //Record the old value
            m_currentBoardNum = (int)m_editInterfaceAddressNumericUpDown.Value;
        }

        /// <summary>
        /// Record numeric updown value before each mouse down event
        /// </summary>
        private void m_editInterfaceAddressNumericUpDown_MouseDown(object sender, MouseEventArgs e)
        {
            //Record the old value
            m_currentBoardNum = (int)m_editInterfaceAddressNumericUpDown.Value;
        }

        //Evalulate whether the board number is valid
        //when the drop-down list of combo box changes
        private void m_editInterfaceComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Outside a session, selection changes made while filling or clearing the list skip
            // native validation.
            if (m_isEditSessionActive)
            {
                SetValidBoardNumber();
            }
        }

        //Evalulate whether the board number is valid
        //when the value of numeric updown changes
        private void m_editInterfaceAddressNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (m_isEditSessionActive)
            {
                SetValidBoardNumber();
            }
        }

        /// <summary>
        /// Sets the valid board number in the UI.
        /// </summary>
        private void SetValidBoardNumber()
        {
            // m_currentBoardNum holds the value captured on the last key or mouse press, i.e. the
            // number before this edit.
            int newBoardNum = (int)m_editInterfaceAddressNumericUpDown.Value;
            // Native code receives the new and the previous number and returns the one to keep;
            // e.g. if it returns 3 for new 5 and previous 3, the box reverts to 3. Writing Value
            // raises ValueChanged again, re-entering this method with the returned number.
            int tempBoardNum = VeerunNativeMethods.instrumentManager_GetValidBoardNumber(newBoardNum, m_currentBoardNum);
            if (newBoardNum != tempBoardNum)
            {
                m_editInterfaceAddressNumericUpDown.Value = tempBoardNum;
            } 
        }        
        #endregion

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IOInterfaceEditDialog));
            this.m_okButton = new System.Windows.Forms.Button();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.m_helpButton = new System.Windows.Forms.Button();
            this.m_interfaceConfigGroupBox = new System.Windows.Forms.GroupBox();
            this.m_editInterfaceGatewayButton = new System.Windows.Forms.Button();
            this.m_editInterfaceAddressNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.m_editInterfaceComboBox = new System.Windows.Forms.ComboBox();
            this.m_gatewayLabel = new System.Windows.Forms.Label();
            this.m_addressLabel = new System.Windows.Forms.Label();
            this.m_interfaceLabel = new System.Windows.Forms.Label();
            this.m_interfaceConfigGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_editInterfaceAddressNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // m_okButton
            // 
            resources.ApplyResources(this.m_okButton, "m_okButton");
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.UseVisualStyleBackColor = true;
            this.m_okButton.Click += new System.EventHandler(this.m_okButton_Click);
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_cancelButton, "m_cancelButton");
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            this.m_cancelButton.Click += new System.EventHandler(this.m_cancelButton_Click);
            // 
            // m_helpButton
            // 
            resources.ApplyResources(this.m_helpButton, "m_helpButton");
            this.m_helpButton.Name = "m_helpButton";
            this.m_helpButton.UseVisualStyleBackColor = true;
            this.m_helpButton.Click += new System.EventHandler(this.m_helpButton_Click);
            // 
            // m_interfaceConfigGroupBox
            // 
            this.m_interfaceConfigGroupBox.Controls.Add(this.m_editInterfaceGatewayButton);
            this.m_interfaceConfigGroupBox.Controls.Add(this.m_editInterfaceAddressNumericUpDown);
            this.m_interfaceConfigGroupBox.Controls.Add(this.m_editInterfaceComboBox);
            this.m_interfaceConfigGroupBox.Controls.Add(this.m_gatewayLabel);
            this.m_interfaceConfigGroupBox.Controls.Add(this.m_addressLabel);
            this.m_interfaceConfigGroupBox.Controls.Add(this.m_interfaceLabel);
            resources.ApplyResources(this.m_interfaceConfigGroupBox, "m_interfaceConfigGroupBox");
            this.m_interfaceConfigGroupBox.Name = "m_interfaceConfigGroupBox";
            this.m_interfaceConfigGroupBox.TabStop = false;
            // 
            // m_editInterfaceGatewayButton
            // 
            resources.ApplyResources(this.m_editInterfaceGatewayButton, "m_editInterfaceGatewayButton");
            this.m_editInterfaceGatewayButton.Name = "m_editInterfaceGatewayButton";
            this.m_editInterfaceGatewayButton.UseVisualStyleBackColor = true;
            this.m_editInterfaceGatewayButton.Click += new System.EventHandler(this.m_editInterfaceGatewayButton_Click);
            // 
            // m_editInterfaceAddressNumericUpDown
            // 
            resources.ApplyResources(this.m_editInterfaceAddressNumericUpDown, "m_editInterfaceAddressNumericUpDown");
            this.m_editInterfaceAddressNumericUpDown.Maximum = new decimal(new int[] {
            299,
            0,
            0,
            0});
            this.m_editInterfaceAddressNumericUpDown.Name = "m_editInterfaceAddressNumericUpDown";
            this.m_editInterfaceAddressNumericUpDown.ValueChanged += new System.EventHandler(this.m_editInterfaceAddressNumericUpDown_ValueChanged);
            this.m_editInterfaceAddressNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_editInterfaceAddressNumericUpDown_KeyUp);
            this.m_editInterfaceAddressNumericUpDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_editInterfaceAddressNumericUpDown_MouseDown);
            this.m_editInterfaceAddressNumericUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_editInterfaceAddressNumericUpDown_KeyDown);
            // 
            // m_editInterfaceComboBox
            // 
            this.m_editInterfaceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_editInterfaceComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.m_editInterfaceComboBox, "m_editInterfaceComboBox");
            this.m_editInterfaceComboBox.Name = "m_editInterfaceComboBox";
            this.m_editInterfaceComboBox.SelectedIndexChanged += new System.EventHandler(this.m_editInterfaceComboBox_SelectedIndexChanged);
            // 
            // m_gatewayLabel
            // 
            resources.ApplyResources(this.m_gatewayLabel, "m_gatewayLabel");
            this.m_gatewayLabel.Name = "m_gatewayLabel";
            // 
            // m_addressLabel
            // 
            resources.ApplyResources(this.m_addressLabel, "m_addressLabel");
            this.m_addressLabel.Name = "m_addressLabel";
            // 
            // m_interfaceLabel
            // 
            resources.ApplyResources(this.m_interfaceLabel, "m_interfaceLabel");
            this.m_interfaceLabel.Name = "m_interfaceLabel";
            // 
            // IOInterfaceEditDialog
            // 
            this.AcceptButton = this.m_okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cancelButton;
            this.Controls.Add(this.m_interfaceConfigGroupBox);
            this.Controls.Add(this.m_helpButton);
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.m_okButton);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IOInterfaceEditDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.IOInterfaceEditDialog_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.IOInterfaceEditDialog_KeyDown);
            this.m_interfaceConfigGroupBox.ResumeLayout(false);
            this.m_interfaceConfigGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_editInterfaceAddressNumericUpDown)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
