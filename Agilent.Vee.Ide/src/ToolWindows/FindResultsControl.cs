/*
 * Shows search results in a read-only, full-row-select grid under a toolbar of Previous, Next,
 * Find and Clear buttons and caption labels, and turns each user action into a public event for a
 * subscriber to handle. Data flows in only through write-only setters, with FindDataResults
 * rebinding the grid through the binding source. Previous and Next move the grid's current cell by
 * one row, which fires CurrentCellChanged and so UpdateFindButton, and then report the new row
 * index. Find and Clear raise UnHighlightLastFoundObject before their own event. Load arms a flag
 * so that the first Enter after it raises ControlFirstLoad once.
 */
namespace Agilent.Vee.Ide.ToolWindows
{
    using Agilent.Vee.Ide;
    using Agilent.Vee.Ide.Services;
    using Agilent.Vee.ObjectModel;
    using Agilent.Vee.Services;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Passive view for the find-results tool window. It raises events for every user action and
    /// keeps no search state of its own beyond the grid's selection.
    /// </summary>
    public class FindResultsControl : UserControl, IFindResultsView
    {
        /// <summary>
        /// Set by Load and cleared at the end of the next Enter, so it gates the one-shot
        /// ControlFirstLoad.
        /// </summary>
        private bool m_isFirstTime;
        private IContainer components;
        /// <summary>
        /// Sits between the results object and the grid. Its DataSource being null is what
        /// IsFindResultDataSourceNull reports.
        /// </summary>
        private BindingSource m_findResultBindingSource;
        /// <summary>
        /// Read-only with single full-row selection. Its current cell's row is the index reported
        /// to Previous, Next and double-click subscribers.
        /// </summary>
        private DataGridView m_findResultDataGridView;
        /// <summary>
        /// Bound to the Id property and sized to its cells, while the TextFound column fills the
        /// remaining width.
        /// </summary>
        private DataGridViewTextBoxColumn Id;
        private DataGridViewTextBoxColumn objectLocationDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn objectTitleDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn objectTypeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn textFoundDataGridViewTextBoxColumn;
        private TableLayoutPanel m_tableLayoutPanel;
        private ToolStrip m_toolStrip;
        /// <summary>
        /// The enabled state of Previous and Next is set in UpdateFindButton and nowhere else in
        /// this class.
        /// </summary>
        private ToolStripButton m_buttonFindPrevious;
        private ToolStripButton m_buttonFindNext;
        private ToolStripSeparator m_separator1;
        /// <summary>
        /// Enabled or disabled through IsFindButtonEnable. Clear has no matching setter and keeps
        /// its designer state.
        /// </summary>
        private ToolStripButton m_buttonFind;
        private ToolStripSeparator m_separator2;
        private ToolStripButton m_buttonClear;
        private ToolStripSeparator m_separator3;
        /// <summary>
        /// Find, scope and summary labels get their text from the FindName, FindScope and
        /// FindSummary setters. The advance label is right-aligned on the strip.
        /// </summary>
        private ToolStripLabel m_labelFind;
        private ToolStripLabel m_labelScope;
        private ToolStripSeparator m_separator4;
        private ToolStripLabel m_labelSummary;
        private ToolStripLabel m_labelAdvance;

        #region Constructor

        /// <summary>
        /// Handlers are attached after InitializeComponent, so none of them runs while the designer
        /// code binds the grid.
        /// </summary>
        public FindResultsControl()
        {
            this.InitializeComponent();
            // The designer sets DataSource to typeof(FindData). Nulling it here makes
            // IsFindResultDataSourceNull return true until the presenter assigns real results, and
            // the presenter relies on that for its one-time push.
            this.m_findResultBindingSource.DataSource = null;
            // The advance label stays disabled until IsFindAdvance is set true.
            this.m_labelAdvance.Enabled = false;

            this.m_buttonFindPrevious.Click += new EventHandler(this.m_buttonFindPrevious_Click);
            this.m_buttonFindNext.Click += new EventHandler(this.m_buttonFindNext_Click);
            this.m_buttonFind.Click += new EventHandler(this.m_buttonFind_Click);
            this.m_buttonClear.Click += new EventHandler(this.m_buttonClear_Click);
            // Double-click, selection change and F1 on the grid are the grid-side inputs. The
            // selection change is also fired by Previous and Next themselves.
            this.m_findResultDataGridView.CellDoubleClick += new DataGridViewCellEventHandler(this.m_findResultDataGridView_CellDoubleClick);
            this.m_findResultDataGridView.CurrentCellChanged += new EventHandler(this.m_findResultDataGridView_CurrentCellChanged);
            this.m_findResultDataGridView.KeyDown += new KeyEventHandler(this.m_findResultDataGridView_KeyDown);
            // Load arms the flag and Enter consumes it. Together they produce ControlFirstLoad
            // once per load.
            this.Load += new EventHandler(this.FindResultsControl_Load);
            this.Enter += new EventHandler(this.FindResultsControl_Enter);
        }

        #endregion

        #region Events        
        /// <summary>
        /// The IntEventArgs carries a grid row index: the newly selected row for Previous and Next,
        /// or the clicked row for a double-click.
        /// </summary>
        public event EventHandler<IntEventArgs> ButtonFindPreviousClicked;
        public event EventHandler<IntEventArgs> ButtonFindNextClicked;
        public event EventHandler<IntEventArgs> CellDoubleClicked;
        /// <summary>
        /// Each of these two is preceded by UnHighlightLastFoundObject on the same click.
        /// </summary>
        public event EventHandler ButtonFindClicked;
        public event EventHandler ButtonClearClicked;
        public event EventHandler UnHighlightLastFoundObject;
        /// <summary>
        /// Raised from the grid's KeyDown, so F1 reaches it only while the grid has focus.
        /// </summary>
        public event EventHandler CallF1Help;
        public event EventHandler ControlFirstLoad;
        #endregion      

        #region Private functions

        /// <summary>
        /// Arms the one-shot ControlFirstLoad raised on the next Enter. An Enter before Load raises
        /// nothing, because the flag starts false.
        /// </summary>
        private void FindResultsControl_Load(object sender, EventArgs e)
        {
            this.m_isFirstTime = true;
        }

        /// <summary>
        /// Enter fires every time focus comes into the control. Only the first one after Load gets
        /// past the flag check.
        /// </summary>
        private void FindResultsControl_Enter(object sender, EventArgs e)
        {
            if (!this.m_isFirstTime)
            {
                return;
            }

            // Copying the delegate to a local keeps an unsubscribe between the null check and the
            // call from leaving a null handler.
            EventHandler handler = this.ControlFirstLoad;
            if (handler != null)
            {
                handler(sender, e);
            }
            // Cleared only after the handlers return. If a handler throws, the flag stays true and
            // the next Enter raises ControlFirstLoad again.
            this.m_isFirstTime = false;
        }
        
        /// <summary>
        /// Every selection change re-evaluates Previous/Next, including the changes made by those
        /// buttons themselves.
        /// </summary>
        private void m_findResultDataGridView_CurrentCellChanged(object sender, EventArgs e)
        {
            this.UpdateFindButton();
        }

        /// <summary>
        /// Passes on the Find or Clear click's own sender and args, so subscribers see the toolbar
        /// button as sender.
        /// </summary>
        private void UnHighlightLastFoundObjectEvent(object sender, EventArgs e)
        {
            EventHandler handler = this.UnHighlightLastFoundObject;
            if (handler != null)
            {
                handler(sender, e);
            }
        }
        #endregion

        #region IFindResultsView Members

        /// <summary>
        /// Write-only, like every property of this view. The text is shown as given.
        /// </summary>
        public string FindSummary
        {
            set
            {
                this.m_labelSummary.Text = value;
            }
        }

        public string FindName
        {
            set
            {
                // Null or empty shows the resource caption followed by a quoted space rather than
                // a blank label.
                if (String.IsNullOrEmpty(value))
                {
                    this.m_labelFind.Text = Properties.Resources.FindResults_Name + " \" \"";
                }
                else
                {
                    this.m_labelFind.Text = value;
                }
            }
        }

        public string FindScope
        {
            set
            {
                // Only the exact string "#" blanks the label. Any other value, including
                // string.Empty from Clear, still shows the scope caption plus a space.
                if (value == "#")
                {
                    this.m_labelScope.Text = string.Empty;
                }
                else
                {
                    this.m_labelScope.Text = Properties.Resources.FindResults_Scope + " " + value;
                }
            }
        }

        /// <summary>
        /// Greys or ungreys the advance label. The label stays visible either way.
        /// </summary>
        public bool IsFindAdvance
        {
            set
            {
                this.m_labelAdvance.Enabled = value;
            }
        }

        /// <summary>
        /// Takes any object the binding source accepts as a data source. Setting null returns the
        /// view to the state IsFindResultDataSourceNull reports.
        /// </summary>
        public object FindDataResults
        {
            set
            {
                this.m_findResultBindingSource.DataSource = value;
                // The grid binds its columns to the rows' properties when its own data source is
                // set (Mono's grid only then), so it is given the binding source again.
                this.m_findResultDataGridView.DataSource = null;
                this.m_findResultDataGridView.DataSource = this.m_findResultBindingSource;
            }
        }

        public bool IsFindButtonEnable
        {
            set
            {
                this.m_buttonFind.Enabled = value;    
            }
        }

        #endregion              

        #region Private UI functions

        /// <summary>
        /// A double-click on the header row gives RowIndex -1, and that value is forwarded
        /// unchanged.
        /// </summary>
        private void m_findResultDataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // The sender forwarded is the grid, not this control.
            EventHandler<IntEventArgs> handler = this.CellDoubleClicked;
            if (handler != null)
            {
                handler(sender, new IntEventArgs(e.RowIndex));
            }
        }

        private void m_buttonFindPrevious_Click(object sender, EventArgs e)
        {   
            EventHandler<IntEventArgs> handler = this.ButtonFindPreviousClicked;
            // With no subscriber the selection does not move either.
            if (handler != null)
            {
                // With no current cell, for example an empty grid, the click does nothing even
                // when a subscriber exists.
                if (this.m_findResultDataGridView.CurrentCell == null)
                {
                    return;
                }

                // The column is kept so that only the row changes. With FullRowSelect the whole
                // new row is highlighted.
                int row = this.m_findResultDataGridView.CurrentCell.RowIndex;
                int col = this.m_findResultDataGridView.CurrentCell.ColumnIndex;
                // Row 0 is never reached here because UpdateFindButton disables Previous on row 0.
                // Moving CurrentCell fires CurrentCellChanged, so the buttons are refreshed before
                // the handler runs.
                this.m_findResultDataGridView.CurrentCell = this.m_findResultDataGridView[col, row - 1];

                // Passes the row just selected, not the one left.
                handler(sender, new IntEventArgs(row - 1));
            }
        }

        /// <summary>
        /// Mirrors Previous in the other direction, with the same null-cell and no-subscriber early
        /// exits.
        /// </summary>
        private void m_buttonFindNext_Click(object sender, EventArgs e)
        {            
            EventHandler<IntEventArgs> handler = this.ButtonFindNextClicked;
            if (handler != null)
            {
                if (this.m_findResultDataGridView.CurrentCell == null)
                {
                    return;
                }

                int row = this.m_findResultDataGridView.CurrentCell.RowIndex;
                int col = this.m_findResultDataGridView.CurrentCell.ColumnIndex;
                // Next is disabled on the last row, so row + 1 stays inside the grid. With 5 rows,
                // Next is only enabled for rows 0 to 3.
                this.m_findResultDataGridView.CurrentCell = this.m_findResultDataGridView[col, row + 1];

                // Example: with row 2 current, row 3 is selected and 3 is reported.
                handler(sender, new IntEventArgs(row + 1));
            }
        }

        /// <summary>
        /// Order matters: the unhighlight subscribers run before any ButtonFindClicked subscriber.
        /// </summary>
        private void m_buttonFind_Click(object sender, EventArgs e)
        {
            // The previous hit is unhighlighted before the dialog opens or the results clear.
            this.UnHighlightLastFoundObjectEvent(sender, e);

            EventHandler handler = this.ButtonFindClicked;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Same order as Find: unhighlight first, then ButtonClearClicked.
        /// </summary>
        private void m_buttonClear_Click(object sender, EventArgs e)
        {
            this.UnHighlightLastFoundObjectEvent(sender, e);

            EventHandler handler = this.ButtonClearClicked;
            if (handler != null)
            {
                handler(sender, e);
            }           
        }

        private void m_findResultDataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            // Only F1 is handled. Other keys keep the grid's default behaviour.
            if (e.KeyCode == Keys.F1)
            {
                EventHandler handler = this.CallF1Help;
                if (handler != null)
                {
                    // Subscribers get EventArgs.Empty rather than the key data, and the key is not
                    // marked handled, so the grid still sees it.
                    handler(sender, EventArgs.Empty);
                }
            }
        }
        #endregion

        /// <summary>
        /// Both buttons are disabled when nothing is selected. Example: with 3 rows and row 0
        /// current, Previous is off and Next is on. With row 2 current, Previous is on and Next is
        /// off.
        /// </summary>
        public void UpdateFindButton()
        {
            if (this.m_findResultDataGridView.CurrentCell == null)
            {
                this.m_buttonFindPrevious.Enabled = false;
                this.m_buttonFindNext.Enabled = false;
                return;
            }

            // AllowUserToAddRows is false, so there is no placeholder new row and rows - 1 is the
            // last result row.
            int rows = this.m_findResultDataGridView.Rows.Count;
            int current = this.m_findResultDataGridView.CurrentCell.RowIndex;

            // With rows at 0 but a current cell still set, both buttons keep their last state.
            if (rows > 0)
            {
                this.m_buttonFindPrevious.Enabled = current != 0;
                this.m_buttonFindNext.Enabled = current != rows - 1;
            }
        }

        /// <summary>
        /// True from construction until FindDataResults receives a non-null value, and again
        /// whenever it is set back to null.
        /// </summary>
        public bool IsFindResultDataSourceNull()
        {
            return this.m_findResultBindingSource.DataSource == null;
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the binding source created in InitializeComponent.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            // Base disposal then disposes the child controls, including the layout panel, grid and
            // toolstrip.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// AutoGenerateColumns is false, so only the five columns bound by DataPropertyName appear.
        /// Renaming a FindData property needs the matching DataPropertyName changed.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FindResultsControl));
            this.m_findResultDataGridView = new DataGridView();
            this.Id = new DataGridViewTextBoxColumn();
            this.objectLocationDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.objectTitleDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.objectTypeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.textFoundDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.m_findResultBindingSource = new BindingSource(this.components);
            this.m_tableLayoutPanel = new TableLayoutPanel();
            this.m_toolStrip = new ToolStrip();
            this.m_buttonFindPrevious = new ToolStripButton();
            this.m_buttonFindNext = new ToolStripButton();
            this.m_separator1 = new ToolStripSeparator();
            this.m_buttonFind = new ToolStripButton();
            this.m_separator2 = new ToolStripSeparator();
            this.m_buttonClear = new ToolStripButton();
            this.m_separator3 = new ToolStripSeparator();
            this.m_labelFind = new ToolStripLabel();
            this.m_labelScope = new ToolStripLabel();
            this.m_separator4 = new ToolStripSeparator();
            this.m_labelSummary = new ToolStripLabel();
            this.m_labelAdvance = new ToolStripLabel();
            ((ISupportInitialize)(this.m_findResultDataGridView)).BeginInit();
            ((ISupportInitialize)(this.m_findResultBindingSource)).BeginInit();
            this.m_tableLayoutPanel.SuspendLayout();
            this.m_toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_findResultDataGridView
            // 
            this.m_findResultDataGridView.AllowUserToAddRows = false;
            this.m_findResultDataGridView.AllowUserToDeleteRows = false;
            this.m_findResultDataGridView.AllowUserToResizeRows = false;
            this.m_findResultDataGridView.AutoGenerateColumns = false;
            this.m_findResultDataGridView.BackgroundColor = SystemColors.Window;
            this.m_findResultDataGridView.CellBorderStyle = DataGridViewCellBorderStyle.None;
            this.m_findResultDataGridView.Columns.AddRange(new DataGridViewColumn[] {
                this.Id,
                this.objectLocationDataGridViewTextBoxColumn,
                this.objectTitleDataGridViewTextBoxColumn,
                this.objectTypeDataGridViewTextBoxColumn,
                this.textFoundDataGridViewTextBoxColumn});
            this.m_findResultDataGridView.DataSource = this.m_findResultBindingSource;
            resources.ApplyResources(this.m_findResultDataGridView, "m_findResultDataGridView");
            this.m_findResultDataGridView.GridColor = SystemColors.Menu;
            this.m_findResultDataGridView.MultiSelect = false;
            this.m_findResultDataGridView.Name = "m_findResultDataGridView";
            this.m_findResultDataGridView.ReadOnly = true;
            this.m_findResultDataGridView.RowHeadersVisible = false;
            this.m_findResultDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.m_findResultDataGridView.ShowCellToolTips = false;
            // 
            // Id
            // 
            this.Id.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.Id.DataPropertyName = "Id";
            resources.ApplyResources(this.Id, "Id");
            this.Id.Name = "Id";
            this.Id.ReadOnly = true;
            // 
            // objectLocationDataGridViewTextBoxColumn
            // 
            this.objectLocationDataGridViewTextBoxColumn.DataPropertyName = "ObjectLocation";
            resources.ApplyResources(this.objectLocationDataGridViewTextBoxColumn, "objectLocationDataGridViewTextBoxColumn");
            this.objectLocationDataGridViewTextBoxColumn.Name = "objectLocationDataGridViewTextBoxColumn";
            this.objectLocationDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // objectTitleDataGridViewTextBoxColumn
            // 
            this.objectTitleDataGridViewTextBoxColumn.DataPropertyName = "ObjectTitle";
            resources.ApplyResources(this.objectTitleDataGridViewTextBoxColumn, "objectTitleDataGridViewTextBoxColumn");
            this.objectTitleDataGridViewTextBoxColumn.Name = "objectTitleDataGridViewTextBoxColumn";
            this.objectTitleDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // objectTypeDataGridViewTextBoxColumn
            // 
            this.objectTypeDataGridViewTextBoxColumn.DataPropertyName = "ObjectType";
            resources.ApplyResources(this.objectTypeDataGridViewTextBoxColumn, "objectTypeDataGridViewTextBoxColumn");
            this.objectTypeDataGridViewTextBoxColumn.Name = "objectTypeDataGridViewTextBoxColumn";
            this.objectTypeDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // textFoundDataGridViewTextBoxColumn
            // 
            this.textFoundDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.textFoundDataGridViewTextBoxColumn.DataPropertyName = "TextFound";
            resources.ApplyResources(this.textFoundDataGridViewTextBoxColumn, "textFoundDataGridViewTextBoxColumn");
            this.textFoundDataGridViewTextBoxColumn.Name = "textFoundDataGridViewTextBoxColumn";
            this.textFoundDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // m_findResultBindingSource
            // 
            this.m_findResultBindingSource.DataSource = typeof(FindData);
            // 
            // m_tableLayoutPanel
            // 
            resources.ApplyResources(this.m_tableLayoutPanel, "m_tableLayoutPanel");
            this.m_tableLayoutPanel.Controls.Add(this.m_findResultDataGridView, 0, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_toolStrip, 0, 0);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            // 
            // m_toolStrip
            // 
            this.m_toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.m_toolStrip.Items.AddRange(new ToolStripItem[] {
                this.m_buttonFindPrevious,
                this.m_buttonFindNext,
                this.m_separator1,
                this.m_buttonFind,
                this.m_separator2,
                this.m_buttonClear,
                this.m_separator3,
                this.m_labelFind,
                this.m_labelScope,
                this.m_separator4,
                this.m_labelSummary,
                this.m_labelAdvance});
            resources.ApplyResources(this.m_toolStrip, "m_toolStrip");
            this.m_toolStrip.Name = "m_toolStrip";
            // 
            // m_buttonFindPrevious
            // 
            this.m_buttonFindPrevious.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_buttonFindPrevious.Image = Properties.Resources.bmpFindPrevious;
            resources.ApplyResources(this.m_buttonFindPrevious, "m_buttonFindPrevious");
            this.m_buttonFindPrevious.Name = "m_buttonFindPrevious";
            // 
            // m_buttonFindNext
            // 
            this.m_buttonFindNext.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_buttonFindNext.Image = Properties.Resources.bmpFindNext;
            resources.ApplyResources(this.m_buttonFindNext, "m_buttonFindNext");
            this.m_buttonFindNext.Name = "m_buttonFindNext";
            // 
            // m_separator1
            // 
            this.m_separator1.Name = "m_separator1";
            resources.ApplyResources(this.m_separator1, "m_separator1");
            // 
            // m_buttonFind
            // 
            this.m_buttonFind.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_buttonFind.Image = Properties.Resources.bmpEditFind;
            resources.ApplyResources(this.m_buttonFind, "m_buttonFind");
            this.m_buttonFind.Name = "m_buttonFind";
            // 
            // m_separator2
            // 
            this.m_separator2.Name = "m_separator2";
            resources.ApplyResources(this.m_separator2, "m_separator2");
            // 
            // m_buttonClear
            // 
            this.m_buttonClear.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_buttonClear.Image = Properties.Resources.bmpFindClear;
            resources.ApplyResources(this.m_buttonClear, "m_buttonClear");
            this.m_buttonClear.Name = "m_buttonClear";
            // 
            // m_separator3
            // 
            this.m_separator3.Name = "m_separator3";
            resources.ApplyResources(this.m_separator3, "m_separator3");
            // 
            // m_labelFind
            // 
            this.m_labelFind.Name = "m_labelFind";
            resources.ApplyResources(this.m_labelFind, "m_labelFind");
            // 
            // m_labelScope
            // 
            this.m_labelScope.Name = "m_labelScope";
            resources.ApplyResources(this.m_labelScope, "m_labelScope");
            // 
            // m_separator4
            // 
            this.m_separator4.Name = "m_separator4";
            resources.ApplyResources(this.m_separator4, "m_separator4");
            // 
            // m_labelSummary
            // 
            this.m_labelSummary.Name = "m_labelSummary";
            resources.ApplyResources(this.m_labelSummary, "m_labelSummary");
            // 
            // m_labelAdvance
            // 
            this.m_labelAdvance.Alignment = ToolStripItemAlignment.Right;
            this.m_labelAdvance.Name = "m_labelAdvance";
            resources.ApplyResources(this.m_labelAdvance, "m_labelAdvance");
            // 
            // FindResultsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.m_tableLayoutPanel);
            this.Name = "FindResultsControl";
            ((ISupportInitialize)(this.m_findResultDataGridView)).EndInit();
            ((ISupportInitialize)(this.m_findResultBindingSource)).EndInit();
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            this.m_toolStrip.ResumeLayout(false);
            this.m_toolStrip.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
