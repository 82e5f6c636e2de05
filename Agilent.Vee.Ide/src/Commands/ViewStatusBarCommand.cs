/*
 * Toggles the status bar passed in at construction; the command is checkable, enabled at
 * construction, and its check mark mirrors the bar's Visible flag.
 */
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Ide.Properties;

namespace Agilent.Vee.Ide.Commands
{
    class ViewStatusBarCommand : CommandButtonBase
    {
        IStatusBar m_statusBar;

        internal ViewStatusBarCommand(IStatusBar statusBar)
            : base("View.StatusBar")
        {
            m_statusBar = statusBar;
            m_enabled = true;
            m_checkable = true;
            m_toolTipText = Resources.StatusBarCmd_ToolTipText;
            m_toolTipEnabled = true;
        }

        protected override void UpdateStateCore()
        {
            Checked = m_statusBar.Visible;
        }

        protected override void ExecuteCore()
        {
            // Flips visibility, then reads it back so the check mark follows the state the bar
            // actually reports.
            m_statusBar.Visible = !m_statusBar.Visible;
            Checked = m_statusBar.Visible;
        }
    }
}
