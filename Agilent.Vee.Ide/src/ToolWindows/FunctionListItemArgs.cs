using System;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// FunctionListItemArgs is a class that implements the EventArgs interface to pass event argument data.
    /// </summary>
    public sealed class FunctionListItemArgs : EventArgs
    {
        /// <summary>
        /// Set once in the constructor and read-only afterwards.
        /// </summary>
        private string m_fullPathByKeyOfSelectedInTree;
        private string m_keyOfSelectedInList;
        private string m_pathSeparator;

        /// <summary>
        /// Constructors an instance of FunctionListItemArgs class
        /// </summary>
        /// <param name="fullPathByKeyOfSelectedInTree">full path from selected node in tree view</param>
        /// <param name="pathSeparator">path separator string</param>
        /// <param name="keyOfSelectedInList">key of image selected in it's list</param>
        internal FunctionListItemArgs(string fullPathByKeyOfSelectedInTree, string pathSeparator, string keyOfSelectedInList)
        {
            // The parameter order is path, separator, key, which differs from the field order
            // here. Callers must pass the separator second.
            m_fullPathByKeyOfSelectedInTree = fullPathByKeyOfSelectedInTree;
            m_keyOfSelectedInList = keyOfSelectedInList;
            // Stored as given, with no check. Null is accepted.
            m_pathSeparator = pathSeparator;
        }

        /// <summary>
        /// Full path from selected node in tree view
        /// </summary>
        internal string FullPathByKeyOfSelectedInTree
        {
            get { return m_fullPathByKeyOfSelectedInTree; }
        }

        /// <summary>
        /// key of image selected in it's list
        /// </summary>
        internal string KeyOfSelectedInList
        {
            get { return m_keyOfSelectedInList; }
        }

        /// <summary>
        /// path separator
        /// </summary>
        internal string PathSeparator
        {
            get { return m_pathSeparator; }
        }
    }
}
