/*
 * Shows and stores the help file path and whether .NET help is read locally or online, keeping
 * both in the user settings through ReadConfiguration and WriteConfiguration.
 */
using System.Windows.Forms;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Dialogs.DefaultPreferenceUserControl
{
    /// <summary>
    /// The Help page: the help file and where help on .NET types is read.
    /// </summary>
    public class HelpUC : PreferenceUserControl
    {
        private TextBox m_helpFilePathTextBox;
        private RadioButton m_localRadioButton;
        private RadioButton m_onlineRadioButton;

        public HelpUC(DefaultPreferencesDialog hostDialog)
            : base(hostDialog)
        {
            FlowLayoutPanel group = AddGroup(Resources.HelpUC_HelpFileResources);
            m_helpFilePathTextBox = AddTextBox(group, Resources.HelpUC_FilenameLabel);

            group = AddGroup(".NET Help");
            m_localRadioButton = AddRadioButton(group, "Help installed on this computer");
            m_onlineRadioButton = AddRadioButton(group, "Online help");
            // Local starts checked so that one choice shows before settings are read, and it
            // matches the default ReadConfiguration uses.
            m_localRadioButton.Checked = true;
        }

        public string HelpFilePath
        {
            get { return m_helpFilePathTextBox.Text; }
            set { m_helpFilePathTextBox.Text = value; }
        }

        public HelpResourcesType DotNetHelpResourcesType
        {
            // Any state other than Online being checked is reported as Local.
            get { return m_onlineRadioButton.Checked ? HelpResourcesType.Online : HelpResourcesType.Local; }
            set
            {
                // Both buttons are set explicitly. A value that is neither Online nor Local leaves
                // both unchecked, and the getter then reports Local.
                m_onlineRadioButton.Checked = value == HelpResourcesType.Online;
                m_localRadioButton.Checked = value == HelpResourcesType.Local;
            }
        }

        protected override void WriteConfiguration(IUserSettings userSettings)
        {
            Write(userSettings, Resources.HelpUC_HelpPathConfig, HelpFilePath);
            Write(userSettings, Resources.HelpUC_DotNetHelpResourcesConfig, DotNetHelpResourcesType);
        }

        protected override void ReadConfiguration(IUserSettings userSettings)
        {
            // With no stored path, the text box is empty.
            HelpFilePath = Read(userSettings, Resources.HelpUC_HelpPathConfig, string.Empty);
            DotNetHelpResourcesType = Read(userSettings, Resources.HelpUC_DotNetHelpResourcesConfig, HelpResourcesType.Local);
        }
    }
}
