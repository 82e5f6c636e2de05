/*
 * Dialog that shows and edits one instrument's settings for an instrument manager service, which
 * fills it in through the IIOIntstrumentEditView interface, shows it modally and reads the values
 * back. Choosing a bus type in the interface combo makes RelayoutPanel show one of three property
 * groups: NIDAQ fields, SICL address and gateway for the GPIO, VXI and legacy GPIB or serial
 * buses, or VISA fields for every other bus. Control events call back into m_imService as the user
 * edits. The flag m_isDeviceListViewEnabled picks which name control InstrumentName uses, so
 * EnableDeviceListView should run before the name is set. The gateway list dialog is created on
 * first use and reused afterwards.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Agilent.Vee.Ide.Services;
using Agilent.Vee.Ide.Properties;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// Form used to edit the properties of an instrument
    /// </summary>
    /// <remarks>This form is basically an interface to the properties of the instrument</remarks>
    public sealed partial class IOInstrumentEditDialog : Form, IIOIntstrumentEditView
    {
        #region IOInstrumentEditDialog Members
        /// <summary>
        /// Label panel for NIDAQ
        /// </summary>
        const String c_niDaqPanel = "NIDAQ";

        /// <summary>
        /// Label panel for GPIO
        /// </summary>
        const String c_gpioPanel = "GPIO";

        /// <summary>
        /// Label panel for VXI
        /// </summary>
        const String c_vxiPanel = "VXI";

        /// <summary>
        /// Label panel for legacy GPIB
        /// </summary>
        const String c_gpibLegacyPanel = "GPIB (Legacy)";

        /// <summary>
        /// Label panel for legacy serial
        /// </summary>
        const String c_serialLegacyPanel = "Serial (Legacy)";

        /// <summary>
        /// Enables various control elements of IO Instrument Edit dialog
        /// </summary>
        public enum IMEnableButton : int
        {
            /// <summary>
            /// Enable Instrument Name
            /// </summary>
            InstrumentName = 0,
            /// <summary>
            /// Enable Bus Type
            /// </summary>
            BusType,
            /// <summary>
            /// Enable Board Number
            /// </summary>
            BoardNumber,
            /// <summary>
            /// Enable VISA Alias
            /// </summary>
            VisaAlias,
            /// <summary>
            /// Enable VISA address
            /// </summary>
            VisaAddress,
            /// <summary>
            /// Enable VISA address sample
            /// </summary>
            VisaAddressSample,
            /// <summary>
            /// Enable NI DAQ Driver type
            /// </summary>
            DriveType,
            /// <summary>
            /// Enable NI DAQ address
            /// </summary>
            NiDaqAddress,
            /// <summary>
            /// Enable NI DAQ live checkbox
            /// </summary>
            NiDaqLiveMode,
            /// <summary>
            /// Enable NI DAQ Description text
            /// </summary>
            NiDaqDescription,
            /// <summary>
            /// Enable SICL Address
            /// </summary>
            SiclAddress,
            /// <summary>
            /// Enable Gateway
            /// </summary>
            Gateway
        }

        /// <summary>
        /// Mirrors the live-mode button, whose text holds the on/off state; both the NidaqLiveMode
        /// setter and the button's click handler keep the two in step.
        /// </summary>
        private bool m_isNidaqLiveMode;
        /// <summary>
        /// Set by EnableDeviceListView; chooses between the name text box and the name drop-down
        /// list for InstrumentName.
        /// </summary>
        private bool m_isDeviceListViewEnabled;
        /// <summary>
        /// Top-left point where whichever property group is visible gets placed; it starts at the
        /// designer position of m_propertyGroup1.
        /// </summary>
        private System.Drawing.Point m_propertyGroupLocation;
        private IInstrumentManagerInternal m_imService;
        /// <summary>
        /// Created on first read of GatewayListDialog and kept, so gateways added earlier stay
        /// listed.
        /// </summary>
        private IOShowGatewayListDialog m_gatewayListDialog = null;
        private Size m_originalMainGroupBoxSize;
        /// <summary>
        /// Main group box size plus 20 pixels of height, used only for the NIDAQ layout so the
        /// warning row below the name fits.
        /// </summary>
        private Size m_enlargedMainGroupBoxSize;

        /// <summary>
        /// Initializes the IO Instrument Edit dialog
        /// </summary>
        /// <param name="imService">Instrument Manager</param>
        /// <param name="isRuntime">True if VEE is in runtime mode</param>
        public IOInstrumentEditDialog(IInstrumentManagerInternal imService, bool isRuntime)
        {
            // InitializeComponent must run first, since every step after it reads designer-placed
            // controls.
            InitializeComponent();
            // All three property groups share this anchor, so they occupy the same spot and only
            // one is visible at a time.
            m_propertyGroupLocation = m_propertyGroup1.Location;
            m_imService = imService;
            // In runtime mode the help button is off, and F1 also does nothing then, because
            // PerformClick does not click a disabled button.
            m_helpButton.Enabled = !isRuntime;
            // Both combos hold ComboBoxInterfaceItem objects, whose Display text is shown and
            // whose BusType number is the value.
            m_intfComboBox.DisplayMember = "Display";
            m_intfComboBox.ValueMember = "BusType";
            m_nidaqDriverTypeCombo.DisplayMember = "Display";
            m_nidaqDriverTypeCombo.ValueMember = "BusType";
            m_originalMainGroupBoxSize = m_mainGroupBox.Size;
            m_enlargedMainGroupBoxSize = new Size(m_mainGroupBox.Size.Width, m_mainGroupBox.Size.Height + 20);
        }

        /// <summary>
        /// Controls the layout of the IO instrument edit dialog.
        /// </summary>
        private void RelayoutPanel()
        {
            // RelayoutPanel runs on every change of the interface combo; it picks the property
            // group for the chosen bus, places it at the anchor, then stacks the buttons under it
            // and resizes the form to fit.
            int endOfGroupBoxPosY = 0;
            ComboBoxInterfaceItem ifItem = m_intfComboBox.SelectedItem as ComboBoxInterfaceItem;
            // No selection happens when the combo is empty or has just been cleared, and the
            // layout is then left unchanged.
            if (ifItem == null)
                return;

            // Default warning label position; the NIDAQ case moves it 20 pixels lower.
            m_nidaqWarningLabel.Location = new Point(110, 43);
            // The match is on the shown text, so the bus names added through AddBusType must equal
            // these constants for their layouts to appear.
            switch (ifItem.Display)
            {
                case c_niDaqPanel:
                    // The anchor is moved 20 pixels down for this case only and moved back
                    // afterwards, so that group 3 sits below the enlarged main box while the
                    // shared anchor stays as the other layouts expect it.
                    m_propertyGroupLocation = new Point(m_propertyGroupLocation.X, m_propertyGroupLocation.Y + 20);
                    m_nidaqWarningLabel.Location = new Point(110, 63);
                    m_mainGroupBox.Size = m_enlargedMainGroupBoxSize;
                    m_nidaqWarningLabel.Visible = true;
                    m_propertyGroup1.Visible = false;
                    m_propertyGroup2.Visible = false;
                    m_propertyGroup3.Visible = true;
                    m_propertyGroup3.Location = m_propertyGroupLocation;
                    // The advanced button is hidden here, so its height is taken away to cancel
                    // the height added back when the OK row is placed. Worked example: anchor Y
                    // 100, shifted to 120, group height 150, button height 23, gives 247, and the
                    // OK row lands at 247 + 23 + 12 = 282, which is 12 below the group.
                    endOfGroupBoxPosY = m_propertyGroupLocation.Y + m_propertyGroup3.Height - m_advancedBtn.Height;
                    m_advancedBtn.Visible = false;
                    m_propertyGroupLocation = new Point(m_propertyGroupLocation.X, m_propertyGroupLocation.Y - 20);
                    break;
                case c_gpioPanel:
                case c_vxiPanel:
                case c_gpibLegacyPanel:
                case c_serialLegacyPanel:
                    m_mainGroupBox.Size = m_originalMainGroupBoxSize;
                    m_propertyGroup1.Visible = false;
                    m_propertyGroup2.Visible = true;
                    m_propertyGroup3.Visible = false;
                    m_propertyGroup2.Location = m_propertyGroupLocation;
                    // Worked example: anchor Y 100 and group height 80 put the advanced button at
                    // 192, 12 pixels below the group.
                    endOfGroupBoxPosY = (m_propertyGroupLocation.Y + m_propertyGroup2.Height + 12);
                    m_advancedBtn.Visible = true;
                    break;
                default:
                    m_mainGroupBox.Size = m_originalMainGroupBoxSize;
                    m_propertyGroup1.Visible = true;
                    m_propertyGroup2.Visible = false;
                    m_propertyGroup3.Visible = false;
                    m_propertyGroup1.Location = m_propertyGroupLocation;
                    endOfGroupBoxPosY = (m_propertyGroupLocation.Y + m_propertyGroup1.Height + 12);
                    m_advancedBtn.Visible = true;
                    break;
            }
            //position elements beneath group box
            m_advancedBtn.Location = new Point(m_advancedBtn.Location.X, endOfGroupBoxPosY);
            // OK, Cancel and Help share one row 12 pixels below the advanced button's position,
            // whether or not that button is visible.
            m_okButton.Location = new Point(m_okButton.Location.X, (m_advancedBtn.Location.Y + m_advancedBtn.Height + 12));
            m_cancelButton.Location = new Point(m_cancelButton.Location.X, (m_advancedBtn.Location.Y + m_advancedBtn.Height + 12));
            m_helpButton.Location = new Point(m_helpButton.Location.X, (m_advancedBtn.Location.Y + m_advancedBtn.Height + 12));
            //extend bottom of gui as needed
            this.Height = m_okButton.Location.Y + m_okButton.Height + 40;
        }
        #endregion

        #region IIOIntstrumentEditView Members
        /// <summary>
        /// Shows the drop-down list of device names in place of the free-text name box when
        /// enabled, or the reverse, and records the choice for InstrumentName.
        /// </summary>
        void IIOIntstrumentEditView.EnableDeviceListView(bool enable)
        {
            if (enable)
            {
                m_instrName.Visible = false;
                m_instrNameListBox.Visible = true;
            }
            else
            {
                m_instrName.Visible = true;
                m_instrNameListBox.Visible = false;
            }
            m_isDeviceListViewEnabled = enable;
        }

        /// <summary>
        /// Names already in the list are skipped, so repeated calls add each name at most once; the
        /// list is sorted, so order of adding does not matter.
        /// </summary>
        void IIOIntstrumentEditView.AddDeviceName2ListView(string value)
        {
            if (!m_instrNameListBox.Items.Contains(value))
                m_instrNameListBox.Items.Add(value);
        }

        void IIOIntstrumentEditView.ClearDeviceListView()
        {
            m_instrNameListBox.Items.Clear();
        }

        /// <summary>
        /// Returns true only when the dialog closed with OK; Cancel, Escape and the title-bar close
        /// all give false.
        /// </summary>
        bool IIOIntstrumentEditView.ShowInstrumentPropertyEditDialog()
        {
            bool returnValue = ShowDialog() == DialogResult.OK;

            //clear the telegraphic data from the most recent invocation
            m_intfComboBox.Items.Clear();
            
            return returnValue;
        }

        void IIOIntstrumentEditView.DisableInterface()
        {
            m_intfComboBox.Enabled = false;
        }

        /// <summary>
        /// Items found by Items.Contains are not added again.
        /// </summary>
        void IIOIntstrumentEditView.AddBusType(string typeStr, int value)
        {
            ComboBoxInterfaceItem comboItem = new ComboBoxInterfaceItem(typeStr, value);
            if (!m_intfComboBox.Items.Contains(comboItem))
                m_intfComboBox.Items.Add(comboItem);
        }

        /// <summary>
        /// Reading this selects the first bus type when nothing is selected yet, which fires the
        /// combo's change handler and so relays out the dialog and notifies the service. At least
        /// one bus type must have been added beforehand, because index 0 cannot be set on an empty
        /// combo.
        /// </summary>
        int IIOIntstrumentEditView.BusTypeValue
        {
            get 
            {
                if (m_intfComboBox.SelectedIndex < 0)
                    m_intfComboBox.SelectedIndex = 0;

                ComboBoxInterfaceItem item = m_intfComboBox.SelectedItem as ComboBoxInterfaceItem;
                if (item != null)
                    return item.BusType;
                else
                    return -1;
            }
        }

        /// <summary>
        /// Selects the first item whose BusType matches; with no match the selection is left as it
        /// was. A change of selection runs RelayoutPanel and notifies the service.
        /// </summary>
        void IIOIntstrumentEditView.SetInitalBusType(int initialBusType)
        {
            foreach (ComboBoxInterfaceItem item in m_intfComboBox.Items)
            {
                if (item.BusType == initialBusType)
                {
                    m_intfComboBox.SelectedItem = item;
                    break;
                }
            }
        }

        /// <summary>
        /// Setting the text, even from code, raises TextChanged and so notifies the service.
        /// </summary>
        public string VisaAddress
        {
            get { return m_visaAddress.Text; }
            set { m_visaAddress.Text = value; }
        }

        /// <summary>
        /// The getter returns the whole-number value of the spin box.
        /// </summary>
        public int BoardNumber
        {
            get { return Convert.ToInt32(m_boardNumber.Value); }
            // we always default board number to zero if it's negative
            set
            {
                // Negative values become 0, but values above the designer's Maximum of 299 are
                // passed straight on, and NumericUpDown rejects them with
                // ArgumentOutOfRangeException.
                if (value < 0)
                    m_boardNumber.Value = 0;
                else
                    m_boardNumber.Value = (decimal)value;
            }
        }

        public string InstrumentName
        {
            get
            {
                // In list mode this returns null when no name is selected.
                if (m_isDeviceListViewEnabled)
                    return (String)m_instrNameListBox.SelectedItem;
                else
                    return m_instrName.Text;
            }
            set
            {
                if (m_isDeviceListViewEnabled)
                {
                    // A name not yet in the list is added first; because the list is sorted,
                    // IndexOf is needed to find where it went. Selecting it raises the list's
                    // change handler, which notifies the service.
                    if (!m_instrNameListBox.Items.Contains(value))
                        m_instrNameListBox.Items.Add(value);
                    m_instrNameListBox.SelectedIndex = m_instrNameListBox.Items.IndexOf(value);
                }
                else
                    m_instrName.Text = value;
            }
        }

        public string VisaAlias
        {
            get { return m_visaAlias.Text; }
            set { m_visaAlias.Text = value; }
        }

        public string Gateway
        {
            get { return m_gatewayBtn.Text; }
            set { m_gatewayBtn.Text = value; }
        }


        /// <summary>
        /// Empty text reads as 0. The key filter and the empty context menu keep typed text to
        /// digits, but a digit string outside the Int32 range makes Convert.ToInt32 throw
        /// OverflowException.
        /// </summary>
        public int SiclAddress
        {
            get
            {
                if (m_siclAddress.Text.Length > 0)
                    return System.Convert.ToInt32(m_siclAddress.Text);
                else
                    return 0;
            }
            set { m_siclAddress.Text = value.ToString(); }
        }

        /// <summary>
        /// The getter gives -1 when no driver type is selected; the setter selects the first item
        /// with the given BusType and leaves the selection unchanged when none matches.
        /// </summary>
        public int NidaqDriverType
        {
            get
            {
                ComboBoxInterfaceItem item = m_nidaqDriverTypeCombo.SelectedItem as ComboBoxInterfaceItem;
                if (item != null)
                    return item.BusType;
                else
                    return -1;
            }
            set
            {
                foreach (ComboBoxInterfaceItem item in m_nidaqDriverTypeCombo.Items)
                {
                    if (item.BusType == value)
                    {
                        m_nidaqDriverTypeCombo.SelectedItem = item;
                        break;
                    }
                }
            }
        }

        public string NidaqAddress
        {
            get { return m_nidaqAddress.Text; }
            set { m_nidaqAddress.Text = value; }
        }

        /// <summary>
        /// Setting this updates both the button text and the flag, and does not notify the service.
        /// </summary>
        public bool NidaqLiveMode
        {
            get { return m_isNidaqLiveMode; }
            set
            {
                m_nidaqLiveMode.Text = value ? Resources.InstrumentManager_LiveModeOn : Resources.InstrumentManager_LiveModeOff;
                m_isNidaqLiveMode = value;
            }
        }

        public string NidaqDescript
        {
            get { return m_nidaqDesc.Text; }
            set { m_nidaqDesc.Text = value; }
        }

        /// <summary>
        /// Both directions go to the gateway list dialog, creating it if needed.
        /// </summary>
        public string GatewaySelection
        {
            get { return GatewayListDialog.SelectedGateway; }
            set { GatewayListDialog.SetGatewaySelection(value); }
        }

        public string SiclAddressSample
        {
            set { m_siclAddressLabel.Text = value; }
        }

        public string VisaAddressSample
        {
            set { m_visaAddressSampleLabel.Text = value; }
        }

        #endregion

        #region private methods

        /// <summary>
        /// The shown name of the chosen driver type, or an empty string when none is chosen.
        /// </summary>
        string IIOIntstrumentEditView.NidaqDriverTypeString
        {
            get
            {
                ComboBoxInterfaceItem item = m_nidaqDriverTypeCombo.SelectedItem as ComboBoxInterfaceItem;
                if (item != null)
                    return item.Display;
                else
                    return String.Empty;
            }
        }

        /// <summary>
        /// The first item is selected just before a second distinct item is added; if only one item
        /// is ever added, this method selects nothing.
        /// </summary>
        void IIOIntstrumentEditView.AddNidaqDriverValueType(string type, int value)
        {
            ComboBoxInterfaceItem comboItem = new ComboBoxInterfaceItem(type, value);
            if (!m_nidaqDriverTypeCombo.Items.Contains(comboItem))
            {
                if (m_nidaqDriverTypeCombo.Items.Count == 1)
                {
                    m_nidaqDriverTypeCombo.SelectedIndex = 0;
                }
                m_nidaqDriverTypeCombo.Items.Add(comboItem);
            }
        }

        void IIOIntstrumentEditView.Add2GatewayList(String gateway)
        {
            GatewayListDialog.AddGateway(gateway);
        }

        /// <summary>
        /// Places the gateway list just under the gateway button, in screen coordinates, and shows
        /// it modally; true only when it closes with OK.
        /// </summary>
        bool IIOIntstrumentEditView.ShowGatewaySelectionDialog()
        {
            Rectangle gatewayBtnSize = m_gatewayBtn.RectangleToScreen(m_gatewayBtn.ClientRectangle);

            GatewayListDialog.Location = new Point(gatewayBtnSize.Left, gatewayBtnSize.Bottom);
            if (GatewayListDialog.ShowDialog() == DialogResult.OK)
                return true;
            else
                return false;
        }

        /// <summary>
        /// The int is cast to IMEnableButton; a number that matches no member hits no case and
        /// changes nothing. InstrumentName enables only the text box, not the name list.
        /// </summary>
        void IIOIntstrumentEditView.EnableFieldControl(int controlEnum, bool enable)
        {
            IMEnableButton button = (IMEnableButton)controlEnum;
            switch (button)
            {
                case IMEnableButton.InstrumentName:
                    m_instrName.Enabled = enable;
                    break;
                case IMEnableButton.BusType:
                    m_intfComboBox.Enabled = enable;
                    break;
                case IMEnableButton.BoardNumber:
                    m_boardNumber.Enabled = enable;
                    break;
                case IMEnableButton.VisaAlias:
                    m_visaAlias.Enabled = enable;
                    break;
                case IMEnableButton.VisaAddress:
                    m_visaAddress.Enabled = enable;
                    break;
                case IMEnableButton.VisaAddressSample:
                    m_visaAddressSampleLabel.Enabled = enable;
                    break;
                case IMEnableButton.DriveType:
                    m_nidaqDriverTypeCombo.Enabled = enable;
                    break;
                case IMEnableButton.NiDaqAddress:
                    m_nidaqAddress.Enabled = enable;
                    break;
                case IMEnableButton.NiDaqLiveMode:
                    m_nidaqLiveMode.Enabled = enable;
                    break;
                case IMEnableButton.NiDaqDescription:
                    m_nidaqDesc.Enabled = enable;
                    break;
                case IMEnableButton.SiclAddress:
                    m_siclAddress.Enabled = enable;
                    break;
                case IMEnableButton.Gateway:
                    m_gatewayBtn.Enabled = enable;
                    break;
            }
        }

        /// <summary>
        /// Creates the gateway list dialog the first time it is read, then always returns that same
        /// instance.
        /// </summary>
        IOShowGatewayListDialog GatewayListDialog
        {
            get
            {
                if (m_gatewayListDialog == null)
                    m_gatewayListDialog = new IOShowGatewayListDialog();
                return m_gatewayListDialog;
            }
        }
        #endregion

        #region event handlers and delegates

        private void Ok_Click(object sender, System.EventArgs e)
        {
            // Setting OK before closing is what makes ShowInstrumentPropertyEditDialog return
            // true.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void m_visaAddressSampleLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Our hard coded acronym for a sample VISA resource address is as follows below.  Should
            // that ever change, then this hard coded string will have to be modified to reflect the
            // change.
            //
            //      e.g. GPIB0::1::INSTR or TCPIP::hostname::INSTR

            const string cVisaAcronym = "e.g., ";
            string visaSampleString = m_visaAddressSampleLabel.Text;
            // The address is whatever follows the marker; if the label lacks the marker, the
            // address box is left alone.
            int strIndex = visaSampleString.IndexOf(cVisaAcronym, 0);
            if (strIndex >= 0)      // -1 means that our specific acronym was not found
            {
                int sampleLen = visaSampleString.Length;
                if (sampleLen > 0)
                    m_visaAddress.Text = visaSampleString.Substring(strIndex + 6, (sampleLen - strIndex - 6));
            }
        }

        private void m_advancedBtn_Click(object sender, EventArgs e)
        {
            m_imService.RequestIOInstrShowAdvancedPropertyDialog();
        }

        /// <summary>
        /// Each keystroke in the address, and each set from code, is passed on to the service.
        /// </summary>
        private void m_visaAddress_TextChanged(object sender, EventArgs e)
        {
            m_imService.RequestIOInstrVisaAddressTextChanged();
        }

        private void m_visaAlias_TextChanged(object sender, EventArgs e)
        {
            m_imService.RequestIOInstrVisaAliasTextChanged();
        }

        private void m_intfComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Relayout comes first, so the correct property group is showing before the service
            // reacts to the new bus type.
            RelayoutPanel();
            m_imService.RequestIOInstrBusTypeChanged();
        }

        private void m_nidaqAddress_TextChanged(object sender, EventArgs e)
        {
            ComboBoxInterfaceItem ifItem = m_intfComboBox.SelectedItem as ComboBoxInterfaceItem;
            if (ifItem == null)
                return;

            // NIDAQ address edits reach the service only while the NIDAQ bus is selected, so
            // filling these fields under another bus does not notify it.
            if (ifItem.Display == c_niDaqPanel)
                m_imService.RequestIOInstrNidaqAddressChanged();
        }

        private void m_nidaqDriverTypeCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBoxInterfaceItem ifItem = m_intfComboBox.SelectedItem as ComboBoxInterfaceItem;
            if (ifItem == null)
                return;

            // Same rule as the NIDAQ address: the driver-type change reaches the service only
            // under the NIDAQ bus.
            if (ifItem.Display == c_niDaqPanel)
                m_imService.RequestIOInstrNidaqDriverTypeChanged();
        }

        private void m_helpBtn_Click(object sender, EventArgs e)
        {
            m_imService.RequestIOInstrHelp();
        }

        /// <summary>
        /// The SICL address is reported when focus leaves the box, not on every keystroke.
        /// </summary>
        private void m_siclAddress_LostFocus(object sender, EventArgs e)
        {
            m_imService.RequestIOInstrSiclAddressTextChanged();
        }

        private void m_boardNumber_ValueChanged(object sender, EventArgs e)
        {
            // Fires on arrow clicks, typed values and values set from code, including through
            // BoardNumber.
            m_imService.RequestIOInstrBoardNumberChanged(true);
        }

        private void m_gatewayBtn_Click(object sender, EventArgs e)
        {
            m_imService.RequestIOInstrShowGatewayListBox();
        }

        private void m_nidaqLiveMode_Click(object sender, EventArgs e)
        {
            // The button text is the state: text equal to the off resource switches to on, and any
            // other text switches to off. This toggle does not notify the service.
            if (m_nidaqLiveMode.Text == Resources.InstrumentManager_LiveModeOff)
            {
                m_nidaqLiveMode.Text = Resources.InstrumentManager_LiveModeOn;
                m_isNidaqLiveMode = true;
            }
            else
            {
                m_nidaqLiveMode.Text = Resources.InstrumentManager_LiveModeOff;
                m_isNidaqLiveMode = false;
            }
        }

        private void m_instrNameListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_imService.RequestIOInstrDeviceListSelectionChanged();
        }

        private void m_siclAddress_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Characters at code 32 or above that are not digits are dropped; worked example: 'a'
            // (97) is dropped, '5' passes, and Backspace (8) passes because it is below 32.
            if (e.KeyChar > 31)     // 32 is space, so any ascii less than this we ignore
            {
                if ((e.KeyChar < '0') || (e.KeyChar > '9'))
                    e.Handled = true;
            }
            // While Ctrl alone is held, every character is dropped, so shortcuts such as paste
            // cannot put text in; the empty context menu shuts the right-click route as well.
            if (Control.ModifierKeys == Keys.Control)
                e.Handled = true;
        }

        private void m_boardNumber_KeyUp(object sender, KeyEventArgs e)
        {
            // A blanked spin box is refilled with the default value from resources, and the text
            // is selected so that the next typed digits replace it.
            if (m_boardNumber.Text.Length == 0)
            {
                // trap for the blanking of the text box.  this will initialization on the connection of a new child instrument
                m_boardNumber.Text = Resources.DefaultNumericValue;
                // then hilight old text
                m_boardNumber.Select(0, m_boardNumber.Text.Length);
            }
        }

        private void IOInstrumentEditDialog_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so the form sees F1 and Escape before the focused control does; F1
            // acts only through the help button, so it follows that button's enabled state.
            if (e.KeyCode == Keys.F1)
                m_helpButton.PerformClick();

            if (e.KeyCode == Keys.Escape)
                Close();
        }

        private void m_instrName_LostFocus(object sender, EventArgs e)
        {
            // The name is reported only when focus leaves the text box; the name list reports
            // through its own selection handler instead.
            m_imService.RequestIOInstrInstrumentNameChanged();
        }

        #endregion
    }
}
