/*
 * Shows one check box for legacy I/O support, which the engine sets and reads through
 * SupportLegacyIO; the base page's Save and Reset handlers store it in, and restore it from, the
 * preferences section of the user settings.
 */
using System.Windows.Forms;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Dialogs.DefaultPreferenceUserControl
{
    /// <summary>
    /// The I/O page: whether the legacy I/O objects are offered.
    /// </summary>
    public class IOUC : PreferenceUserControl
    {
        private CheckBox m_supportLegacyIOCheckBox;

        public IOUC(DefaultPreferencesDialog hostDialog)
            : base(hostDialog)
        {
            FlowLayoutPanel group = AddGroup("I/O");
            m_supportLegacyIOCheckBox = AddCheckBox(group, "Support legacy I/O");
        }

        public bool SupportLegacyIO
        {
            get { return m_supportLegacyIOCheckBox.Checked; }
            set { m_supportLegacyIOCheckBox.Checked = value; }
        }

        protected override void WriteConfiguration(IUserSettings userSettings)
        {
            Write(userSettings, Resources.IOUC_SupportLegacyIOConfig, SupportLegacyIO);
        }

        protected override void ReadConfiguration(IUserSettings userSettings)
        {
            // A value that was never saved comes back as false, so Reset leaves the box cleared.
            SupportLegacyIO = Read(userSettings, Resources.IOUC_SupportLegacyIOConfig, false);
        }
    }
}
