/*
 * Modal picker for an interface bus type, driven through IInterfaceSelectionView. The caller adds
 * bus types, sets the initial selection, may lock the combo, then shows the form and gets the
 * chosen BusType or -1 on cancel. Selecting the entry whose text is "NIDAQ" grows the window and
 * group box by 13 pixels, moves OK and Cancel down and shows a warning label; the sizes are
 * captured once in the constructor and restored for any other choice. ComboBoxInterfaceItem pairs
 * display text with a bus type value and compares only by bus type, which drives de-duplication
 * and lookup in the list.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// IOInterfaceSelectDialog.
    /// </summary>
    public class IOInterfaceSelectDialog : System.Windows.Forms.Form , IInterfaceSelectionView
    {        
        private System.Drawing.Size m_originalWindowSize;
        private System.Drawing.Size m_enlargedWindowSize;
        private System.Drawing.Size m_originalGroupBoxSize;
        private System.Drawing.Size m_enlargedGroupBoxSize;
        private System.Drawing.Point m_originalOKButtonLocation;
        private System.Drawing.Point m_originalCancelButtonLocation;
        private System.Drawing.Point m_shiftedOKButtonLocation;
        private System.Drawing.Point m_shiftedCancelButtonLocation;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button m_okButton;
        private System.Windows.Forms.Button m_cancelButton;
        private System.Windows.Forms.GroupBox m_interfaceGroupBox;
        private System.Windows.Forms.ComboBox m_busTypeEnumComboBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label m_nidaqWarningLabel;

        /// <summary>
        /// Initializes a new instance of the <see cref="IOInterfaceSelectDialog"/> class.
        /// </summary>
        public IOInterfaceSelectDialog()
        {
            InitializeComponent();
            // Designer layout is captured once; the enlarged variants add 13 pixels, the warning
            // label's height, e.g. OK moves from (10, 54) to (10, 67).
            m_originalWindowSize = this.Size;
            m_enlargedWindowSize = 
                new System.Drawing.Size(this.Size.Width, 
                                        this.Size.Height + 13);
            m_originalGroupBoxSize = this.m_interfaceGroupBox.Size;
            m_enlargedGroupBoxSize = 
                new System.Drawing.Size(this.m_interfaceGroupBox.Size.Width, 
                                        this.m_interfaceGroupBox.Size.Height + 13);
            m_originalOKButtonLocation = this.m_okButton.Location;
            m_shiftedOKButtonLocation =
                new System.Drawing.Point(this.m_okButton.Location.X, 
                                         this.m_okButton.Location.Y + 13);
            m_originalCancelButtonLocation = this.m_cancelButton.Location;
            m_shiftedCancelButtonLocation =
                new System.Drawing.Point(this.m_cancelButton.Location.X,
                                         this.m_cancelButton.Location.Y + 13);
            // Entries are ComboBoxInterfaceItem objects, so these names point at its Display and
            // BusType properties.
            m_busTypeEnumComboBox.DisplayMember = "Display";
            m_busTypeEnumComboBox.ValueMember = "BusType";
        }

        #region IIOInterfaceSelectDialogView
        void IInterfaceSelectionView.IOInterfaceSelectAddBusType(string type, int value)
        {
            ComboBoxInterfaceItem item = new ComboBoxInterfaceItem(type, value);
            // Equality is by BusType, so a second entry with the same value but other text is
            // skipped.
            if (!m_busTypeEnumComboBox.Items.Contains(item))
            {
                m_busTypeEnumComboBox.Items.Add(item);
            }
        }

        /// <summary>
        /// Gets a combobox item by its BusType
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private ComboBoxInterfaceItem GetItemByBusType(ComboBoxInterfaceItem item)
        {
            // Returns the list's own entry equal by BusType to the probe, or null when none
            // matches.
            ComboBoxInterfaceItem returnItem;
            foreach (ComboBoxInterfaceItem currentItem in m_busTypeEnumComboBox.Items)
            {
                if (currentItem.Equals(item))
                {
                    returnItem = currentItem;
                    return returnItem;
                }
            }
            return null;
        }

        void IInterfaceSelectionView.IOInterfaceSelectInitialBusTypeValue(int initialBusType)
        {
            // The probe's text is irrelevant because Equals compares only BusType, so it matches
            // the listed entry of that type.
            ComboBoxInterfaceItem item = new ComboBoxInterfaceItem(string.Empty, initialBusType);
            if (m_busTypeEnumComboBox.Items.Contains(item))
            {
                ComboBoxInterfaceItem foundItem;
                if ((foundItem = this.GetItemByBusType(item)) != null)
                {
                    m_busTypeEnumComboBox.SelectedItem = foundItem;
                }
            }
            else if (m_busTypeEnumComboBox.Items.Count > 0)
            {
                m_busTypeEnumComboBox.SelectedIndex = 0;
            }           

            //Dispalay warning when "NIDAQ" is selected
            NidaqWarningLabel();          
        }

        void IInterfaceSelectionView.IOInterfaceSelectDisableSelection()
        {
            // Locks the combo so the user can only accept or cancel the preselected type.
            m_busTypeEnumComboBox.Enabled = false;
        }

        int IInterfaceSelectionView.IOInterfaceSelectShowDialog()
        {
            // -1 is returned after Cancel, Escape or closing the window; on OK the selected
            // entry's BusType. The list is cleared only on OK, so after a cancel the entries stay
            // and later adds of the same types are skipped as duplicates.
            int result = -1;
            if (ShowDialog() == DialogResult.OK)
            {
                result = (m_busTypeEnumComboBox.SelectedItem as ComboBoxInterfaceItem).BusType;
                m_busTypeEnumComboBox.Items.Clear();
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Accepts the InterfaceEdit Dialog when OK is clicked and closes the dialog.
        /// </summary>
        private void ok_Click(object sender, System.EventArgs e)
        {
            // The OK button has no DialogResult, so setting OK here is what makes ShowDialog
            // return OK.
            DialogResult = DialogResult.OK;
            Close();
        }
        #region UI Event Handlers
        /// <summary>
        /// Escapes the dialog when pressed ESC.
        /// </summary>
        private void IOInterfaceSelectDialog_KeyDown(object sender, KeyEventArgs e)
        {
            //To close the dialog if <Esc> key is pressed.
            if (e.KeyCode == Keys.Escape)
            {
                // Closing a modal form without a result gives Cancel, so
                // IOInterfaceSelectShowDialog returns -1.
                Close();
            }
        }

        /// <summary>
        /// Displays the warning label as NIDAQ is selected
        /// </summary>
        private void m_busTypeEnumComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Re-evaluates the layout for each new selection.
            NidaqWarningLabel();
        }

        /// <summary>
        /// Sets nidaq warning label's visibility and
        /// sets the window size.
        /// </summary>
        private void NidaqWarningLabel()
        { 
            ComboBoxInterfaceItem selectedItem = m_busTypeEnumComboBox.SelectedItem as ComboBoxInterfaceItem;
            // Exact, case-sensitive match on the display text; a null selection or null text takes
            // the restore branch.
            if (selectedItem != null && "NIDAQ".Equals(selectedItem.Display))
            {
                //Increase the window size and
                //move OK, Cancel buttons toward southeast
                this.Size = m_enlargedWindowSize;
                // Window, group box and button positions all switch together so the warning row
                // fits below the combo without overlapping OK and Cancel.
                m_interfaceGroupBox.Size = m_enlargedGroupBoxSize;
                m_okButton.Location = m_shiftedOKButtonLocation;
                m_cancelButton.Location = m_shiftedCancelButtonLocation;
                m_nidaqWarningLabel.Visible = true;
            }
            else 
            {
                // Restores the designer layout captured in the constructor.
                m_nidaqWarningLabel.Visible = false;
                m_okButton.Location = m_originalOKButtonLocation;
                m_cancelButton.Location = m_originalCancelButtonLocation;
                this.Size = m_originalWindowSize;
                m_interfaceGroupBox.Size = m_originalGroupBoxSize;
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
            this.m_okButton = new System.Windows.Forms.Button();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.m_interfaceGroupBox = new System.Windows.Forms.GroupBox();
            this.m_busTypeEnumComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_nidaqWarningLabel = new System.Windows.Forms.Label();
            this.m_interfaceGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_okButton
            // 
            this.m_okButton.Location = new System.Drawing.Point(10, 54);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new System.Drawing.Size(75, 23);
            this.m_okButton.TabIndex = 1;
            this.m_okButton.Text = "&OK";
            this.m_okButton.UseVisualStyleBackColor = true;
            this.m_okButton.Click += new System.EventHandler(this.ok_Click);
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelButton.Location = new System.Drawing.Point(112, 54);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(75, 23);
            this.m_cancelButton.TabIndex = 3;
            this.m_cancelButton.Text = "&Cancel";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            // 
            // m_interfaceGroupBox
            // 
            this.m_interfaceGroupBox.Controls.Add(this.m_nidaqWarningLabel);
            this.m_interfaceGroupBox.Controls.Add(this.m_busTypeEnumComboBox);
            this.m_interfaceGroupBox.Controls.Add(this.label1);
            this.m_interfaceGroupBox.Location = new System.Drawing.Point(10, 5);
            this.m_interfaceGroupBox.Name = "m_interfaceGroupBox";
            this.m_interfaceGroupBox.Size = new System.Drawing.Size(177, 43);
            this.m_interfaceGroupBox.TabIndex = 4;
            this.m_interfaceGroupBox.TabStop = false;
            // 
            // m_busTypeEnumComboBox
            // 
            this.m_busTypeEnumComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_busTypeEnumComboBox.FormattingEnabled = true;
            this.m_busTypeEnumComboBox.Location = new System.Drawing.Point(91, 13);
            this.m_busTypeEnumComboBox.Name = "m_busTypeEnumComboBox";
            this.m_busTypeEnumComboBox.Size = new System.Drawing.Size(75, 21);
            this.m_busTypeEnumComboBox.TabIndex = 4;
            this.m_busTypeEnumComboBox.SelectedIndexChanged += new System.EventHandler(this.m_busTypeEnumComboBox_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Interface Type:";
            // 
            // m_nidaqWarningLabel
            // 
            this.m_nidaqWarningLabel.AutoSize = true;
            this.m_nidaqWarningLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_nidaqWarningLabel.Location = new System.Drawing.Point(6, 37);
            this.m_nidaqWarningLabel.Name = "m_nidaqWarningLabel";
            this.m_nidaqWarningLabel.Size = new System.Drawing.Size(142, 13);
            this.m_nidaqWarningLabel.TabIndex = 5;
            this.m_nidaqWarningLabel.Text = "Not officially supported.";
            this.m_nidaqWarningLabel.Visible = false;
            // 
            // IOInterfaceSelectDialog
            // 
            this.AcceptButton = this.m_okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new System.Drawing.Size(199, 87);
            this.Controls.Add(this.m_interfaceGroupBox);
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.m_okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IOInterfaceSelectDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Add Interface/Device";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.IOInterfaceSelectDialog_KeyDown);
            this.m_interfaceGroupBox.ResumeLayout(false);
            this.m_interfaceGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    }

    /// <summary>
    /// Data structure of IOInterfaceSelectDialog combo box item
    /// </summary>
    class ComboBoxInterfaceItem
    {
        // Constructors
        public ComboBoxInterfaceItem(string display, int busType)
        {
            // Display may be empty when the item is only a probe for lookup by BusType.
            m_Display = display;
            m_BusType = busType;
        }

        // Properties
        public string Display
        {
            get
            {
                return m_Display;
            }
        }
        public int BusType
        {
            get
            {
                return m_BusType;
            }
        }
        /// <summary>
        /// Items are equal when BusType matches, whatever Display says; ComboBox Items.Contains and
        /// IndexOf rely on this for de-duplication and lookup.
        /// </summary>
        public override bool Equals(Object obj)
        {
            ComboBoxInterfaceItem temp = obj as ComboBoxInterfaceItem;
            if (temp == null && this != null)
            {
                return false;
            }
            else
            {
                return this.BusType.Equals(temp.BusType);
            }
        }
        public override int GetHashCode()
        {
            // Probably not the safest thing, but good enough considering ComboBoxInterfaceItem shouldn't be used as a dictionary item
            return 0;
        }
        // Member data
        private string m_Display;
        private int m_BusType;
    }


}
