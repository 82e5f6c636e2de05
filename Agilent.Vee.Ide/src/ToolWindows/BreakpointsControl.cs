/*
 * Shows breakpoints in a grid bound to a BindingSource and turns toolbar, context menu, keyboard
 * and mouse actions into events carrying row indexes for the IBreakpointsView controller. Data
 * comes in through BreakpointDataResults, which becomes the binding source's DataSource. The only
 * value the control writes back is the bound Activate checkbox column, committed as soon as it is
 * clicked. After changing an item, the controller calls the Update* methods so the grid re-reads
 * and repaints that row's cells, located through column index constants that must match the
 * designer's column order. Activation and closing notices come from the window manager service,
 * filtered to BreakpointsWindow.
 */
using System;
using System.Windows.Forms;

using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// View half of the breakpoints panel. Deleting, clearing, activating all, editing a condition,
    /// double-clicking and help are only reported as events for the controller; the rows come from
    /// whatever is assigned to BreakpointDataResults.
    /// </summary>
    public class BreakpointsControl : UserControl, IBreakpointsView
    {
        /// <summary>
        /// Raised with the window manager's sender and ToolWindowEventArgs when BreakpointsWindow
        /// is activated.
        /// </summary>
        public event EventHandler ToolWindowActivated;
        public event EventHandler ToolWindowClosed;
        /// <summary>
        /// The argument is the row index alone; which column's content was double-clicked is not
        /// passed on.
        /// </summary>
        public event EventHandler<IntEventArgs> CellDoubleClicked;
        /// <summary>
        /// The argument holds the selected rows' indexes in ascending order, and may be an empty
        /// array.
        /// </summary>
        public event EventHandler<IntArrayEventArgs> BreakpointRemoved;
        public event EventHandler AllBreakpointsCleared;
        public event EventHandler AllBreakpointsActivated;
        /// <summary>
        /// The argument is the index of the single selected row when the condition menu item is
        /// clicked.
        /// </summary>
        public event EventHandler<IntEventArgs> ConditionClicked;
        /// <summary>
        /// Raised while the context menu opens with one row selected, so the controller can call
        /// EnableConditionButton before the menu shows.
        /// </summary>
        public event EventHandler<IntEventArgs> ConditionMenuOpening;
        public event EventHandler CallF1Help;

        #region Constructor
        /// <summary>
        /// Create a new BreakpointsControl
        /// </summary>
        public BreakpointsControl()
        {
            InitializeComponent();

            // The window manager service must already be registered and implement IWindowManager,
            // because the as-cast yields null otherwise and the next line would throw
            // NullReferenceException.
            IWindowManager wMgr = ServiceManager.Instance.GetService(typeof(SWindowManager)) as IWindowManager;
            // The window manager reports activation and closing for every tool window; the
            // handlers below pass on only those for BreakpointsWindow.
            wMgr.ToolWindowActivated += new EventHandler<ToolWindowEventArgs>(windowManager_ToolWindowActivated);
            wMgr.ToolWindowClosed += new EventHandler<ToolWindowEventArgs>(windowManager_ToolWindowClosed);


            // Set up data grid events
            m_breakpointDataGridView.CellContentDoubleClick += new DataGridViewCellEventHandler(m_breakpointDataGridView_CellContentDoubleClick);
            m_breakpointDataGridView.CurrentCellDirtyStateChanged += new EventHandler(m_breakpointDataGridView_CurrentCellDirtyStateChanged);
            // RowContextMenuStripNeeded is raised only when the grid has a DataSource or is in
            // virtual mode; here the grid has one through the binding source.
            m_breakpointDataGridView.RowContextMenuStripNeeded += new DataGridViewRowContextMenuStripNeededEventHandler(m_breakpointDataGridView_RowContextMenuStripNeeded);
            m_breakpointDataGridView.KeyDown += new KeyEventHandler(m_breakpointDataGridView_KeyDown);
            // Right-click selection in the MouseDown handler decides which rows the context menu's
            // delete and condition items then act on.
            m_breakpointDataGridView.MouseDown += new MouseEventHandler(m_breakpointDataGridView_MouseDown);

            // Set up context menu events
            m_breakpointContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(m_breakpointContextMenuStrip_Opening);

            // Set up button events
            m_deleteToolStripButton.Click += new EventHandler(m_deleteToolStripButton_Click);
            // The delete-all button raises AllBreakpointsCleared.
            m_deleteAllToolStripButton.Click += new EventHandler(m_clearAllToolStripButton_Click);
            m_activateAllToolStripButton.Click += new EventHandler(m_activateAllToolStripButton_Click);
            m_helpToolStripButton.Click += new EventHandler(m_helpToolStripButton_Click);

            // Set up context menu button events
            m_deleteToolStripMenuItem.Click += new EventHandler(m_deleteToolStripMenuItem_Click);
            m_conditionToolStripMenuItem.Click += new EventHandler(m_conditionToolStripMenuItem_Click);
        }
        #endregion

        #region Dialog events
        private void windowManager_ToolWindowActivated(object sender, ToolWindowEventArgs e)
        {
            if (e.ToolWindowId == ToolWindowId.BreakpointsWindow)
            {
                // Copying the delegate to a local before the null test keeps a handler removed in
                // between from causing a null call.
                EventHandler handler = ToolWindowActivated;
                if (handler != null)
                    handler(sender, e);
            }
        }
        private void windowManager_ToolWindowClosed(object sender, ToolWindowEventArgs e)
        {
            if (e.ToolWindowId == ToolWindowId.BreakpointsWindow)
            {
                EventHandler handler = ToolWindowClosed;
                if (handler != null)
                    handler(sender, e);
            }
        }
        #endregion

        #region Breakpoint Event Handlers

        /// <summary>
        /// The grid's own RowIndex is passed as is.
        /// </summary>
        private void m_breakpointDataGridView_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            EventHandler<IntEventArgs> handler = CellDoubleClicked;
            if (handler != null)
                handler(sender, new IntEventArgs(e.RowIndex));
        }

        /// <summary>
        /// The toolbar delete button, the Delete key and the context menu delete item all go
        /// through DeleteBreakpoints, so each reports the same sorted index list.
        /// </summary>
        private void m_deleteToolStripButton_Click(Object sender, EventArgs e)
        {
            DeleteBreakpoints(sender);
        }

        private void m_clearAllToolStripButton_Click(Object sender, EventArgs e)
        {
            // With an empty grid no event is raised.
            if (m_breakpointDataGridView.RowCount > 0)
            {
                EventHandler handler = AllBreakpointsCleared;
                if (handler != null)
                    handler(sender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The toolbar help button and the F1 key both go through F1Help.
        /// </summary>
        private void m_helpToolStripButton_Click(Object sender, EventArgs e)
        {
            F1Help(sender);
        }

        private void m_activateAllToolStripButton_Click(Object sender, EventArgs e)
        {
            // With an empty grid no event is raised.
            if (m_breakpointDataGridView.RowCount > 0)
            {
                EventHandler handler = AllBreakpointsActivated;
                if (handler != null)
                    handler(sender, EventArgs.Empty);
            }
        }

        // This event handler manually raises the CellValueChanged event   
        // by calling the CommitEdit method.
        private void m_breakpointDataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // A checkbox click leaves the cell dirty, and the bound Activate value would otherwise
            // only be written when the current cell changes; committing here writes it at once.
            if (m_breakpointDataGridView.IsCurrentCellDirty)
            {
                m_breakpointDataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void m_breakpointDataGridView_RowContextMenuStripNeeded(object sender, DataGridViewRowContextMenuStripNeededEventArgs e)
        {
            // With no current cell the row gets no context menu at all.
            if (m_breakpointDataGridView.CurrentCell == null)
            {
                e.ContextMenuStrip = null;
                return;
            }
            // Every row shares this one ContextMenuStrip instance; its Opening handler sets the
            // condition item from the current selection.
            e.ContextMenuStrip = m_breakpointContextMenuStrip;
        }

        /// <summary>
        /// Only Delete and F1 are acted on, and only while the grid has focus. e.Handled stays
        /// false, and with AllowUserToDeleteRows off the grid's own Delete handling removes no
        /// rows, which leaves removal to the controller.
        /// </summary>
        private void m_breakpointDataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    DeleteBreakpoints(sender);
                    break;
                case Keys.F1:
                    F1Help(sender);
                    break;
            }
        }

        private void m_breakpointDataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // RowIndex is -1 when the point is outside the cells, so the Type test must stay
                // ahead of the Rows[curRow] lookup; && stops before the lookup.
                DataGridView.HitTestInfo curHitTest = m_breakpointDataGridView.HitTest(e.X, e.Y);
                int curRow = curHitTest.RowIndex;
                // If the clicked cell is in an unselected row right-click only selects the row in the cell that was right-clicked on.
                if ((curHitTest.Type == DataGridViewHitTestType.Cell) &&
                    (!m_breakpointDataGridView.Rows[curRow].Selected))
                {
                    // After clicking on an unselected cell, if the shift or control key isn't pressed deselect all the previous cells to avoid confusion
                    if ((ModifierKeys & Keys.Shift) == 0 && (ModifierKeys & Keys.Control) == 0)
                    {
                        // Shift or Ctrl keeps the existing selection and adds the clicked row to
                        // it.
                        m_breakpointDataGridView.ClearSelection();
                    }
                    // Select the row after clicking on the un selected cell
                    m_breakpointDataGridView.Rows[curRow].Selected = true;
                }
            }
        }
        #endregion

        #region Breakpoint Context Menu Events

        private void m_breakpointContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DataGridViewSelectedRowCollection selRows = m_breakpointDataGridView.SelectedRows;
            int selCount = selRows.Count;
            // The condition item is disabled unless exactly one row is selected. This method never
            // re-enables it; EnableConditionButton does.
            if (selCount != 1)
            {
                m_conditionToolStripMenuItem.Enabled = false;
            }
            else if (ConditionMenuOpening != null)
            {
                // If nobody listens, the condition item keeps whatever Enabled state it had from
                // before, possibly false from an earlier opening with a different selection.
                ConditionMenuOpening(sender, new IntEventArgs(selRows[0].Index));
            }
            // The menu always opens; only the condition item's state varies.
            e.Cancel = false;
        }

        private void m_conditionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The selection is read again at click time rather than taken from the Opening
            // handler.
            DataGridViewSelectedRowCollection selRows = m_breakpointDataGridView.SelectedRows;
            int selCount = selRows.Count;

            // Condition button only works with a single selection
            if (selCount == 1)
            {
                EventHandler<IntEventArgs> handler = ConditionClicked;
                if (handler != null)
                    handler(sender, new IntEventArgs(selRows[0].Index));
            }
        }

        private void m_deleteToolStripMenuItem_Click(Object sender, EventArgs e)
        {
            DeleteBreakpoints(sender);
        }

        /// <summary>
        /// Collects the grid indexes of the selected rows and reports them through
        /// BreakpointRemoved. The control removes no rows itself; the grid changes only when the
        /// controller updates the bound data.
        /// </summary>
        private void DeleteBreakpoints(object sender)
        {
            DataGridViewSelectedRowCollection selRows = m_breakpointDataGridView.SelectedRows;
            int selCount = selRows.Count;
            // The array has exactly one slot per selected row, so zero selected rows gives a
            // zero-length array.
            int[] indexList = new int[selCount];
            for (int i = 0; i < selCount; i++)
            {
                indexList[i] = selRows[i].Index;
            }
            // SelectedRows is not guaranteed to be in row order, so listeners get ascending
            // indexes; selecting row 4 and then row 1 gives {1, 4}. With nothing selected the
            // event still fires, with an empty array.
            Array.Sort(indexList);

            BreakpointRemove(sender, indexList);
        }

        /// <summary>
        /// Wraps the index array in IntArrayEventArgs and raises BreakpointRemoved, doing nothing
        /// when there are no listeners.
        /// </summary>
        private void BreakpointRemove(object sender, int[] indexList)
        {
            EventHandler<IntArrayEventArgs> handler = BreakpointRemoved;
            if (handler != null)
                handler(sender, new IntArrayEventArgs(indexList));
        }
        #endregion

        /// <summary>
        /// Raises CallF1Help with empty arguments; which help is shown is left to the listener.
        /// </summary>
        private void F1Help(object sender)
        {
            EventHandler handler = CallF1Help;
            if (handler != null)
                handler(sender, EventArgs.Empty);
        }

        #region IBreakpointsView member

        /// <summary>
        /// Explicit interface implementation, so this property and the Update* methods below can be
        /// reached only through an IBreakpointsView reference, not through a BreakpointsControl
        /// variable.
        /// </summary>
        object IBreakpointsView.BreakpointDataResults
        {
            set
            {
                // Assigning a new data source makes the grid rebind and rebuild all its rows from
                // it.
                m_breakpointBindingSource.DataSource = value;
            }
            get
            {
                // Before anything is assigned, this returns the Breakpoint type that
                // InitializeComponent set as the initial data source.
                return m_breakpointBindingSource.DataSource;
            }
        }

        /// <summary>
        /// index is a grid row index. UpdateCellValue makes the grid re-read each cell's bound
        /// value and repaint it. With 3 rows, index 3 fails the index &lt; rowCount test and
        /// nothing is refreshed.
        /// </summary>
        void IBreakpointsView.UpdateBreakpointDisplay(int index)
        {
            int rowCount = m_breakpointDataGridView.RowCount;
            // Indexes outside 0..RowCount-1, including -1, are ignored instead of being passed to
            // UpdateCellValue.
            if (index > -1 && index < rowCount)
            {
                // Refreshes every column except Activate; UpdateBreakpointActivate covers that
                // one.
                m_breakpointDataGridView.UpdateCellValue(NameColumnIndex, index);
                m_breakpointDataGridView.UpdateCellValue(ConditionColumnIndex, index);
                m_breakpointDataGridView.UpdateCellValue(HitCountColumnIndex, index);
                m_breakpointDataGridView.UpdateCellValue(WhenHitColumnIndex, index);
            }
        }

        /// <summary>
        /// Refreshes only the Name cell of one row, with the same range check as
        /// UpdateBreakpointDisplay.
        /// </summary>
        void IBreakpointsView.UpdateBreakpointName(int index)
        {
            int rowCount = m_breakpointDataGridView.RowCount;
            if (index > -1 && index < rowCount)
            {
                m_breakpointDataGridView.UpdateCellValue(NameColumnIndex, index);
            }
        }

        /// <summary>
        /// Refreshes only the hit-count cell of one row; out-of-range indexes do nothing.
        /// </summary>
        void IBreakpointsView.UpdateBreakpointHitCount(int index)
        {
            int rowCount = m_breakpointDataGridView.RowCount;
            if (index > -1 && index < rowCount)
            {
                m_breakpointDataGridView.UpdateCellValue(HitCountColumnIndex, index);
            }
        }

        void IBreakpointsView.UpdateBreakpointCondition(int index)
        {
            int rowCount = m_breakpointDataGridView.RowCount;
            if (index > -1 && index < rowCount)
            {
                // A condition change also refreshes the hit-count and when-hit cells of the same
                // row; Name and Activate are left alone.
                m_breakpointDataGridView.UpdateCellValue(ConditionColumnIndex, index);
                m_breakpointDataGridView.UpdateCellValue(HitCountColumnIndex, index);
                m_breakpointDataGridView.UpdateCellValue(WhenHitColumnIndex, index);
            }
        }

        /// <summary>
        /// Refreshes the Activate checkbox of one row after the controller changes it, for example
        /// in response to a click that was committed at once.
        /// </summary>
        void IBreakpointsView.UpdateBreakpointActivate(int index)
        {
            //steal focus from checkbox so will display properly
            if (m_breakpointDataGridView.CurrentCell != null)
            {
                // Clearing the current cell takes the grid out of any edit on it, so the checkbox
                // repaints from the bound value. This happens even when index is out of range.
                // Until a cell is current again, RowContextMenuStripNeeded hands rows no context
                // menu.
                m_breakpointDataGridView.CurrentCell = null;
            }
            int rowCount = m_breakpointDataGridView.RowCount;
            if (index > -1 && index < rowCount)
            {
                m_breakpointDataGridView.UpdateCellValue(ActivateColumnIndex, index);
            }
        }

        /// <summary>
        /// Used after a change to every breakpoint's Activate value, such as the activate-all
        /// action.
        /// </summary>
        void IBreakpointsView.UpdateBreakpointsActivate()
        {
            //steal focus from checkbox so will display properly
            if (m_breakpointDataGridView.CurrentCell != null)
            {
                m_breakpointDataGridView.CurrentCell = null;
            }
            int rowCount = m_breakpointDataGridView.RowCount;
            // Refreshes the Activate cell of every row; with no rows nothing is done.
            for (int i = 0; i < rowCount; i++)
            {
                // With 5 rows this refreshes cells (0,0) through (0,4), column first, then row.
                m_breakpointDataGridView.UpdateCellValue(ActivateColumnIndex, i);
            }
        }

        void IBreakpointsView.EnableConditionButton(bool isEnable)
        {
            // This can re-enable the condition item after the menu's Opening handler disabled it.
            m_conditionToolStripMenuItem.Enabled = isEnable;
        }

        #endregion

        #region Designer generated code

        /// <summary>
        /// These indexes must match the order of the columns passed to Columns.AddRange in
        /// InitializeComponent; reordering the columns there without changing these makes the
        /// Update* methods refresh the wrong cells.
        /// </summary>
        private const int ActivateColumnIndex = 0;
        /// <summary>
        /// Name, Condition, HitCount and WhenHit are read-only text columns; only Activate at index
        /// 0 can be edited in the grid.
        /// </summary>
        private const int NameColumnIndex = 1;
        private const int ConditionColumnIndex = 2;
        private const int HitCountColumnIndex = 3;
        private const int WhenHitColumnIndex = 4;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the binding source and the context menu strip, which were created
            // with it. The grid and the tool strip are child controls and are disposed by
            // base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BreakpointsControl));
            this.m_breakpointDataGridView = new System.Windows.Forms.DataGridView();
            this.m_breakpointActivate = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.m_breakpointName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_conditionString = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_hitCountString = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_whenHitString = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_breakpointBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.m_breakpointContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolStripContextSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.m_conditionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_breakpointToolStrip = new System.Windows.Forms.ToolStrip();
            this.m_deleteToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_deleteAllToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_activateAllToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_helpToolStripButton = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_breakpointDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_breakpointBindingSource)).BeginInit();
            this.m_breakpointContextMenuStrip.SuspendLayout();
            this.m_breakpointToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_breakpointDataGridView
            // 
            this.m_breakpointDataGridView.AllowUserToAddRows = false;
            this.m_breakpointDataGridView.AllowUserToDeleteRows = false;
            this.m_breakpointDataGridView.AllowUserToResizeRows = false;
            this.m_breakpointDataGridView.AutoGenerateColumns = false;
            this.m_breakpointDataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.m_breakpointDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.m_breakpointActivate,
            this.m_breakpointName,
            this.m_conditionString,
            this.m_hitCountString,
            this.m_whenHitString});
            this.m_breakpointDataGridView.DataSource = this.m_breakpointBindingSource;
            resources.ApplyResources(this.m_breakpointDataGridView, "m_breakpointDataGridView");
            this.m_breakpointDataGridView.GridColor = System.Drawing.SystemColors.Window;
            this.m_breakpointDataGridView.Name = "m_breakpointDataGridView";
            this.m_breakpointDataGridView.RowHeadersVisible = false;
            this.m_breakpointDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_breakpointDataGridView.ShowCellToolTips = false;
            // 
            // m_breakpointActivate
            // 
            this.m_breakpointActivate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.m_breakpointActivate.DataPropertyName = "Activate";
            resources.ApplyResources(this.m_breakpointActivate, "m_breakpointActivate");
            this.m_breakpointActivate.Name = "m_breakpointActivate";
            this.m_breakpointActivate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_breakpointActivate.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // m_breakpointName
            // 
            this.m_breakpointName.DataPropertyName = "Name";
            resources.ApplyResources(this.m_breakpointName, "m_breakpointName");
            this.m_breakpointName.Name = "m_breakpointName";
            this.m_breakpointName.ReadOnly = true;
            // 
            // m_conditionString
            // 
            this.m_conditionString.DataPropertyName = "ConditionString";
            resources.ApplyResources(this.m_conditionString, "m_conditionString");
            this.m_conditionString.Name = "m_conditionString";
            this.m_conditionString.ReadOnly = true;
            // 
            // m_hitCountString
            // 
            this.m_hitCountString.DataPropertyName = "HitCountString";
            resources.ApplyResources(this.m_hitCountString, "m_hitCountString");
            this.m_hitCountString.Name = "m_hitCountString";
            this.m_hitCountString.ReadOnly = true;
            // 
            // m_whenHitString
            // 
            this.m_whenHitString.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.m_whenHitString.DataPropertyName = "WhenHitString";
            resources.ApplyResources(this.m_whenHitString, "m_whenHitString");
            this.m_whenHitString.Name = "m_whenHitString";
            this.m_whenHitString.ReadOnly = true;
            // 
            // m_breakpointBindingSource
            // 
            this.m_breakpointBindingSource.DataSource = typeof(Agilent.Vee.Services.Breakpoint);
            // 
            // m_breakpointContextMenuStrip
            // 
            this.m_breakpointContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_deleteToolStripMenuItem,
            this.m_toolStripContextSeparator,
            this.m_conditionToolStripMenuItem});
            this.m_breakpointContextMenuStrip.Name = "m_breakpointContextMenuStrip";
            resources.ApplyResources(this.m_breakpointContextMenuStrip, "m_breakpointContextMenuStrip");
            // 
            // m_deleteToolStripMenuItem
            // 
            this.m_deleteToolStripMenuItem.Image = global::Agilent.Vee.Ide.Properties.Resources.pngEditDelete;
            this.m_deleteToolStripMenuItem.Name = "m_deleteToolStripMenuItem";
            resources.ApplyResources(this.m_deleteToolStripMenuItem, "m_deleteToolStripMenuItem");
            // 
            // m_toolStripContextSeparator
            // 
            this.m_toolStripContextSeparator.Name = "m_toolStripContextSeparator";
            resources.ApplyResources(this.m_toolStripContextSeparator, "m_toolStripContextSeparator");
            // 
            // m_conditionToolStripMenuItem
            // 
            this.m_conditionToolStripMenuItem.Name = "m_conditionToolStripMenuItem";
            resources.ApplyResources(this.m_conditionToolStripMenuItem, "m_conditionToolStripMenuItem");
            // 
            // m_breakpointToolStrip
            // 
            this.m_breakpointToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_breakpointToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_deleteToolStripButton,
            this.m_toolStripSeparator1,
            this.m_deleteAllToolStripButton,
            this.m_activateAllToolStripButton,
            this.m_toolStripSeparator2,
            this.m_helpToolStripButton});
            resources.ApplyResources(this.m_breakpointToolStrip, "m_breakpointToolStrip");
            this.m_breakpointToolStrip.Name = "m_breakpointToolStrip";
            // 
            // m_deleteToolStripButton
            // 
            this.m_deleteToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_deleteToolStripButton.Image = global::Agilent.Vee.Ide.Properties.Resources.bmpEditDelete;
            resources.ApplyResources(this.m_deleteToolStripButton, "m_deleteToolStripButton");
            this.m_deleteToolStripButton.Name = "m_deleteToolStripButton";
            // 
            // m_toolStripSeparator1
            // 
            this.m_toolStripSeparator1.Name = "m_toolStripSeparator1";
            resources.ApplyResources(this.m_toolStripSeparator1, "m_toolStripSeparator1");
            // 
            // m_deleteAllToolStripButton
            // 
            this.m_deleteAllToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_deleteAllToolStripButton.Image = global::Agilent.Vee.Ide.Properties.Resources.pngDebugClearAllBreakpoints;
            resources.ApplyResources(this.m_deleteAllToolStripButton, "m_deleteAllToolStripButton");
            this.m_deleteAllToolStripButton.Name = "m_deleteAllToolStripButton";
            // 
            // m_activateAllToolStripButton
            // 
            this.m_activateAllToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_activateAllToolStripButton.Image = global::Agilent.Vee.Ide.Properties.Resources.pngDebugActivateBreakpoints;
            resources.ApplyResources(this.m_activateAllToolStripButton, "m_activateAllToolStripButton");
            this.m_activateAllToolStripButton.Name = "m_activateAllToolStripButton";
            // 
            // m_toolStripSeparator2
            // 
            this.m_toolStripSeparator2.Name = "m_toolStripSeparator2";
            resources.ApplyResources(this.m_toolStripSeparator2, "m_toolStripSeparator2");
            // 
            // m_helpToolStripButton
            // 
            this.m_helpToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_helpToolStripButton.Image = global::Agilent.Vee.Ide.Properties.Resources.bmpHelpContents;
            resources.ApplyResources(this.m_helpToolStripButton, "m_helpToolStripButton");
            this.m_helpToolStripButton.Name = "m_helpToolStripButton";
            // 
            // BreakpointsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_breakpointDataGridView);
            this.Controls.Add(this.m_breakpointToolStrip);
            this.Name = "BreakpointsControl";
            ((System.ComponentModel.ISupportInitialize)(this.m_breakpointDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_breakpointBindingSource)).EndInit();
            this.m_breakpointContextMenuStrip.ResumeLayout(false);
            this.m_breakpointToolStrip.ResumeLayout(false);
            this.m_breakpointToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Container for the non-control components, the BindingSource and the ContextMenuStrip, so
        /// Dispose releases them together.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Full-row selection with user add and delete turned off; rows come only from the bound
        /// data.
        /// </summary>
        private System.Windows.Forms.DataGridView m_breakpointDataGridView;
        private System.Windows.Forms.ToolStrip m_breakpointToolStrip;
        private System.Windows.Forms.ToolStripButton m_deleteToolStripButton;
        /// <summary>
        /// Sits between BreakpointDataResults and the grid. Starting out as the Breakpoint type
        /// gives an empty list with that type's properties until a real data source is assigned.
        /// </summary>
        private System.Windows.Forms.BindingSource m_breakpointBindingSource;
        /// <summary>
        /// Bound to the Activate property and the only editable column. Clicks are committed at
        /// once by the CurrentCellDirtyStateChanged handler.
        /// </summary>
        private System.Windows.Forms.DataGridViewCheckBoxColumn m_breakpointActivate;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_breakpointName;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_conditionString;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_hitCountString;
        /// <summary>
        /// Set to Fill, so this last column takes up any width left over by the others.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn m_whenHitString;
        /// <summary>
        /// Not assigned to the grid's ContextMenuStrip property; rows get it only through
        /// RowContextMenuStripNeeded, and only while a cell is current.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip m_breakpointContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem m_deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator m_toolStripContextSeparator;
        /// <summary>
        /// Enabled is set false by the Opening handler when the selection is not exactly one row,
        /// and set either way by EnableConditionButton.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem m_conditionToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator m_toolStripSeparator1;
        /// <summary>
        /// Clicking raises AllBreakpointsCleared, but only when the grid has at least one row.
        /// </summary>
        private System.Windows.Forms.ToolStripButton m_deleteAllToolStripButton;
        /// <summary>
        /// Clicking raises AllBreakpointsActivated, but only when the grid has at least one row.
        /// </summary>
        private System.Windows.Forms.ToolStripButton m_activateAllToolStripButton;
        private System.Windows.Forms.ToolStripSeparator m_toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton m_helpToolStripButton;


        #endregion
    }
}
