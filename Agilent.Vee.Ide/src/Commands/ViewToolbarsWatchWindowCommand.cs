/*
 * Shows or hides the watch window toolbar supplied at construction; the checkable command carries
 * an icon and keeps its check mark equal to the toolbar's Visible property.
 */
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Ide.Properties;

namespace Agilent.Vee.Ide.Commands
{
    class ViewToolbarsWatchWindowCommand : CommandButtonBase
    {
        ICommandBar m_toolbar;

        internal ViewToolbarsWatchWindowCommand(ICommandBar toolbar)
            : base("View.Toolbars.WatchWindow")
        {
            m_toolbar = toolbar;
            m_enabled = true;
            m_checkable = true;
            m_image = AppController.GetBitmapResourceByName("bmpViewWatchWindow");
            m_toolTipText = Resources.WatchWindowToolbarCmd_ToolTipText;
            m_toolTipEnabled = true;
        }

        protected override void UpdateStateCore()
        {
            Checked = m_toolbar.Visible;
        }

        protected override void ExecuteCore()
        {
            // Inverts visibility, then copies the value the toolbar now reports into Checked so
            // the two agree.
            m_toolbar.Visible = !m_toolbar.Visible;
            Checked = m_toolbar.Visible;
        }
    }
}
