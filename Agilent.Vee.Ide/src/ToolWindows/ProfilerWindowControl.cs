/*
 * Shows profiler results in a toolbar-and-list-view panel and turns user actions into events for
 * whatever object drives the IProfilerWindowView interface. Toolbar clicks, column clicks,
 * double-clicks and F1 raise the public events, while the driver pushes rows back in through
 * AddProfilerItem, restores the selection with HighlightSelectedItem and resets the toolbar with
 * UpdateProfiler. The save file name is shared state: Initialize picks a default, the options
 * dialog can replace it, and Save and OptionsChanged pass it on. Button click handlers and images
 * are wired only when the control first becomes visible, so Initialize runs lazily rather than in
 * the constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.Services;
using System.IO;

namespace Agilent.Vee.Ide.ToolWindows
{
    public class ProfilerWindowControl : UserControl, IProfilerWindowView
    {
        #region Events

        /// <summary>
        /// Start and Stop are raised between toolbar state changes, so Start is already disabled
        /// while subscribers run.
        /// </summary>
        public event EventHandler StartButtonClicked;
        public event EventHandler StopButtonClicked;
        public event EventHandler ClearButtonClicked;
        public event EventHandler RefreshButtonClicked;
        /// <summary>
        /// The argument carries the current save file name rather than asking the subscriber to
        /// pick one.
        /// </summary>
        public event EventHandler<StringEventArgs> SaveButtonClicked;
        public event EventHandler<ProfilerOptionsChangedEventArgs> OptionsChanged;
        public event EventHandler HelpButtonClicked;
        /// <summary>
        /// The argument is the list index of the first selected row at double-click time.
        /// </summary>
        public event EventHandler<IntEventArgs> ItemDoubleClicked;
        /// <summary>
        /// The argument is the zero-based index of the clicked column header.
        /// </summary>
        public event EventHandler<IntEventArgs> ColumnClicked;

        #endregion Events

        #region Constructors

        public ProfilerWindowControl()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Internal Methods

        /// <summary>
        /// Runs once, on the first VisibleChanged where the control is visible, and picks the
        /// default save path before wiring handlers. With a personal folder at a drive root such as
        /// C:\ the root already ends in a separator, so the name is appended directly; otherwise a
        /// VEE Programs subfolder is used when it exists, else the personal folder itself.
        /// </summary>
        private void Initialize()
        {
            string PersonalFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (PersonalFolderPath.Equals(Path.GetPathRoot(PersonalFolderPath)))
            {
                PersonalFolderPath += "profile.dat";
            }
            else
            {
                if (Directory.Exists(PersonalFolderPath + @"\VEE Programs"))
                {
                    PersonalFolderPath += @"\VEE Programs\profile.dat";
                }
                else
                {
                    PersonalFolderPath += @"\profile.dat";
                }
            }

            m_profilerResultsSaveFileName = PersonalFolderPath;

            // set up UFProfile-related event handling
            this.m_buttonStartProfiler.Click += new System.EventHandler(this.m_buttonStartProfiler_Click);
            this.m_buttonStopProfiler.Click += new System.EventHandler(this.m_buttonStopProfiler_Click);
            this.m_buttonClearProfiler.Click += new System.EventHandler(this.m_buttonClearProfiler_Click);
            this.m_buttonRefreshProfiler.Click += new System.EventHandler(this.m_buttonRefreshProfiler_Click);
            this.m_buttonSaveProfiler.Click += new System.EventHandler(this.m_buttonSaveProfiler_Click);
            this.m_buttonOptionsProfiler.Click += new System.EventHandler(this.m_buttonOptionsProfiler_Click);
            this.m_buttonHelpProfiler.Click += new System.EventHandler(this.m_buttonHelpProfiler_Click);

            // populate the m_ProfilerImageList
            this.m_ProfilerImageList.Images.Add("bmpNoneMatchUFIconKey", Resources.bmpNoneMatchUFIcon);
            this.m_ProfilerImageList.Images.Add("bmpUserFunctionKey", Resources.bmpPEMethod);
            this.m_ProfilerImageList.Images.Add("bmpPrivateUserFunctionKey", Resources.bmpPrivateUF);
            this.m_ProfilerImageList.Images.Add("bmpSecuredUserFunctionKey", Resources.bmpSecuredUF);
            this.m_ProfilerImageList.Images.Add("bmpEventHandlerKey", Resources.bmpEventHandler);
            this.m_ProfilerImageList.Images.Add("bmpPrivateEventHandlerKey", Resources.bmpEventHandlerPrivate);
            this.m_ProfilerImageList.Images.Add("bmpUserObjectKey", Resources.bmpUO);
            this.m_ProfilerImageList.Images.Add("bmpThreadObjectKey", Resources.bmpThreadObject);
            this.m_ProfilerImageList.Images.Add("bmpThreadObjectKey", Resources.bmpMain);
            
            // attach the profiler listview to the m_ProfilerImageList
            this.m_listViewProfiler.SmallImageList = m_ProfilerImageList;

            m_initialized = true;
        }

        /// <summary>
        /// Adds a single item to the profiler listview
        /// </summary>
        /// <param name="data">string to be added</param>
        /// <param name="row">row to add string to</param>
        /// <param name="column">column to add string to</param>
        /// <param name="image">associated image</param>
        /// <param name="tagUF">UFMethod or Frame associated with listview item</param>
        void IProfilerWindowView.AddProfilerItem(string data, int row, int column, int image, IntPtr tagUF)
        {
            // Saves the selected row's tag before any clearing, so HighlightSelectedItem can find
            // the same item once the list is rebuilt.
            if (m_listViewProfiler.SelectedItems.Count > 0)
                m_ptrSelectedItem = (IntPtr)m_listViewProfiler.SelectedItems[0].Tag;

            if ((-1 == image) && (null != m_listViewProfiler.Items))
            {
                m_listViewProfiler.Items.Clear();
                return;
            }

            ListViewItem rowItem = new ListViewItem(data);
            if (0 < column)
            {
                m_listViewProfiler.Items[row].SubItems.Add(data);
            }
            else
            {
                if (-1 != image)
                {
                    rowItem.ImageIndex = image;
                }
                if (0 == row)
                {
                    if (0 < m_listViewProfiler.Items.Count)
                        m_listViewProfiler.Items.Clear();
                }
                // The tag holds the native pointer that the saved selection is later compared
                // against.
                rowItem.Tag = tagUF;
                m_listViewProfiler.Items.Add(rowItem);
            }
        }

        /// <summary>
        /// Deletes a single item from the profiler listview
        /// </summary>
        /// <param name="itemTag">index of the item to be removed</param>
        void IProfilerWindowView.DeleteProfilerItem(int itemTag)
        {
            // The argument is a list position, not a tag value, and an index out of range makes
            // RemoveAt throw.
            m_listViewProfiler.Items.RemoveAt(itemTag);
        }

        /// <summary>
        /// Puts the toolbar back in its idle state (Start on, Stop off) and re-sends the current
        /// dialog options. Reading ProfilerOptionsDialog here creates the dialog if it does not
        /// exist yet.
        /// </summary>
        void IProfilerWindowView.UpdateProfiler()
        {
            m_buttonStartProfiler.Enabled = true;
            m_buttonStopProfiler.Enabled = false;

            EventHandler<ProfilerOptionsChangedEventArgs> optionsChanged = this.OptionsChanged;
            this.ProfilerOptionsDialog.ProfileName = this.m_profilerResultsSaveFileName;
            if (optionsChanged != null)
                optionsChanged(this, new ProfilerOptionsChangedEventArgs(this.ProfilerOptionsDialog.DigitsPerTime,
                                                                           this.ProfilerOptionsDialog.DigitsTime,
                                                                           this.ProfilerOptionsDialog.ShowZeroExecution,
                                                                           this.ProfilerOptionsDialog.OverwriteData,
                                                                           this.ProfilerOptionsDialog.CommaDelimited));
        }

        /// <summary>
        /// Uses the tag saved by AddProfilerItem to select, scroll to and focus the matching row
        /// after a rebuild. The saved tag is reset to IntPtr.Zero only on a match, so a tag that is
        /// no longer in the list stays pending for the next call.
        /// </summary>
        void IProfilerWindowView.HighlightSelectedItem()
        {
            if (m_ptrSelectedItem != IntPtr.Zero)
            {
                for (int cnt = 0; cnt < m_listViewProfiler.Items.Count; ++cnt)
                {
                    if (m_ptrSelectedItem == (IntPtr)m_listViewProfiler.Items[cnt].Tag)
                    {
                        m_listViewProfiler.Items[cnt].Selected = true;
                        m_listViewProfiler.EnsureVisible(cnt);
                        if (!this.m_listViewProfiler.Focused)
                            this.m_listViewProfiler.Focus();
                        m_listViewProfiler.Items[cnt].Focused = true;
                        m_ptrSelectedItem = IntPtr.Zero;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Encapsulate actions for the start toolbar button clicked event
        /// </summary>
        private void m_buttonStartProfiler_Click(object sender, EventArgs e)
        {
            // Start is disabled before subscribers run and Stop is enabled only after they return,
            // so the two buttons swap state around the event.
            m_buttonStartProfiler.Enabled = false;
            EventHandler handler = this.StartButtonClicked;
            if (handler != null)
                handler(sender, e);
            m_buttonStopProfiler.Enabled = true;
            if (!this.m_listViewProfiler.Focused)
                this.m_listViewProfiler.Focus();
        }

        /// <summary>
        /// Encapsulate actions for the stop toolbar button clicked event
        /// </summary>
        private void m_buttonStopProfiler_Click(object sender, EventArgs e)
        {
            // The mirror of the Start handler: Stop goes off before the event and Start comes back
            // on after it.
            m_buttonStopProfiler.Enabled = false;
            EventHandler handler = this.StopButtonClicked;
            if (handler != null)
                handler(sender, e);
            m_buttonStartProfiler.Enabled = true;
            if (!this.m_listViewProfiler.Focused)
                this.m_listViewProfiler.Focus();
        }

        /// <summary>
        /// Encapsulate actions for the clear toolbar button clicked event
        /// </summary>
        private void m_buttonClearProfiler_Click(object sender, EventArgs e)
        {
            EventHandler handler = this.ClearButtonClicked;
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Encapsulate actions for the refresh toolbar button clicked event
        /// </summary>
        private void m_buttonRefreshProfiler_Click(object sender, EventArgs e)
        {
            EventHandler handler = this.RefreshButtonClicked;
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Encapsulate actions for the save toolbar button clicked event
        /// </summary>
        private void m_buttonSaveProfiler_Click(object sender, EventArgs e)
        {
            // Sends the current save path, which may be the Initialize default or a name chosen
            // through the options dialog.
            EventHandler<StringEventArgs> handler = this.SaveButtonClicked;
            if (handler != null) 
                handler(sender, new StringEventArgs(m_profilerResultsSaveFileName));
            if (!this.m_listViewProfiler.Focused)
                this.m_listViewProfiler.Focus();
        }

        /// <summary>
        /// Encapsulate actions for the options toolbar button clicked event.
        /// This event shows the Profiler options control window, and applies any changes if the DialogResult=OK.
        /// </summary>
        private void m_buttonOptionsProfiler_Click(object sender, EventArgs e)
        {
            // Shows the options dialog at the cursor, seeded with the current save path. Only an
            // OK result copies the dialog's profile name back and raises OptionsChanged; Cancel
            // leaves the path and listeners unchanged.
            EventHandler<ProfilerOptionsChangedEventArgs> optionsChanged = this.OptionsChanged;

            this.ProfilerOptionsDialog.Location = Cursor.Position;
            this.ProfilerOptionsDialog.ProfileName = this.m_profilerResultsSaveFileName;

            // ShowDialog is modal, so the code below runs only after the user closes the dialog.
            DialogResult result = this.ProfilerOptionsDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                m_profilerResultsSaveFileName = this.ProfilerOptionsDialog.ProfileName;
                if (optionsChanged != null)
                    optionsChanged(sender, new ProfilerOptionsChangedEventArgs(this.ProfilerOptionsDialog.DigitsPerTime,
                                                                               this.ProfilerOptionsDialog.DigitsTime,
                                                                               this.ProfilerOptionsDialog.ShowZeroExecution,
                                                                               this.ProfilerOptionsDialog.OverwriteData,
                                                                               this.ProfilerOptionsDialog.CommaDelimited));

                if (!this.m_listViewProfiler.Focused)
                    this.m_listViewProfiler.Focus();
            }

            if (!this.m_listViewProfiler.Focused)
                this.m_listViewProfiler.Focus();
        }

        /// <summary>
        /// Encapsulate actions for the help toolbar button clicked event
        /// </summary>
        private void m_buttonHelpProfiler_Click(object sender, EventArgs e)
        {
            EventHandler handler = this.HelpButtonClicked;
            if (handler != null)
                handler(sender, e);
            if (!this.m_listViewProfiler.Focus())
                this.m_listViewProfiler.Focus();
        }

        /// <summary>
        /// Encapsulate actions for control visibility updates
        /// </summary>
        private void ProfilerWindowControl_VisibleChanged(object sender, EventArgs e)
        {
            // Visibility can toggle many times, and the flag makes Initialize run only on the
            // first visible transition.
            if (this.Visible && !m_initialized)
                Initialize();
        }

        /// <summary>
        /// Encapsulate actions for the m_listViewProfiler column clicked event
        /// </summary>
        private void m_ListViewProfiler_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            EventHandler<IntEventArgs> handler = this.ColumnClicked;
            if (handler != null)
                handler(sender, new IntEventArgs(e.Column));
        }

        /// <summary>
        /// Encapsulate actions for the m_listViewProfiler double-clicked event
        /// </summary>
        private void m_ListViewProfiler_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // With MultiSelect off there is at most one selected row, and a double-click on empty
            // space with nothing selected raises nothing.
            if (m_listViewProfiler.SelectedItems.Count > 0)
            {
                EventHandler<IntEventArgs> handler = this.ItemDoubleClicked;
                if (handler != null)
                    handler(sender, new IntEventArgs(m_listViewProfiler.SelectedItems[0].Index));
            }
        }

        /// <summary>
        /// Encapsulate actions for the keydown events on the listview
        /// </summary>
        private void m_listViewProfiler_KeyDown(object sender, KeyEventArgs e)
        {
            // PerformClick goes through the Help button's Click handler, so F1 raises
            // HelpButtonClicked just as a toolbar click does.
            if (e.KeyCode == Keys.F1)
            {
                // show the profiler help topic
                m_buttonHelpProfiler.PerformClick();
            }
        }

        #endregion Internal Methods

        #region Internal Properties

        /// <summary>
        /// The dialog is created on first use with whatever save path is set at that moment. Later
        /// accesses reuse it, so dialog settings persist between openings, and callers set
        /// ProfileName explicitly before each use.
        /// </summary>
        private ProfilerOptionsControl ProfilerOptionsDialog
        {
            get
            {
                if (m_profilerOptionsDialog == null)
                    m_profilerOptionsDialog = new ProfilerOptionsControl(this.m_profilerResultsSaveFileName);
                return m_profilerOptionsDialog;
            }
        }

        #endregion Internal Properties

        #region Protected Methods

        /// <summary>
        /// Disposing the components container also disposes the image list, since the image list
        /// was created with this container.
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

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Builds the layout: a table panel holding the toolbar in row 0 and a details-view list
        /// view in row 1. Text, sizes and some images come from the resource file. Only the list
        /// view's mouse, column and key events are wired here; toolbar clicks are wired in
        /// Initialize.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfilerWindowControl));
            this.m_listViewProfiler = new System.Windows.Forms.ListView();
            this.columnHeader_Profiler_Name = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Profiler_Executions = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Profiler_TimeRatio = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Profiler_Time = new System.Windows.Forms.ColumnHeader();
            this.m_ProfilerImageList = new System.Windows.Forms.ImageList(this.components);
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_toolStrip = new System.Windows.Forms.ToolStrip();
            this.m_buttonStartProfiler = new System.Windows.Forms.ToolStripButton();
            this.m_buttonStopProfiler = new System.Windows.Forms.ToolStripButton();
            this.m_buttonClearProfiler = new System.Windows.Forms.ToolStripButton();
            this.m_buttonRefreshProfiler = new System.Windows.Forms.ToolStripButton();
            this.m_separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_buttonSaveProfiler = new System.Windows.Forms.ToolStripButton();
            this.m_buttonOptionsProfiler = new System.Windows.Forms.ToolStripButton();
            this.m_buttonHelpProfiler = new System.Windows.Forms.ToolStripButton();
            this.m_separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tableLayoutPanel.SuspendLayout();
            this.m_toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_listViewProfiler
            // 
            this.m_listViewProfiler.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_Profiler_Name,
            this.columnHeader_Profiler_Executions,
            this.columnHeader_Profiler_TimeRatio,
            this.columnHeader_Profiler_Time});
            resources.ApplyResources(this.m_listViewProfiler, "m_listViewProfiler");
            this.m_listViewProfiler.FullRowSelect = true;
            this.m_listViewProfiler.GridLines = true;
            this.m_listViewProfiler.HideSelection = false;
            this.m_listViewProfiler.MultiSelect = false;
            this.m_listViewProfiler.Name = "m_listViewProfiler";
            this.m_listViewProfiler.UseCompatibleStateImageBehavior = false;
            this.m_listViewProfiler.View = System.Windows.Forms.View.Details;
            this.m_listViewProfiler.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.m_ListViewProfiler_MouseDoubleClick);
            this.m_listViewProfiler.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.m_ListViewProfiler_ColumnClick);
            this.m_listViewProfiler.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_listViewProfiler_KeyDown);
            // 
            // columnHeader_Profiler_Name
            // 
            resources.ApplyResources(this.columnHeader_Profiler_Name, "columnHeader_Profiler_Name");
            // 
            // columnHeader_Profiler_Executions
            // 
            resources.ApplyResources(this.columnHeader_Profiler_Executions, "columnHeader_Profiler_Executions");
            // 
            // columnHeader_Profiler_TimeRatio
            // 
            resources.ApplyResources(this.columnHeader_Profiler_TimeRatio, "columnHeader_Profiler_TimeRatio");
            // 
            // columnHeader_Profiler_Time
            // 
            resources.ApplyResources(this.columnHeader_Profiler_Time, "columnHeader_Profiler_Time");
            // 
            // m_ProfilerImageList
            // 
            this.m_ProfilerImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            resources.ApplyResources(this.m_ProfilerImageList, "m_ProfilerImageList");
            this.m_ProfilerImageList.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // m_tableLayoutPanel
            // 
            resources.ApplyResources(this.m_tableLayoutPanel, "m_tableLayoutPanel");
            this.m_tableLayoutPanel.Controls.Add(this.m_listViewProfiler, 0, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_toolStrip, 0, 0);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            // 
            // m_toolStrip
            // 
            this.m_toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_buttonStartProfiler,
            this.m_buttonStopProfiler,
            this.m_buttonClearProfiler,
            this.m_buttonRefreshProfiler,
            this.m_separator1,
            this.m_buttonSaveProfiler,
            this.m_buttonOptionsProfiler,
            this.m_buttonHelpProfiler,
            this.m_separator2});
            resources.ApplyResources(this.m_toolStrip, "m_toolStrip");
            this.m_toolStrip.Name = "m_toolStrip";
            // 
            // m_buttonStartProfiler
            // 
            this.m_buttonStartProfiler.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_buttonStartProfiler.Image = global::Agilent.Vee.Ide.Properties.Resources.bmpDebugRun;
            resources.ApplyResources(this.m_buttonStartProfiler, "m_buttonStartProfiler");
            this.m_buttonStartProfiler.Name = "m_buttonStartProfiler";
            // 
            // m_buttonStopProfiler
            // 
            this.m_buttonStopProfiler.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_buttonStopProfiler, "m_buttonStopProfiler");
            this.m_buttonStopProfiler.Image = global::Agilent.Vee.Ide.Properties.Resources.bmpDebugStop;
            this.m_buttonStopProfiler.Name = "m_buttonStopProfiler";
            // 
            // m_buttonClearProfiler
            // 
            this.m_buttonClearProfiler.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_buttonClearProfiler.Image = global::Agilent.Vee.Ide.Properties.Resources.bmpFindClear;
            resources.ApplyResources(this.m_buttonClearProfiler, "m_buttonClearProfiler");
            this.m_buttonClearProfiler.Name = "m_buttonClearProfiler";
            // 
            // m_buttonRefreshProfiler
            // 
            this.m_buttonRefreshProfiler.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_buttonRefreshProfiler.Image = global::Agilent.Vee.Ide.Properties.Resources.bmpRefreshProfilerView;
            resources.ApplyResources(this.m_buttonRefreshProfiler, "m_buttonRefreshProfiler");
            this.m_buttonRefreshProfiler.Name = "m_buttonRefreshProfiler";
            // 
            // m_separator1
            // 
            this.m_separator1.Name = "m_separator1";
            resources.ApplyResources(this.m_separator1, "m_separator1");
            // 
            // m_buttonSaveProfiler
            // 
            this.m_buttonSaveProfiler.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_buttonSaveProfiler, "m_buttonSaveProfiler");
            this.m_buttonSaveProfiler.Name = "m_buttonSaveProfiler";
            // 
            // m_buttonOptionsProfiler
            // 
            this.m_buttonOptionsProfiler.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_buttonOptionsProfiler, "m_buttonOptionsProfiler");
            this.m_buttonOptionsProfiler.Name = "m_buttonOptionsProfiler";
            // 
            // m_buttonHelpProfiler
            // 
            this.m_buttonHelpProfiler.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_buttonHelpProfiler.Image = global::Agilent.Vee.Ide.Properties.Resources.bmpHelpContents;
            resources.ApplyResources(this.m_buttonHelpProfiler, "m_buttonHelpProfiler");
            this.m_buttonHelpProfiler.Name = "m_buttonHelpProfiler";
            // 
            // m_separator2
            // 
            this.m_separator2.Name = "m_separator2";
            resources.ApplyResources(this.m_separator2, "m_separator2");
            // 
            // ProfilerWindowControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_tableLayoutPanel);
            this.Name = "ProfilerWindowControl";
            this.VisibleChanged += new System.EventHandler(this.ProfilerWindowControl_VisibleChanged);
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            this.m_toolStrip.ResumeLayout(false);
            this.m_toolStrip.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion Private Methods

        #region Private Fields

        /// <summary>
        /// Default path set in Initialize; the options dialog replaces it when the user accepts the
        /// dialog.
        /// </summary>
        private string m_profilerResultsSaveFileName;
        private ProfilerOptionsControl m_profilerOptionsDialog;
        /// <summary>
        /// Tag of the row selected before the last rebuild; IntPtr.Zero means no selection to
        /// restore.
        /// </summary>
        private IntPtr m_ptrSelectedItem = IntPtr.Zero;
        /// <summary>
        /// Set at the end of Initialize to keep it from running again on later visibility changes.
        /// </summary>
        private bool m_initialized = false;

        private IContainer components;
        private ListView m_listViewProfiler;
        private ColumnHeader columnHeader_Profiler_Name;
        private ColumnHeader columnHeader_Profiler_Executions;
        private ColumnHeader columnHeader_Profiler_TimeRatio;
        private ColumnHeader columnHeader_Profiler_Time;
        private ImageList m_ProfilerImageList;
        private TableLayoutPanel m_tableLayoutPanel;
        private ToolStrip m_toolStrip;
        private ToolStripButton m_buttonStartProfiler;
        private ToolStripButton m_buttonStopProfiler;
        private ToolStripButton m_buttonClearProfiler;
        private ToolStripButton m_buttonRefreshProfiler;
        private ToolStripSeparator m_separator1;
        private ToolStripButton m_buttonSaveProfiler;
        private ToolStripButton m_buttonOptionsProfiler;
        private ToolStripButton m_buttonHelpProfiler;
        private ToolStripSeparator m_separator2;

        #endregion Private Fields

    }
}
