/*
 * Checkable command that shows or hides the align toolbar it was given, keeping its check mark in
 * step with that toolbar's visibility.
 */
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using Agilent.Vee.Ide.Properties;
using ObjectModelIf = Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Commands
{
    class ViewToolbarsAlignCommand : CommandButtonBase
    {
        private ObjectModelIf.ICommandBar m_toolbar;
        internal ViewToolbarsAlignCommand(ObjectModelIf.ICommandBar toolbar)
            : base("View.Toolbars.Align")
        {
            m_toolbar = toolbar;
            m_enabled = true;
            m_checkable = true;
            m_toolTipText = Resources.AlignToolbarCmd_ToolTipText;
            m_toolTipEnabled = true;
        }

        protected override void UpdateStateCore()
        {
            Checked = m_toolbar.Visible;
        }

        protected override void ExecuteCore()
        {
            m_toolbar.Visible = !m_toolbar.Visible;
            // The check mark is read back from the toolbar after toggling, so it reflects the
            // visibility the toolbar actually reports.
            Checked = m_toolbar.Visible;
        }
    }
}
