using System;
using System.Windows.Forms;
using Agilent.Vee.Ide.Utilities;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Dialogs.DefaultPreferenceUserControl
{
    /// <summary>
    /// A page of the default preferences dialog, laid out as titled groups one under the other.
    /// Like the Number page, it writes its values to the user settings when the dialog's Save
    /// button is clicked and reads them back on Reset; the engine reads and sets its values through
    /// the dialog's properties.
    /// </summary>
    public abstract class PreferenceUserControl : UserControl
    {
        private readonly DefaultPreferencesDialog m_hostDialog;
        private readonly FlowLayoutPanel m_groupsPanel;

        protected PreferenceUserControl(DefaultPreferencesDialog hostDialog)
        {
            m_hostDialog = hostDialog;

            m_groupsPanel = new FlowLayoutPanel();
            m_groupsPanel.Dock = DockStyle.Fill;
            m_groupsPanel.FlowDirection = FlowDirection.TopDown;
            m_groupsPanel.WrapContents = false;
            m_groupsPanel.AutoScroll = true;
            Controls.Add(m_groupsPanel);

            m_hostDialog.SaveButtonClicked += new EventHandler(HandleSaveButtonClicked);
            m_hostDialog.ResetButtonClicked += new EventHandler(HandleResetButtonClicked);
        }

        #region Configuration
        /// <summary>
        /// Writes the page's values; nothing is written when the dialog has no settings store.
        /// </summary>
        protected abstract void WriteConfiguration(IUserSettings userSettings);

        /// <summary>
        /// Reads the page's values back, each with its default when it was never saved.
        /// </summary>
        protected abstract void ReadConfiguration(IUserSettings userSettings);

        /// <summary>
        /// Writes one value to the preferences section.
        /// </summary>
        protected static void Write<T>(IUserSettings userSettings, string name, T value)
        {
            userSettings.Write<T>(UserSettingSection.PreferenceSetting, name, value);
        }

        /// <summary>
        /// Reads one value from the preferences section, or the default when it was never saved.
        /// </summary>
        protected static T Read<T>(IUserSettings userSettings, string name, T defaultValue)
        {
            return userSettings.Read<T>(UserSettingSection.PreferenceSetting, name, defaultValue);
        }

        private void HandleSaveButtonClicked(object sender, EventArgs e)
        {
            if (m_hostDialog.UserSettings != null)
            {
                WriteConfiguration(m_hostDialog.UserSettings);
            }
        }

        private void HandleResetButtonClicked(object sender, EventArgs e)
        {
            if (m_hostDialog.UserSettings != null)
            {
                ReadConfiguration(m_hostDialog.UserSettings);
            }
        }
        #endregion

        #region Layout
        /// <summary>
        /// Adds a titled group under the last one; its controls go in the returned panel, one under
        /// the other.
        /// </summary>
        protected FlowLayoutPanel AddGroup(string title)
        {
            TitledUserControl group = new TitledUserControl();
            group.LabelText = title;
            group.AutoSize = true;
            group.AutoSizeMode = AutoSizeMode.GrowAndShrink;

            FlowLayoutPanel panel = new FlowLayoutPanel();
            panel.FlowDirection = FlowDirection.TopDown;
            panel.WrapContents = false;
            panel.AutoSize = true;
            panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            panel.Location = new System.Drawing.Point(16, 18);
            group.Controls.Add(panel);

            m_groupsPanel.Controls.Add(group);
            return panel;
        }

        protected static CheckBox AddCheckBox(FlowLayoutPanel group, string text)
        {
            CheckBox checkBox = new CheckBox();
            checkBox.Text = text;
            checkBox.AutoSize = true;
            group.Controls.Add(checkBox);
            return checkBox;
        }

        protected static RadioButton AddRadioButton(FlowLayoutPanel group, string text)
        {
            RadioButton radioButton = new RadioButton();
            radioButton.Text = text;
            radioButton.AutoSize = true;
            group.Controls.Add(radioButton);
            return radioButton;
        }

        /// <summary>
        /// Adds a label and a control on one line and returns the control.
        /// </summary>
        protected static T AddLabeled<T>(FlowLayoutPanel group, string label, T control) where T : Control
        {
            FlowLayoutPanel line = new FlowLayoutPanel();
            line.AutoSize = true;
            line.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            line.WrapContents = false;

            Label caption = new Label();
            caption.Text = label;
            caption.AutoSize = true;
            caption.Anchor = AnchorStyles.Left;
            line.Controls.Add(caption);
            line.Controls.Add(control);

            group.Controls.Add(line);
            return control;
        }

        protected static NumericUpDown AddNumber(FlowLayoutPanel group, string label, decimal minimum, decimal maximum, int decimalPlaces)
        {
            NumericUpDown number = new NumericUpDown();
            number.Minimum = minimum;
            number.Maximum = maximum;
            number.DecimalPlaces = decimalPlaces;
            return AddLabeled(group, label, number);
        }

        /// <summary>
        /// Shows a value in a number box, brought into the box's range.
        /// </summary>
        protected static void SetNumber(NumericUpDown number, decimal value)
        {
            number.Value = Math.Max(number.Minimum, Math.Min(number.Maximum, value));
        }

        protected static TextBox AddTextBox(FlowLayoutPanel group, string label)
        {
            TextBox textBox = new TextBox();
            textBox.Width = 240;
            return AddLabeled(group, label, textBox);
        }

        protected static ComboBox AddComboBox(FlowLayoutPanel group, string label)
        {
            ComboBox comboBox = new ComboBox();
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.Width = 160;
            return AddLabeled(group, label, comboBox);
        }
        #endregion
    }
}
