/*
 * Shows a modal picker of .NET types taken from an unmanaged array of assembly records, and
 * records which type the user confirmed. The constructor builds a docked layout (tree of
 * assemblies and types, a description box, buttons and a toolbar) and then calls SetInputs, which
 * fills the tree through PopulateSelectTypeTreeView. Selecting a TypeNode enables OK and Type
 * Help. Confirming by OK or double-click runs AfterConfirmOfType, which turns the node's Tag
 * pointer back into a managed Type through a GCHandle and fills AssemblyQualifiedName and
 * AssemblyFilePath for the caller. The toolbar's Find button docks a DotNetFindControl beside the
 * tree and widens the form, and its close button undoes both.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

public partial class DotNetSelectTypeDlg : Form
{
	private string m_assemblyQualifiedName;
	private string m_assemblyFilePath;
	private EvsaTro m_evsaTro;
	private ToolBar m_tBar;
	private TreeView m_treeView;
	private TextBox m_textBox;
	private Splitter m_splitter;
	private Splitter m_mainSplitter;
	private Panel m_panel;
	private Panel m_panel1;
	private Panel m_mainPanel;
	private Button m_OK;
	private Button m_cancel;
	private Button m_help;
	private Button m_typeHelp;
	private DotNetFindControl m_findControl;
	
	/// <summary>
	/// Unmanaged array held only by pointer; the dialog reads it but does not free it.
	/// </summary>
	unsafe private tagASSEMBLYINFO* m_assemblyInfos;
	private string m_selectedDotNetPath;

#region Creation Functions

	/// <summary>
	/// The caller must keep pAssemblyInfos valid for as long as the dialog may read type records
	/// through tree node Tags.
	/// </summary>
	unsafe public DotNetSelectTypeDlg(EvsaTro evsaTro,
		tagASSEMBLYINFO *pAssemblyInfos,
		string selectedDotNetPath,
		ImageList images,
		ImageList toolBarImages)
	{
		try
		{
		SuspendLayout();
			FormBorderStyle = FormBorderStyle.Sizable;
			MaximizeBox = false;
			MinimizeBox = false;
			Text = "Select a Type";
			ClientSize = new Size(360, 410);
			MinimumSize = new Size(360, 100);
			ControlBox = false;
			ShowInTaskbar = false;

			Tag = "net_operations_builder";

			m_OK = new Button();
			m_cancel = new Button();
			m_help = new Button();
			m_typeHelp = new Button();

			AcceptButton = m_OK;
			CancelButton = m_cancel;

			m_treeView = new TreeView();
			m_treeView.Dock = DockStyle.Fill;
			m_treeView.TabIndex = 0;
			m_treeView.Sorted = true;
			m_treeView.HideSelection = false;
			m_treeView.ImageList = images;
			m_textBox = new TextBox();
			m_textBox.Dock = DockStyle.Bottom;
			m_textBox.Size = new Size(400, 60);
			m_textBox.Text = "None";
			m_textBox.ReadOnly = true;
			m_textBox.ScrollBars = ScrollBars.Vertical;
			m_textBox.Multiline = true;
			m_textBox.WordWrap = true;
			m_splitter = new Splitter();
			m_splitter.Dock = DockStyle.Bottom;
			// Keeps the tree at least 75 pixels tall while the 60-pixel description box can be
			// dragged larger.
			m_splitter.MinExtra = 75;
			m_splitter.MinSize = 60;
			m_mainSplitter = new Splitter();
			m_mainSplitter.Dock = DockStyle.Left;
			m_mainSplitter.MinExtra = 100;
			m_mainSplitter.MinSize = 350;
			m_panel = new Panel();
			m_panel.Dock = DockStyle.Fill;
			m_panel1 = new Panel();
			m_panel1.Dock = DockStyle.Bottom;
			m_panel1.Size = new Size(360, 40);
			m_mainPanel = new Panel();
			m_mainPanel.Dock = DockStyle.Left;
			m_mainPanel.Size = new Size(360, 95);

			///////////////////////////////////////////
			// create the buttons
			///////////////////////////////////////////
			m_OK.Location = new Point(16, 10);
			m_OK.TabIndex = 1;
			m_OK.Text = "OK";
			m_OK.Enabled = false;

            m_cancel.Location = new Point (100, 10);
            m_cancel.TabIndex = 2;
            m_cancel.Text = "Cancel";

            m_help.Location = new Point (184, 10);
            m_help.TabIndex = 3;
            m_help.Text = "Help";

            m_typeHelp.Location = new Point (268, 10);
            m_typeHelp.TabIndex = 4;
            m_typeHelp.Text = "Type Help";
			// Widened by 5 pixels so the longer caption fits.
			m_typeHelp.Size = new Size(m_typeHelp.Size.Width + 5, m_typeHelp.Size.Height);

			m_tBar = new ToolBar();
			m_tBar.ImageList = toolBarImages;
			m_tBar.ButtonSize = new Size(10, 5);
			m_tBar.Appearance = ToolBarAppearance.Flat;

			m_tBar.ShowToolTips = true;

			ToolBarButton findButton = new ToolBarButton();
			findButton.ImageIndex = 3;
			findButton.Style = ToolBarButtonStyle.PushButton;
			findButton.ToolTipText = "Find a Type";
			findButton.Text = "Find";
			ToolBarButton separator = new ToolBarButton();
			separator.Style = ToolBarButtonStyle.Separator;

			// The separator comes first, so the Find button sits at index 1, which
			// ToolBarButton_Click checks for.
			m_tBar.Buttons.Add(separator);
			m_tBar.Buttons.Add(findButton);

			// Created before SetInputs runs below, since SetInputs sets TotalNodes on it and may
			// start a search.
			m_findControl = new DotNetFindControl(m_treeView, images);
			m_findControl.Dock = DockStyle.Fill;
			
			///////////////////////////////////////////
			// add the controls to the form
			///////////////////////////////////////////
			m_panel.Controls.Add(m_treeView);
			m_panel.Controls.Add(m_splitter);
			m_panel.Controls.Add(m_textBox);
			
			m_mainPanel.Controls.Add(m_panel);
			
			m_panel1.Controls.Add(m_OK);
			m_panel1.Controls.Add(m_cancel);
			m_panel1.Controls.Add(m_help);
			m_panel1.Controls.Add(m_typeHelp);
			
			m_mainPanel.Controls.Add(m_panel1);
			
			Controls.Add(m_mainPanel);
			Controls.Add(m_tBar);
			
			m_evsaTro = evsaTro;
			// m_assemblyInfos is still null at this point, so this first call fills the tree but
			// starts no search.
			SetInputs(pAssemblyInfos, selectedDotNetPath);	

		ResumeLayout(false);

			///////////////////////////////////////////
			// add event handlers
			///////////////////////////////////////////
			m_treeView.AfterSelect += new TreeViewEventHandler(TreeView_AfterSelect);
			m_treeView.DoubleClick += new EventHandler(TreeView_DoubleClick);
			m_OK.Click += new EventHandler(OK_Click);
			m_cancel.Click += new EventHandler(Cancel_Click);
			m_help.Click += new EventHandler(Help_Click);
			m_typeHelp.Click += new EventHandler(TypeHelp_Click);
			HelpRequested += new HelpEventHandler(Help_Requested);
			m_tBar.ButtonClick += new ToolBarButtonClickEventHandler(ToolBarButton_Click);
			m_findControl.CloseButtonClicked += new EventHandler(FindCloseButton_Clicked);
		}
		catch
		{
			// Releases the controls created so far before rethrowing, so a half-built form does
			// not leak handles.
			Dispose(true);
			throw;
		}
	}

	/// <summary>
	/// Can be called again on an open dialog to reload the tree; a previous non-null array marks it
	/// as a reload, and the find control then searches the new tree.
	/// </summary>
	unsafe public void SetInputs(tagASSEMBLYINFO *pAssemblyInfos, string selectedDotNetPath)
	{
		tagASSEMBLYINFO *oldAssemblyInfos = m_assemblyInfos;
			
		m_assemblyInfos = pAssemblyInfos;
		m_selectedDotNetPath = selectedDotNetPath;
		PopulateSelectTypeTreeView();
		m_findControl.TotalNodes = m_treeView.GetNodeCount(true);
		if (oldAssemblyInfos != null)
			m_findControl.StartFind();
	}
#endregion

	#region Query Functions

	unsafe public string AssemblyQualifiedName
	{
		get   
		{  
			return m_assemblyQualifiedName;  
		}  
	}

	unsafe public string AssemblyFilePath
	{  
		get   
		{  
			return m_assemblyFilePath;  
		}  
	}  
	unsafe public tagASSEMBLYINFO* AssemblyInfos
	{  
		get   
		{  
			return m_assemblyInfos;  
		}  
	}  
	
	#endregion

	#region Implementation

	/// <summary>
	/// Only the four known kinds get an icon; any other kind returns early and keeps the node's
	/// existing images. SelectedImageIndex copies ImageIndex so the icon does not change on
	/// selection.
	/// </summary>
	unsafe protected void SetTypeNodeImageIndex(tagASSEMTYPEINFO *pTypeInfo, TypeNode tn)
	{
		if (pTypeInfo->typeKind == tagASSEMTYPEKIND.INTERFACE)
			tn.ImageIndex = TypeNode.InterfaceImageIndex;
		else if (pTypeInfo->typeKind == tagASSEMTYPEKIND.COCLASS)
			tn.ImageIndex = TypeNode.ClassImageIndex;
		else if (pTypeInfo->typeKind == tagASSEMTYPEKIND.VALUETYPE)
			tn.ImageIndex = TypeNode.StructImageIndex;
		else if (pTypeInfo->typeKind == tagASSEMTYPEKIND.ENUM)
			tn.ImageIndex = TypeNode.EnumImageIndex;
		else
			return;

		tn.SelectedImageIndex = tn.ImageIndex;
	}

	unsafe protected void SetTypeNodeKind(tagASSEMTYPEINFO *pTypeInfo, TypeNode tn)
	{
		if (pTypeInfo->typeKind == tagASSEMTYPEKIND.INTERFACE)
			tn.Kind = "interface";
		else if (pTypeInfo->typeKind == tagASSEMTYPEKIND.COCLASS)
			tn.Kind = "class";
		else if (pTypeInfo->typeKind == tagASSEMTYPEKIND.VALUETYPE)
			tn.Kind = "struct";
		else if (pTypeInfo->typeKind == tagASSEMTYPEKIND.ENUM)
			tn.Kind = "enum";
	}

	unsafe private void AfterConfirmOfType()
	{
		// Nothing is recorded unless a type node is selected, so both properties keep their
		// earlier values.
		if ((m_treeView.SelectedNode == null) || 
			(!(m_treeView.SelectedNode is TypeNode)))
			return;

		IntPtr pTypeInfo = (IntPtr)m_treeView.SelectedNode.Tag;
		tagASSEMTYPEINFO *pType = (tagASSEMTYPEINFO *)pTypeInfo.ToPointer();
		// Reads an int at byte offset 8 of the type record and uses it as a GCHandle whose target
		// is the System.Type for this node.
		IntPtr handle = (IntPtr)(*(int*)((byte*)pType + 8));
		GCHandle gh = (GCHandle)handle;
		object target = gh.Target;
		Type dotNetType = (Type)target;
		m_assemblyQualifiedName = dotNetType.AssemblyQualifiedName;
		// Climbs to the root node, which is taken to be the assembly node; if the root is not an
		// AssemblyNode, the file path is cleared.
		TreeNode tn = m_treeView.SelectedNode.Parent;
		while (tn != null && tn.Parent != null)
		{
			tn = tn.Parent;
		}
		AssemblyNode an = tn as AssemblyNode;
		if (an != null)
			m_assemblyFilePath = an.Location;
		else
			m_assemblyFilePath = null;
	}


	/// <summary>
	/// Splits typeName at its last period and returns true only when the prefix equals nspace
	/// ignoring case. For example "System.Collections.ArrayList" with nspace "system.collections"
	/// gives pSimpleName "ArrayList". Nested names turn '+' into '.', so "A.B+C" under "A" gives
	/// "B.C". A name with no period sets isNamespaceless and pSimpleName but returns false. A null
	/// or empty nspace returns false with both outputs reset.
	/// </summary>
	private bool IsTypeFromNamespace(string nspace, string typeName, ref string pSimpleName, ref bool isNamespaceless)
	{
		string ns = null;
		int length;
		bool retval = false;

		// not sure what id we are supposed to return if the nspace is
		// not specified
		ns = null;
		length = 0;
		pSimpleName = null;
		isNamespaceless = false;

		if ((nspace != null) && (nspace.Length > 0))
		{
			length = typeName.LastIndexOf('.');

			if (length >= 0)
			{
				ns = string.Copy(typeName);
				ns = ns.Substring(0, length);
				if (String.Compare(ns, nspace, true) == 0)
				{
					retval = true;
					pSimpleName = typeName.Substring(length + 1);
					pSimpleName = pSimpleName.Replace("+", ".");
				}
			}
			else
			{
				isNamespaceless = true;
				pSimpleName = string.Copy(typeName);
				pSimpleName = pSimpleName.Replace("+", ".");
			}
		}

		return retval;
	}


	/// <summary>
	/// pType must be a GCHandle to a System.Type. Returns true only for imported interfaces that
	/// carry a CoClassAttribute.
	/// </summary>
	unsafe private bool IsTypeHiddenForCOM(IntPtr pType)
	{
		Type type = null;
		object targetObject = null;
		object[] attrs = null;
		GCHandle gh = (GCHandle)pType;

		targetObject = gh.Target;
		type = (Type)targetObject;
		// if the type is COM imported, it will not show up
		// on anything in COM because it is hidden, however,
		// its coclass will show up
		if (type.IsImport && type.IsInterface)
		{
			attrs = type.GetCustomAttributes(typeof(CoClassAttribute), false);
			if ((attrs != null) && (attrs.Length > 0))
				return true;
		}

		return false;
	}
	#endregion

	#region Event Handling

	/// <summary>
	/// The selected item in the type tree view changed
	/// </summary>
	protected void TreeView_AfterSelect(Object sender, TreeViewEventArgs e)
	{
		// Shows the selected node's text in the read-only description box.
		m_textBox.Text = e.Node.ToString();
		// only enable ok button when selected item is a type
		if (!(e.Node is TypeNode))
		{
			m_OK.Enabled = false;
			m_typeHelp.Enabled = false;
		}
		else
		{
			m_OK.Enabled = true;
			m_typeHelp.Enabled = true;
		}
	}

	/// <summary>
	/// If they doubled clicked on a type, then it is like clicking ok
	/// </summary>
	protected void TreeView_DoubleClick(Object sender, EventArgs e)
	{
		// only close dialog when selected item is a type
		if (!m_OK.Enabled || (m_treeView.SelectedNode == null) || 
			(!(m_treeView.SelectedNode is TypeNode)))
			return;

		// Close on a modal form ends ShowDialog with this result; the tree keeps its selection, so
		// AfterConfirmOfType can still read it before the caller queries the properties.
		DialogResult = DialogResult.OK;
		Close();
		AfterConfirmOfType();
	}

	/// <summary>
	/// Close the dialog with an Ok result
	/// </summary>
	protected void OK_Click(Object sender, EventArgs e)
	{
		DialogResult = DialogResult.OK;
		Close();
		AfterConfirmOfType();
	}

	/// <summary>
	/// Close the dialog with a Cancel result
	/// </summary>
	protected void Cancel_Click(Object sender, EventArgs e)
	{
		DialogResult = DialogResult.Cancel;
		Close();
	}

	/// <summary>
	/// Display the help for a control
	/// </summary>
	protected void Help_Requested(Object sender, HelpEventArgs e)
	{
		Control ctrl = null;
		string page = null;

		ctrl = sender as Control;
		if (ctrl != null && ctrl.Tag != null)
		{
			// F1 always opens the form's own page from Tag, "net_operations_builder".
			page = this.Tag as string;
		}
		else
		{	// should not get here, but just to make sure
			page = ctrl.Tag as string;
		}
		m_evsaTro.ShowHelp(page);
		e.Handled = true;
	}

	/// <summary>
	/// Display the help for the browse dialog
	/// </summary>
	protected void Help_Click(Object sender, EventArgs e)
	{
		string page = null;

		page = this.Tag as string;
		m_evsaTro.ShowHelp(page);
	}

    /// <summary>
	/// Show help on the selected type
	/// </summary>
	protected void TypeHelp_Click(Object sender, EventArgs e)
	{
		TypeNode tn = null;
		string ns;
		int lastPeriod;
		string assembly = null;

		ns = null;
		if (m_treeView.SelectedNode == null)
			return;
		
		tn = null;
		tn = m_treeView.SelectedNode as TypeNode;
		if (tn == null)
			return;
		assembly = tn.Assembly;
		ns = tn.FullName;
		// Takes the namespace from the full name, so "System.IO.File" gives "System.IO"; a name
		// with no period passes a null namespace. The node's Text is passed as the type name with
		// the "T_" prefix.
		lastPeriod = tn.FullName.LastIndexOf('.');
		if (lastPeriod >= 0)
		{
			ns = ns.Substring(0, lastPeriod);
		}
		else
		{
			ns = null;
		}

		IntPtr hwnd = Handle;
		m_evsaTro.ShowHelp(hwnd, assembly, "T_", ns, tn.Text, null);
		
	}

	protected void ToolBarButton_Click(Object sender, ToolBarButtonClickEventArgs e)
	{
		int searchButtonIndex = m_tBar.Buttons.IndexOf(e.Button);

		if (searchButtonIndex == 1) //find button
			ShowFindControl();
	}

	protected void FindCloseButton_Clicked(Object sender, EventArgs e)
	{

		// Undoes ShowFindControl: removes the find pane and its splitter and shrinks the form by
		// the pane's width.
		Controls.Remove(m_mainSplitter);
		Controls.Remove(m_findControl);

		ClientSize = new Size(ClientSize.Width - m_findControl.Width, ClientSize.Height);
	}
	#endregion

	#region Virtual Functions Implementation

	protected override void OnLoad(EventArgs e) 
	{
		base.OnLoad(e);

		// Enables OK on first show only if a type node with a Tag was preselected while the tree
		// was filled.
		if ((m_treeView.SelectedNode == null) || 
			(!(m_treeView.SelectedNode is TypeNode)) || 
			m_treeView.SelectedNode.Tag == null)
			m_OK.Enabled = false;
		else
			m_OK.Enabled = true;
	}

	protected override void OnSizeChanged(EventArgs e)
	{
		base.OnSizeChanged(e);

		//reset width of main panel to form client when form is resized to be correct 
		if (m_mainPanel != null)
		{
			int mainPanelWidth = m_mainPanel.Width;

			// With no find pane, the main panel tracks the form width less 10, so a 360-wide
			// client gives 350; with the pane shown, the user-set width is kept.
			if(!Controls.Contains(m_findControl))
				mainPanelWidth = ClientSize.Width - 10;

			// Keeps 268 pixels, the left edge of the Type Help button, when the panel is narrower
			// than that.
			if (m_mainPanel.Width < 268) //enough to hold all the buttons
				mainPanelWidth = 268;
			m_mainPanel.Size = new Size(mainPanelWidth, m_mainPanel.Height);
		}
	}
	#endregion
	
	private void ShowFindControl()
	{
		if (!Controls.Contains(m_findControl))
		{
			SuspendLayout();
			// Removing and re-adding sets the docking order; controls added later are docked
			// first, so the toolbar takes the top, the main panel the left, then the splitter, and
			// the find control fills what is left.
			Controls.Remove(m_mainPanel);
			Controls.Remove(m_tBar);
			Controls.Add(m_findControl);
			Controls.Add(m_mainSplitter);
			Controls.Add(m_mainPanel);
			Controls.Add(m_tBar);
			ResumeLayout();
			// Grows the form by 350 pixels, the splitter's MinSize, to make room for the find
			// pane.
			ClientSize = new Size(ClientSize.Width + 350, ClientSize.Height);
		}

		// Runs even when the pane is already shown, so pressing Find again puts focus back in the
		// search box.
		m_findControl.MoveFocusToSearchBox();
	}
}
