/*
 * A preferences page for number display: it keeps the integer format, the real format, two digit
 * counts and the trig mode in fields, and the controls' event handlers update those fields. The
 * host dialog's save and reset events write the values to, or read them from, that dialog's user
 * settings. A single text box is shared by the significant-digit count (Standard real format) and
 * the fraction-digit count (every other format), and the selected real format decides which count
 * it shows and edits. ClampDigitCount limits the typed value for each format and stores it in the
 * matching field.
 */
using System;
using System.Windows.Forms;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;
using Agilent.Vee.Ide.Properties;

namespace Agilent.Vee.Ide.Dialogs.DefaultPreferenceUserControl
{
    public partial class NumberUC : UserControl
    {
        private TriggerMode m_triggerMode;
        private RealFormat m_realFormat;
        private NumberFormat m_numberFormat;
        /// <summary>
        /// Both counts are kept at all times, but the shared text box shows only one of them.
        /// </summary>
        private long m_fractionDigit;
        private int m_significantDigit;
        /// <summary>
        /// Supplies the UserSettings store and the save and reset events this page listens to.
        /// </summary>
        private DefaultPreferencesDialog m_hostDialog;

        public NumberUC(DefaultPreferencesDialog hostDialog)
        {
            // The designer controls must exist before the two calls below fill them and move them.
            InitializeComponent();
            InitializeCustomComponent();
            RearrangeComponent();
            m_hostDialog = hostDialog;

            //register event handler for save and reset button
            m_hostDialog.SaveButtonClicked += new EventHandler(HandleSaveButtonClicked);
            m_hostDialog.ResetButtonClicked += new EventHandler(HandleResetButtonClicked);

            // This replaces the designer's limit of 2, so that three-digit counts up to the
            // Engineering and Scientific cap of 310 can be typed.
            m_significantDigitTextBox.MaxLength = 3;
        }

        private void HandleSaveButtonClicked(object sender, EventArgs e)
        {
            WriteConfiguration();
        }

        private void HandleResetButtonClicked(object sender, EventArgs e)
        {
            ReadConfiguration();
        }

        /// <summary>
        /// Each step reads the Right edge of the control placed just before it, so the order
        /// matters. With the integer label at x 16 and its designer width of 43, its right edge is
        /// 59 and both combo boxes move to x 65, lining up in one column.
        /// </summary>
        private void RearrangeComponent()
        {
            int xLocn = m_integerLabel.Right + 6;
            int yLocn = m_integerComboBox.Location.Y;
            m_integerComboBox.Location = new System.Drawing.Point(xLocn, yLocn);

            yLocn = m_realComboBox.Location.Y;
            m_realComboBox.Location = new System.Drawing.Point(xLocn, yLocn);

            xLocn = m_realComboBox.Right + 6;
            yLocn = m_significantDigitLabel.Location.Y; 
            m_significantDigitLabel.Location = new System.Drawing.Point(xLocn, yLocn);

            xLocn = m_significantDigitLabel.Right + 6;
            yLocn = m_significantDigitTextBox.Location.Y;
            m_significantDigitTextBox.Location = new System.Drawing.Point(xLocn, yLocn);

        }

        /// <summary>
        /// The radio-button Tags hold the enum values that TriggerMode_Changed reads back. Each
        /// combo item pairs resource text with an enum value, and FindRealElement and
        /// FindNumberElement search these items.
        /// </summary>
        private void InitializeCustomComponent()
        {
            m_degreeRadioButton.Tag = Agilent.Vee.Ide.Dialogs.DefaultPreferenceUserControl.TriggerMode.Degrees;
            m_radianRadioButton.Tag = Agilent.Vee.Ide.Dialogs.DefaultPreferenceUserControl.TriggerMode.Radians;
            m_gradianRadioButton.Tag = Agilent.Vee.Ide.Dialogs.DefaultPreferenceUserControl.TriggerMode.Gradians;

            m_integerComboBox.Items.Add(new NumberFormatElement(global::Agilent.Vee.Ide.Properties.Resources.NumberUC_IntegerBinary, NumberFormat.Binary));
            m_integerComboBox.Items.Add(new NumberFormatElement(global::Agilent.Vee.Ide.Properties.Resources.NumberUC_IntegerDecimal, NumberFormat.Decimal));
            m_integerComboBox.Items.Add(new NumberFormatElement(global::Agilent.Vee.Ide.Properties.Resources.NumberUC_IntegerHexadecimal,  NumberFormat.Hexadecimal));
            m_integerComboBox.Items.Add(new NumberFormatElement(global::Agilent.Vee.Ide.Properties.Resources.NumberUC_IntegerOctal,  NumberFormat.Octal));

            m_realComboBox.Items.Add(new RealFormatElement(global::Agilent.Vee.Ide.Properties.Resources.NumberUC_RealEngineering,  RealFormat.Engineering));
            m_realComboBox.Items.Add(new RealFormatElement(global::Agilent.Vee.Ide.Properties.Resources.NumberUC_RealFixed,  RealFormat.Fixed));
            m_realComboBox.Items.Add(new RealFormatElement(global::Agilent.Vee.Ide.Properties.Resources.NumberUC_RealScientific,  RealFormat.Scientific));
            m_realComboBox.Items.Add(new RealFormatElement(global::Agilent.Vee.Ide.Properties.Resources.NumberUC_RealStandard,  RealFormat.Standard));

            //Trig mode should not be allowed changed while debug
            this.m_trigModeTitledUserControl.Enabled = VeerunNativeMethods.dbgGetRunStateIsStopped();

        }


        public TriggerMode TriggerMode
        {
            get { return m_triggerMode; }
            // Only a radio button is checked here; m_triggerMode is set by that button's
            // CheckedChanged handler. A value outside the three cases leaves the buttons as they
            // were.
            set
            {
                TriggerMode mode = value;

                switch (mode)
                {
                    case Agilent.Vee.Ide.Dialogs.DefaultPreferenceUserControl.TriggerMode.Degrees:
                        m_degreeRadioButton.Checked = true;
                        break;
                    case Agilent.Vee.Ide.Dialogs.DefaultPreferenceUserControl.TriggerMode.Radians:
                        m_radianRadioButton.Checked = true;
                        break;
                    case Agilent.Vee.Ide.Dialogs.DefaultPreferenceUserControl.TriggerMode.Gradians:
                        m_gradianRadioButton.Checked = true;
                        break;
                }
            }
        }

        public RealFormat RealFormat
        {
            get { return m_realFormat; }
            set 
            { 
                // Changing the selection raises m_realComboBox_SelectedIndexChanged, which sets
                // m_realFormat and swaps the label and the count shown in the text box.
                m_realComboBox.SelectedItem = FindRealElement(value);
            }
        }

        public NumberFormat NumberFormat
        {
            get { return m_numberFormat; }
            set 
            { 
                // The field is set by m_integerComboBox_SelectedIndexChanged when the selection
                // changes.
                m_integerComboBox.SelectedItem = FindNumberElement(value); 
            }
        }

        public int SignificantDigit
        {
            get { return m_significantDigit; }
            set
            {
                m_significantDigit = value;
                // The shared text box shows this count only under Standard.
                if (m_realFormat == RealFormat.Standard)
                    m_significantDigitTextBox.Text = Convert.ToString(m_significantDigit);
            }
        }

        public long FractionDigit
        {
            get { return m_fractionDigit; }
            set 
            { 
                m_fractionDigit = value;
                // This is the reverse of SignificantDigit: the text box shows the fraction count
                // for every format other than Standard.
                if (m_realFormat != RealFormat.Standard)
                    m_significantDigitTextBox.Text = Convert.ToString(m_fractionDigit);
            }
        }

        /// <summary>
        /// Returns false and writes nothing when the host has no settings store. Both digit counts
        /// are saved, whichever one is shown.
        /// </summary>
        private bool WriteConfiguration()
        {
            if (m_hostDialog.UserSettings == null)
                return false;

            m_hostDialog.UserSettings.Write<NumberFormat>(UserSettingSection.PreferenceSetting, global::Agilent.Vee.Ide.Properties.Resources.NumberUC_NumberFormatConfig, NumberFormat);
            m_hostDialog.UserSettings.Write<RealFormat>(UserSettingSection.PreferenceSetting, global::Agilent.Vee.Ide.Properties.Resources.NumberUC_RealFormatConfig, RealFormat);
            m_hostDialog.UserSettings.Write<int>(UserSettingSection.PreferenceSetting, global::Agilent.Vee.Ide.Properties.Resources.NumberUC_SignificantDigitConfig, SignificantDigit);
            m_hostDialog.UserSettings.Write<long>(UserSettingSection.PreferenceSetting, global::Agilent.Vee.Ide.Properties.Resources.NumberUC_FractionDigitConfig, FractionDigit);
            m_hostDialog.UserSettings.Write<TriggerMode>(UserSettingSection.PreferenceSetting, global::Agilent.Vee.Ide.Properties.Resources.NumberUC_TriggerModeConfig, TriggerMode);

            return true;
        }

        /// <summary>
        /// The defaults are Decimal, Standard, 4, 4 and Degrees. RealFormat is assigned before the
        /// digit counts so that their setters test the new m_realFormat. For example, with Fixed, a
        /// significant count of 6 and a fraction count of 2 stored, SignificantDigit only stores 6
        /// and FractionDigit puts 2 in the box.
        /// </summary>
        private bool ReadConfiguration()
        {
            if (m_hostDialog.UserSettings == null)
                return false;

            NumberFormat = m_hostDialog.UserSettings.Read<NumberFormat>(UserSettingSection.PreferenceSetting, global::Agilent.Vee.Ide.Properties.Resources.NumberUC_NumberFormatConfig,  NumberFormat.Decimal);
            RealFormat = m_hostDialog.UserSettings.Read<RealFormat>(UserSettingSection.PreferenceSetting, global::Agilent.Vee.Ide.Properties.Resources.NumberUC_RealFormatConfig, RealFormat.Standard);
            SignificantDigit = m_hostDialog.UserSettings.Read<int>(UserSettingSection.PreferenceSetting, global::Agilent.Vee.Ide.Properties.Resources.NumberUC_SignificantDigitConfig, 4);
            FractionDigit = m_hostDialog.UserSettings.Read<long>(UserSettingSection.PreferenceSetting, global::Agilent.Vee.Ide.Properties.Resources.NumberUC_FractionDigitConfig, 4);
            TriggerMode = m_hostDialog.UserSettings.Read<TriggerMode>(UserSettingSection.PreferenceSetting, global::Agilent.Vee.Ide.Properties.Resources.NumberUC_TriggerModeConfig, TriggerMode.Degrees);

            return true;
        }

        /// <summary>
        /// This is a linear search over the combo items, and it returns null when no item matches.
        /// </summary>
        private RealFormatElement FindRealElement(RealFormat format)
        {
            foreach (RealFormatElement element in m_realComboBox.Items)
            {
                if (element.RealFormat == format)
                {
                    return element;
                }
            }
            return null;
        
        }

        private NumberFormatElement FindNumberElement(NumberFormat format)
        {
            foreach (NumberFormatElement element in m_integerComboBox.Items)
            {
                if (element.NumberFormat == format)
                {
                    return element;
                }
            }
            return null;
        }

        private void TriggerMode_Changed(object sender, EventArgs e)
        {
            RadioButton rbutton = sender as RadioButton;
            // The mode comes from the Tag, set in InitializeCustomComponent, of whichever button
            // raised the event.
            m_triggerMode = (TriggerMode)rbutton.Tag;
        }


        /// <summary>
        /// Digits and control characters below code 32, such as backspace, are allowed through, and
        /// other printable characters are dropped. Any key pressed with Control alone held is
        /// rejected.
        /// </summary>
        private void m_significantDigitTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            //Check to see if we have a valid numeric value
            if (e.KeyChar < '0' || e.KeyChar > '9')
            {
                if (e.KeyChar > 31)
                    e.Handled = true;
            }

            //Check for invalid control character
            if (ModifierKeys == Keys.Control)
                e.Handled = true;

            // KeyPress comes before the text changes, so this clamps the old text; the KeyUp
            // handler clamps again after the key has been applied.
            ClampDigitCount();
        }

        private void m_significantDigitTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            ClampDigitCount();
        }

        private void m_significantDigitTextBox_Leave(object sender, EventArgs e)
        {
            // Only the displayed text changes here, because ClampDigitCount skips empty text. The
            // stored count keeps the last value parsed.
            if (String.IsNullOrEmpty(m_significantDigitTextBox.Text))
                m_significantDigitTextBox.Text = "0";
        }

        /// <summary>
        /// The cap is 15 for Fixed, 18 for Standard and 310 for Engineering and Scientific, and 0
        /// for any other format. For example, "400" typed under Scientific becomes 310 in
        /// m_fractionDigit, and "20" under Standard becomes 18 in m_significantDigit.
        /// </summary>
        private void ClampDigitCount()
        {
            int maxAmount = 0;

            switch (m_realFormat)
            {
                case RealFormat.Fixed:
                    maxAmount = 15;
                    break;
                case RealFormat.Standard:
                    maxAmount = 18;
                    break;
                case RealFormat.Engineering:
                case RealFormat.Scientific:
                    maxAmount = 310;
                    break;
            }

            // Empty text stops the method here, so clearing the box changes neither stored count.
            if (String.IsNullOrEmpty(m_significantDigitTextBox.Text))
                return;

            int value=0;
            // Text that fails to parse leaves value at 0, and that 0 is stored.
            int.TryParse(m_significantDigitTextBox.Text, out value);

            if (value > maxAmount)
                value = maxAmount;

            if (m_realFormat == RealFormat.Standard)
                m_significantDigit = value;
            else
                m_fractionDigit = value;

            // Writing the value back also normalises the text, so "07" becomes "7".
            m_significantDigitTextBox.Text = Convert.ToString(value);
        }

        private void m_integerComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            NumberFormatElement element = m_integerComboBox.SelectedItem as NumberFormatElement;
            m_numberFormat = element.NumberFormat;
            // The cap depends only on the real format, so this call only re-applies the current
            // limit.
            ClampDigitCount();
        }

        /// <summary>
        /// Swaps the label and the count shown to match the real format, then clamps. Clamping can
        /// lower the stored count: a fraction count of 20 becomes 15 when the format switches to
        /// Fixed.
        /// </summary>
        private void SetSignificantDigit()
        {
            if (m_realFormat == RealFormat.Standard)
            {
                m_significantDigitLabel.Text = global::Agilent.Vee.Ide.Properties.Resources.NumberUC_SignificantDigitsLabel;
                m_significantDigitTextBox.Text = Convert.ToString(m_significantDigit);
            }
            else
            {
                m_significantDigitLabel.Text = global::Agilent.Vee.Ide.Properties.Resources.NumberUC_FractionalDigitsLabel;
                m_significantDigitTextBox.Text = Convert.ToString(m_fractionDigit);
            }
            ClampDigitCount();
        }

        private void m_realComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            RealFormatElement element = m_realComboBox.SelectedItem as RealFormatElement;
            // m_realFormat must be updated before SetSignificantDigit, because that method and
            // ClampDigitCount both branch on it.
            m_realFormat = element.RealFormat;
            SetSignificantDigit();
        }
  
    }
}
