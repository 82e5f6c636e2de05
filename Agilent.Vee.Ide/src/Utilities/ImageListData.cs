using System.Drawing;

namespace Agilent.Vee.Ide.Dialogs
{
    /// <summary>
    /// The outcome shown beside a file in the menu converter's list.
    /// </summary>
    public enum FileImageIndex
    {
        None,
        Pass,
        Fail
    }

    /// <summary>
    /// One row of the menu converter's file list: the file and the image of its conversion
    /// result, which is empty until the file is converted.
    /// </summary>
    public class ImageListData
    {
        private string m_fileName;
        private FileImageIndex m_imageIndex = FileImageIndex.None;

        public ImageListData(string fileName)
        {
            m_fileName = fileName;
        }

        public string FileName
        {
            get { return m_fileName; }
        }

        public FileImageIndex ImageIndex
        {
            get { return m_imageIndex; }
            set { m_imageIndex = value; }
        }

        /// <summary>
        /// The pass or fail mark of the result, or null before the file is converted.
        /// </summary>
        public Image StatusImage
        {
            get
            {
                switch (m_imageIndex)
                {
                    case FileImageIndex.Pass:
                        return Properties.Resources.bmpPass;
                    case FileImageIndex.Fail:
                        return Properties.Resources.bmpFail;
                    default:
                        return null;
                }
            }
        }
    }
}
