using System;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// CategrotyTreeEventArgs is a class that implements the EventArgs interface to pass event argument data.
    /// </summary>
    public sealed class CategrotyTreeEventArgs : EventArgs
    {
        /// <summary>
        /// Values are set only by the constructors and never change afterwards.
        /// </summary>
        private string m_fullPath;
        private string m_pathSeparator;
        /// <summary>
        /// Stays null when the two-argument constructor is used.
        /// </summary>
        private string m_treeNodeText;

        /// <summary>
        /// Constructors an instance of CategrotyTreeEventArgs class
        /// </summary>
        /// <param name="fullPath">full path in tree view made from categories</param>
        /// <param name="pathSeparator">path separator string</param>
        internal CategrotyTreeEventArgs(string fullPath, string pathSeparator)
        {
            // Arguments are stored as given, with no check. Null is accepted.
            m_fullPath = fullPath;
            m_pathSeparator = pathSeparator;
        }

        /// <summary>
        /// Constructors an instance of CategrotyTreeEventArgs class
        /// </summary>
        /// <param name="fullPath">full path in tree view made from categories</param>
        /// <param name="pathSeparator">path separator string</param>
        /// <param name="treeNodeText">text in tree view made from treenode.Text</param>
        internal CategrotyTreeEventArgs(string fullPath, string pathSeparator, string treeNodeText)
        {
            m_fullPath = fullPath;
            m_pathSeparator = pathSeparator;
            m_treeNodeText = treeNodeText;
        }

        /// <summary>
        /// Full path in tree view made from categories
        /// </summary>
        internal string CategoryNodeFullPath
        {
            get { return m_fullPath; }
        }

        /// <summary>
        /// Path separator in tree view
        /// </summary>
        internal string CategoryTreePathSeparator
        {
            get { return m_pathSeparator; }
        }

        /// <summary>
        /// text of treenode in tree view
        /// </summary>
        internal string CategoryNodeText
        {
            // Returns null for instances built without treeNodeText.
            get { return m_treeNodeText; }
        }
    }
}
