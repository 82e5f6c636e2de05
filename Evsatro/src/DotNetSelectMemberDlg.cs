/*
 * Shows a tree of a .NET type's members and lets the user pick one, then exposes the choice
 * through MemberInfoStr, Prefix, IsSet and IsStaticMember for the caller to read after the dialog
 * closes. The constructor builds the layout and fills the tree in one of two modes. In the IVI-COM
 * mode, PopulateTreeViewWithIVICOM walks a default interface eagerly. In the other mode,
 * PopulateTreeViewShallow fills one level at a time, TreeView_BeforeExpand adds deeper levels on
 * demand and the toolbar switches the detail level. Each tree node carries a ManagedBrowseInfo in
 * its Tag whose MemberInfo is a GCHandle pointer to the reflected member. Selection handlers read
 * that Tag back to set the buttons and the description text. The confirm handlers call
 * AfterConfirmationOfSelectMember to record the result.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms.Design;
using System.Reflection;

public class DotNetSelectMemberDlg : System.Windows.Forms.Form
{
    /// <summary>
    /// The type whose members are browsed; every handler reads member data relative to it.
    /// </summary>
    private Type         m_type = null;
    /// <summary>
    /// Interface whose members fill the tree in IVI-COM mode, resolved by the parameterless
    /// PopulateTreeViewWithIVICOM.
    /// </summary>
    Type                 m_defaultInterface = null;
    /// <summary>
    /// Directory searched for "&lt;assembly name&gt;.xml" documentation files; it is an empty
    /// string when no assembly path was given, so the lookup becomes relative.
    /// </summary>
    private string       m_assemblyFileDir = null;

    /// <summary>
    /// Supplies the reflector and XML parser and shows help topics.
    /// </summary>
    private EvsaTro      m_evsaTro  = null;
    private AssemblyReflector m_reflector  = null;
    private XMLDocParser m_xmlParser = null;

    private System.Windows.Forms.Panel	m_panel;
    private System.Windows.Forms.Panel	m_panel1;
    private System.Windows.Forms.TreeView m_treeView;
    private System.Windows.Forms.Button	m_OK;
    private System.Windows.Forms.Button	m_set;
    private System.Windows.Forms.Button	m_cancel;
    private System.Windows.Forms.Button	m_help;
    private System.Windows.Forms.Button	m_memberHelp;
    private System.Windows.Forms.TextBox m_textBox;
    private System.Windows.Forms.ToolBar m_tBar;
    private System.Windows.Forms.Splitter m_splitter;

    /// <summary>
    /// Nodes for top-level "Initialize" and "Close" members, held aside during IVI-COM population
    /// so they can be inserted at the top of the tree afterwards.
    /// </summary>
    private TreeNode m_initNode  = null;
    private TreeNode m_closeNode = null;

    /// <summary>
    /// Chooses IVI-COM population and CreateInstance handling. It is read by the constructor and by
    /// later handlers.
    /// </summary>
    private bool     m_isIVICOM = false;
    /// <summary>
    /// True when the dialog was confirmed with Set rather than OK or Get.
    /// </summary>
    private bool     m_isSet    = false;
    private bool     m_isStatic = false;
    /// <summary>
    /// Result string from MemberInfo.ToString() of the confirmed member, or "CreateInstance" for
    /// the IVI-COM interface entry.
    /// </summary>
    private string   m_memberInfoStr = null;
    /// <summary>
    /// Dotted path of the confirmed node's parent, or null when a top-level node was confirmed.
    /// </summary>
    private string   m_prefix = null;

    /// <summary>
    /// Current toolbar filter passed to the reflector by PopulateTreeViewShallow;
    /// ToolBarButton_Click changes it and rebuilds the tree.
    /// </summary>
    private DetailLevel m_detailLevel;

    // Constructor with tool bar
    public DotNetSelectMemberDlg(EvsaTro evsaTro,
                                 Type pType, 
                                 string assemblyFilePath,
                                 bool isIVICOM,
                                 ImageList images,
                                 ImageList toolBarImages)
    {
        // Layout is suspended while the controls are created and docked, and resumed once the tree
        // is filled.
        this.SuspendLayout();

        FormBorderStyle  = FormBorderStyle.Sizable;
        MaximizeBox    = false;
        MinimizeBox    = false;
        Text = String.Format("Select an Operation from \"{0}\"",pType.Name);

        ClientSize = new System.Drawing.Size(450, 410);
        ControlBox = false;
        ShowInTaskbar = false;
        // The tag doubles as the help topic shown by Help_Click and Help_Requested.
        Tag = "Selecting_a_.NET_Member";

        //
        // m_panel
        //
        m_panel = new System.Windows.Forms.Panel();
        // The panel fills whatever space the bottom button panel and the toolbar leave.
        m_panel.Dock = System.Windows.Forms.DockStyle.Fill;

        //
        // m_panel1
        //
        m_panel1    = new System.Windows.Forms.Panel();
        m_panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
        m_panel1.Size = new System.Drawing.Size(345,40);

        //
        // m_splitter
        //
        m_splitter = new System.Windows.Forms.Splitter();
        m_splitter.Dock = System.Windows.Forms.DockStyle.Bottom;
        // With these limits, the splitter keeps the description box at least 60 pixels tall and
        // leaves the tree at least 75 pixels.
        m_splitter.MinExtra = 75;
        m_splitter.MinSize = 60;


        //
        // m_OK
        //
        m_OK    = new System.Windows.Forms.Button();
        m_set   = new System.Windows.Forms.Button();
        m_cancel = new System.Windows.Forms.Button();
        m_help   = new System.Windows.Forms.Button();
        m_memberHelp = new System.Windows.Forms.Button();

        // Enter triggers OK and Escape triggers Cancel.
        AcceptButton = m_OK;
        CancelButton = m_cancel;

        //
        // m_treeView
        //
        m_treeView = new System.Windows.Forms.TreeView();
        m_treeView.Dock = System.Windows.Forms.DockStyle.Fill;
        m_treeView.TabIndex = 0;
        // Sorting keeps members alphabetical; IVI-COM population turns it off later so that nodes
        // inserted at index 0 stay on top.
        m_treeView.Sorted = true;
        m_treeView.HideSelection = false;
        // FullPath then joins node texts with dots, for example "Output.Voltage", which becomes
        // the Prefix of a child member.
        m_treeView.PathSeparator = ".";
        m_treeView.ImageList = images;

        //
        // m_textBox
        //
        m_textBox = new System.Windows.Forms.TextBox();
        m_textBox.Dock = System.Windows.Forms.DockStyle.Bottom;
        m_textBox.Size = new System.Drawing.Size(365,60);
        // Placeholder text shown until a node is selected.
        m_textBox.Text = "None";
        m_textBox.ReadOnly = true;
        m_textBox.ScrollBars = ScrollBars.Vertical;
        m_textBox.Multiline = true;
        m_textBox.WordWrap = true;

        //
        // m_OK
        //
        m_OK.Location = new System.Drawing.Point(16, 10);
        m_OK.TabIndex = 1;
        m_OK.Text = "OK";

        //
        // m_set
        //
        m_set.Location = new System.Drawing.Point(100, 10);
        m_set.TabIndex = 2;
        m_set.Text = "Set";
        m_set.Enabled = false;

        //
        // m_cancel
        //
        m_cancel.Location = new System.Drawing.Point(184, 10);
        m_cancel.TabIndex = 3;
        m_cancel.Text = "Cancel";

        //
        // m_help
        //
        m_help.Location = new System.Drawing.Point(268, 10);
        m_help.TabIndex = 4;
        m_help.Text = "Help";

        //
        // m_memberHelp
        //
        m_memberHelp.Location = new System.Drawing.Point(352, 10);
        m_memberHelp.TabIndex = 5;
        m_memberHelp.Text = "Member Help";
        // Member Help is widened by 10 pixels over the default button width to fit its longer
        // caption.
        m_memberHelp.Size = new System.Drawing.Size(
            m_memberHelp.Size.Width + 10, m_memberHelp.Size.Height );

        m_isIVICOM    = isIVICOM;
        m_evsaTro      = evsaTro;
        // The reflector and parser are taken before the toolbar block because that block already
        // queries the reflector.
        m_reflector = m_evsaTro.GetAssemblyReflector();
        m_xmlParser = m_evsaTro.GetXMLDocParser();
        m_type = pType;

        // Only non-IVI-COM mode gets the detail-level toolbar; in IVI-COM mode m_tBar stays null.
        if (!m_isIVICOM)
        {
            //
            // m_tBar
            //
            m_tBar = new System.Windows.Forms.ToolBar();
            m_tBar.ImageList = toolBarImages;
            m_tBar.ButtonSize = new Size(30,24);
            m_tBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            m_tBar.ShowToolTips = true;
            // Magenta pixels in the shared toolbar images are drawn as transparent.
            Color transparentColor  = Color.Magenta;
            m_tBar.ImageList.TransparentColor = transparentColor;

            // First Button
            ToolBarButton button1   = new ToolBarButton();
            button1.Text             = "Create Only";
            button1.ImageIndex    = 0;
            // Each button is a toggle; ToolBarButton_Click makes the three behave as a single
            // choice.
            button1.Style         = ToolBarButtonStyle.ToggleButton;
            button1.ToolTipText   = "Show CreateInstance only";

            // Second Button
            ToolBarButton button2   = new ToolBarButton();
            button2.Text             = "Declared Only";
            button2.ImageIndex    = 1;
            button2.Style         = ToolBarButtonStyle.ToggleButton;
            button2.ToolTipText   = "Show members declared by this type only";

            // Third Button
            ToolBarButton button3   = new ToolBarButton();
            button3.Text             = "All";
            button3.ImageIndex    = 2;
            button3.Style         = ToolBarButtonStyle.ToggleButton;
            // "All" starts pushed, matching the full member list shown at first.
            button3.Pushed    = true;
            button3.ToolTipText   = "Show all members (declared and inherited)";

            # region Decide if we should turned off the button1 and button2
            //
            // decide if we should turned off the button1 (Show constructors)
            //
            ConstructorInfo[] ciList = pType.GetConstructors(
                    BindingFlags.Public|BindingFlags.Instance );

            // If we don't have one public constructor then we disabled 
            // button 1 (Constructor).
            if( ciList == null || ciList.Length == 0 )
                button1.Enabled = false;

            //
            // decide if we should turned off the button2 (declared only)
            //
            ArrayList tmpList = m_reflector.QueryAssemblyBrowseInfo(
                m_type, DetailLevel.Declaration, true );

            // If we don't have declared method then we disabled button 2
            // (declared only).
            if( tmpList.Count == 0 )
                button2.Enabled = false;
            # endregion

            // Button order matters: ToolBarButton_Click maps index 0 to constructors only, 1 to
            // declared members and 2 to all members.
            m_tBar.Buttons.Add(button1);
            m_tBar.Buttons.Add(button2);
            m_tBar.Buttons.Add(button3);
        }

        //
        // adding controls to the form
        //
        m_panel.Controls.Add(m_treeView);
        // WinForms docks controls from the last-added one inward. Here the text box takes the
        // bottom edge, the splitter sits above it and the tree, added first with Fill, gets the
        // remaining space.
        m_panel.Controls.Add(m_splitter);
        m_panel.Controls.Add(m_textBox);
        this.Controls.Add(m_panel);

        m_panel1.Controls.Add(m_OK);
        m_panel1.Controls.Add(m_set);
        m_panel1.Controls.Add(m_cancel);
        m_panel1.Controls.Add(m_help);
        m_panel1.Controls.Add(m_memberHelp);

        // The button panel is added after the Fill panel, so it claims the bottom strip first.
        this.Controls.Add(m_panel1);

        // The toolbar is added last, so its docking is laid out before the other controls.
        if (!m_isIVICOM)
            this.Controls.Add(m_tBar);


        // Only the directory part of the path is kept, for finding XML documentation next to the
        // assembly.
        if ( !String.IsNullOrEmpty(assemblyFilePath) )
            m_assemblyFileDir = Path.GetDirectoryName( assemblyFilePath );
        else
            m_assemblyFileDir = "";

        // The tree is filled before the event handlers below are attached.
        if (!m_isIVICOM) {
            PopulateTreeViewShallow();
        }
        else {
            PopulateTreeViewWithIVICOM();
        }

        this.ResumeLayout(false);

        // Selecting a node updates the buttons and the description; double-click confirms;
        // expansion fills child levels lazily.
        m_treeView.AfterSelect     += new TreeViewEventHandler(
                                        this.TreeView_AfterSelect);

        m_treeView.DoubleClick    += new EventHandler(
                                        this.TreeView_DoubleClick);

        m_treeView.BeforeExpand += new TreeViewCancelEventHandler(
                                        this.TreeView_BeforeExpand);

        m_OK.Click += new EventHandler(this.OK_Click);
        m_cancel.Click += new EventHandler(this.Cancel_Click);
        m_set.Click += new EventHandler(this.Set_Click);
        m_help.Click += new EventHandler(this.Help_Click);

        m_memberHelp.Click += new EventHandler(this.MemberHelp_Click);

        // F1 help goes through Help_Requested instead of the default handling.
        this.HelpRequested += new HelpEventHandler(this.Help_Requested);

        if (m_tBar != null)
            m_tBar.ButtonClick += new ToolBarButtonClickEventHandler(this.ToolBarButton_Click);
    }

    /// <summary>
    /// Valid only after the dialog was confirmed; null after Cancel or when no member could be
    /// read.
    /// </summary>
    public string MemberInfoStr
    {
        get { return m_memberInfoStr; }
    }

    /// <summary>
    /// Setting this after construction does not rebuild the tree; the constructor parameter has
    /// already decided how the tree was filled.
    /// </summary>
    public bool IsIVICOM
    {
        set { m_isIVICOM = value; }
    }

    public string Prefix
    {
        get { return m_prefix; }
    }

    /// <summary>
    /// Distinguishes a Set confirmation from OK or Get; the caller reads it together with
    /// MemberInfoStr.
    /// </summary>
    public bool IsSet
    {
        get { return m_isSet; }
    }

    /// <summary>
    /// True when the confirmed member's top-level node is static or a constructor.
    /// </summary>
    public bool IsStaticMember
    {
        get { return m_isStatic; }
    }

    /// <summary>
    /// Records the selected node's member string, whether it is static, and its parent path. The
    /// confirm handlers call it after setting DialogResult and m_isSet.
    /// </summary>
    protected void AfterConfirmationOfSelectMember()
    {
        if (m_treeView.SelectedNode == null)
            return;

        // The IVI-COM interface's CreateInstance node has no Tag, so it is recognised by its text
        // and recorded without static or prefix data.
        if ((m_isIVICOM && m_type.IsInterface) &&
              (String.Compare(m_treeView.SelectedNode.Text, "CreateInstance") == 0))
        {
            m_memberInfoStr = "CreateInstance";
            return;
        }

        // Placeholder or other untagged nodes leave every result field unchanged.
        ManagedBrowseInfo mbi = m_treeView.SelectedNode.Tag as ManagedBrowseInfo;

        if (mbi == null)
            return;

        // MemberInfo holds a GCHandle as an IntPtr; converting it back and taking Target recovers
        // the reflected member.
        GCHandle memberInfoHandle = (GCHandle) mbi.MemberInfo;
        object obj = memberInfoHandle.Target;
        MemberInfo mbr = (MemberInfo) obj;

        m_memberInfoStr = mbr.ToString();

        //
        // find out if the member is static or not
        //

        TreeNode node = m_treeView.SelectedNode;
        // Walks to the root node, because deeper levels never contain static members or
        // constructors (both populate methods filter them out below the first level). Only the
        // top-level member decides static access.
        while (node!=null && node.Parent!=null)
            node = node.Parent;

        ManagedBrowseInfo tmpMbi = node.Tag as ManagedBrowseInfo;
        if (tmpMbi == null)
            return;

        // A constructor counts as static because it is called without an existing instance.
        if (((tmpMbi.MemberKind & MemberKind.Static) != 0) ||
            ((tmpMbi.MemberKind & MemberKind.Constructor) != 0))
            m_isStatic = true;
        else
            m_isStatic = false;

        // For "Voltage" under "Channels.Output" the prefix becomes "Channels.Output"; a root node
        // gives null.
        if ( m_treeView.SelectedNode.Parent != null )
            m_prefix = m_treeView.SelectedNode.Parent.FullPath;
        else
            m_prefix = null;
    }

    /// <summary>
    /// Updates the OK/Set buttons and the description box for the newly selected node. The member
    /// text is followed by XML documentation or, when no XML file exists, a Description attribute,
    /// with the parent path placed on top.
    /// </summary>
    protected void TreeView_AfterSelect(object sender,
                                        TreeViewEventArgs e)
    {
        ManagedBrowseInfo mbi = null;
        MemberInfo mbr = null;
        PropertyInfo    pi = null;
        FieldInfo      fi = null;
        StringBuilder   sb = null;

        string assemblyName = null;
        string xmlFile = null;
        string memberXMLInfo = null;
        string attributeDesc = null;
        object[] customAttributes = null;

        //
        // Here we show informations about the type ( or method ) when user
        // clicks on a node
        //
        m_OK.Enabled = true;

        // OK is re-enabled first so that a previous get-less property does not leave it disabled.
        // Untagged nodes are handled before any member is read.
        mbi = e.Node.Tag as ManagedBrowseInfo;
        if (mbi == null)
        {
            // Only the IVI-COM interface's CreateInstance node gets an explanation; other untagged
            // nodes, such as expansion placeholders, keep the previous text.
            if ((m_isIVICOM && m_type.IsInterface) && 
                    (String.Compare(e.Node.Text, "CreateInstance") == 0 ))
            {
                m_OK.Text = "OK";
                m_set.Enabled = false;
                m_textBox.Text = "Create the IVI-COM driver.  " + 
                   "VEE will create a Declare Variable and a Formula object.  " +
                   "After placing them on the workspace, make sure the Formula object executes before any other transactions " +
                   "by connecting the sequence output pin of the Formula object to the sequence input pin of this To/From IVI-COM object.";
            }
            return;
        }

        GCHandle memberInfoHandle = (GCHandle) mbi.MemberInfo;
        object obj = memberInfoHandle.Target;

        mbr = (MemberInfo) obj;

        // Properties and fields are read with "Get" and written with "Set"; other members are
        // simply confirmed with OK.
        pi = mbr as PropertyInfo;
        fi = mbr as FieldInfo;
        if (pi != null)
        {
            m_OK.Text = "Get";
            // GetGetMethod and GetSetMethod return only public accessors, so a property without a
            // public getter cannot be confirmed with Get.
            if (pi.GetGetMethod() == null)
                m_OK.Enabled = false;

            if (pi.GetSetMethod() != null)
                m_set.Enabled = true;
            else
                m_set.Enabled = false;
        }
        else if (fi != null)
        {
            m_OK.Text = "Get";
            // Constant (IsLiteral) and readonly (IsInitOnly) fields cannot be written, so Set
            // stays off for them.
            if (fi.IsLiteral || fi.IsInitOnly)
            {
                m_set.Enabled = false;
            }
            else
            {
                m_set.Enabled = true;
            }
        }
        else
        {
            m_OK.Text = "OK";
            m_set.Enabled = false;
        }

        // The first line is the reflector's display string for the member; documentation text is
        // appended after a line break.
        sb = new System.Text.StringBuilder();
        sb.Append( m_reflector.QueryMemberString(mbi.MemberInfo,mbi.MemberKind,true) );
        sb.Append(Environment.NewLine);

        // The XML file is named after the declaring type's assembly. For assembly "Foo" in
        // directory "lib", the file is "lib\Foo.xml"; with an empty directory it is just
        // "Foo.xml".
        assemblyName = mbr.DeclaringType.Assembly.GetName().Name;
        xmlFile = System.IO.Path.Combine(m_assemblyFileDir,assemblyName) + ".xml";
        if (File.Exists(xmlFile))
        {
            memberXMLInfo = m_xmlParser.Query(xmlFile,mbi.MemberInfo);
            if (memberXMLInfo != null)
            {
                sb.Append(memberXMLInfo);
            }
            else {
                // When the XML file has no entry, the first top-level IVI-COM node gets a short
                // CreateInstance note instead.
                if (m_isIVICOM && e.Node.Parent == null &&
                    e.Node.Index == 0)
                {
                    sb.Append(Environment.NewLine);
                    sb.Append("Create the IVI-COM driver.");
                }
            }
        }
        else 
        {
            // Without an XML file, top-level IVI-COM nodes get no extra text; for the other mode
            // the member's first DescriptionAttribute, if any, is appended.
            if (m_isIVICOM && e.Node.Parent == null)
            {
                // do nothing
            }
            else if (!m_isIVICOM)
            {
                customAttributes = mbr.GetCustomAttributes(
                    typeof(DescriptionAttribute), false);

                if (customAttributes != null &&
                    customAttributes.Length > 0)
                {

                    attributeDesc = ((DescriptionAttribute)customAttributes[0]).Description;
                    sb.Append(Environment.NewLine);
                    sb.Append(attributeDesc);
                }

            }
        }

        // If the user is browing a method, property, or etc, information 
        // about the type is added.
        if (e.Node.Parent != null)
            m_textBox.Text = e.Node.Parent.FullPath + Environment.NewLine + sb.ToString();
        else
            m_textBox.Text = sb.ToString();
    }

    /// <summary>
    /// Double-click confirms like OK, but only for methods, constructors and the IVI-COM
    /// CreateInstance node. Properties and fields must be confirmed with the Get or Set buttons.
    /// </summary>
    protected void TreeView_DoubleClick(object sender, EventArgs e)
    {
        MemberInfo mbr = null;
        ManagedBrowseInfo mbi = null;
        PropertyInfo pi = null;
        FieldInfo fi = null;
        object obj = null;

        // A disabled OK button, such as for a property without a public getter, also blocks
        // confirmation by double-click.
        if (!m_OK.Enabled || m_treeView.SelectedNode == null)
        {
            return;
        }

        mbi = m_treeView.SelectedNode.Tag as ManagedBrowseInfo;
        if (mbi == null)
        {
            // The IVI-COM interface's CreateInstance node is untagged and inserted at index 0, so
            // the index identifies it.
            if ((m_isIVICOM && m_type.IsInterface) &&
                    (m_treeView.SelectedNode.Index == 0))
            {
                DialogResult = DialogResult.OK;
                Close();
                m_isSet = false;
                AfterConfirmationOfSelectMember();
            }

            return;
        }

        GCHandle memberInfoHandle = (GCHandle) mbi.MemberInfo;
        obj = memberInfoHandle.Target;
        mbr = (MemberInfo) obj;

        // Properties and fields return without confirming, because choosing between Get and Set
        // needs the buttons.
        pi = mbr as PropertyInfo;
        fi = mbr as FieldInfo;
        if (pi != null || fi != null)
            return;

        DialogResult = DialogResult.OK;
        Close();
        m_isSet = false;
        AfterConfirmationOfSelectMember();
    }

    /// <summary>
    /// Fills a property or field node's children the first time it is expanded, using the members
    /// of its type. This happens only when that type is not one the reflector reports as supported
    /// by VEE.
    /// </summary>
    protected void TreeView_BeforeExpand (object sender,
                                 TreeViewCancelEventArgs e)
    {
        ManagedBrowseInfo mbi = null;
        PropertyInfo pi = null;
        FieldInfo    fi = null;
        object       obj = null;

        // Expandable nodes always carry a Tag, because only tagged property and field nodes
        // receive a placeholder child.
        mbi = (ManagedBrowseInfo) e.Node.Tag;

        GCHandle memberInfoHandle = (GCHandle) mbi.MemberInfo;
        obj = memberInfoHandle.Target;
        pi = obj as PropertyInfo;
        // PopulateTreeViewShallow returns early once real children exist, so repeated expansions
        // do not duplicate nodes. Passing false excludes static members and constructors from the
        // child level.
        if (pi != null && !m_reflector.IsDataTypeOrElementTypeSupportedByVEE(pi.PropertyType))
        {
            PopulateTreeViewShallow(e.Node.Nodes, pi.PropertyType,false);
        }
        else
        {
            fi = obj as FieldInfo;
            if (fi != null && !m_reflector.IsDataTypeOrElementTypeSupportedByVEE(fi.FieldType))
            {
                PopulateTreeViewShallow(e.Node.Nodes,fi.FieldType,false);
            }
        }
    }

    /// <summary>
    /// OK confirms as a Get or plain selection, so m_isSet is cleared before the result is
    /// recorded.
    /// </summary>
    protected void OK_Click( object sender, EventArgs e )
    {
        DialogResult = DialogResult.OK;
        Close();
        m_isSet = false;
        AfterConfirmationOfSelectMember();

    }

    /// <summary>
    /// Same as OK_Click, but marks the confirmation as a write to the selected property or field.
    /// </summary>
    protected void Set_Click(object sender, EventArgs e)
    {
	    DialogResult = DialogResult.OK;
	    Close();
	    m_isSet = true;
	    AfterConfirmationOfSelectMember();
    }

    /// <summary>
    /// Cancel leaves every result field unchanged.
    /// </summary>
    protected void Cancel_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    /// <summary>
    /// Chooses a help topic from the control that raised the request, or from the form's tag, and
    /// reports the event as handled so default help does not run.
    /// </summary>
    protected void Help_Requested(object sender, HelpEventArgs e)
    {
        Control activeCtrl = null;
        string helpTag = null;

        activeCtrl = sender as Control;
        if (activeCtrl != null && activeCtrl.Tag != null)
            helpTag = this.Tag as string;
        else
        {
            helpTag = activeCtrl.Tag as string;
        }

        m_evsaTro.ShowHelp( helpTag );
        e.Handled = true;
    }

    /// <summary>
    /// Opens the dialog's general help topic stored in the form's Tag.
    /// </summary>
    protected void Help_Click( object sender, EventArgs e )
    {
        string helpFile = null;

        helpFile = this.Tag as string;
        m_evsaTro.ShowHelp( helpFile );
    }

    /// <summary>
    /// Opens member-specific help by passing the assembly name, a category prefix from
    /// HelpTypeForSelectedNode, the namespace, the type name and the member name to ShowHelp.
    /// </summary>
    protected void MemberHelp_Click( object sender, EventArgs e )
    {
        string memberName = null;
        string memberCategoryPrefix = null;
        string assemblyName = null;
        string namespaceName = null;
        string typeName = null;
        TreeNode node = null;

        // retrieve the currently selected node
        node = m_treeView.SelectedNode;
        if (node == null)
            return;

        // The namespace comes from FullName when FullName is longer than Name. For
        // "Ns.Outer+Inner" with Name "Inner" it takes the first 14 - 5 - 1 = 8 characters,
        // "Ns.Outer", so the containing type of a nested type is included.
        assemblyName = m_type.Assembly.GetName().Name;
        namespaceName = m_type.Namespace;

        // only if the FullName is longer than the name, then we can get the
        // namespace from FullName
        if (m_type.FullName.Length > m_type.Name.Length)
        {
            // get the namespace from FullName
            namespaceName = m_type.FullName.Substring(0,
               m_type.FullName.Length - m_type.Name.Length - 1);
        }

        typeName = m_type.Name;
        memberName = node.Text;

        // Decide it's a Method (M_), Property (P_), Constructor (C_), or
        // Field (F_), Event (E_)
        memberCategoryPrefix = HelpTypeForSelectedNode();

        // "CreateInstance" is displayed under the name of a type in the tree
        // view.  There is no definition for it in the help file.
        if (string.Compare(memberName, "CreateInstance") == 0)
        {
            // CreateInstance maps to the "ctor" topic for .NET types; for IVI-COM no member topic
            // is used, so the type page is shown.
            if (m_isIVICOM)
                memberName = null;
            else
                memberName = "ctor"; // constructor
        }

        // If the memberCategoryPrefix is "T_" and the memberName is not
        // null then it's on a type node but it is still show in a declaration
        // list.  So we need to remove it.
        if (memberCategoryPrefix == "T_")
        {
            // A "T_" prefix means the node did not resolve to a member, so only the type page is
            // requested.
            memberName = null;
        }

        m_evsaTro.ShowHelp(this.Handle,
                          assemblyName,
                          memberCategoryPrefix,
                          namespaceName,
                          typeName,
                          memberName );
    }

    //
    // m_tBar
    //
    protected void ToolBarButton_Click(object sender,
                                       ToolBarButtonClickEventArgs e)
    {
        // Chooses the detail level from the clicked button and re-pushes that button. Clicking an
        // already pushed toggle would otherwise release it and leave none pushed.
        DetailLevel detailLevel = DetailLevel.None;

        // IndexOf returns -1 for an unknown button, which leaves the level at None without
        // changing any toggle state.
        switch(m_tBar.Buttons.IndexOf(e.Button))
        {
            case 0 :
                detailLevel = DetailLevel.ConstructorOnly;
                m_tBar.Buttons[1].Pushed = false;
                m_tBar.Buttons[2].Pushed = false;
                m_tBar.Buttons[0].Pushed = true;
                break;
            case 1 :
                detailLevel = DetailLevel.Declaration;
                m_tBar.Buttons[0].Pushed = false;
                m_tBar.Buttons[2].Pushed = false;
                m_tBar.Buttons[1].Pushed = true;
                break;
            case 2 :
                detailLevel = DetailLevel.None;
                m_tBar.Buttons[0].Pushed = false;
                m_tBar.Buttons[1].Pushed = false;
                m_tBar.Buttons[2].Pushed = true;
                break;
        }

        // The tree is rebuilt only when the level really changes, so clicking the current button
        // keeps the expanded nodes.
        if ( !m_isIVICOM && m_detailLevel != detailLevel )
        {
            m_detailLevel = detailLevel;
            PopulateTreeViewShallow();
        }

        // Rebuilding clears the selection, so OK is disabled until a node is selected again.
        if (m_treeView.SelectedNode == null)
            m_OK.Enabled = false;

        // Selecting the first node raises AfterSelect, which re-enables OK and refreshes the
        // description.
        if (m_treeView.GetNodeCount(false) > 0)
            m_treeView.SelectedNode = m_treeView.Nodes[0];
    }

    /// <summary>
    /// Maps the selected node to a help category prefix. The node text is looked up as a member of
    /// m_type and the first match's MemberType decides the prefix; "T_" (type) is the fallback.
    /// </summary>
    protected string HelpTypeForSelectedNode()
    {
        MemberInfo[] mbrInfos = null;
        string memberCategoryPrefix = null;
        TreeNode node = null;

        node = m_treeView.SelectedNode;
        if (node == null)
        {
            memberCategoryPrefix = "T_";
            return memberCategoryPrefix;
        }

        // CreateInstance nodes stand for constructors, whose reflected name is ".ctor".
        if (node.Text == "CreateInstance")
            mbrInfos = m_type.GetMember(".ctor");
        else
            mbrInfos = m_type.GetMember(node.Text);

        // The lookup always uses m_type, whatever the node's depth. Nodes that resolve to no
        // member, such as an indexer shown as "Item(index)", fall back to the type page.
        if (mbrInfos.Length == 0)
        {
            memberCategoryPrefix = "T_";
            return memberCategoryPrefix;
        }
        else
        {
            // Overloads share one name and kind, so the first match is enough to choose the
            // category.
            switch (mbrInfos[0].MemberType)
            {
                case MemberTypes.Method:
                    memberCategoryPrefix = "M_";
                    break;
                case MemberTypes.Property:
                    memberCategoryPrefix = "P_";
                    break;
                case MemberTypes.Constructor:
                    memberCategoryPrefix = "C_";
                    break;
                case MemberTypes.Field:
                    memberCategoryPrefix = "F_";
                    break;
                case MemberTypes.Event:
                    memberCategoryPrefix = "E_";
                    break;
                default:
                    memberCategoryPrefix = "T_";
                    break;
            }

            return memberCategoryPrefix;
        }
    }


    /// <summary>
    /// Chooses the tree icon from the member kind flags, checking delegate/event, class, interface,
    /// constructor and then property/field in that order. Members matching none of these keep the
    /// node's current image index.
    /// </summary>
    private void SetTreeNodeImageIndex( ManagedBrowseInfo mbi,
                                        TreeNode tn)
    {
        // A null browse info is the IVI-COM CreateInstance node; it gets the interface icon only
        // when the browsed type is an interface.
        if (mbi == null)
        {
            if (m_type.IsInterface)
            {
                // An interface (type not method)
                tn.ImageIndex = 4;
            }
        }
        else if ((mbi.MemberKind & MemberKind.Delegate)!=0 ||
                    (mbi.MemberKind & MemberKind.Event)!=0)
        {
            // Events share the delegate icons: 9 when static, 8 otherwise.
            if ((mbi.MemberKind & MemberKind.Static)!=0)
                tn.ImageIndex = 9;     // A static delegate
            else
                tn.ImageIndex = 8; // A non-static delegate
        }
        else if ((mbi.MemberKind & MemberKind.Class)!=0)
        {
            if ((mbi.MemberKind & MemberKind.Static)!=0)
                tn.ImageIndex = 5;     // A static class
            else
                tn.ImageIndex = 4; // A non-static class
        }
        else if ((mbi.MemberKind & MemberKind.Interface)!=0)
        {
            tn.ImageIndex = 4;
        }
        else if ((mbi.MemberKind & MemberKind.Constructor)!=0)
        {
            tn.ImageIndex = 10; // A constructor
        }
        else if ((mbi.MemberKind & MemberKind.Property)!=0 ||
                    (mbi.MemberKind & MemberKind.Field)!=0)
        {
            if ((mbi.MemberKind & MemberKind.Static)!=0)
                  tn.ImageIndex = 7;  // A static method/Property/Field
            else
                tn.ImageIndex = 6;    // A non-static method/Property/Field
        }

        // Using the same image when selected keeps the icon from changing on selection.
        tn.SelectedImageIndex = tn.ImageIndex;
    }

    // 
    // Populate the Tree view with the interfaces that would be used with
    // IVI-COM instrument drivers.
    //
    private
    void PopulateTreeViewWithIVICOM( TreeNodeCollection nodes,
                                     Type parentType,
                                     bool isFirstLevel )
    {
        // Fills nodes with the members of parentType for IVI-COM browsing and recurses eagerly
        // into properties whose type is a COM-imported interface or a type VEE does not support.
        // Constructors are dropped at every level, and static members below the first level.
        // Top-level Initialize and Close are held in fields for the caller to place.
        ManagedBrowseInfo mbi = null;
        TreeNode tn = null;
        PropertyInfo pi = null;
        StringBuilder sb = null;
        ParameterInfo[] piList = null;
        Type fieldInForIndexerType  = null;
        object[] customAttributes = null;
        CoClassAttribute coClassAttr = null;
        bool displayNode = true;
        ArrayList list = null;

        // Every member is requested, both declared and inherited.
        list = m_reflector.QueryAssemblyBrowseInfo(  parentType,
                                                     DetailLevel.None,
                                                     true);

        object obj = null;
        MemberInfo mbr = null;
        MethodInfo mi = null;

        //
        // Decide if we should populate a method or an interface
        //
        for (int i=0; i<list.Count; i++)
        {
            // Each member starts as displayable; only the constructor branch below clears the
            // flag.
            displayNode = true;

            mbi = null;
            mbi = (ManagedBrowseInfo) list[i];

            // The node is created before filtering so that property recursion can fill its Nodes
            // collection before the node itself is added.
            tn = new TreeNode();

            //
            // filter out not supported member kind
            //

            if (!isFirstLevel
                && ((mbi.MemberKind & MemberKind.Static) != 0
                || (mbi.MemberKind & MemberKind.Constructor) != 0)
                )
                continue;

            //
            // filter out a constructor
            //
            if (String.Compare(mbi.Name,".ctor") != 0)
            {
                //
                // get the member info by the memberHandle
                //
                GCHandle memberHandle = (GCHandle) mbi.MemberInfo;
                // The GCHandle stored in MemberInfo is converted back to reach the reflected
                // member.
                obj = memberHandle.Target;
                mbr = (MemberInfo) obj;

                mi = mbr as MethodInfo;
                pi = mbr as PropertyInfo;

                //
                // if it's an indexer
                //
                if ( pi != null )
                {
                    // The property type starts as the recursion target; for imported interfaces it
                    // may be replaced by the coclass.
                    fieldInForIndexerType = pi.PropertyType;

                    // find out if it's an interface (like in the following example)
                    // interface ISpecAn3010 : ISpecAnalyzer or
                    // interface IICPowerSupplyChannel : IICDevicePowerChannel
                    if (pi.PropertyType.IsImport)
                    {
                        // When the imported interface names a coclass through CoClassAttribute,
                        // the coclass type is walked instead of the interface.
                        customAttributes = fieldInForIndexerType.GetCustomAttributes(
                                                                typeof(CoClassAttribute), false);
                        if (customAttributes!=null && customAttributes.Length>0)
                        {
                            coClassAttr = customAttributes[0]
                                                    as CoClassAttribute;
                            fieldInForIndexerType = coClassAttr.CoClass;
                        }
                        // Recursion with false drops static members and constructors from the
                        // nested level.
                        PopulateTreeViewWithIVICOM( tn.Nodes, 
                                                    fieldInForIndexerType, 
                                                    false);
                    }
                    // else it's a public property, not under IVI-COM, we still want to
                    // See if the property is a user defined complex type
                    else if (!m_reflector.IsDataTypeOrElementTypeSupportedByVEE(
                                pi.PropertyType))
                    {
                        // Properties of complex types that VEE does not support are expanded the
                        // same way.
                        PopulateTreeViewWithIVICOM( tn.Nodes,
                                                    fieldInForIndexerType,
                                                    false );
                    }
                }

                // The node text is the member name unless the property has index parameters.
                tn.Text = mbi.Name;

                // decide if it's an indexer, if yes then set a Text
                // appropriately (Property(index1, index2,...)
                // else remains
                if (pi != null)
                {
                    // An indexer with parameters "channel" and "range" is shown as "Item(channel,
                    // range)".
                    piList = pi.GetIndexParameters();

                    if (piList != null && piList.Length > 0)
                    {
                        sb = new System.Text.StringBuilder(pi.Name);
                        sb.Append("(");
                        for (int j=0; j<piList.Length; j++)
                        {
                            sb.Append(piList[j].Name);
                            if (j != piList.Length-1)
                                sb.Append(", ");
                        }

                        sb.Append(")");

                        tn.Text = sb.ToString();
                    }
                }

            }
            else {
                // Constructors are never shown here; the parameterless overload adds its own
                // CreateInstance node.
                displayNode = false;
            }

            tn.Tag = mbi;

            // Hidden constructor nodes stop here, so they are never added to the tree.
            if (!displayNode)
                continue;

            SetTreeNodeImageIndex(mbi,tn);

            // Initialize and Close are held back only at the top level; the caller inserts them
            // above the sorted members.
            if (isFirstLevel && String.Compare(mbi.Name, "Initialize")==0)
            {
                m_initNode = tn;
            }
            else if (isFirstLevel && String.Compare(mbi.Name,"Close")==0)
            {
                m_closeNode = tn;
            }
            else {
                nodes.Add(tn);
            }
        }
    }

    /// <summary>
    /// Resolves the default interface, fills the tree from it, and then places CreateInstance,
    /// Initialize and Close at the top in bold before enlarging the tree font.
    /// </summary>
    private void PopulateTreeViewWithIVICOM()
    {
        Type[] types = null;
        TreeNode createNode = null;
        TreeNode autoCreateNode = null;
        FontFamily fontFamily = null;
        float  fontSize = 0;
        object[] customAttributes = null;

        // default interface
        if (m_defaultInterface == null && m_type.IsInterface)
            m_defaultInterface = m_type;

        // Otherwise we will have to find it from the list of
        // interfaces of the type.
        else if (m_defaultInterface == null)
        {
            // For a class, the first implemented interface that carries CoClassAttribute is found,
            // and its first base interface becomes the default interface.
            types = m_type.GetInterfaces();
            for (int i=0; i<types.Length; i++)
            {
                customAttributes = types[i].GetCustomAttributes(
                                typeof(CoClassAttribute), false);
                if (customAttributes != null && customAttributes.Length > 0)
                {
                    // After this reassignment the loop's bounds refer to a different array, so the
                    // break right below is what ends the search.
                    types = types[i].GetInterfaces();

                    if (types.Length > 0)
                        m_defaultInterface = types[0];
                    break;
                }
                else {
                    continue;
                }
            }
        }

        // Without a default interface there is nothing to browse, so construction fails with this
        // exception.
        if (m_defaultInterface == null)
            throw new ApplicationException("Can not find the default interface.  The assembly may be corrupted or was not generated by TLBIMP.");

        PopulateTreeViewWithIVICOM(m_treeView.Nodes,
                                   m_defaultInterface,
                                   true);

        // we want to populate the tree view as much as possible (with
        // inheritance) before we change the view into sorted.
        m_treeView.Sorted = false;

        // to set the font of the tree view
        fontFamily = m_treeView.Font.FontFamily;
        fontSize  = m_treeView.Font.SizeInPoints;

        //
        // initialize and close method
        //
        if (m_closeNode != null)
        {
            // Sorting is off by now, so each Insert(0, …) keeps its place. Close is inserted first
            // and Initialize after it, which leaves Initialize above Close.
            m_treeView.Nodes.Insert(0,m_closeNode);
            m_closeNode.NodeFont = new Font(fontFamily,fontSize,FontStyle.Bold);
        }

        if (m_initNode  != null)
        {
            m_treeView.Nodes.Insert(0,m_initNode);
            m_initNode.NodeFont = new Font(fontFamily,fontSize,FontStyle.Bold);
        }

        //
        // CreateInstance
        //

        ArrayList transactionInfo;

        // For an interface, CreateInstance is an untagged node, which the selection and confirm
        // handlers recognise by its text or by index 0.
        if (m_type.IsInterface)
        {
            createNode = new TreeNode();
            createNode.Text = "CreateInstance";
            createNode.Tag = null;
            SetTreeNodeImageIndex(null,createNode);
            m_treeView.Nodes.Insert(0,createNode);
            createNode.NodeFont = new Font(fontFamily,fontSize,FontStyle.Bold);
        }
        else {
            // For a class, CreateInstance carries the first constructor returned by the reflector,
            // so confirming it records that constructor.
            transactionInfo = m_reflector.QueryAssemblyBrowseInfo(m_type,
                                                        DetailLevel.ConstructorOnly,
                                                        true);
            ManagedBrowseInfo mbi;
            if (transactionInfo != null && transactionInfo.Count >= 1) {
                mbi = (ManagedBrowseInfo)transactionInfo[0];
                autoCreateNode = new TreeNode();
                autoCreateNode.Text = "CreateInstance";
                autoCreateNode.Tag = mbi;
                SetTreeNodeImageIndex(mbi,autoCreateNode);
                m_treeView.Nodes.Insert(0,autoCreateNode);
                autoCreateNode.NodeFont = new Font(fontFamily,fontSize,FontStyle.Bold);
            }
        }

        // Finally we change the font size +.5 pts to make it a little bit
        // bigger
        m_treeView.Font = new Font(fontFamily,fontSize+.5f);
    }

    // Populate to any level with declaration only
    private
    void PopulateTreeViewShallow(  TreeNodeCollection nodes,
                                   Type parentType,
                                   bool isFirstLevel )
    {
        // Fills one level of nodes with the members of parentType at the current detail level.
        // Members of complex types get a placeholder child and are filled when expanded, and
        // constructors appear as "CreateInstance" only at the top level.
        ManagedBrowseInfo mbi = null;
        TreeNode tn = null;
        PropertyInfo pi = null;
        FieldInfo fi = null;
        StringBuilder sb = null;
        ParameterInfo[] piList = null;

        object obj;
        bool bSkipAdd = false;

        string tag = null;
        ArrayList list = null;

        // do not do anything if the node already contains node(s),
        // unless it is only the empty dummy node
        if (nodes.Count > 1)
            return;
        else if (nodes.Count == 1)
        {
            // A single child with text means the level is already filled. An empty-text child is
            // the placeholder, which is cleared before real members are added.
            tag = nodes[0].Text;
            if (tag != null && tag.Length > 0)
            {
                return;
            }
            else {
                nodes.Clear();
            }
        }

        // Query list of instrument member for the type.
        list = m_reflector.QueryAssemblyBrowseInfo(parentType,
                                                   m_detailLevel,
                                                   true); 

        // Void-kind members are dropped. Below the first level, static members and constructors
        // are also dropped, because nested members are reached only through an instance.
        for (int i=0; i<list.Count; i++)
        {
            bSkipAdd = false;

            mbi = null;
            mbi = (ManagedBrowseInfo) list[i];

            // filter out not supported member kind
            if ((mbi.MemberKind & MemberKind.Void)!=0)
                continue;
            //
            // filter out a static member and a constructor following
            // ".NET Data Type Declaration Rule"
            //  ".NET will declare its types in one of two variable
            //  lifetimes: Available or Session - it does not use the
            //  'For Each Call' variable lifetime."
            //
            if (!isFirstLevel
                && ((mbi.MemberKind & MemberKind.Static) != 0
                || (mbi.MemberKind & MemberKind.Constructor) != 0)
                )
                continue;


            // One node is created per remaining member, but it is added only when bSkipAdd stays
            // false.
            tn = new TreeNode();

            if (String.Compare(mbi.Name,".ctor") !=0)
            {
                tn.Text = mbi.Name;

                // The handle in MemberInfo is converted back to decide whether the property or
                // field type can be expanded.
                IntPtr memberHandle = mbi.MemberInfo;
                GCHandle mbrInfoHandle = (GCHandle) memberHandle;
                obj = mbrInfoHandle.Target;
                pi = obj as PropertyInfo;

                // The empty placeholder child gives the node a plus sign. TreeView_BeforeExpand
                // replaces it with the type's members.
                if (pi != null &&
                    (!m_reflector.IsDataTypeOrElementTypeSupportedByVEE(pi.PropertyType)))
                {
                    // a dummy node for plus sign
                    tn.Nodes.Add(new TreeNode());
                }
                else
                {
                    fi = obj as FieldInfo;
                    if (fi != null &&
                        (!m_reflector.IsDataTypeOrElementTypeSupportedByVEE(fi.FieldType)))
                    {
                        // a dummy node for plus sign
                        tn.Nodes.Add(new TreeNode());
                    }
                }

                // decide if it's an indexer, if yes then set a Text
                // appropriately (Property(index1, index2,...)
                // else remains
                if (pi != null)
                {
                    // Indexers are shown with their parameter names, for example "Item(index)",
                    // the same way as in IVI-COM mode.
                    piList = pi.GetIndexParameters();

                    if (piList != null && piList.Length > 0)
                    {
                        sb = new System.Text.StringBuilder(pi.Name);
                        sb.Append("(");
                        for (int j=0; j<piList.Length; j++)
                        {
                            sb.Append(piList[j].Name);
                            if (j != piList.Length-1)
                                sb.Append(", ");
                        }

                        sb.Append(")");

                        tn.Text = sb.ToString();
                    }
                }
            }
            else if (!isFirstLevel)
            {
                // skip constructor if it's not the first level
                bSkipAdd = true;
            }
            else {
                // At the top level the constructor is shown as "CreateInstance"; the selection and
                // help code map that name back to ".ctor".
                tn.Text = "CreateInstance";
            }

            if (!bSkipAdd)
            {
                // The Tag keeps the browse info that the selection, expansion and confirm handlers
                // read back.
                tn.Tag = mbi;
                SetTreeNodeImageIndex(mbi,tn);
                nodes.Add(tn);
            }

        }
    }

    /// <summary>
    /// Rebuilds the whole tree from m_type at the current detail level; the constructor and the
    /// toolbar handler call it.
    /// </summary>
    private void PopulateTreeViewShallow()
    {
        // Clearing first is needed because the overload returns without changes when the
        // collection already holds nodes.
        if (m_treeView.Nodes != null)
            m_treeView.Nodes.Clear();
        PopulateTreeViewShallow(m_treeView.Nodes,
                                m_type,
                                true);
    }
}
