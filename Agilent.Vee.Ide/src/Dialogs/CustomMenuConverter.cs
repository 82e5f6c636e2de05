/*
 * Converts user-selected .mnu menu files into .xmnu XML files written next to each source file.
 * Files picked in the open dialog go into a BindingList that is bound to the grid. Convert parses
 * each file with MenuParser and builds an XmlDocument through ConvertToXML and the recursive
 * ConvertMenuItem, then logs the result and sets the row's status image to pass or fail.
 * ConvertMenuItem writes into the shared document field, so it only works after ConvertToXML has
 * reset that field. m_isConverting blocks add and remove during a run, and UpdateButtons enables
 * actions from the list count.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Reflection;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.Dialogs
{
    public partial class CustomMenuConverter : Form
    {
        /// <summary>
        /// Passed to showHelp by both the F1 key handler and the title-bar help button.
        /// </summary>
        private const string c_helpTopic = "CustomMenu_Converter";
        /// <summary>
        /// Written as the xmlns attribute on the MainMenu root of every generated document.
        /// </summary>
        private const string c_customMenuNamespace = "urn:Agilent.Vee.Schemas.CustomMenu";

        /// <summary>
        /// Starts as the executable's folder and then follows the folder of the most recently
        /// selected file, so the next Add opens there.
        /// </summary>
        private string m_defaultDir;
        /// <summary>
        /// Set only while the run handler loops over files; AddFiles, RemoveFiles and
        /// RemoveAllFiles return early while it is true.
        /// </summary>
        private bool m_isConverting;
        /// <summary>
        /// Row i of the grid shows entry i of this list, and the run handler relies on that when it
        /// updates the status cell of row i.
        /// </summary>
        private BindingList<ImageListData> m_imageFileList;

        /// <summary>
        /// Replaced by ConvertToXML for each file, so nodes from one file never reach the next
        /// file's output.
        /// </summary>
        XmlDocument document = new XmlDocument();


        public CustomMenuConverter()
        {
            // Must run first, because InitializeCustomMenuFile uses the dialog, binding source and
            // buttons that it creates.
            InitializeComponent();
            InitializeCustomMenuFile();

        }

        private void InitializeCustomMenuFile()
        {
            string exeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            m_openFileDialog.InitialDirectory = exeDir;
            m_defaultDir = exeDir;

            m_imageFileList = new BindingList<ImageListData>();
            // Replaces the design-time type DataSource with the live list, so the grid shows real
            // ImageListData entries.
            m_fileBindingSource.DataSource = m_imageFileList;

            // The list is empty here, so only Add ends up enabled.
            UpdateButtons(true);
            UpdateTooltips();
        }

        private void UpdateTooltips()
        {
            m_toolTip.SetToolTip(m_addButton, Agilent.Vee.Ide.Properties.Resources.CustomMenuConverter_Add_TooltipText);
            m_toolTip.SetToolTip(m_removeButton, Agilent.Vee.Ide.Properties.Resources.CustomMenuConverter_Remove_TooltipText);
            m_toolTip.SetToolTip(m_removeAllButton, Agilent.Vee.Ide.Properties.Resources.CustomMenuConverter_RemoveAll_TooltipText);
            m_toolTip.SetToolTip(m_runButton, Agilent.Vee.Ide.Properties.Resources.CustomMenuConverter_Convert_TooltipText);
        }

        private void ConvertToXML(Collection<MenuItemInfo> menuItems, FileInfo file)
        {
            document = new XmlDocument();

            // Create the root element node
            document.LoadXml("<MainMenu></MainMenu>");   // work-around for not having a DocumentElement before adding the declaration.
            XmlElement rootNode = document.DocumentElement;
            rootNode.SetAttribute("xmlns", c_customMenuNamespace);

            // Add Xml declaration before the root element
            XmlDeclaration newXmlDec = document.CreateXmlDeclaration("1.0", "utf-8", null);
            document.InsertBefore(newXmlDec, rootNode);

            foreach (MenuItemInfo item in menuItems)
            {
                ConvertMenuItem(item, rootNode);
            }

            // Save the document to a file and auto-indent the output.
            int index = file.FullName.Length - 4;
            // Drops the last four characters, which are the extension for files picked through the
            // *.mnu filter; for example "menus\tools.mnu" becomes "menus\tools.xmnu".
            string filename = file.FullName.Substring(0, index);
            filename = filename + ".xmnu";
            document.Save(filename);
        }

        /// <summary>
        /// Convert every menu element into the appropriate node of XML file.
        /// </summary>
        /// <param name="menuItem"> A MenuItemInfo represent a menu element in .mnu file.</param>
        /// <param name="currentMenuItem"> The current node of Xml file. </param>
        private void ConvertMenuItem(MenuItemInfo menuItem, XmlNode currentMenuItem)
        {
            // Created up front but attached to its parent only at the end, after any insertion
            // path has chosen that parent.
            XmlElement item = document.CreateElement("MenuItem");

            // A separator becomes an empty Separator element, and its other fields are ignored.
            if (menuItem.IsSeparator)
            {
                XmlElement separator = document.CreateElement("Separator");
                currentMenuItem.AppendChild(separator);
                return;
            }

            // Only the first '&' counts: "&File" gives name "File" and shortcut "F". A trailing
            // '&' makes Substring throw, and the run handler reports that file as failed.
            if (menuItem.Text.Contains("&"))
            {
                // remove & 
                int tempIndex = menuItem.Text.IndexOf('&');
                string tempstr = menuItem.Text.Remove(tempIndex, 1);
                item.SetAttribute("name", tempstr);

                // get shortcut character
                string sub = menuItem.Text.Substring(tempIndex + 1, 1);
                item.SetAttribute("shortcut", sub);
            }
            else
            {
                item.SetAttribute("name", menuItem.Text);
            }

            // create the associated submenu item, get the insertion before attr.
            // e.g. Insertion Point "Utilities.GPIBIOPanel.GPIBTest" meaning: insert the item under GPIBIOPanel, before GPIBTest.
            if (menuItem.InsertionPoint != null)
            {
                // Segment 0 is skipped, the middle segments name nested submenus, and the last
                // segment becomes InsertionBefore. For "Utilities.GPIBIOPanel.GPIBTest", only n=1
                // runs, so the item is placed under GPIBIOPanel; after the loop n=2, which gives
                // "GPIBTest". With two segments the loop never runs and the item stays under the
                // passed node.
                string[] submenu = menuItem.InsertionPoint.Split('.');

                XmlNode temp = null;
                int n;
                for (n = 1; n < submenu.Length - 1; n++)
                {
                    bool flagSubItem = true;
                    foreach (XmlNode childItem in currentMenuItem.ChildNodes)
                    {
                        // Children without a name attribute, such as Separator elements, give null
                        // and are passed over.
                        temp = childItem.SelectSingleNode("@name");
                        if (temp != null && temp.Value == submenu[n])    // There is a item already, no need to create
                        {
                            // Reassigning the parameter makes the final AppendChild attach the
                            // item to this existing submenu.
                            currentMenuItem = childItem;
                            flagSubItem = false;
                            break;
                        }
                    }

                    if (flagSubItem)   // No item, need to create one
                    {
                        XmlElement subItem;
                        subItem = document.CreateElement("MenuItem");
                        subItem.SetAttribute("name", submenu[n]);
                        currentMenuItem.AppendChild(subItem);

                        // Later segments are looked up under the newly created submenu, so a
                        // deeper path builds a nested chain.
                        currentMenuItem = subItem;
                    }
                }
                item.SetAttribute("InsertionBefore", submenu[n]);
            }

            // VisibleWhen and Description are written only when the parsed item has them.
            if (menuItem.VisibleWhenSel != null)
            {
                XmlElement visual = document.CreateElement("VisibleWhen");
                XmlText text = document.CreateTextNode(menuItem.VisibleWhenSel);
                visual.AppendChild(text);
                item.AppendChild(visual);
            }

            if (menuItem.Description != null)
            {
                XmlElement description = document.CreateElement("Description");
                XmlText text = document.CreateTextNode(menuItem.Description);
                description.AppendChild(text);
                item.AppendChild(description);
            }

            if (menuItem.ExecSel != null)
            {
                XmlElement exec = document.CreateElement("Exec");
                // Trim removes colons at both ends, so ":createObject" becomes "createObject".
                string name = menuItem.ExecSel.Trim(':');
                exec.SetAttribute("name", name);

                // determine what the arg type would be.
                if (menuItem.ExecSel.Trim(':') == "createObject" || menuItem.ExecSel.Trim(':') == "createObjectByName")
                {
                    XmlElement argElement = document.CreateElement("Arg");
                    XmlText text = document.CreateTextNode(menuItem.ExecArg1);
                    argElement.AppendChild(text);
                    exec.AppendChild(argElement);
                }
                else
                {
                    exec.SetAttribute("arg", menuItem.ExecArg1);
                }
                item.AppendChild(exec);
            }

            // recursively call ConvertMenuItem if it has subitems
            foreach (MenuItemInfo childMenu in menuItem.ChildItems)
            {
                // Children are converted into item before item itself is attached, so the whole
                // subtree is in place when it joins the document.
                ConvertMenuItem(childMenu, item);
            }
            currentMenuItem.AppendChild(item);
        }

        private void m_runButton_Click(object sender, EventArgs e)
        {
            // Disables every button and clears the previous run's log before any file is
            // processed.
            this.m_isConverting = true;
            this.UpdateButtons(!this.m_isConverting);
            m_logRichTextBox.Clear();

            try
            {
                // Convert each file from .mnu to .xmnu
                for (int i = 0; i < m_imageFileList.Count; i++ )
                {
                    string filePath = m_imageFileList[i].FileName;

                    // A path that no longer exists is skipped with no log entry, and its status
                    // image stays as it was.
                    if (File.Exists(filePath))
                    {

                        FileInfo file = new FileInfo(filePath);

                        // Opening the reader is outside the inner try, so an error here leaves the
                        // loop and is not logged; the finally block still re-enables the buttons.
                        using (StreamReader reader = new StreamReader(file.FullName))
                        {
                            try
                            {
                                MenuParser mParser = new MenuParser();
                                Collection<MenuItemInfo> items = mParser.Parse(reader);
                                this.ConvertToXML(items, file);

                                string newfileName;
                                newfileName = file.FullName.Replace(".mnu", ".xmnu");

                                // Log
                                m_logRichTextBox.AppendText("Conversion succeed!\n");
                                m_logRichTextBox.AppendText("* " + newfileName + "\n\n");

                                // Status Image
                                m_imageFileList[i].ImageIndex = FileImageIndex.Pass;
                                // Column 1 is the status image column; this makes the grid re-read
                                // that cell after ImageIndex changed.
                                m_fileList.UpdateCellValue(1, i);

                            }
                            catch (Exception ex)
                            {
                                // Log
                                m_logRichTextBox.AppendText("Conversion failed!\n");
                                m_logRichTextBox.AppendText("* " + ex.Message + "\n\n");

                                // Status Image
                                m_imageFileList[i].ImageIndex = FileImageIndex.Fail;
                                m_fileList.UpdateCellValue(1, i);

                            }
                        }
                    }
                }
            }

            finally
            {
                this.m_isConverting = false;
                this.UpdateButtons(!this.m_isConverting);
            }
        }

        private void m_addButton_Click(object sender, EventArgs e)
        {
            AddFiles();
            UpdateButtons(true);
        }

        private void m_removeButton_Click(object sender, EventArgs e)
        {
            RemoveFiles();
            UpdateButtons(true);
        }

        private void m_removeAllButton_Click(object sender, EventArgs e)
        {
            RemoveAllFiles();
            UpdateButtons(true);
        }

        private void AddFiles()
        {
            if (m_isConverting)
                return;

            m_openFileDialog.InitialDirectory = m_defaultDir; ;

            if (m_openFileDialog.ShowDialog() == DialogResult.OK)
            {
                string[] fileArray = m_openFileDialog.FileNames;

                foreach (string filePath in fileArray)
                {
                    // Exact, case-sensitive path comparison, so a path already in the list is not
                    // added again.
                    int count = m_imageFileList.Count;
                    bool findFile = false;
           
                    for (int i = 0; i < count; i++)
                    {
                        if (filePath == m_imageFileList[i].FileName)
                        {
                            findFile = true;
                            break;
                        }
                    }

                    if (!findFile)
                    {
                        // New file will be added into file list
                        ImageListData temp = new ImageListData(filePath);
                        m_imageFileList.Add(temp);
                    }

                    // Updated for every selected path, including ones already in the list.
                    m_defaultDir = Path.GetDirectoryName(filePath);

                }
            }

            m_fileList.Refresh();
        }

        private void RemoveFiles()
        {
            if (m_isConverting)
                return;

            DataGridViewSelectedRowCollection selectedRows = m_fileList.SelectedRows;

            if (selectedRows != null && selectedRows.Count > 0)
            {
                foreach (DataGridViewRow selRow in selectedRows)
                {
                    m_fileList.Rows.Remove(selRow);
                }

                // The log is cleared only once the grid has no rows left.
                if (m_fileList.Rows.Count == 0)
                {
                    m_logRichTextBox.Clear();
                }
            }
        }

        private void RemoveAllFiles()
        {
            if (m_isConverting)
                return;

            // Remove all files
            m_imageFileList.Clear();

            m_logRichTextBox.Clear();
        }

        /// <summary>
        /// false disables all four buttons during a run; true always enables Add and enables the
        /// rest only when the list has entries.
        /// </summary>
        private void UpdateButtons(bool enable)
        {
            // While converting
            if (!enable)
            {
                this.m_addButton.Enabled = enable;
                this.m_removeButton.Enabled = enable;
                this.m_removeAllButton.Enabled = enable;
                this.m_runButton.Enabled = enable;
                return;
            }

            this.m_addButton.Enabled = true;

            if (m_imageFileList.Count == 0)
            {
                this.m_removeButton.Enabled = false;
                this.m_removeAllButton.Enabled = false;
                this.m_runButton.Enabled = false;
            }
            else
            {
                this.m_removeButton.Enabled = true;
                this.m_removeAllButton.Enabled = true;
                this.m_runButton.Enabled = true;
            }
        }

        private void CustomMenuConverter_KeyDown(object sender, KeyEventArgs e)
        {
            // The form has KeyPreview set, so it sees Escape and F1 before the focused control
            // does.
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
            else if (e.KeyCode == Keys.F1)
            {
                VeerunNativeMethods.showHelp(c_helpTopic);
            }
        }

        private void m_fileList_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete in the grid does the same as the Remove button, including the button refresh.
            if (e.KeyCode == Keys.Delete)
            {
                RemoveFiles();
                this.UpdateButtons(true);
            }
        }

        private void CustomMenuConverter_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            VeerunNativeMethods.showHelp(c_helpTopic);
            // Cancelling stops the form from switching to its context-help cursor after the help
            // topic is shown.
            e.Cancel = true;
        }
    }
}
