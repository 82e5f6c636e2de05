/*
 * Shows or hides the tools toolbar supplied at construction as a checkable command whose check
 * mark follows that toolbar's Visible property.
 */
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Ide.Properties;

namespace Agilent.Vee.Ide.Commands
{
    class ViewToolbarsToolsCommand : CommandButtonBase
    {
        ICommandBar m_toolbar;

        internal ViewToolbarsToolsCommand(ICommandBar toolbar)
            : base("View.Toolbars.Tools")
        {
            m_toolbar = toolbar;
            m_enabled = true;
            m_checkable = true;
            m_toolTipText = Resources.ToolsToolbarCmd_ToolTipText;
            m_toolTipEnabled = true;
        }

        protected override void UpdateStateCore()
        {
            Checked = m_toolbar.Visible;
        }

        protected override void ExecuteCore()
        {
            // Toggles first, then copies the resulting visibility into Checked so both stay in
            // step.
            m_toolbar.Visible = !m_toolbar.Visible;
            Checked = m_toolbar.Visible;
        }
    }
}
