/*
 * Provides a find panel that searches the hosting tree view for nodes of type TypeNode whose text
 * contains the typed string, ignoring case, and lists each hit with its namespace and assembly
 * text. Pressing Enter in the text box calls StartFind, which clears the list and runs Find. Find
 * walks the tree, counts the nodes it visits, and reports every match and every finished child
 * subtree to ShowProgress through one shared ShowProgressArgs instance. ShowProgress runs on the
 * UI thread, moves the progress bar against TotalNodes and adds list rows whose Tag holds the
 * matched node. Double-clicking a row selects that node in the tree, and the custom-painted close
 * button raises CloseButtonClicked.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Reflection.Emit;
using System.Security.Policy;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

	#region "For Find How-To"
	//----------------------------------------------------------------------
	//
	// Carries the progress of a find
	//
	//----------------------------------------------------------------------
	public class ShowProgressArgs:EventArgs
	{
		/// <summary>
		/// Progress bar maximum. Find fills it from the control's TotalNodes, and ShowProgress
		/// copies it into ProgressBar.Maximum on every report.
		/// </summary>
		private int m_max;
		/// <summary>
		/// Number of nodes visited when the report was made. ShowProgress uses it as the progress
		/// bar value.
		/// </summary>
		private int m_current;
		/// <summary>
		/// The matched node, or null for a plain progress tick. ShowProgress adds a list row only
		/// when it is set.
		/// </summary>
		private TypeNode m_node;
		/// <summary>
		/// Find reads this after each match report and after each child's tick. Once it is true,
		/// Find leaves its loops and sends the final Done report.
		/// </summary>
		private bool m_cancel;
		/// <summary>
		/// Set on the last report of a search. When the list is still empty at that point,
		/// ShowProgress writes the no-result row instead of updating the bar.
		/// </summary>
		private bool m_done;

		/// <summary>
		/// Cancel and Done start false. Find builds one instance per search and changes its fields
		/// between reports instead of creating new ones.
		/// </summary>
		public ShowProgressArgs(int max, int current, TypeNode node)
		{
			m_max = max;
			m_current = current;
			m_node = node;
		}

		public int Current
		{
			get { return m_current; }
			set { m_current = value; }
		}

		public int Max
		{
			get { return m_max; }
			set { m_max = value; }
		}

		public TypeNode Node
		{
			get { return m_node; }
			set { m_node = value; }
		}

		public bool Cancel
		{
			get { return m_cancel; }
			set { m_cancel = value; }
		}

		public bool Done
		{
			get { return m_done; }
			set { m_done = value; }
		}
	}
	//----------------------------------------------------------------------
	//
	// Implement a text box that can receive the enter key
	//
	//----------------------------------------------------------------------
	public class DotNetFindTextBox:TextBox
	{
		public DotNetFindTextBox()
		{
		}

		/// <summary>
		/// Return counts as an input key here, so the box itself receives Enter and raises KeyUp
		/// for it instead of the form treating it as a dialog key. TextBox_KeyUp depends on this to
		/// start a search.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			if (keyData == Keys.Return)
			{
				return true;
			}
			return base.IsInputKey(keyData);
		}
	}
	//----------------------------------------------------------------------
	//
	// Implement the find a type UI control
	//
	//----------------------------------------------------------------------
	public class DotNetFindControl:UserControl
	{
		#region "Private members"
		private System.Windows.Forms.Label m_label;
		private Button m_closeButton;
		private Panel m_panel;
		private Panel m_mainPanel;
		private Panel m_captionPanel;
		private DotNetFindTextBox m_textBox;
		private ListView m_listView;
		private ProgressBar m_progressBar;
		private Pen m_captionForePen;
		private Pen m_captionBackPen;
		/// <summary>
		/// True while the pointer is over the close button. In that state CloseButton_Paint does
		/// not paint over the outer border, so the button's own border shows only on hover.
		/// </summary>
		private bool m_mouseOverClose;
		private TreeView m_treeView;
		/// <summary>
		/// Top-level nodes of the tree passed to the constructor. Find starts every walk from this
		/// collection, treating its members as the assembly level.
		/// </summary>
		private TreeNodeCollection m_nodes;
		private ToolTip m_toolTip;
		/// <summary>
		/// Node total that the host assigns through TotalNodes before a search; it becomes
		/// ShowProgressArgs.Max. It must be at least the count Find reaches, because
		/// ProgressBar.Value throws when it exceeds Maximum.
		/// </summary>
		private int m_totalNodes;
		#endregion
		public event EventHandler CloseButtonClicked;

		protected void raise_CloseButtonClicked(object value0, EventArgs value1)
		{
			// Copies the event into a local before the null test, so a handler removed between the
			// test and the call cannot leave a null delegate to invoke.
			EventHandler handler = null;
			handler = CloseButtonClicked;
			if ((handler)!= null)
				handler(value0, value1);
		}
		//----------------------------------------------------------------------
		//
		// This constructs the control.
		//
		//----------------------------------------------------------------------
		public DotNetFindControl(TreeView treeView, ImageList images)
		{
			// Layout is suspended while every child is created and wired. ResumeLayout(false) at
			// the end resumes it without forcing an immediate relayout.
			this.SuspendLayout();
            System.Drawing.Size initialSize = new System.Drawing.Size(400, 410);
			// Setting ClientSize here raises OnSizeChanged before the text box and the list exist.
			// That is why the override checks them for null.
			this.ClientSize = initialSize;
			this.Tag = "net_operations_builder";
			m_treeView = treeView;
			m_nodes = treeView.Nodes;
			m_label = new System.Windows.Forms.Label();
			m_label.Text = "Find a Type (Type a string and hit Enter to start the search)";
			m_label.TextAlign = ContentAlignment.TopLeft;
			m_label.Dock = DockStyle.Fill;
			m_label.BackColor = System.Drawing.SystemColors.ActiveCaption;
			m_label.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			m_label.Size = new System.Drawing.Size(100, 20);
			m_closeButton = new Button();
			m_closeButton.Dock = DockStyle.Right;
			m_closeButton.BackColor = System.Drawing.SystemColors.ActiveCaption;
			m_closeButton.FlatStyle = FlatStyle.Popup;
			m_closeButton.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			m_closeButton.Size = new System.Drawing.Size(20, 20);
			m_progressBar = new ProgressBar();
			m_progressBar.Dock = DockStyle.Bottom;
			m_textBox = new DotNetFindTextBox();
			// The text box sits below the 20-pixel caption row, and the list sits below the text
			// box at y 40. OnSizeChanged keeps these offsets when it resizes them.
			m_textBox.Location = new System.Drawing.Point(0, 20);
            System.Drawing.Size textBoxClientSize = this.ClientSize;
			m_textBox.Size = new System.Drawing.Size(textBoxClientSize.Width, 50);
			m_textBox.Text = "None";
			// Rows take the matched node's ImageIndex in ShowProgress, so those indices must refer
			// to this image list passed in by the host.
			m_listView = new ListView();
			m_listView.FullRowSelect = true;
			m_listView.SmallImageList = images;
			m_listView.Location = new System.Drawing.Point(0, 40);
            System.Drawing.Size listHeightClientSize = this.ClientSize;
            System.Drawing.Size listWidthClientSize = this.ClientSize;
			// Height example: with the 410-pixel client height, the list gets 410 - 40 - the
			// progress bar's height, so it ends where the bottom-docked bar begins.
			m_listView.Size = new System.Drawing.Size(listWidthClientSize.Width, listHeightClientSize.Height - 40 - m_progressBar.Height);
			m_listView.View = View.Details;
			// The column widths 150 + 150 + 100 add up to the initial 400-pixel width.
			// ShowProgress fills them in order with the type text, the namespace text and the
			// assembly text.
			m_listView.Columns.Add("Type", 150, HorizontalAlignment.Left);
			m_listView.Columns.Add("Namespace", 150, HorizontalAlignment.Left);
			m_listView.Columns.Add("Assembly", 100, HorizontalAlignment.Left);
			m_panel = new Panel();
			m_panel.Dock = DockStyle.Fill;
			m_captionPanel = new Panel();
			m_captionPanel.Dock = DockStyle.Top;
            System.Drawing.Size captionClientSize = this.ClientSize;
			m_captionPanel.Size = new System.Drawing.Size(captionClientSize.Width, 20);
			m_mainPanel = new Panel();
			m_mainPanel.Dock = DockStyle.Fill;
			m_toolTip = new ToolTip();
			m_toolTip.SetToolTip(m_textBox, "Type a string and hit Enter to start the search");
			m_toolTip.SetToolTip(m_listView, "Double click to jump to the type");
			m_toolTip.ShowAlways = true;
			// Children are nested as follows. The caption panel holds the label beside the
			// right-docked close button and sits above the fill panel that holds the list and the
			// text box, all inside the main panel. The progress bar is docked to the control's
			// bottom.
			m_captionPanel.Controls.Add(m_label);
			m_captionPanel.Controls.Add(m_closeButton);
			m_panel.Controls.Add(m_listView);
			m_panel.Controls.Add(m_textBox);
			m_mainPanel.Controls.Add(m_captionPanel);
			m_mainPanel.Controls.Add(m_panel);
			this.Controls.Add(m_mainPanel);
			this.Controls.Add(m_progressBar);
			m_closeButton.MouseEnter += new EventHandler(CloseButton_MouseEnter);
			m_closeButton.MouseLeave += new EventHandler(CloseButton_MouseLeave);
			m_closeButton.Paint += new PaintEventHandler(CloseButton_Paint);
			m_closeButton.Click += new EventHandler(CloseButton_Click);
			// KeyUp drives the search. Enter reaches this handler only because DotNetFindTextBox
			// treats Return as an input key.
			m_textBox.KeyUp += new KeyEventHandler(TextBox_KeyUp);
			m_listView.DoubleClick += new EventHandler(ListView_DoubleClick);
			m_listView.SelectedIndexChanged += new EventHandler(ListView_SelectedIndexChanged);
			m_listView.Enter += new EventHandler(ListView_Enter);
			this.ResumeLayout(false);
		}

		public int TotalNodes
		{
			get
			{
				int totalNodes = m_totalNodes;
				return totalNodes;
			}
			set { 
				m_totalNodes = value;
			}
		}
		/// <summary>
		/// The same collection Find is handed by StartFind, exposed read-only.
		/// </summary>
		public TreeNodeCollection Nodes
		{
			get
			{
				TreeNodeCollection nodes = m_nodes;
				return nodes;
			}
		}
		//----------------------------------------------------------------------
		//
		// This starts the find
		//
		//----------------------------------------------------------------------
		public void StartFind()
		{
            // Clearing the list first lets ShowProgress tell from an empty list at the Done report
            // that nothing matched.
            FindDelegate findDelegate;

            // Clear the results view
            m_listView.Items.Clear();

            // Run the find; it reports its results through ShowProgress.
            findDelegate = new FindDelegate(Find);
            // Delegate.Invoke is a synchronous call on the current thread. The whole search
            // therefore runs on the UI thread and returns only after the Done report.
            findDelegate.Invoke(m_nodes, m_textBox.Text);
        }

        //----------------------------------------------------------------------
        //
        // This finds the specified type
        //
        //----------------------------------------------------------------------
        public void Find(TreeNodeCollection nodes, string findText)
        {
            // Walks three levels: top-level nodes, their children and the children's children. A
            // child that is itself a TypeNode is tested directly and its children are not visited;
            // any other child has its own children tested. Matching is an upper-cased substring
            // test, so "list" would match a node whose text is "ArrayList".
            ShowProgressArgs progressEventArgs;
            int totalNodeCount;
            TypeNode node;
            object sender;
            progressEventArgs = null;
            TreeNode namespaceNode = null;
            TreeNode assemblyNode = null;
            int namespaceIndex, typeIndex, assemblyIndex;
            string nodeText;
            
            // Get the current thread
            sender = Thread.CurrentThread;
            // Create the event args for the first time
            progressEventArgs = new ShowProgressArgs(m_totalNodes, 0, null);
            // Upper case the find text
            findText = findText.ToUpper();
            // Set up the progress args with this new value
            totalNodeCount = 0;
            // Ensure that the progress is cleared
            ShowProgress(sender, progressEventArgs);
            // Now loop through all the assemblies
            for (assemblyIndex = 0; (assemblyIndex < nodes.Count); assemblyIndex++)
            {
                // Counting example: a top-level node with two children of three grandchildren each
                // counts 1, then 2, 3, 4, 5 and reports Current 5, then 6, 7, 8, 9 and reports
                // Current 9.
                totalNodeCount = (totalNodeCount + 1);
                assemblyNode = nodes[assemblyIndex];
                // Now loop through  all the namespaces
                for (namespaceIndex = 0; (namespaceIndex < assemblyNode.Nodes.Count); namespaceIndex++)
                {
                    totalNodeCount = (totalNodeCount + 1);
                    namespaceNode = assemblyNode.Nodes[namespaceIndex];
                    // A second-level node that is a TypeNode is a match candidate itself. After it
                    // is tested, continue skips both its children and the per-child progress tick
                    // below.
                    node = namespaceNode as TypeNode;
                    if (node != null)
                    {
                        // Upper case the node text
                        nodeText = node.Text.ToUpper();
                        // Go check if we have it
                        if (nodeText.IndexOf(findText) >= 0)
                        {
                            // We now have something.
                            progressEventArgs.Current = totalNodeCount;
                            progressEventArgs.Node = node;
                            this.ShowProgress(sender, progressEventArgs);
                            // See if we should cancel the current find
                            if (progressEventArgs.Cancel == true)
                            {
                                // This break leaves only the child loop. The Cancel test after
                                // that loop then leaves the outer loop too.
                                break;
                            }
                        }
                        continue;
                    }
                    // Now find all types in the namespace node
                    for (typeIndex = 0; (typeIndex < namespaceNode.Nodes.Count); typeIndex++)
                    {
                        totalNodeCount = (totalNodeCount + 1);
                        node = namespaceNode.Nodes[typeIndex] as TypeNode;
                        if (node != null)
                        {
                            // Upper case the node text
                            nodeText = node.Text.ToUpper();
                            // Go check if we have it
                            if (nodeText.IndexOf(findText) >= 0)
                            {
                                // We now have something.
                                progressEventArgs.Current = totalNodeCount;
                                progressEventArgs.Node = node;
                                this.ShowProgress(sender, progressEventArgs);
                                // See if we should cancel the current find
                                if (progressEventArgs.Cancel == true)
                                {
                                    // This break ends only the grandchild loop. The tick and
                                    // Cancel test right after the loop carry the cancellation
                                    // outward.
                                    break;
                                }
                            }
                        }
                    }
                    // Progress tick after each child's subtree. Node is reset to null so that
                    // ShowProgress moves the bar without adding the last match again.
                    progressEventArgs.Current = totalNodeCount;
                    progressEventArgs.Node = null;
                    this.ShowProgress(sender, progressEventArgs);
                    // See if we should cancel the current find
                    if (progressEventArgs.Cancel == true)
                    {
                        break;
                    }
                } if (progressEventArgs.Cancel == true)
                {
                    break;
                }
            }
            // We are all done so say that we are done so that we can stop.
            progressEventArgs.Done = true;
            // The Done report is sent both after normal completion and after a cancel.
            this.ShowProgress(sender, progressEventArgs);
        }
		//----------------------------------------------------------------------
		//
		// Moves the focus to search text box and selects all the text
		//
		//----------------------------------------------------------------------
		public void MoveFocusToSearchBox()
		{
			// fix up the find text box
			if (m_textBox.CanFocus == true)
			{
				// Selecting the whole text lets the next keystroke replace the previous search
				// string.
				m_textBox.Focus();
				m_textBox.SelectionStart = 0;
				m_textBox.SelectionLength = m_textBox.Text.Length;
			}
		}
		//----------------------------------------------------------------------
		//
		// This shows progress
		//
		//----------------------------------------------------------------------
		protected void ShowProgress(object sender, ShowProgressArgs e)
		{
			// Handles one report. Off the UI thread it calls itself again through Control.Invoke
			// with the same sender and args and blocks until that call finishes, so both branches
			// update the shared args object before the caller continues.
			ListViewItem item = null;
			TypeNode typeNode;
			NamespaceNode namespaceNode;
			AssemblyNode assemblyNode;
			ShowProgressHandler progressDelegate;
			typeNode = null;
			item = null;
			namespaceNode = null;
			assemblyNode = null;
			progressDelegate = null;
			object[] param;

			param = null;
			if (!this.InvokeRequired)
			{
				// Checked before touching the bar. An empty finished search shows one placeholder
				// row with no Tag, which ListView_DoubleClick ignores, and the bar keeps its last
				// value.
				if ((e.Done == true) && (m_listView.Items.Count == 0))
				{
					item = new ListViewItem("No type found.");
					m_listView.Items.Add(item);
					return;
				}
				// First reset the progress bar's maximum
				m_progressBar.Maximum = e.Max;
				m_progressBar.Value = e.Current;
				typeNode = e.Node;
				if ((typeNode == null))
				{
					return;
				}

				item = new ListViewItem(typeNode.Text, typeNode.ImageIndex);
				// Set up the namespace value
				namespaceNode = (typeNode.Parent as NamespaceNode);
				if ((namespaceNode != null))
				{
					item.SubItems.Add(namespaceNode.Text);
				}
				else
				{
					item.SubItems.Add(" ");
				}
				if ((namespaceNode != null))
				{
					assemblyNode = (namespaceNode.Parent as AssemblyNode);
				}
				else
				{
					assemblyNode = (typeNode.Parent as AssemblyNode);
				}

				if ((assemblyNode != null))
				{
					item.SubItems.Add(assemblyNode.Text);
				}
				else
				{
					item.SubItems.Add(" ");
				}
				// Remember the type node so that we can jump to it
				item.Tag = typeNode;
				// Now add this item to the list view
				m_listView.Items.Add(item);
			}
			else
			{
				// Need to invoke so that we will run this on the main thread
				progressDelegate = new ShowProgressHandler(ShowProgress);
				param = new object[2];
				param[0] = sender;
				param[1] = e;
				this.Invoke(progressDelegate, param);
			}
		}
		//----------------------------------------------------------------------
		//
		// This handles the OnSizeChanged event
		//
		//----------------------------------------------------------------------
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			// The null test covers the call raised while the constructor sets ClientSize, before
			// the children exist. The progress bar's width is used because, docked to the bottom,
			// it spans the full client width.
			if (!((m_textBox == null)) && !((m_listView == null)))
			{
				m_textBox.Size = new System.Drawing.Size(m_progressBar.Width, m_textBox.Height);
				// Same formula as in the constructor, so the bottom of the list stays at the top
				// of the progress bar.
				m_listView.Size = new System.Drawing.Size(m_progressBar.Width, this.ClientSize.Height - 40 - m_progressBar.Height);
			}
		}
		//----------------------------------------------------------------------
		//
		// Handles the mouse enter event
		//
		//----------------------------------------------------------------------
		protected void CloseButton_MouseEnter(object sender, EventArgs e)
		{
			// Remember that the mouse is over the button
			m_mouseOverClose = true;
		}

		//----------------------------------------------------------------------
		//
		// Handles the mouse leave event
		//
		//----------------------------------------------------------------------
		protected void CloseButton_MouseLeave(object sender, EventArgs e)
		{
			// Remember that the mouse has left the button
			m_mouseOverClose = false;
		}

		//----------------------------------------------------------------------
		//
		// Handles the paint event
		//
		//----------------------------------------------------------------------
		protected void CloseButton_Paint(object sender, PaintEventArgs e)
		{
			Pen pen = null;

            // Worked example for the 20x20 button: the frame runs from 0,0 to 19,19.
            // Inflate(-4,-4) gives an 11x11 square at 4,4, and 10 - 11 = -1 shrinks it to 9x9 at
            // 5,5. The two diagonals plus a copy shifted one pixel left form a two-pixel-wide
            // cross.
            Rectangle rectangle = new Rectangle(0, 0, m_closeButton.Width - 1, m_closeButton.Height - 1);

            Rectangle rectangle1;
			rectangle1 = rectangle;
			// Draw the customized button
			if (m_mouseOverClose == false)
			{
				// With the pointer away, the outer frame is redrawn in the caption background
				// colour, matching the caption behind it.
				e.Graphics.DrawLine(CaptionBackPen, rectangle1.Left, rectangle1.Top, rectangle1.Right, rectangle1.Top);
				e.Graphics.DrawLine(CaptionBackPen, rectangle1.Right, rectangle1.Top, rectangle1.Right, rectangle1.Bottom);
				e.Graphics.DrawLine(CaptionBackPen, rectangle1.Right, rectangle1.Bottom, rectangle1.Left, rectangle1.Bottom);
				e.Graphics.DrawLine(CaptionBackPen, rectangle1.Left, rectangle1.Bottom, rectangle1.Left, rectangle1.Top);
			}
			rectangle1.Inflate(-4, -4);
			// The inner square is outlined in the same caption background colour.
			e.Graphics.DrawLine(CaptionBackPen, rectangle1.Left, rectangle1.Top, rectangle1.Right, rectangle1.Top);
			e.Graphics.DrawLine(CaptionBackPen, rectangle1.Right, rectangle1.Top, rectangle1.Right, rectangle1.Bottom);
			e.Graphics.DrawLine(CaptionBackPen, rectangle1.Right, rectangle1.Bottom, rectangle1.Left, rectangle1.Bottom);
			e.Graphics.DrawLine(CaptionBackPen, rectangle1.Left, rectangle1.Bottom, rectangle1.Left, rectangle1.Top);
			pen = CaptionForePen;
            // A positive value means the square is narrower than 10 pixels. It is then shrunk by
            // one pixel per side instead of being grown.
            int inflateXValue = 10 - rectangle1.Width;
            if (inflateXValue > 0)
                inflateXValue = -1;
            int inflateYValue = 10 - rectangle1.Height;
			if ((inflateYValue > 0))
				inflateYValue = -1;
			rectangle1.Inflate(inflateXValue, inflateYValue);
			e.Graphics.DrawLine(pen, rectangle1.Left, rectangle1.Top, rectangle1.Right, rectangle1.Bottom);
			e.Graphics.DrawLine(pen, rectangle1.Left, rectangle1.Bottom, rectangle1.Right, rectangle1.Top);
			// Redrawing one pixel to the left thickens both strokes to two pixels.
			rectangle1.X = rectangle1.X - 1;
			e.Graphics.DrawLine(pen, rectangle1.Left, rectangle1.Top, rectangle1.Right, rectangle1.Bottom);
			e.Graphics.DrawLine(pen, rectangle1.Left, rectangle1.Bottom, rectangle1.Right, rectangle1.Top);
		}
		//----------------------------------------------------------------------
		//
		// Handles the click event
		//
		//----------------------------------------------------------------------
		protected void CloseButton_Click(object sender, EventArgs e)
		{
			// Forwards the button's own sender and args, so subscribers receive the Button, not
			// this control, as sender.
			raise_CloseButtonClicked(sender, e);
		}
		//----------------------------------------------------------------------
		//
		// Handles the key up event
		//
		//----------------------------------------------------------------------
		protected void TextBox_KeyUp(object sender, KeyEventArgs e)
		{
			// If we just hit enter then we can start a new find
			if (e.KeyCode == Keys.Return)
			{
				// DotNetFindState.searchStartedByEnter is shared static state marking that the
				// last key was Enter. The next other key clears it and can reset a completed
				// progress bar once.
				DotNetFindState.searchStartedByEnter = true;
				this.StartFind();
			}
			else if (DotNetFindState.searchStartedByEnter)
			{
				DotNetFindState.searchStartedByEnter = false;
				// Restart The Progress Bar
				if ((m_progressBar.Value == m_progressBar.Maximum))
				{
					m_progressBar.Value = 0;
				}
			}
		}
		//----------------------------------------------------------------------
		//
		// Handles the double click event
		//
		//----------------------------------------------------------------------
		protected void ListView_DoubleClick(object sender, EventArgs e)
		{
			ListViewItem item = null;

			// Rows without a Tag, such as the no-result row, are skipped. The Tag holds the node
			// that ShowProgress stored.
			if (m_listView.SelectedItems.Count > 0)
			{
				item = m_listView.SelectedItems[0];
				if ((item != null) && (item.Tag != null))
				{
					m_treeView.SelectedNode = (item.Tag as TreeNode);
					// EnsureVisible expands parent nodes and scrolls the tree so that the selected
					// node can be seen.
					m_treeView.SelectedNode.EnsureVisible();
				}
			}
		}
		//----------------------------------------------------------------------
		//
		// Handles the selection change event
		//
		//----------------------------------------------------------------------
		protected void ListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Registers the hint again on whichever ToolTip is current, including one created by
			// ListView_Enter.
			m_toolTip.SetToolTip(m_listView, "Double click to jump to the type");
		}
		//----------------------------------------------------------------------
		//
		// Handles the OnEnter event
		//
		//----------------------------------------------------------------------
		protected void ListView_Enter(object sender, EventArgs e)
		{
			// Replaces the tooltip component with a fresh one that has no texts registered.
			// ListView_SelectedIndexChanged adds the list's hint to it again.
			m_toolTip = new ToolTip();
		}
		//----------------------------------------------------------------------
		//
		// This returns the caption fore pen
		//
		//----------------------------------------------------------------------
		private Pen CaptionForePen
		{
			get
			{
				// Created on first use and cached for the control's lifetime, so every paint
				// reuses one pen.
				if (m_captionForePen == null)
				{
					Color color = Color.FromKnownColor(KnownColor.ActiveCaptionText);
					m_captionForePen = new Pen(color, 1);
				}
				Pen pen = m_captionForePen;
				return pen;
			}
		}
		//----------------------------------------------------------------------
		//
		// This returns the caption back pen
		//
		//----------------------------------------------------------------------
		private Pen CaptionBackPen
		{
			get
			{
				// Same lazy caching as CaptionForePen, in the caption background colour used for
				// the frame lines.
				if (m_captionBackPen == null)
				{
					Color color = Color.FromKnownColor(KnownColor.ActiveCaption);
					m_captionBackPen = new Pen(color, 1);
				}
                Pen pen = m_captionBackPen;
				return pen;
			}
		}
	}
	#endregion
