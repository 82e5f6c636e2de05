/*
 * Shows the lines of one output pane at a time in a virtual-mode grid, with a toolbar combo box
 * that picks the pane and a button that clears it. The grid stores no text. It keeps only RowCount
 * and reads each line from the selected pane's Lines when a cell is painted. Callers drive the
 * control through SelectedOutputWindowPane, AddPaneToSelection, RemovePaneFromSelection and
 * RowCountChangeTo, which marshal calls from other threads onto the UI thread with Invoke. Toolbar
 * actions are passed out as the ClearButtonClicked and SelectedPaneChanged events. Double-clicking
 * an error or compiler-warning line passes the hex block ID found in the line to native code.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.ToolWindows
{
	internal class OutputWindowControl : System.Windows.Forms.UserControl, IOutputWindowView
	{
		public event EventHandler ClearButtonClicked;
		public event EventHandler SelectedPaneChanged;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.DataGridView m_dataGridView;
		private System.Windows.Forms.DataGridViewTextBoxColumn m_textPane;
		private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;
		private System.Windows.Forms.ToolStrip m_toolStrip;
		private System.Windows.Forms.ToolStripLabel m_showOutputToolStripLabel;
		private System.Windows.Forms.ToolStripComboBox m_outputSelectComboBox;
		private System.Windows.Forms.ToolStripSeparator m_separator1;
		private System.Windows.Forms.ToolStripButton m_clearOutputButton;

		#region Internal String Data

        /// <summary>
        /// A grid line can be double-clicked for navigation only if it contains one of these
        /// strings somewhere in it, compared with IndexOf and so case-sensitive.
        /// </summary>
        private string[] m_locatedKey = 
            new string[] { "ERROR>", "COMPILER WARNING>" }; 

		#endregion

		#region Constructor

		public OutputWindowControl()
		{
			InitializeComponent();
		}

		#endregion
		//--------------------------------------------------------------------
		//-- IOutputWindowView Members --
		//--
		private void m_clearOutputButton_Click(Object sender, System.EventArgs e)
		{
			// The delegate is copied to a local before the null test, so the call cannot fail if
			// the last subscriber detaches between the test and the call.
			EventHandler handler = ClearButtonClicked;
			if (handler != null)
				handler(sender, e);
		}

		// notification fired when user selects new pane from the list.
		private void m_outputSelectComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			EventHandler handler = SelectedPaneChanged;
			if (handler != null)
				handler(sender, e);
		}
		
		private delegate void InvokeSelectItem(object value);

		/// <summary>
		/// SelectedItem is assigned only when it differs, so a pane that is already selected is not
		/// reassigned.
		/// </summary>
		private void SelectItem(object value)
		{
			// This logic will make sure that the selected panel will be on
			// the top list of m_outputSelectComboBox during the dragging.
			// It can get rid of flickering.
			if (m_outputSelectComboBox.SelectedItem != value)
			{
				m_outputSelectComboBox.SelectedItem = value;
			}
		}

		public IOutputWindowPane SelectedOutputWindowPane
		{
			get
			{
				return m_outputSelectComboBox.SelectedItem as IOutputWindowPane;
			}
			set
			{
				// If during the drag, the handle of OutputWindowControl is
				// different with the caller.
				if (this.InvokeRequired)
				{
					// From another thread, the selection change and then the row-count update are
					// each run with a synchronous Invoke. The method then returns so that the grid
					// is never touched off the UI thread.
					this.Invoke(new InvokeSelectItem(SelectItem), new object[] { value });
					this.Invoke((MethodInvoker)delegate
					{
						m_dataGridView.RowCount = 
							(value as OutputWindowPane).Lines.Count;
					});
					return;
				}
				else if (m_outputSelectComboBox.SelectedItem != value)
				{
					m_outputSelectComboBox.SelectedItem = value;
				}

				// Once we get a new pane, we need to update our grid to reflect
				// any current output for this pane.
				m_dataGridView.RowCount = 
					(value as OutputWindowPane).Lines.Count;
			}
		}
        /// <summary>
        /// The combo box is Sorted, so a pane's position follows its ToString text rather than the
        /// order in which panes were added.
        /// </summary>
        public void AddPaneToSelection(IOutputWindowPane pane)
        {
            m_outputSelectComboBox.Items.Add(pane);
        }
        public void RemovePaneFromSelection(IOutputWindowPane pane)
        {
            m_outputSelectComboBox.Items.Remove(pane);
        }

		//--------------------------------------------------------------------
		//-- Control overrides --
		//--

		private delegate void InvokeRowCountChangeTo(int rowCount);

		// Updates the grid to the correct RowCount
		public void RowCountChangeTo(int rowCount)
		{
			// If during the drag, the handle of OutputWindowControl is
			// different with the caller.
			if (this.InvokeRequired)
			{
				// Re-enters this method on the UI thread with the same count, and Invoke blocks
				// the caller until the grid is updated.
				this.Invoke(new InvokeRowCountChangeTo(RowCountChangeTo), new object[] { rowCount });
				return;
			}

			// This is a null because we are just going to update the cell 
			// asked for when needed
			if (rowCount >= m_dataGridView.RowCount)
			{
				// This makes sure we scroll all the way to the bottom of the 
				// control.
				if (m_dataGridView.RowCount > 0)
					m_dataGridView.RowCount -= 1;
			}
			else 
			{
				// This makes sure we repaint the entire control when a user 
				// uses the "clear" button since we cannot have a row count of 0
				// for a grid without important event handlers firing in a bad 
				// order.
				m_dataGridView.RowCount = 0;
			}
			// Lowering the count first makes this assignment a real change whenever the grid
			// already has rows, so the grid refreshes. With 5 rows, a request for 5 goes 5→4→5, a
			// request for 7 goes 5→4→7, and a request for 2 goes 5→0→2.
			m_dataGridView.RowCount = rowCount;
		}

        private bool IsLocatedKeyMatched(string sourceString)
        {
            foreach (string it in m_locatedKey)
            {
                if (sourceString.IndexOf(it) >= 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Nothing happens on an empty grid or on a line without a key. For a line such as
        /// "ERROR&gt; ... (0x1A) ...", strHex becomes "0x1A", which base-16 Convert.ToInt32 accepts
        /// with its prefix, giving block ID 26.
        /// </summary>
        private void m_dataGridView_DoubleClick(object sender, EventArgs e)
        {
            if (m_dataGridView.Rows.Count <= 0)
                return;

            String strText = m_dataGridView.CurrentCell.Value as String;
            if (strText != null && strText.Length > 0 && this.IsLocatedKeyMatched(strText))
            {
                const String LeftSearchStr = "(0x";
                int nLeftOffset = strText.IndexOf(LeftSearchStr);
                if (nLeftOffset < 0) return;

                const String RightSearchStr = ")";
                // The first "(0x" in the line is used, and its closing parenthesis is searched for
                // only after it, so any earlier ")" is ignored.
                int nRightOffset = strText.IndexOf(RightSearchStr, nLeftOffset + 1);
                if (nRightOffset < 0) return;

                String strHex = strText.Substring(nLeftOffset + 1, nRightOffset - nLeftOffset - 1);
                if (strHex != null)
                {
                    try
                    {
                        int nBlockID = System.Convert.ToInt32(strHex, 16);
                        VeerunNativeMethods.OutputWindow_LocateDevice(nBlockID);
                    }
                    catch (System.FormatException exception)
                    {
                        // Debug.Fail reports only in debug builds. In a release build, a malformed
                        // or out-of-range ID is dropped and the double-click does nothing.
                        Debug.Fail("System.FormatException: " + exception.Message);
                    }
                    catch (System.ArgumentException exception)
                    {
                        Debug.Fail("System.ArgumentException: " + exception.Message);
                    }
                    catch (System.OverflowException exception)
                    {
                        Debug.Fail("System.OverflowException: " + exception.Message);
                    }
                }
            }
        }

		/// <summary>
		/// Because VirtualMode is on, the grid raises this event for each cell it needs. The value
		/// comes from the selected pane's Lines at that row index, and a row past the end of the
		/// list stays blank.
		/// </summary>
		private void m_dataGridView_CellValueNeeded(Object sender, System.Windows.Forms.DataGridViewCellValueEventArgs e)
		{
			// Now we get to the real fun. We need to get the pane we are in the 
			// middle of updating
			OutputWindowPane tempPane = 
				this.SelectedOutputWindowPane as OutputWindowPane;
			
			// Get the list of lines
			System.Collections.Generic.List<String> tempList = tempPane.Lines;

			// Because of the way this list is maintained the requested row may 
			// not necessarily be there anymore if we dumped outputwindow 
			// messages to small of a height to appear.
			if (e.RowIndex <= (tempList.Count - 1))
				e.Value = tempList[e.RowIndex];
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Places the toolbar in layout row 0 and the read-only, single-column, virtual-mode grid
		/// in row 1. It wires the grid's DoubleClick and CellValueNeeded, the combo box's
		/// SelectedIndexChanged and the button's Click to the handlers above.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle headerCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputWindowControl));
			this.m_dataGridView = new System.Windows.Forms.DataGridView();
			this.m_textPane = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.m_toolStrip = new System.Windows.Forms.ToolStrip();
			this.m_showOutputToolStripLabel = new System.Windows.Forms.ToolStripLabel();
			this.m_outputSelectComboBox = new System.Windows.Forms.ToolStripComboBox();
			this.m_separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.m_clearOutputButton = new System.Windows.Forms.ToolStripButton();
			((System.ComponentModel.ISupportInitialize)(this.m_dataGridView)).BeginInit();
			this.m_tableLayoutPanel.SuspendLayout();
			this.m_toolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_dataGridView
			// 
			this.m_dataGridView.AllowUserToAddRows = false;
			this.m_dataGridView.AllowUserToDeleteRows = false;
			this.m_dataGridView.AllowUserToResizeColumns = false;
			this.m_dataGridView.AllowUserToResizeRows = false;
			this.m_dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.m_dataGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
			this.m_dataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
			headerCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			headerCellStyle.BackColor = System.Drawing.SystemColors.Control;
			headerCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			headerCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
			headerCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			headerCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			headerCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.m_dataGridView.ColumnHeadersDefaultCellStyle = headerCellStyle;
			this.m_dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.m_dataGridView.ColumnHeadersVisible = false;
			this.m_dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
				this.m_textPane});
			defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
			defaultCellStyle.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
			defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.m_dataGridView.DefaultCellStyle = defaultCellStyle;
			resources.ApplyResources(this.m_dataGridView, "m_dataGridView");
			this.m_dataGridView.GridColor = System.Drawing.SystemColors.Window;
			this.m_dataGridView.Name = "m_dataGridView";
			this.m_dataGridView.ReadOnly = true;
			this.m_dataGridView.RowHeadersVisible = false;
			this.m_dataGridView.RowTemplate.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			this.m_dataGridView.RowTemplate.DefaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.m_dataGridView.RowTemplate.ReadOnly = true;
			this.m_dataGridView.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.m_dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.m_dataGridView.ShowCellErrors = false;
			this.m_dataGridView.ShowCellToolTips = false;
			this.m_dataGridView.ShowEditingIcon = false;
			this.m_dataGridView.ShowRowErrors = false;
			this.m_dataGridView.VirtualMode = true;
			this.m_dataGridView.DoubleClick += new System.EventHandler(this.m_dataGridView_DoubleClick);
			this.m_dataGridView.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.m_dataGridView_CellValueNeeded);
			// 
			// m_textPane
			// 
			this.m_textPane.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.m_textPane.Name = "m_textPane";
			this.m_textPane.ReadOnly = true;
			this.m_textPane.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// m_tableLayoutPanel
			// 
			resources.ApplyResources(this.m_tableLayoutPanel, "m_tableLayoutPanel");
			this.m_tableLayoutPanel.Controls.Add(this.m_dataGridView, 0, 1);
			this.m_tableLayoutPanel.Controls.Add(this.m_toolStrip, 0, 0);
			this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
			// 
			// m_toolStrip
			// 
			this.m_toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.m_toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.m_showOutputToolStripLabel,
				this.m_outputSelectComboBox,
				this.m_separator1,
				this.m_clearOutputButton});
			resources.ApplyResources(this.m_toolStrip, "m_toolStrip");
			this.m_toolStrip.Name = "m_toolStrip";
			// 
			// m_showOutputToolStripLabel
			// 
			this.m_showOutputToolStripLabel.Name = "m_showOutputToolStripLabel";
			resources.ApplyResources(this.m_showOutputToolStripLabel, "m_showOutputToolStripLabel");
			// 
			// m_outputSelectComboBox
			// 
			this.m_outputSelectComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_outputSelectComboBox.DropDownWidth = 150;
			this.m_outputSelectComboBox.Name = "m_outputSelectComboBox";
			resources.ApplyResources(this.m_outputSelectComboBox, "m_outputSelectComboBox");
			this.m_outputSelectComboBox.Sorted = true;
			this.m_outputSelectComboBox.SelectedIndexChanged += new System.EventHandler(this.m_outputSelectComboBox_SelectedIndexChanged);
			// 
			// m_separator1
			// 
			this.m_separator1.Name = "m_separator1";
			resources.ApplyResources(this.m_separator1, "m_separator1");
			// 
			// m_clearOutputButton
			// 
			this.m_clearOutputButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_clearOutputButton.Image = Properties.Resources.bmpEditDelete;
			resources.ApplyResources(this.m_clearOutputButton, "m_clearOutputButton");
			this.m_clearOutputButton.Name = "m_clearOutputButton";
			this.m_clearOutputButton.Click += new System.EventHandler(this.m_clearOutputButton_Click);
			// 
			// OutputWindowControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.Controls.Add(this.m_tableLayoutPanel);
			this.DoubleBuffered = true;
			this.Name = "OutputWindowControl";
			((System.ComponentModel.ISupportInitialize)(this.m_dataGridView)).EndInit();
			this.m_tableLayoutPanel.ResumeLayout(false);
			this.m_tableLayoutPanel.PerformLayout();
			this.m_toolStrip.ResumeLayout(false);
			this.m_toolStrip.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
