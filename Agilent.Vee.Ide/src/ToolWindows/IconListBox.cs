using System;
using System.Windows.Forms;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// A list of names with icons: a details list view whose single column always spans the
    /// whole width, so it reads like a list box.
    /// </summary>
    internal class IconListBox : ListView
    {
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            FitColumn();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            FitColumn();
        }

        private void FitColumn()
        {
            if (Columns.Count == 1)
            {
                Columns[0].Width = Math.Max(ClientSize.Width, 1);
            }
        }
    }
}
