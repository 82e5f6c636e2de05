/*
 * Plain data holder for a tab index and back/forward flags.
 */
using System.Windows.Forms;

namespace Agilent.Vee.Ide.ToolWindows
{
    public class HE_WebBrowserTag
    {
        public int m_TabIndex;
        public bool m_CanBack;
        public bool m_CanForward;
    }
}
