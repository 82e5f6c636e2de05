/*
 * Shows an alignment spacing box and two check boxes and exposes them as properties for the
 * engine; the base page's Save and Reset store and restore them in the preferences section under
 * the GeneralUC_ resource keys.
 */
using System.Windows.Forms;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Dialogs.DefaultPreferenceUserControl
{
    /// <summary>
    /// The Program Development page: object alignment, the run-time file format and description
    /// indicators.
    /// </summary>
    public class ProgramDevelopmentUC : PreferenceUserControl
    {
        private NumericUpDown m_alignmentSpacingNumber;
        private CheckBox m_binaryRuntimeCheckBox;
        private CheckBox m_showDescriptionIndicatorCheckBox;

        public ProgramDevelopmentUC(DefaultPreferencesDialog hostDialog)
            : base(hostDialog)
        {
            FlowLayoutPanel group = AddGroup("Program Development");
            // Whole pixels from 0 to 100.
            m_alignmentSpacingNumber = AddNumber(group, "Alignment spacing (pixels):", 0, 100, 0);
            m_binaryRuntimeCheckBox = AddCheckBox(group, "Save run-time programs in binary format");
            m_showDescriptionIndicatorCheckBox = AddCheckBox(group, "Show description indicators");
        }

        public int AlignmentSpacing
        {
            get { return (int)m_alignmentSpacingNumber.Value; }
            // SetNumber clamps the value: a saved 250 shows as 100, and a negative value shows as
            // 0.
            set { SetNumber(m_alignmentSpacingNumber, value); }
        }

        public bool BinaryRuntime
        {
            get { return m_binaryRuntimeCheckBox.Checked; }
            set { m_binaryRuntimeCheckBox.Checked = value; }
        }

        public bool ShowDescriptionIndicator
        {
            get { return m_showDescriptionIndicatorCheckBox.Checked; }
            set { m_showDescriptionIndicatorCheckBox.Checked = value; }
        }

        protected override void WriteConfiguration(IUserSettings userSettings)
        {
            // Writes under the same three keys that ReadConfiguration reads, so a saved value
            // comes back on Reset.
            Write(userSettings, Resources.GeneralUC_AlignmentSpacingConfig, AlignmentSpacing);
            Write(userSettings, Resources.GeneralUC_BinaryRuntimeFileFormatConfig, BinaryRuntime);
            Write(userSettings, Resources.GeneralUC_ShowDescriptionIndicatorConfig, ShowDescriptionIndicator);
        }

        protected override void ReadConfiguration(IUserSettings userSettings)
        {
            // Defaults when never saved: spacing 10, binary run-time format off and description
            // indicators shown.
            AlignmentSpacing = Read(userSettings, Resources.GeneralUC_AlignmentSpacingConfig, 10);
            BinaryRuntime = Read(userSettings, Resources.GeneralUC_BinaryRuntimeFileFormatConfig, false);
            ShowDescriptionIndicator = Read(userSettings, Resources.GeneralUC_ShowDescriptionIndicatorConfig, true);
        }
    }
}
