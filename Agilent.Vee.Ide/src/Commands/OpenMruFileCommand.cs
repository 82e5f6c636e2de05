/*
 * One slot of the recent-files menu, fixed to a position, that either opens or merges a file
 * through named selectors and a file argument. ConfigureCommand fills the slot and builds its
 * caption. SetToNullCommand turns it back into a hidden, disabled placeholder, which is also how
 * the constructor leaves it.
 */
using System.Text;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.Win32Interop;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Commands
{
    class OpenMruFileCommand : RoutedObjcCommand
    {
        #region Mru file

        private const int m_maxPathWidth = 75;
        private int m_position;
        private string m_mergeDescription = Resources.FileMerge_ToolTipText;
        private string m_openDescription = Resources.FileRecentFiles_ToolTipText;
        private string m_filename;
        private bool m_isMerge;

        public OpenMruFileCommand(string category, string name, int position)
            : base(category, name)
        {
            m_position = position;
            SetToNullCommand();
        }

        public void ConfigureCommand(string filename, bool isMerge)
        {
            m_filename = filename;
            m_isMerge = isMerge;

            if (isMerge)
            {
                ToolTipText = m_mergeDescription;
                IsVisibleWhenSelectorName = "mergeAllowed";
                ExecuteSelectorName = "merge:";
            }
            else
            {
                ToolTipText = m_openDescription;
                IsVisibleWhenSelectorName = "notRunning";
                ExecuteSelectorName = "open:";
            }
            Arg1 = filename;
            // The caption is built only after m_filename and m_isMerge are set, because
            // GenerateCaption reads both.
            Caption = GenerateCaption();
            ToolTipEnabled = true;
            Enabled = true;
        }

        public void SetToNullCommand()
        {
            m_filename = null;
            m_isMerge = false;

            Caption = GetAcceleratorStringForCurrentPosition() + " <emtpy>";
            ToolTipText = string.Empty;
            ToolTipEnabled = false;
            IsVisibleWhenSelectorName = "neverVisible";
            ExecuteSelectorName = null;
            Arg1 = null;
            Enabled = false;
        }

        private string GenerateCaption()
        {
            // The capacity covers the compacted path, the merge suffix, the position digits and
            // ten spare characters for separators.
            int bufferLength = m_maxPathWidth + Resources.OpenMruFileCmd_Merge.Length + m_position.ToString().Length + 10;

            StringBuilder sb = new StringBuilder(bufferLength);
            Win32NativeMethods.PathCompactPathEx(sb, m_filename, m_maxPathWidth, 0);
            string acceleratorString = GetAcceleratorStringForCurrentPosition();
            // The space goes in first and the accelerator is then put in front of it. This gives,
            // for example, "&3 " followed by the shortened path, with the merge text appended
            // after it when merging.
            sb.Insert(0, " ");
            sb.Insert(0, acceleratorString);
            if (m_isMerge)
            {
                sb.AppendFormat(" {0}", Resources.OpenMruFileCmd_Merge);
            }

            return sb.ToString();
        }

        private string GetAcceleratorStringForCurrentPosition()
        {
            string acceleratorString = m_position.ToString();
            // The "&" goes before the last digit, so position 3 yields "&3" and position 12 yields
            // "1&2". The last digit becomes the access key.
            acceleratorString = acceleratorString.Insert(acceleratorString.Length - 1, "&");
            return acceleratorString;
        }
        #endregion
    }
}
