/*
 * Shows and stores the editing preferences: line routing, formula code completion with its
 * built-in function and COM constant parts, bracket matching and compiler warnings. Each property
 * maps one check box straight to a bool. ReadConfiguration and WriteConfiguration move the six
 * values to and from the user settings under their resource keys. ExecutionModeChanged only
 * changes whether the compiler warning box can be used.
 */
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Ide.Properties;
using System.Windows.Forms;

namespace Agilent.Vee.Ide.Dialogs.DefaultPreferenceUserControl
{
    /// <summary>
    /// The General page: line routing and the formula editor's completion, warnings and bracket
    /// matching.
    /// </summary>
    public class GeneralUC : PreferenceUserControl
    {
        private CheckBox m_autoLineRoutingCheckBox;
        private CheckBox m_codeCompletionCheckBox;
        private CheckBox m_codeCompletionBIFCheckBox;
        private CheckBox m_codeCompletionCOMCheckBox;
        private CheckBox m_compilerWarningCheckBox;
        private CheckBox m_matchBracketCheckBox;

        public GeneralUC(DefaultPreferencesDialog hostDialog)
            : base(hostDialog)
        {
            FlowLayoutPanel group = AddGroup("Editing");
            // The boxes appear in the order they are added here, so match brackets sits above
            // compiler warnings even though the properties list them the other way.
            m_autoLineRoutingCheckBox = AddCheckBox(group, "Automatic line routing");
            m_codeCompletionCheckBox = AddCheckBox(group, "Code completion in formulas");
            m_codeCompletionBIFCheckBox = AddCheckBox(group, "Complete built-in functions");
            m_codeCompletionCOMCheckBox = AddCheckBox(group, "Complete COM constants");
            m_matchBracketCheckBox = AddCheckBox(group, "Match brackets in formulas");
            m_compilerWarningCheckBox = AddCheckBox(group, "Show compiler warnings");
        }

        #region Properties
        public bool AutoLineRouting
        {
            get { return m_autoLineRoutingCheckBox.Checked; }
            set { m_autoLineRoutingCheckBox.Checked = value; }
        }

        public bool CodeCompletion
        {
            get { return m_codeCompletionCheckBox.Checked; }
            set { m_codeCompletionCheckBox.Checked = value; }
        }

        public bool CodeCompletionBIF
        {
            get { return m_codeCompletionBIFCheckBox.Checked; }
            set { m_codeCompletionBIFCheckBox.Checked = value; }
        }

        public bool CodeCompletionCOM
        {
            get { return m_codeCompletionCOMCheckBox.Checked; }
            set { m_codeCompletionCOMCheckBox.Checked = value; }
        }

        public bool CompilerWarning
        {
            get { return m_compilerWarningCheckBox.Checked; }
            set { m_compilerWarningCheckBox.Checked = value; }
        }

        public bool MatchBracket
        {
            get { return m_matchBracketCheckBox.Checked; }
            set { m_matchBracketCheckBox.Checked = value; }
        }
        #endregion

        /// <summary>
        /// Programs in the VEE 3 execution mode are not compiled, so they have no compiler
        /// warnings.
        /// </summary>
        public void ExecutionModeChanged(ExecutionMode executionMode)
        {
            // Only Enabled changes, so the checked state is kept and still written while the mode
            // is VEE 3. Switching back to another mode shows the box again as it was.
            m_compilerWarningCheckBox.Enabled = executionMode != ExecutionMode.Vee3;
        }

        protected override void WriteConfiguration(IUserSettings userSettings)
        {
            // CodeCompletion is stored under the insight key. The three completion boxes are
            // separate settings, each with its own key.
            Write(userSettings, Resources.GeneralUC_AutoLineRoutingConfig, AutoLineRouting);
            Write(userSettings, Resources.GeneralUC_CodeCompletionInsightConfig, CodeCompletion);
            Write(userSettings, Resources.GeneralUC_CodeCompletionBuiltInFunctionConfig, CodeCompletionBIF);
            Write(userSettings, Resources.GeneralUC_CodeCompletionCOMConstantConfig, CodeCompletionCOM);
            Write(userSettings, Resources.GeneralUC_CompilerWarningConfig, CompilerWarning);
            Write(userSettings, Resources.GeneralUC_MatchBracketInFormulaConfig, MatchBracket);
        }

        protected override void ReadConfiguration(IUserSettings userSettings)
        {
            // Every setting defaults to on, so a first run shows all six boxes checked.
            AutoLineRouting = Read(userSettings, Resources.GeneralUC_AutoLineRoutingConfig, true);
            CodeCompletion = Read(userSettings, Resources.GeneralUC_CodeCompletionInsightConfig, true);
            CodeCompletionBIF = Read(userSettings, Resources.GeneralUC_CodeCompletionBuiltInFunctionConfig, true);
            CodeCompletionCOM = Read(userSettings, Resources.GeneralUC_CodeCompletionCOMConstantConfig, true);
            CompilerWarning = Read(userSettings, Resources.GeneralUC_CompilerWarningConfig, true);
            MatchBracket = Read(userSettings, Resources.GeneralUC_MatchBracketInFormulaConfig, true);
        }
    }
}
