using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Dialogs.DefaultPreferenceUserControl
{
    /// <summary>
    /// The MATLAB page: whether an engine is installed, and which installed engine runs the MATLAB
    /// scripts when the program does not use its own.
    /// </summary>
    public class MatlabUC : PreferenceUserControl
    {
        private Label m_availableLabel;
        private CheckBox m_useExternalCheckBox;
        private ComboBox m_engineComboBox;
        /// <summary>
        /// The install folder of each engine in the combo box, by position.
        /// </summary>
        private readonly List<string> m_installDirs = new List<string>();

        public MatlabUC(DefaultPreferencesDialog hostDialog)
            : base(hostDialog)
        {
            FlowLayoutPanel group = AddGroup("MATLAB");
            m_availableLabel = new Label();
            m_availableLabel.AutoSize = true;
            m_availableLabel.Text = Resources.MatlabUC_MatlabNoExist;
            group.Controls.Add(m_availableLabel);
            m_useExternalCheckBox = AddCheckBox(group, "Use an installed MATLAB engine");
            m_engineComboBox = AddComboBox(group, "Engine:");
            m_useExternalCheckBox.CheckedChanged += delegate { UpdateEngineChoice(); };
            UpdateEngineChoice();
        }

        #region Properties
        public bool MatlabAvailable
        {
            set
            {
                m_availableLabel.Text = value ? Resources.MatlabUC_MatlabExist : Resources.MatlabUC_MatlabNoExist;
                m_useExternalCheckBox.Enabled = value;
                UpdateEngineChoice();
            }
        }

        public bool UseExternalMatlabEngine
        {
            get { return m_useExternalCheckBox.Checked; }
            set { m_useExternalCheckBox.Checked = value; }
        }

        public int SelectedMatlabEngine
        {
            get { return m_engineComboBox.SelectedIndex; }
            set { m_engineComboBox.SelectedIndex = value < m_engineComboBox.Items.Count ? value : -1; }
        }

        /// <summary>
        /// The install folder of the chosen engine, or empty when none is chosen.
        /// </summary>
        public string MatlabEngineLocation
        {
            get { return SelectedMatlabEngine < 0 ? string.Empty : m_installDirs[SelectedMatlabEngine]; }
        }

        public string MatlabVersion
        {
            get { return SelectedMatlabEngine < 0 ? string.Empty : (string)m_engineComboBox.SelectedItem; }
        }
        #endregion

        /// <summary>
        /// Adds an installed engine at the index; the engine lists them in order.
        /// </summary>
        public void AddInstalledMatlabVersion(string text, int index, string installDir)
        {
            index = Math.Min(index, m_engineComboBox.Items.Count);
            m_engineComboBox.Items.Insert(index, text);
            m_installDirs.Insert(index, installDir);
        }

        private void UpdateEngineChoice()
        {
            m_engineComboBox.Enabled = m_useExternalCheckBox.Enabled && m_useExternalCheckBox.Checked;
        }

        protected override void WriteConfiguration(IUserSettings userSettings)
        {
            Write(userSettings, Resources.MatlabUC_UseExternalMatlabEngineConfig, UseExternalMatlabEngine);
            Write(userSettings, Resources.MatlabUC_MatlabEngineLocationConfig, MatlabEngineLocation);
            Write(userSettings, Resources.MatlabUC_MatlabEngineVersionConfig, MatlabVersion);
        }

        /// <summary>
        /// The saved engine is chosen again when it is still installed.
        /// </summary>
        protected override void ReadConfiguration(IUserSettings userSettings)
        {
            UseExternalMatlabEngine = Read(userSettings, Resources.MatlabUC_UseExternalMatlabEngineConfig, false);
            SelectedMatlabEngine = m_engineComboBox.Items.IndexOf(Read(userSettings, Resources.MatlabUC_MatlabEngineVersionConfig, string.Empty));
        }
    }
}
