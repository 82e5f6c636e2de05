using System;
using System.IO;

namespace Agilent.Vee.Ide.Services
{
    /// <summary>
    /// The SourceFile class lets you work with your Application Platform's file system. It contains members
    /// for obtaining information regarding files. 
    /// </summary>
    public class SourceFile : ISourceFileInternal
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="fileName">source file full name</param>
        public SourceFile(string fileName)
        {
            m_fileName = fileName;
        }

        #region ISourceFileInternal Members

        /// <summary>
        /// Returns relative file name 
        /// </summary>
        public string FileName
        {
            get
            {
                // Null or empty name returns null before FileInfo is built, since FileInfo throws
                // on an empty path.
                if (String.IsNullOrEmpty(m_fileName))
                {
                    return null;
                }
                // FileInfo throws on illegal path characters or overlong paths; any such failure
                // yields null. Example: "C:\\a\\b.vee" gives "b.vee".
                try
                {
                    FileInfo aFile = new FileInfo(m_fileName);
                    return aFile.Name;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        #endregion

        private string m_fileName;


    }
}
