/*
 * Shows call stack entries in a two-column details list, with an icon column and a name column.
 * Entries are appended one at a time by AddOneItem, and each row's Tag holds the entry's device
 * pointer; after a batch, SetItemIcon marks row 0 with the top image. Double-clicking a row raises
 * SelectElement with that row's pointer and moves the selection arrow to it through
 * LastSelectItem. LastSelectItem tracks the one row that currently shows the arrow. Pressing F1 in
 * the list raises RequireHelp.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.Ide.Services;

namespace Agilent.Vee.Ide.ToolWindows
{
    public class CallStackWindowControl : System.Windows.Forms.UserControl, ICallStackWindowView
    {
        #region Private variables

        //Id of images in ImageList.
        private enum ImageIndex
        {
            /// <summary>
            /// Values 0 and 1 are used as ImageList indexes, so their order must match the order
            /// the images are added in the constructor.
            /// </summary>
            TopImage,
            SelectedImage
        }

        // Last sub program select item.
        private ListViewItem m_lastSelectItem = null;
        #endregion // Private variables

        #region Public events

        public event EventHandler<CallStackArg> SelectElement;
        public event EventHandler RequireHelp;

        #endregion // Public events

        #region Constructor and Dtor

        public CallStackWindowControl()
        {
            InitializeComponent();
            // Init image list
            m_ImageList.TransparentColor = System.Drawing.Color.Magenta;
            // The add order gives the top image index 0 and the select image index 1, matching
            // ImageIndex.
            m_ImageList.Images.Add("bmpCallStackTop", Properties.Resources.bmpcallstackTop);
            m_ImageList.Images.Add("bmpcallstackselect", Properties.Resources.bmpcallstackselect);
            m_ListView.SmallImageList = m_ImageList;
            m_ListView.LargeImageList = m_ImageList;

            // init tooltip
            m_ListView.ShowItemToolTips = true;
        }

        #endregion // Constructor and Dtor

        #region Public properties and methods

        public void AddOneItem(CallStackArg item)
        {
            // The first column holds only the icon, so the item text is empty and the name goes
            // into the second column as a subitem.
            ListViewItem listItem = new ListViewItem("");
            listItem.SubItems.Add(item.itemString);
            // The double-click handler unboxes this Tag back to IntPtr, so it must always be a
            // device pointer.
            listItem.Tag = item.devicePoint;
            m_ListView.Items.Add(listItem);
            // If the active entry is row 0, the setter gives it no arrow and clears the tracking
            // instead, because row 0 already carries the top image.
            if (item.isActive)
            {
                LastSelectItem = listItem;
            }
        }

        public void ClearAll()
        {
            m_ListView.Items.Clear();
        }

        /// <summary>
        /// Only row 0 is touched; on an empty list nothing happens.
        /// </summary>
        public void SetItemIcon()
        {
            if (m_ListView.Items.Count > 0)
            {
                m_ListView.Items[0].ImageIndex = (int)ImageIndex.TopImage;
            }
        }

        #endregion // Public properties and methods

        #region Event handlers

        /// <summary>
        /// ListView resize handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListView_Resize(object sender, EventArgs e)
        {
            // Keeps the icon column exactly one image wide (16 pixels from the designer) after
            // each resize, overriding the designer width of 97.
            m_ListView.Columns[0].Width = m_ImageList.ImageSize.Width;
        }

        /// <summary>
        /// Let user double  click list selection to browse sub program.
        /// </summary>
        /// <param name="sender">ListView control</param>
        /// <param name="e">mouse event arg</param>
        private void ListView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click that lands on no selected row does nothing.
            if (m_ListView.SelectedItems.Count <= 0)
            {
                return;
            }
            IntPtr devicePoint = (IntPtr)m_ListView.SelectedItems[0].Tag;
            if (SelectElement != null)
            {
                // The event argument carries an empty string and isActive false; only the device
                // point matters to the receiver.
                SelectElement(sender, new CallStackArg(string.Empty, devicePoint, false));
            }
            // The arrow moves only after subscribers have handled the selection.
            LastSelectItem = m_ListView.SelectedItems[0];
        }

        /// <summary>
        /// Disable user resizing column zero width
        /// </summary>
        /// <param name="sender">ListView</param>
        /// <param name="e">ColumnWidthChanging event arg</param>
        private void ListView_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            // Together with ListView_Resize, this lets the icon column width change only from
            // code, never by dragging.
            if (e.ColumnIndex == 0)
            {
                e.Cancel = true;
                e.NewWidth = m_ListView.Columns[e.ColumnIndex].Width;
            }
        }

        #endregion // Event handlers

        #region private methods and properties

        // Set image of last select item.
        private ListViewItem LastSelectItem
        {
            // Example with rows A (row 0), B and C: selecting C clears any old arrow and marks C;
            // selecting A then clears C's arrow and leaves the tracking null. Row 0 is never
            // tracked, so its top image is never cleared here.
            set
            {
                // remove arrow image from the last select item
                if (m_lastSelectItem != null)
                    m_lastSelectItem.ImageIndex = -1;

                // No need to set the arrow image if the item is first item.
                if (m_ListView.Items[0] == value)
                {
                    m_lastSelectItem = null;
                    return;
                }
                // set current select item
                m_lastSelectItem = value;
                m_lastSelectItem.ImageIndex = (int)ImageIndex.SelectedImage;
            }
        }
        #endregion // private methods and properties

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView m_ListView;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ImageList m_ImageList;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_ListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.m_ImageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // m_ListView
            // 
            this.m_ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.m_ListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ListView.FullRowSelect = true;
            this.m_ListView.GridLines = true;
            this.m_ListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.m_ListView.Location = new System.Drawing.Point(0, 0);
            this.m_ListView.MultiSelect = false;
            this.m_ListView.Name = "m_ListView";
            this.m_ListView.Size = new System.Drawing.Size(698, 150);
            this.m_ListView.TabIndex = 0;
            this.m_ListView.UseCompatibleStateImageBehavior = false;
            this.m_ListView.View = System.Windows.Forms.View.Details;
            this.m_ListView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ListView_MouseDoubleClick);
            this.m_ListView.Resize += new System.EventHandler(this.ListView_Resize);
            this.m_ListView.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.ListView_ColumnWidthChanging);
            this.m_ListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_ListView_KeyDown);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = " ";
            this.columnHeader1.Width = 97;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Name";
            this.columnHeader2.Width = 595;
            // 
            // m_ImageList
            // 
            this.m_ImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.m_ImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.m_ImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // CallStackWindowControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_ListView);
            this.Name = "CallStackWindowControl";
            this.Size = new System.Drawing.Size(698, 150);
            this.ResumeLayout(false);

        }
        #endregion
        #region private methods
        /// <summary>
        /// This handler is wired to the list's KeyDown event in InitializeComponent.
        /// </summary>
        private void m_ListView_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.F1) && (RequireHelp != null))
            {
                RequireHelp(this, EventArgs.Empty);
            }
        }
        #endregion // private methods
    }
}
