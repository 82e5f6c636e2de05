/*
 * Lets the user choose ActiveX automation type libraries by moving entries from a list of
 * registered servers to a list of selected ones, while native veerun code holds the underlying
 * data. ShowDialog binds a native dialog object to a GC handle for this form and asks native code
 * to initialise the items; the IActiveXAutomationView methods place entries into the two lists.
 * Selecting an entry fills the detail labels, Browse loads a library file and moves it to the
 * selected list, and OK hands every selected library back to native code. Closing frees the native
 * object and the handle, so the native calls belong between ShowDialog and closing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;

using Agilent.Vee.VeerunInterop;
using Agilent.Vee.Ide;
using Agilent.Vee.Ide.Utilities;

namespace Agilent.Vee.Ide.Dialogs
{
    public sealed partial class ActiveXAutomationDialog : Form, IActiveXAutomationView
    {
        /// <summary>
        /// Help topic shown both for the Help button and for F1.
        /// </summary>
        private const string c_helpTopic = "Actvx_Auto_Ref";
        /// <summary>
        /// Handle to this form, allocated in the constructor and freed on closing; its IntPtr form
        /// is what ShowDialog gives the native dialog.
        /// </summary>
        private GCHandle m_gcHandle;
        /// <summary>
        /// Native dialog object returned by activeXAutomationAssignDialog; every later native call
        /// takes it, and FormClosing frees it.
        /// </summary>
        private IntPtr m_objcClass;
        private ExtendedListView m_availableItemsListView;
        private ExtendedListView m_selectedItemsListView;
        /// <summary>
        /// Whichever list last had a selection; focus is returned here after Browse and whenever
        /// the form is activated.
        /// </summary>
        private ListView m_activeListView;

        /// <summary>
        /// Cursor saved at construction so the OK handler can restore it after showing the wait
        /// cursor.
        /// </summary>
        private Cursor m_cursor;

        public ActiveXAutomationDialog()
        {
            InitializeComponent();
            InitializeCustomControl();

            this.MinimumSize = new Size(400, 400);
            m_gcHandle = GCHandle.Alloc(this);

            m_cursor = this.Cursor;
        }

        private void InitializeCustomControl()
        {
            m_availableItemsListView = m_modernListViewControl.AvailableItemsListView;
            m_selectedItemsListView = m_modernListViewControl.SelectedItemsListView;
            m_modernListViewControl.AvailableItemsHeaderLabel.Text = Properties.Resources.ActiveXAutomation_RegisteredServer;
            m_modernListViewControl.SelectedItemsHeaderLabel.Text = Properties.Resources.ActiveXAutomation_SelectedServer;

            m_availableItemsListView.SelectedIndexChanged += new System.EventHandler(ListView_SelectedIndexChanged);
            m_selectedItemsListView.SelectedIndexChanged += new System.EventHandler(ListView_SelectedIndexChanged);

            m_activeListView = m_availableItemsListView;
        }

        void IActiveXAutomationView.ClearReferencesItem()
        {
            m_availableItemsListView.Items.Clear();
            m_selectedItemsListView.Items.Clear();
        }

        void IActiveXAutomationView.AddReferenceItem(string name, string location, string language, string clsid, IntPtr typeLibInfo)
        {
            // An entry with no name is labelled by the file name of its location with a leading
            // space, so a location ending in lib.dll shows as " lib.dll".
            if (string.IsNullOrEmpty(name))
            {
                FileInfo fileInfo = new FileInfo(location);
                if (fileInfo != null)
                {
                    name = " " + fileInfo.Name;
                }
            }

            // New entries always go to the available list; SetReferenceCheckState moves them
            // later.
            ExtendedListViewItem listViewItem = new ExtendedListViewItem(name, location, language, clsid, typeLibInfo);
            m_availableItemsListView.Items.Add(listViewItem);
        }

        void IActiveXAutomationView.SetReferenceCheckState(string clsid)
        {
            // Moves a matching entry from the available list to the selected list, adding it only
            // if that CLSID is not already selected; an unknown CLSID changes nothing.
            ExtendedListViewItem listViewItem = SearchItem(m_availableItemsListView, clsid);
            if (listViewItem != null)
            {
                listViewItem.Remove();
                if (SearchItem(m_selectedItemsListView, clsid) == null)
                {
                    m_selectedItemsListView.Items.Add(listViewItem);
                }
            }
        }

        public void ShowDialog()
        {
            // The native object must be assigned before activeXAutomationInitItem and before any
            // button handler runs, since all of them pass m_objcClass.
            m_objcClass = VeerunNativeMethods.activeXAutomationAssignDialog(m_objcClass, GCHandle.ToIntPtr(m_gcHandle));
            VeerunNativeMethods.activeXAutomationInitItem(m_objcClass);

            int debugLevel = VeerunNativeMethods.getDebugLevel();
            SetControlWithDebugLevel(debugLevel);

            // Clears the detail labels so no stale details show when the dialog opens.
            m_locationText.Text = string.Empty;
            m_clsidText.Text = string.Empty;
            m_languageText.Text = string.Empty;

            base.ShowDialog();
        }

        private void SetControlWithDebugLevel(int debugLevel)
        {
            // expand is the DPI scale relative to 96, so at 144 DPI it is 1.5.
            Graphics g = this.CreateGraphics();
            double expand = g.DpiX / 96f;
            g.Dispose();

            // Both detail rows are made visible whatever the debug level; only the group box
            // height depends on it.
            m_languageLabel.Visible = m_languageText.Visible = true;   
            m_clsidLabel.Visible = m_clsidText.Visible = true;

            // At 144 DPI a positive debug level gives 85 * 1.5 = 127.5, which Convert.ToInt32
            // rounds to 128; level 0 or below gives 35 * 1.5 = 52.5, rounded to 52.
            m_itemDetailsGroupBox.Height = Convert.ToInt32((debugLevel > 0 ? 85 : 35) * expand);
        }

        private static ExtendedListViewItem SearchItem(ListView itemSources, string clsid)
        {
            // Linear scan returning the first entry with an equal CLSID, or null when none
            // matches.
            foreach (ExtendedListViewItem lvItem in itemSources.Items)
            {
                if (lvItem.CLSID == clsid)
                {
                    return lvItem;
                }
            }

            return null;
        }

        private void ListView_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ListView lv = sender as ListView;
            // The event also fires when a selection is cleared, so an empty selection leaves the
            // detail labels as they are.
            if (lv.SelectedItems.Count == 0)
            {
                return;
            }

            ExtendedListViewItem lvItem = lv.SelectedItems[0] as ExtendedListViewItem;
            m_itemDetailsGroupBox.Text = lvItem.Text;
            m_locationText.Text = lvItem.Location;
            m_languageText.Text = lvItem.Language;
            m_clsidText.Text = lvItem.CLSID;

            // Remembers which list the item belongs to so later focus goes back there.
            m_activeListView = lvItem.ListView;
            lvItem.Focused = true;
        }

        private void m_okButton_Click(object sender, EventArgs e)
        {
            IntPtr typelibList = IntPtr.Zero;
            IntPtr typelibListPtr = IntPtr.Zero;

            this.Cursor = Cursors.WaitCursor;

            // Each call receives the pointer the previous call returned, chaining the selected
            // libraries in list order; typelibList keeps what the last call wrote out, or stays
            // IntPtr.Zero when nothing is selected.
            foreach (ExtendedListViewItem lvItem in m_selectedItemsListView.Items)
            {
                typelibListPtr = VeerunNativeMethods.activeXConstructList(m_objcClass, lvItem.TypeLibInfo, out typelibList, typelibListPtr);
            }

            VeerunNativeMethods.activeXAutomationApplyChange(m_objcClass, typelibList);

            this.Cursor = m_cursor;

            // Closing raises FormClosing, which releases the native object and the handle.
            this.Close();
        }

        private delegate void DialogEventDelegate(object sender, System.ComponentModel.CancelEventArgs e);

        private void m_browseButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = Properties.Resources.ActiveXAutomation_FileFilter;
            dlg.Title = Properties.Resources.ActiveXAutomation_FileDialogCaption;

            // A cancelled file dialog only returns focus to the active list.
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                this.ActiveControl = m_activeListView;
                return;
            }

            IntPtr typelibInfo;
            string clsid;

            typelibInfo = VeerunNativeMethods.activeXAutomationBrowseDLL(m_objcClass, dlg.FileName, out clsid);
            // A zero result means native code returned no type library for the file; an error box
            // names the file and the lists stay unchanged.
            if (typelibInfo == IntPtr.Zero)
            {
                string message = string.Format(Properties.Resources.ActiveXAutomation_FileOpenWarning, dlg.FileName);
                MessageBox.Show(message, Properties.Resources.MainForm_OpenFileRunningWarning, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.ActiveControl = m_activeListView;
                return;
            }

            // The CLSID is read again from the type library, replacing the value the browse call
            // wrote out.
            clsid = VeerunNativeMethods.activeXAutomationGetLibClsid(m_objcClass, typelibInfo);

            ExtendedListViewItem lvItem = SearchItem(m_availableItemsListView, clsid );
            // If the library is not listed yet, native code is asked to add it, and the available
            // list is searched again for the entry that call is expected to create.
            if (lvItem == null)
            {
                VeerunNativeMethods.activeXAutomationAddListViewItem(m_objcClass, typelibInfo);
                lvItem = SearchItem(m_availableItemsListView, clsid);
            }

            // As in SetReferenceCheckState, the entry leaves the available list and joins the
            // selected list only when that CLSID is not there yet.
            lvItem.Remove();
            if (SearchItem(m_selectedItemsListView, clsid) == null)
            {
                m_selectedItemsListView.Items.Add(lvItem);
            }
            m_modernListViewControl.SelectedListViewColumnHeader.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);

            this.ActiveControl = m_activeListView;
        }

        private void ActiveXAutomationDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Releases the native dialog object and then the GC handle that ShowDialog passed to
            // it.
            VeerunNativeMethods.activeXAutomationFreeDialog(m_objcClass);
            m_gcHandle.Free();
        }

        private void ActiveXAutomationDialog_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set in the designer, so these keys reach the form even while a list
            // has focus; F1 runs the same handler as the Help button.
            if (e.KeyCode == Keys.F1)
            {
                this.Invoke(new DialogEventDelegate(HandleHelpButtonClicked), sender, new System.ComponentModel.CancelEventArgs());
            }
            else if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        private void ActiveXAutomationDialog_Activated(object sender, EventArgs e)
        {
            // Refits both columns to their content each time the form is activated.
            m_modernListViewControl.AvailableListViewColumnHeader.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
            m_modernListViewControl.SelectedListViewColumnHeader.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);

            // Focus returns to the last active list; its focused item, or else its top item, is
            // selected, and an empty list selects nothing.
            ListViewItem focusedItem = m_activeListView.FocusedItem;
            this.ActiveControl = m_activeListView;

            if (focusedItem == null)
            {
                focusedItem = m_activeListView.TopItem;
            }

            if (focusedItem != null)
            {
                focusedItem.Selected = true;
            }
        }

        private void HandleHelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            VeerunNativeMethods.showHelp(c_helpTopic);
            // Cancelling the event stops the form from entering its default context help mode
            // after the topic is shown.
            e.Cancel = true;
        }
    }
}
