/*
 * Shows the web server preferences (whether it is enabled, root directory, port, time-out in
 * seconds and log file) as controls in one group, and moves them between those controls and the
 * user settings. Each property reads or writes its control directly. ReadConfiguration fills the
 * page by setting the properties, and WriteConfiguration saves whatever the controls show. Both
 * use the same resource key for each value.
 */
using System.IO;
using System.Windows.Forms;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Dialogs.DefaultPreferenceUserControl
{
    /// <summary>
    /// The Web Server page: whether the program is served on the web, from which folder and port,
    /// its time-out and its log file.
    /// </summary>
    public class WebServerUC : PreferenceUserControl
    {
        private CheckBox m_enabledCheckBox;
        private TextBox m_rootDirectoryTextBox;
        private NumericUpDown m_portNumber;
        private NumericUpDown m_timeoutNumber;
        private TextBox m_logPathTextBox;

        public WebServerUC(DefaultPreferencesDialog hostDialog)
            : base(hostDialog)
        {
            FlowLayoutPanel group = AddGroup("Web Server");
            m_enabledCheckBox = AddCheckBox(group, "Enable the web server");
            m_rootDirectoryTextBox = AddTextBox(group, "Root directory:");
            m_portNumber = AddNumber(group, "Port:", 1, 65535, 0);
            m_timeoutNumber = AddNumber(group, "Time-out (seconds):", 0, 3600, 1);
            m_logPathTextBox = AddTextBox(group, "Log file:");
        }

        #region Properties
        public bool WebServerEnabled
        {
            get { return m_enabledCheckBox.Checked; }
            set { m_enabledCheckBox.Checked = value; }
        }

        public string RootDirectory
        {
            get { return m_rootDirectoryTextBox.Text; }
            set { m_rootDirectoryTextBox.Text = value; }
        }

        public int PortNumber
        {
            // The control holds a decimal, and the cast drops any fractional part.
            get { return (int)m_portNumber.Value; }
            set { SetNumber(m_portNumber, value); }
        }

        public double ServerTimeout
        {
            get { return (double)m_timeoutNumber.Value; }
            // Casting to decimal throws OverflowException for NaN, infinity or a value outside
            // decimal's range, before SetNumber is reached.
            set { SetNumber(m_timeoutNumber, (decimal)value); }
        }

        public string LogPath
        {
            get { return m_logPathTextBox.Text; }
            set { m_logPathTextBox.Text = value; }
        }
        #endregion

        /// <summary>
        /// An enabled server whose root directory does not exist is reported; the values are saved
        /// all the same.
        /// </summary>
        protected override void WriteConfiguration(IUserSettings userSettings)
        {
            // Directory.Exists is false for an empty or missing path, so an enabled server with no
            // root directory set also brings up the warning; a disabled server is never checked.
            if (WebServerEnabled && !Directory.Exists(RootDirectory))
            {
                // The warning only informs: OK is the sole button and its result is not used, so
                // the writes below always run.
                MessageBox.Show(Resources.WebServerUC_RootDirNotExistDesc, Resources.WebServerUC_RootDirNotExist, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Each key here must match the one ReadConfiguration uses for the same value, or a
            // saved setting would not be read back.
            Write(userSettings, Resources.WebServerUC_WebServerEnabledConfig, WebServerEnabled);
            Write(userSettings, Resources.WebServerUC_RootDirectoryConfig, RootDirectory);
            Write(userSettings, Resources.WebServerUC_PortNumberConfig, PortNumber);
            Write(userSettings, Resources.WebServerUC_ServerTimeoutConfig, ServerTimeout);
            Write(userSettings, Resources.WebServerUC_WebServerLogPathConfig, LogPath);
        }

        protected override void ReadConfiguration(IUserSettings userSettings)
        {
            WebServerEnabled = Read(userSettings, Resources.WebServerUC_WebServerEnabledConfig, false);
            RootDirectory = Read(userSettings, Resources.WebServerUC_RootDirectoryConfig, string.Empty);
            // Goes through the PortNumber setter, so SetNumber handles the stored value before it
            // reaches the control.
            PortNumber = Read(userSettings, Resources.WebServerUC_PortNumberConfig, 80);
            // The double read back is cast to decimal in the ServerTimeout setter.
            ServerTimeout = Read(userSettings, Resources.WebServerUC_ServerTimeoutConfig, 60.0);
            LogPath = Read(userSettings, Resources.WebServerUC_WebServerLogPathConfig, string.Empty);
        }
    }
}
