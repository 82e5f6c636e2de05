/*
 * Checkable command tied to the debug toolbar passed in at construction. Each execution flips that
 * toolbar's visibility, and each state update copies the visibility into the check mark.
 */
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Ide.Properties;

namespace Agilent.Vee.Ide.Commands
{
    class ViewToolbarsDebugCommand : CommandButtonBase
    {
        private ICommandBar m_toolbar;
        internal ViewToolbarsDebugCommand(ICommandBar toolbar)
            : base("View.Toolbars.Debug")
        {
            m_toolbar = toolbar;
            m_enabled = true;
            m_checkable = true;
            m_toolTipText = Resources.DebugToolbarCmd_ToolTipText;
            m_toolTipEnabled = true;
        }

        protected override void UpdateStateCore()
        {
            // The check mark is taken from the toolbar itself on each refresh rather than kept
            // separately, so it always follows the toolbar's current visibility.
            Checked = m_toolbar.Visible;
        }

        protected override void ExecuteCore()
        {
            m_toolbar.Visible = !m_toolbar.Visible;
            Checked = m_toolbar.Visible;
        }
    }
}
