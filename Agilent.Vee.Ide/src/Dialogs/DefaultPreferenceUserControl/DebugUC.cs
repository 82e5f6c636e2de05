/*
 * Shows and stores the debug and run-time caution preferences. The constructor builds two groups
 * of controls through the base page's helpers, and each property reads or sets one control
 * directly. ReadConfiguration and WriteConfiguration move all six values between the controls and
 * the user settings, each under its own resource key. ExecutionModeChanged takes the chosen
 * execution mode and only changes whether one check box can be used.
 */
using System.Windows.Forms;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Dialogs.DefaultPreferenceUserControl
{
    /// <summary>
    /// The Debug page: the speed of the flow animation, debug features, instrument address checks,
    /// clearing variables before a run and where run-time cautions go.
    /// </summary>
    public class DebugUC : PreferenceUserControl
    {
        private NumericUpDown m_dataflowRateNumber;
        private CheckBox m_debugFeatureCheckBox;
        private CheckBox m_checkInstrumentAddressCheckBox;
        private CheckBox m_deleteVariableCheckBox;
        private CheckBox m_disableVeeCautionCheckBox;
        private CheckBox m_disableMatlabCautionCheckBox;

        public DebugUC(DefaultPreferencesDialog hostDialog)
            : base(hostDialog)
        {
            FlowLayoutPanel group = AddGroup("Debug");
            m_dataflowRateNumber = AddNumber(group, "Flow animation rate:", 0, 10, 0);
            m_debugFeatureCheckBox = AddCheckBox(group, "Disable debug features (run faster)");
            m_checkInstrumentAddressCheckBox = AddCheckBox(group, "Check instrument addresses");
            m_deleteVariableCheckBox = AddCheckBox(group, "Delete global variables at pre-run");

            group = AddGroup("Run-time Cautions");
            m_disableVeeCautionCheckBox = AddCheckBox(group, "Show VEE cautions in the output window only");
            m_disableMatlabCautionCheckBox = AddCheckBox(group, "Show MATLAB cautions in the output window only");
        }

        #region Properties
        public int DataflowRate
        {
            // The control holds a decimal, and the cast drops any fraction of it.
            get { return (int)m_dataflowRateNumber.Value; }
            set { SetNumber(m_dataflowRateNumber, value); }
        }

        public bool DebugFeature
        {
            get { return m_debugFeatureCheckBox.Checked; }
            set { m_debugFeatureCheckBox.Checked = value; }
        }

        public bool CheckInstrumentAddress
        {
            get { return m_checkInstrumentAddressCheckBox.Checked; }
            set { m_checkInstrumentAddressCheckBox.Checked = value; }
        }

        public bool DeleteVariable
        {
            get { return m_deleteVariableCheckBox.Checked; }
            set { m_deleteVariableCheckBox.Checked = value; }
        }

        public bool DisableVeeRuntimeCautionMessageBox
        {
            get { return m_disableVeeCautionCheckBox.Checked; }
            set { m_disableVeeCautionCheckBox.Checked = value; }
        }

        public bool DisableMatlabRuntimeCautionMessageBox
        {
            get { return m_disableMatlabCautionCheckBox.Checked; }
            set { m_disableMatlabCautionCheckBox.Checked = value; }
        }
        #endregion

        /// <summary>
        /// Debug features can be turned off only for compiled programs, which the VEE 3 execution
        /// mode does not make.
        /// </summary>
        public void ExecutionModeChanged(ExecutionMode executionMode)
        {
            // Only Enabled changes. A box checked earlier stays checked while disabled in VEE 3
            // mode, and WriteConfiguration still stores its value.
            m_debugFeatureCheckBox.Enabled = executionMode != ExecutionMode.Vee3;
        }

        protected override void WriteConfiguration(IUserSettings userSettings)
        {
            // Each value is written under the same key ReadConfiguration reads it from, so a new
            // setting needs its key in both methods.
            Write(userSettings, Resources.DebugUC_DebugFlowRateConfig, DataflowRate);
            Write(userSettings, Resources.DebugUC_DebugFeatureConfig, DebugFeature);
            Write(userSettings, Resources.DebugUC_CheckInstrumentAddressConfig, CheckInstrumentAddress);
            Write(userSettings, Resources.DebugUC_DeleteVariableAtPrerunConfig, DeleteVariable);
            Write(userSettings, Resources.DebugUC_DisableVeeRuntimeCautionMessageBox, DisableVeeRuntimeCautionMessageBox);
            Write(userSettings, Resources.DebugUC_DisableMatlabRuntimeCautionMessageBox, DisableMatlabRuntimeCautionMessageBox);
        }

        protected override void ReadConfiguration(IUserSettings userSettings)
        {
            // The last argument is the default passed to Read. A first run therefore shows a rate
            // of 5, debug features on (box unchecked), address checks on, variables kept at
            // pre-run, and cautions not limited to the output window.
            DataflowRate = Read(userSettings, Resources.DebugUC_DebugFlowRateConfig, 5);
            DebugFeature = Read(userSettings, Resources.DebugUC_DebugFeatureConfig, false);
            CheckInstrumentAddress = Read(userSettings, Resources.DebugUC_CheckInstrumentAddressConfig, true);
            DeleteVariable = Read(userSettings, Resources.DebugUC_DeleteVariableAtPrerunConfig, false);
            DisableVeeRuntimeCautionMessageBox = Read(userSettings, Resources.DebugUC_DisableVeeRuntimeCautionMessageBox, false);
            DisableMatlabRuntimeCautionMessageBox = Read(userSettings, Resources.DebugUC_DisableMatlabRuntimeCautionMessageBox, false);
        }
    }
}
