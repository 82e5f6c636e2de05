/*
 * Offers every execution mode in a drop-down list and stores the chosen one. A change of
 * selection, whether by the user or by ReadConfiguration, raises ExecutionModeChanged with the
 * mode, so listening pages can follow it.
 */
using System;
using System.Windows.Forms;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Dialogs.DefaultPreferenceUserControl
{
    /// <summary>
    /// The Execution Mode page: the execution mode new programs get. A change is passed on, since
    /// other pages offer what the mode allows.
    /// </summary>
    public class ExecutionModeUC : PreferenceUserControl
    {
        private ComboBox m_executionModeComboBox;

        public event EventHandler<ExecutionModeEventArgs> ExecutionModeChanged;

        public ExecutionModeUC(DefaultPreferencesDialog hostDialog)
            : base(hostDialog)
        {
            FlowLayoutPanel group = AddGroup("Execution Mode");
            m_executionModeComboBox = AddComboBox(group, "Execution mode:");
            // The items are the boxed enum values themselves, in declaration order. This lets
            // SelectedItem be cast back directly and set directly from an ExecutionMode.
            foreach (ExecutionMode mode in Enum.GetValues(typeof(ExecutionMode)))
            {
                m_executionModeComboBox.Items.Add(mode);
            }
            m_executionModeComboBox.SelectedIndexChanged += new EventHandler(HandleExecutionModeSelected);
        }

        public ExecutionMode ExecMode
        {
            // With nothing selected, as before settings are read, the page reports Vee9, which is
            // also the default ReadConfiguration uses.
            get { return m_executionModeComboBox.SelectedItem == null ? ExecutionMode.Vee9 : (ExecutionMode)m_executionModeComboBox.SelectedItem; }
            set { m_executionModeComboBox.SelectedItem = value; }
        }

        private void HandleExecutionModeSelected(object sender, EventArgs e)
        {
            if (ExecutionModeChanged != null)
            {
                ExecutionModeChanged(this, new ExecutionModeEventArgs(ExecMode));
            }
        }

        protected override void WriteConfiguration(IUserSettings userSettings)
        {
            Write(userSettings, Resources.ExecutionModeUC_ExecutionModeConfig, ExecMode);
        }

        protected override void ReadConfiguration(IUserSettings userSettings)
        {
            // The event fires here only when the stored mode differs from the one already
            // selected.
            ExecMode = Read(userSettings, Resources.ExecutionModeUC_ExecutionModeConfig, ExecutionMode.Vee9);
        }
    }
}
