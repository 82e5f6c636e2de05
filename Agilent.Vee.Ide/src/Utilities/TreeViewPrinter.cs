/*
 * Initialize walks the tree's expanded nodes twice, first to measure how many rows and how much
 * width the picture needs and then to draw them into a white bitmap of that size. The bitmap is
 * then saved as a PNG in the temporary folder. The picture is held in m_info, which Print needs,
 * so Initialize must run before Print; until then, and after ReleaseResources, Print does nothing.
 * Print keeps the title in m_title for the PrintPage handler, which scales the bitmap down to fit
 * one page below the title.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

namespace Agilent.Vee.Ide.Utilities
{
    /// <summary>
    /// The picture of a tree view that TreeViewPrinter draws.
    /// </summary>
    public class TreeViewInfo
    {
        /// <summary>
        /// The bitmap's lifetime is managed by TreeViewPrinter.ReleaseResources, which disposes it.
        /// </summary>
        private Bitmap m_treeViewImage;

        internal TreeViewInfo(Bitmap treeViewImage)
        {
            m_treeViewImage = treeViewImage;
        }

        public Bitmap TreeViewImage
        {
            get { return m_treeViewImage; }
        }
    }

    /// <summary>
    /// Draws every expanded node of a tree view, with its image and indent, into one picture,
    /// saves it as a PNG file in the temporary folder and prints it. The file stays after
    /// ReleaseResources so its path can be handed on.
    /// </summary>
    public class TreeViewPrinter
    {
        /// <summary>
        /// Pixels left blank on every side of the picture; it is also the left offset of level-0
        /// rows and text.
        /// </summary>
        private const int c_margin = 4;
        private TreeViewInfo m_info;
        private string m_imageSavedPath;
        private string m_title;

        /// <summary>
        /// Draws the tree and saves the picture; ImageSavedPath then names the file.
        /// </summary>
        public TreeViewInfo Initialize(TreeView treeView)
        {
            // Disposes any bitmap from an earlier call; the earlier PNG file stays on disk and its
            // path is replaced.
            ReleaseResources();
            // For example, ItemHeight 16 and a font 15 pixels high give max(16, 17) = 17 pixels
            // per row.
            int rowHeight = Math.Max(treeView.ItemHeight, treeView.Font.Height + 2);
            int rows = 0;
            int width = 0;
            using (Graphics measure = treeView.CreateGraphics())
            {
                Measure(treeView, treeView.Nodes, 0, measure, ref rows, ref width);
            }
            // For example, a widest row ending at 200 and 10 rows of 17 pixels give a 208 x 178
            // bitmap.
            Bitmap image = new Bitmap(Math.Max(width + 2 * c_margin, 1), Math.Max(rows * rowHeight + 2 * c_margin, 1));
            using (Graphics g = Graphics.FromImage(image))
            {
                g.Clear(Color.White);
                int row = 0;
                // Draw visits the nodes in the same order as Measure, so the rows it draws fill
                // exactly the height measured.
                Draw(treeView, treeView.Nodes, 0, g, rowHeight, ref row);
            }
            m_info = new TreeViewInfo(image);
            // The "N" format gives 32 hex digits without hyphens, so each call writes a new file
            // name.
            m_imageSavedPath = Path.Combine(Path.GetTempPath(), "TreeView" + Guid.NewGuid().ToString("N") + ".png");
            image.Save(m_imageSavedPath, ImageFormat.Png);
            return m_info;
        }

        /// <summary>
        /// The file the picture was saved in, or null before Initialize.
        /// </summary>
        public string ImageSavedPath
        {
            get { return m_imageSavedPath; }
        }

        /// <summary>
        /// Prints the picture under the given title, asking for the printer first when
        /// showPrintDialog is set; a cancelled dialog prints nothing.
        /// </summary>
        public void Print(string title, bool showPrintDialog)
        {
            // Without a picture there is nothing to print.
            if (m_info == null)
            {
                return;
            }
            // Kept in a field because document_PrintPage receives only the print event arguments.
            m_title = title;
            using (PrintDocument document = new PrintDocument())
            {
                document.DocumentName = title;
                document.PrintPage += new PrintPageEventHandler(document_PrintPage);
                if (showPrintDialog)
                {
                    using (PrintDialog dialog = new PrintDialog())
                    {
                        dialog.Document = document;
                        if (dialog.ShowDialog() != DialogResult.OK)
                        {
                            // Leaving here disposes the document without printing.
                            return;
                        }
                    }
                }
                document.Print();
            }
        }

        /// <summary>
        /// Frees the picture; the saved file is kept.
        /// </summary>
        public void ReleaseResources()
        {
            if (m_info != null && m_info.TreeViewImage != null)
            {
                m_info.TreeViewImage.Dispose();
            }
            // m_imageSavedPath is left as it is, so the saved file can still be found.
            m_info = null;
        }

        private void document_PrintPage(object sender, PrintPageEventArgs e)
        {
            Rectangle bounds = e.MarginBounds;
            int top = bounds.Top;
            if (!string.IsNullOrEmpty(m_title))
            {
                using (Font titleFont = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold))
                {
                    e.Graphics.DrawString(m_title, titleFont, Brushes.Black, bounds.Left, top);
                    // Leaves one blank title-height line between the title and the picture.
                    top += titleFont.Height * 2;
                }
            }
            Bitmap image = m_info.TreeViewImage;
            // The scale is never above 1, so the picture is only ever shrunk. With bounds 650
            // wide, 900 pixels left below the title and a 1300 x 600 image, the scale is min(0.5,
            // 1.5) = 0.5, giving 650 x 300.
            float scale = Math.Min(1f, Math.Min((float)bounds.Width / image.Width, (float)(bounds.Bottom - top) / image.Height));
            e.Graphics.DrawImage(image, bounds.Left, top, image.Width * scale, image.Height * scale);
            e.HasMorePages = false;
        }

        private static void Measure(TreeView treeView, TreeNodeCollection nodes, int level, Graphics g, ref int rows, ref int width)
        {
            foreach (TreeNode node in nodes)
            {
                rows++;
                // Ceiling rounds fractional text widths up, so the last character is not cut off.
                int right = TextLeft(treeView, level) + (int)Math.Ceiling(g.MeasureString(node.Text, node.NodeFont ?? treeView.Font).Width);
                width = Math.Max(width, right);
                // Children of a collapsed node are neither counted nor drawn.
                if (node.IsExpanded)
                {
                    Measure(treeView, node.Nodes, level + 1, g, ref rows, ref width);
                }
            }
        }

        private static void Draw(TreeView treeView, TreeNodeCollection nodes, int level, Graphics g, int rowHeight, ref int row)
        {
            foreach (TreeNode node in nodes)
            {
                // row is shared by reference across the recursion, so each node gets the next row
                // down.
                int top = c_margin + row * rowHeight;
                int left = c_margin + level * treeView.Indent;
                Image image = NodeImage(treeView, node);
                if (image != null)
                {
                    // Each side of the image is limited to rowHeight, so a large image does not
                    // spill into the next row.
                    g.DrawImage(image, left, top, Math.Min(image.Width, rowHeight), Math.Min(image.Height, rowHeight));
                }
                g.DrawString(node.Text, node.NodeFont ?? treeView.Font, Brushes.Black, TextLeft(treeView, level), top);
                row++;
                if (node.IsExpanded)
                {
                    Draw(treeView, node.Nodes, level + 1, g, rowHeight, ref row);
                }
            }
        }

        private static int TextLeft(TreeView treeView, int level)
        {
            // The image column and a 2-pixel gap are reserved whenever the tree has an ImageList,
            // even for nodes without an image, so the text lines up.
            int imageWidth = treeView.ImageList != null ? treeView.ImageList.ImageSize.Width + 2 : 0;
            return c_margin + level * treeView.Indent + imageWidth;
        }

        private static Image NodeImage(TreeView treeView, TreeNode node)
        {
            ImageList images = treeView.ImageList;
            if (images == null)
            {
                return null;
            }
            // ImageKey wins over ImageIndex. A key not in the list, or an index out of range,
            // yields no image.
            if (!string.IsNullOrEmpty(node.ImageKey) && images.Images.ContainsKey(node.ImageKey))
            {
                return images.Images[node.ImageKey];
            }
            if (node.ImageIndex >= 0 && node.ImageIndex < images.Images.Count)
            {
                return images.Images[node.ImageIndex];
            }
            return null;
        }
    }
}
