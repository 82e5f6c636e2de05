/*
 * Hosts the instrument manager tool window: a tree of computer, interface and instrument nodes
 * with two toolbars and three context menus, serving as the view of an IInstrumentManagerInternal
 * service. The service builds and reads the tree through native item handles, which the IO*
 * methods map to nodes with TreeNode.FromHandle, answering with handles or zero. Buttons, menus,
 * keys, double-clicks and drags go back to the same service as Request calls. Shared fields carry
 * the modified state, a drag flag for the instrument menu, the last create type and the toolbar
 * visibility between these paths. Only the constructor taking the service sets it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using Agilent.Vee.Ide;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.Ide.Utilities;
using Agilent.Vee.Ide.ToolWindows;
using Agilent.Vee.Services;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Win32Interop;
using Agilent.Vee.VeerunInterop;
using Agilent.Vee.Ide.Properties;

namespace Agilent.Vee.Ide.ToolWindows
{
  /// <summary>
  /// Nodes are told apart by class: InstrumentManagerRootTreeNode,
  /// InstrumentManagerInterfaceTreeNode and InstrumentManagerInstrumentTreeNode. Each node inserted
  /// by IOInsertItem keeps in its Tag the boxed IntPtr the service passed in.
  /// </summary>
  public class InstrumentManagerControl : UserControl, IInstrumentManagerView
  {
    // images' key
    private const string c_computerKey = "computerImage";
    private const string c_comInterfaceKey = "comInterfaceImage";
    private const string c_lanInterfaceKey = "lanInterfaceImage";
    private const string c_usbInterfaceKey = "usbInterfaceImage";
    private const string c_vxiInterfaceKey = "vxiInterfaceImage";
    private const string c_veeProKey = "veeProImage";
    private const string c_veeExpressKey = "veeExpressImage";
    /// <summary>
    /// Ordinary and disconnected instrument images both map to the pending key. Only live
    /// instruments use the verified key.
    /// </summary>
    private const string c_pendingDevice = "pendingDeviceImage";
    private const string c_verifiedDevice = "verifiedDeviceImage";

    // WM_PRINTCLIENT
    private const int c_wmPrintClient = 0x0318;

    /// <summary>
    /// Set once by InitializeConfiguration. Every service request and query in this class goes
    /// through it, so it must be set before the tree or any button is used.
    /// </summary>
    private IInstrumentManagerInternal m_imService = null;
    /// <summary>
    /// The create type chosen last. Create handlers set it, enabling the NI-DAQ item sets it, and
    /// selecting an instrument node resets it to Direct I/O.
    /// </summary>
    private IMCreateDeviceType m_defaultCreateDeviceType;
    /// <summary>
    /// Created on first use by SettingDialog and then reused.
    /// </summary>
    private IOInstrumentSetting m_settingDialog = null;
    /// <summary>
    /// Drag flag. ItemDrag sets it when zero or several create items are enabled, and the
    /// instrument menu's Closed handler and every create handler clear it. While it is set, Opening
    /// hides untagged items and IOShowDragDropContextMenu shows the menu.
    /// </summary>
    private bool m_isContextMenuOpened = false;
    /// <summary>
    /// Copy of the service's modified state. Each IOSetItem refreshes it, and a reload of the
    /// stored config clears it. IOSaveSettings prompts only while it is true.
    /// </summary>
    private bool m_isIOModified = false;
    /// <summary>
    /// Refreshed from the service on each root node insert. It suppresses the save prompt, and on
    /// revert it selects the temporary config.
    /// </summary>
    private bool m_isEmbedded = false;
    /// <summary>
    /// True in the VeeRun edition. It hides the create toolbar and disables help, the sample menu
    /// item, LXI and double-click creation.
    /// </summary>
    private bool m_isRuntime = false;
    /// <summary>
    /// Recorded visibility of the create toolbar. AfterSelect reapplies it on every selection, so
    /// the next selection would undo a change to Visible alone.
    /// </summary>
    private bool m_flowLayoutPanelToolVisible = false;

    /// <summary>
    /// Owns the context menus and image list that are created with it. Dispose releases them.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ContextMenuStrip m_contextMenuForInstrumentNode;
    private System.Windows.Forms.ToolStripMenuItem m_propertiesMenu;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
    private System.Windows.Forms.ToolStripMenuItem m_removeInstrumentMenu;
    private System.Windows.Forms.ToolStripMenuItem m_loadSampleMenu;
    private System.Windows.Forms.ImageList m_imImageList;
    private System.Windows.Forms.ContextMenuStrip m_contextMenuForInterfaceNode;
    private System.Windows.Forms.ToolStripMenuItem m_propertiesOfInterface;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
    private System.Windows.Forms.ToolStripMenuItem m_addInstrumentsMenu;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
    private System.Windows.Forms.ToolStripMenuItem m_createDirectIOObjectMenu;
    private System.Windows.Forms.ToolStripMenuItem m_createPlugPlayDriverObjectMenu;
    private System.Windows.Forms.ToolStripMenuItem m_createNIDaqObjectMenu;
    private System.Windows.Forms.ToolStripMenuItem m_createIVIComObjectMenu;
    private System.Windows.Forms.ToolStripMenuItem m_createPanelDriverObjectMenu;
    private System.Windows.Forms.ToolStripMenuItem m_createComponentDriverObjectMenu;
    private System.Windows.Forms.ContextMenuStrip m_contextMenuForRootNode;
    private System.Windows.Forms.ToolStripMenuItem m_addInstrFromRootNodeContextMenu;
    private System.Windows.Forms.ToolStripMenuItem m_configureDriversToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem m_addInstruments;
    private System.Windows.Forms.ToolStripMenuItem m_findInstrumentsToolStripMenuItem;
    private System.Windows.Forms.PrintDialog m_printDialog;
    private System.Drawing.Printing.PrintDocument m_printDocument;
    private System.Windows.Forms.ToolStripMenuItem m_findInterfaceInstrumentsToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem m_settingsToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripPanel BottomToolStripPanel;
    private System.Windows.Forms.ToolStripPanel TopToolStripPanel;
    private System.Windows.Forms.ToolStripPanel RightToolStripPanel;
    private System.Windows.Forms.ToolStripPanel LeftToolStripPanel;
    private System.Windows.Forms.ToolStripContentPanel ContentPanel;
    private System.Windows.Forms.ToolStripMenuItem m_LxiWebBrowserMenu;
    private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;
    private System.Windows.Forms.ToolStrip m_mainToolStrip;
    private System.Windows.Forms.ToolStripButton m_findInstrumentToolStripButton;
    private System.Windows.Forms.ToolStripButton m_loadSampleToolStripButton;
    private System.Windows.Forms.ToolStripButton m_addInstrumentButton;
    private System.Windows.Forms.ToolStripButton m_instrumentPropertiesButton;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripButton m_lxiWebBrowserBtn;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    private System.Windows.Forms.ToolStripButton m_saveButton;
    private System.Windows.Forms.ToolStripButton m_printIOButton;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
    private System.Windows.Forms.ToolStripButton m_loadDefaultConfigButton;
    private System.Windows.Forms.ToolStripButton m_helpIMButton;
    private System.Windows.Forms.ToolStrip m_flowLayoutPanelTool;
    private System.Windows.Forms.ToolStripButton m_createDirectIOObjectToolStripButton;
    private System.Windows.Forms.ToolStripButton m_createIVICOMDriverObjectToolStripButton;
    private System.Windows.Forms.ToolStripButton m_createPlugPlayDriverObjectToolStripButton;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
    private System.Windows.Forms.ToolStripButton m_createPanelDriverObjectToolStripButton;
    private System.Windows.Forms.ToolStripButton m_createComponentDriverObjectToolStripButton;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
    private System.Windows.Forms.ToolStripButton m_createNIDAQDriverObjectToolStripButton;
    private System.Windows.Forms.TreeView m_instrumentListTreeView;

    /// <summary>
    /// Builds the controls and images only. The service, the edition flag and the view mode
    /// subscription come from the other constructor, which chains to this one.
    /// </summary>
    public InstrumentManagerControl()
    {
      InitializeComponent();
      InitializeImages();
    }

    /// <summary>
    /// Each image is stored under its key. Nodes refer to images through ImageKey, not by position
    /// in the list.
    /// </summary>
    private void InitializeImages()
    {
      // These keys must match the ones GetImageKeyFromIndex returns. This has to run after
      // InitializeComponent, which creates the image list.
      m_imImageList.Images.Add(c_computerKey, Resources.bmpIMComputer);
      m_imImageList.Images.Add(c_comInterfaceKey, Resources.bmpIMComInterface);
      m_imImageList.Images.Add(c_lanInterfaceKey, Resources.bmpIMLanInterface);
      m_imImageList.Images.Add(c_usbInterfaceKey, Resources.bmpIMUsbInterface);
      m_imImageList.Images.Add(c_vxiInterfaceKey, Resources.bmpIMVxiInterface);
      m_imImageList.Images.Add(c_pendingDevice, Resources.bmpIMPendingInstr);
      m_imImageList.Images.Add(c_verifiedDevice, Resources.bmpIMVerifiedInstr);
      m_imImageList.Images.Add(c_veeProKey, Resources.bmpIMVeePro);
      m_imImageList.Images.Add(c_veeExpressKey, Resources.bmpIMVeeExpress);
    }

    /// <summary>
    /// The application service is cast to IdeApplication with a hard cast, so any other
    /// implementation throws InvalidCastException here.
    /// </summary>
    public InstrumentManagerControl(IInstrumentManagerInternal imService) : this()
    {
      IdeApplication app = (IdeApplication) ServiceManager.Instance.GetService(typeof(SApplication));
      // m_isRuntime must be set before InitializeConfiguration, which reads it to hide the create
      // toolbar.
      m_isRuntime = (app.ProductEdition == ProductEdition.VeeRun);
      // Help is unavailable in Runtime. F1 reaches help through this button's PerformClick, so it
      // is blocked too.
      m_helpIMButton.Enabled = !m_isRuntime;
      InitializeConfiguration(imService);
    }

    /// <summary>
    /// Stores the service, resets the view flags and subscribes to view mode changes. The
    /// constructor that takes the service is the only caller.
    /// </summary>
    private void InitializeConfiguration(IInstrumentManagerInternal imService)
    {
      m_imService = imService;
      // A sorted tree orders siblings by text, not by insertion order. The sibling walks below
      // follow that sorted order.
      m_instrumentListTreeView.Sorted = true;
      // Direct I/O is the starting create type until a create handler or the NI-DAQ enable changes
      // it.
      m_defaultCreateDeviceType = IMCreateDeviceType.DirectIODevice;
      // The revert button stays off until IOSetItem learns from the service that the config has
      // changed.
      m_loadDefaultConfigButton.Enabled = false;
      m_isContextMenuOpened = false;
      m_isIOModified = false;
      m_isEmbedded = false;
      // The root menu is attached before any node is selected. AssignContextMenu replaces it once
      // a node is selected.
      m_instrumentListTreeView.ContextMenuStrip = m_contextMenuForRootNode;
      // TopNode is null while the tree is empty, so this leaves nothing selected.
      m_instrumentListTreeView.SelectedNode = m_instrumentListTreeView.TopNode;

      // Hide the flowLayoutPanelTool in Runtime
      if (m_isRuntime)
        m_flowLayoutPanelTool.Visible = false;
      else
        m_flowLayoutPanelTool.Visible = true;
      // This records the visibility chosen for the edition so AfterSelect can restore it later;
      // a view mode change records its own.
      m_flowLayoutPanelToolVisible = m_flowLayoutPanelTool.Visible;

      // add event handler to view-switch event
      IdeApplication app = ServiceManager.Instance.GetService(typeof(SApplication)) as IdeApplication;
      // The create toolbar follows the IDE's view mode from now on.
      app.ViewModeChanged += new EventHandler<ViewModeEventArgs>(app_ViewModeChanged);
    }

    #region IInstrumentManagerView Members

    public void IODeleteItem(IntPtr hItem)
    {
      if (hItem == IntPtr.Zero)
        return;
      // The handle has to name a node that has a parent. Parent.Nodes is used without a check.
      TreeNode node = TreeNode.FromHandle(m_instrumentListTreeView, hItem);
      TreeNode parent = node.Parent;
      // The next sibling is read before removal, because a removed node no longer has a NextNode.
      // Selection then falls to that sibling, or to the parent if the node was last.
      TreeNode nextSibling = node.NextNode;
      parent.Nodes.Remove(node);
      // Setting SelectedNode raises AfterSelect, so the service learns of the new selection
      // through RequestSelectNodeChange when that node is an interface or instrument node.
      if(nextSibling != null)
        m_instrumentListTreeView.SelectedNode = nextSibling;
      else
        m_instrumentListTreeView.SelectedNode = parent;
    }

    /// <summary>
    /// Selecting by handle goes through AfterSelect just as a click does, which updates menus,
    /// buttons and the service's selection.
    /// </summary>
    public void IOSelectItem(IntPtr hItem)
    {
      if (hItem == IntPtr.Zero)
        return;
      TreeNode node = TreeNode.FromHandle(m_instrumentListTreeView, hItem);
      m_instrumentListTreeView.SelectedNode = node;
    }

    /// <summary>
    /// Updates the text and image of an existing node in place, and ignores unknown handles. This
    /// is also where the view learns whether the configuration is modified.
    /// </summary>
    public void IOSetItem(string tvNodeName, IntPtr param, IntPtr hItem, int iImageIndex)
    {
      if (hItem == IntPtr.Zero)
        return;
      TreeNode node = TreeNode.FromHandle(m_instrumentListTreeView, hItem);
      if (node == null)
        return;

      node.Text = tvNodeName;
      // An index outside the mapped IMNodeImage values gives a null key, which leaves the node
      // without an image.
      node.ImageKey = node.SelectedImageKey = GetImageKeyFromIndex((IMNodeImage)iImageIndex);
      // The service decides whether the configuration has changed. The revert button is enabled
      // only while it has.
      m_isIOModified = m_imService.RequestIsIOModified();
      // The button follows the service's answer both ways, so a false answer disables it again.
      m_loadDefaultConfigButton.Enabled = m_isIOModified;
    }

    /// <summary>
    /// Delegate matching IOClearTreeView, so the method can be passed to Control.Invoke.
    /// </summary>
    private delegate void InvokeIOClearTreeView();
    /// <summary>
    /// Clear the tree view control.
    /// </summary>
    public void IOClearTreeView()
    {
      // The clear is marshalled to the UI thread when called from another thread.
      if (m_instrumentListTreeView.InvokeRequired)
      {
        // Invoke waits for the UI thread. The recursive call then sees InvokeRequired as false and
        // clears the tree directly.
        this.Invoke(new InvokeIOClearTreeView(IOClearTreeView));
        return;
      }
      // Clearing resets neither m_isEmbedded nor m_isIOModified. They keep their values until the
      // next root insert or IOSetItem.
      m_instrumentListTreeView.Nodes.Clear();
    }

    /// <summary>
    /// Lets the service switch items on or off by IMCreateType value. Each create type has a
    /// context menu item and a create toolbar button, and the two change together. Example:
    /// PanelButton with false disables both the panel menu item and the panel toolbar button.
    /// </summary>
    public void IOEnableButton(int btnEnum, bool enable)
    {
      // btnEnum is cast to IMCreateType. Values not listed are ignored.
      switch ((IMCreateType)btnEnum)
      {
        case IMCreateType.RefreshButton:
          // RefreshButton controls the configure drivers menu item, which asks the service for a
          // device refresh.
          m_configureDriversToolStripMenuItem.Enabled = enable;
          break;
        case IMCreateType.FindAllButton:
          m_findInstrumentToolStripButton.Enabled = enable;
          break;
        case IMCreateType.EditDeviceButton:
          // EditDeviceButton controls the interface node's properties item.
          m_propertiesOfInterface.Enabled = enable;
          break;
        case IMCreateType.PlugPlayButton:
          m_createPlugPlayDriverObjectMenu.Enabled = enable;
          m_createPlugPlayDriverObjectToolStripButton.Enabled = enable;
          break;
        case IMCreateType.PanelButton:
          m_createPanelDriverObjectMenu.Enabled = enable;
          m_createPanelDriverObjectToolStripButton.Enabled = enable;
          break;
        case IMCreateType.IviComButton:
          m_createIVIComObjectMenu.Enabled = enable;
          m_createIVICOMDriverObjectToolStripButton.Enabled = enable;
          break;
        case IMCreateType.ComponentButton:
          m_createComponentDriverObjectMenu.Enabled = enable;
          m_createComponentDriverObjectToolStripButton.Enabled = enable;
          break;
        case IMCreateType.DirectIOButton:
          m_createDirectIOObjectMenu.Enabled = enable;
          m_createDirectIOObjectToolStripButton.Enabled = enable;
          break;
        // Enabling the NI-DAQ item also makes it the default create type. Disabling it leaves the
        // default unchanged.
        case IMCreateType.NiDaqButton:
          m_createNIDaqObjectMenu.Enabled = enable;
          m_createNIDAQDriverObjectToolStripButton.Enabled = enable;
          if (enable)
            m_defaultCreateDeviceType = IMCreateDeviceType.NiDaqDevice;
          break;
        case IMCreateType.LoadSampleButton:
          // In Runtime the menu item stays disabled even when enabled is requested. The toolbar
          // button follows enable alone.
          m_loadSampleMenu.Enabled = enable && !m_isRuntime;
          m_loadSampleToolStripButton.Enabled = enable;
          break;
        case IMCreateType.SaveButton:
          m_saveButton.Enabled = enable;
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Shows the instrument menu at the cursor after a drag. Show raises Opening, which hides
    /// untagged items while the drag flag is set. Closed later shows every item again and clears
    /// the flag.
    /// </summary>
    public void IOShowDragDropContextMenu()
    {
      // This runs only after ItemDrag has set the drag flag. A normal right-click never reaches
      // the Show call.
      if (!m_isContextMenuOpened)
        return;

      // make the device construction item visible and others hidden
      foreach (ToolStripItem item in m_contextMenuForInstrumentNode.Items)
      {
        if (item.Tag != null)
        {
          // Items the designer tagged "CreateDevice" are recognised by comparing with this
          // resource string, so the two values must match. Only enabled create items are shown.
          // Untagged items are left to the Opening handler, which hides them during a drag.
          if (item.Tag.ToString() == Resources.InstrumentManager_CreateDeviceTag)
            item.Visible = item.Enabled;
          else
            item.Visible = false;
        }
      }

      // show the context menu
      m_contextMenuForInstrumentNode.Show(Control.MousePosition);
    }

    public void IOSaveSettings()
    {
      // The prompt appears only for a modified, non-embedded configuration. Yes saves through the
      // save button. No reloads the stored config and clears the modified state.
      if (m_isIOModified && !m_isEmbedded)
      {
        if (DialogResult.Yes == MessageBox.Show(Resources.InstrumentManager_SaveIOSettings,
                              Resources.InstrumentManager_ToolWindowTitle,
                              MessageBoxButtons.YesNo,
                              MessageBoxIcon.Warning,
                              MessageBoxDefaultButton.Button1))
        {
          // PerformClick raises Click only while the save button is enabled. On this path the
          // modified flag and the revert button are left for the service's next IOSetItem to
          // update.
          m_saveButton.PerformClick();
        }
        else
        {
          m_imService.RequestReloadIOConfig();
          m_loadDefaultConfigButton.Enabled = false;
          m_isIOModified = false;
        }
      }
    }

    public void IORefreshTreeView()
    {
      // Call the RequestPopulateTreeView to update the treeview
      m_imService.RequestPopulateTreeView();
    }

    public void OnShowMessageBoxRequest(InstrumentPropertyMessageBoxEventArgs e)
    {
      // The integers are cast straight to the WinForms enums, so callers must use those enums'
      // numeric values. The DialogResult goes back as an int.
      e.Return = (int)MessageBox.Show(e.Message, e.Title, (MessageBoxButtons)e.Button, (MessageBoxIcon)e.Icon, (MessageBoxDefaultButton)e.DefaultButton);
    }

    /// <summary>
    /// Delegate matching IOInsertItem, so the insert can be marshalled with Invoke and its handle
    /// returned.
    /// </summary>
    private delegate IntPtr InvokeIOInsertItem(string tvNodeName, IntPtr param, IntPtr hParent, int iImageIndex);
    /// <summary>
    /// Insert a new TreeView node.
    /// </summary>
    /// <param name="tvNodeName">Node name</param>
    /// <param name="param">Node data</param>
    /// <param name="hParent">Parent node's handle</param>
    /// <param name="iImageIndex">Node's image enum</param>
    public IntPtr IOInsertItem(string tvNodeName, IntPtr param, IntPtr hParent, int iImageIndex)
    {
      if (this.InvokeRequired)
      {
        // Calls from another thread are run on the UI thread. The boxed IntPtr returned by the
        // delegate is unboxed here.
        object result = Invoke(new InvokeIOInsertItem(IOInsertItem),
          new object[] { tvNodeName, param, hParent, iImageIndex });
        return (IntPtr)result;
      }
      // A zero parent makes a computer (root) node. An interface parent gets an instrument child
      // and a root parent gets an interface child. Any other parent returns zero and inserts
      // nothing.
      if (hParent == IntPtr.Zero)
      {
        // A new computer node goes at the top level, where the sorted tree places it by text among
        // any other roots.
        InstrumentManagerRootTreeNode newNode = new InstrumentManagerRootTreeNode(tvNodeName, iImageIndex);
        newNode.Tag = param;
        newNode.ImageKey = newNode.SelectedImageKey = GetImageKeyFromIndex((IMNodeImage)iImageIndex);
        m_instrumentListTreeView.Nodes.Add(newNode);
        // ExpandAll runs after each insert so new children appear at once. BeforeCollapse keeps
        // root nodes open.
        m_instrumentListTreeView.ExpandAll();

        // check if the current IO is embedded IO (The first node is Tsunami)
        m_isEmbedded = m_imService.RequestIsEmbeddedIO();
        // Reading Handle makes the tree create its native window if it has none yet. The service
        // gets back the root's native item handle, or zero if there is still no window.
        if (m_instrumentListTreeView.Handle == IntPtr.Zero)
          return IntPtr.Zero;
        else
          return newNode.Handle;
      }
      // FromHandle gives null for a handle that names no node in this tree. Both casts then give
      // null, and the method returns zero.
      TreeNode parentNode = TreeNode.FromHandle(m_instrumentListTreeView, hParent);
      InstrumentManagerInterfaceTreeNode parentInterfaceNode = parentNode as InstrumentManagerInterfaceTreeNode;
      if (parentInterfaceNode != null)
      {
        InstrumentManagerInstrumentTreeNode newNode = new InstrumentManagerInstrumentTreeNode(tvNodeName, iImageIndex);
        newNode.ImageKey = newNode.SelectedImageKey = GetImageKeyFromIndex((IMNodeImage)iImageIndex);
        newNode.Tag = param;
        parentInterfaceNode.Nodes.Add(newNode);
        m_instrumentListTreeView.ExpandAll();
        return newNode.Handle;
      }
      InstrumentManagerRootTreeNode parentComputerNode = parentNode as InstrumentManagerRootTreeNode;
      if (parentComputerNode != null)
      {
        InstrumentManagerInterfaceTreeNode newNode = new InstrumentManagerInterfaceTreeNode(tvNodeName, iImageIndex);
        newNode.ImageKey = newNode.SelectedImageKey = GetImageKeyFromIndex((IMNodeImage)iImageIndex);
        newNode.Tag = param;
        parentComputerNode.Nodes.Add(newNode);
        m_instrumentListTreeView.ExpandAll();
        return newNode.Handle;
      }
      return IntPtr.Zero;
    }

    /// <summary>
    /// These four lookups let the service move through the tree by handle: down to the first child,
    /// across to siblings and up to the parent.
    /// </summary>
    public IntPtr IOGetChildItem(IntPtr hParent)
    {
      if (hParent == IntPtr.Zero)
        return IntPtr.Zero;
      TreeNode parentNode = TreeNode.FromHandle(m_instrumentListTreeView, hParent);
      // Returns zero for a zero handle or a node with no children. The sibling and parent walks
      // below likewise return zero at the ends of the tree.
      if (parentNode.Nodes.Count == 0)
        return IntPtr.Zero;
      return parentNode.FirstNode.Handle;
    }

    public IntPtr IOGetNextSiblingItem(IntPtr hItem)
    {
      if (hItem == IntPtr.Zero)
        return IntPtr.Zero;
      TreeNode node = TreeNode.FromHandle(m_instrumentListTreeView, hItem);
      if (node.NextNode == null)
        return IntPtr.Zero;
      return node.NextNode.Handle;
    }

    public IntPtr IOGetPrevSiblingItem(IntPtr hItem)
    {
      if (hItem == IntPtr.Zero)
        return IntPtr.Zero;
      TreeNode node = TreeNode.FromHandle(m_instrumentListTreeView, hItem);
      if (node.PrevNode == null)
        return IntPtr.Zero;
      return node.PrevNode.Handle;
    }

    public IntPtr IOGetParentItem(IntPtr hItem)
    {
      if (hItem == IntPtr.Zero)
        return IntPtr.Zero;
      TreeNode node = TreeNode.FromHandle(m_instrumentListTreeView, hItem);
      if (node.Parent == null)
        return IntPtr.Zero;
      return node.Parent.Handle;
    }

    private IOInstrumentSetting SettingDialog
    {
      get
      {
        // The dialog is created once and kept, so the checkbox values stay readable through the
        // two getters after it closes.
        if (m_settingDialog == null)
        {
          m_settingDialog = new IOInstrumentSetting();
        }

        return m_settingDialog;
      }
    }

    /// <summary>
    /// Seeds the two checkboxes from the arguments and shows the dialog modally at the cursor. It
    /// returns true only for OK. The two getters below then read back whatever values the dialog
    /// holds, whatever the result was.
    /// </summary>
    public bool IOShowAutoConfigDialog(bool bCheckIDN, bool bMultiDetect)
    {
      SettingDialog.AskBeforeIDNChecked = bCheckIDN;
      SettingDialog.MultiDevConfigChecked = bMultiDetect;
      SettingDialog.Location = Control.MousePosition;
      DialogResult result = SettingDialog.ShowDialog();
      if (result == DialogResult.OK)
        return true;
      else
        return false;
    }

    public bool IOGetAutoConfigCheckIDNResult()
    {
      return SettingDialog.AskBeforeIDNChecked;
    }

    public bool IOGetAutoConfigMultiDetectResult()
    {
      return SettingDialog.MultiDevConfigChecked;
    }

    /// <summary>
    /// The handle must name a node in this tree. A zero handle returns false and leaves dataInfo
    /// untouched, and otherwise the fields are written into the caller's object.
    /// </summary>
    public bool IOGetItem(IntPtr hItem, ref InstrumentManagerDataInfo dataInfo)
    {
      if (hItem == IntPtr.Zero)
        return false;

      TreeNode node = TreeNode.FromHandle(m_instrumentListTreeView, hItem);
      // The node's Tag must hold a boxed IntPtr. IOInsertItem always stores one.
      dataInfo.Parameter = (IntPtr)node.Tag;
      dataInfo.Name = node.Text;
      dataInfo.ImageIndex = node.ImageIndex;
      dataInfo.Handle = node.Handle;
      return true;
    }

    /// <summary>
    /// Captures the tree through TreeViewPrinter and returns the path that the printer reports in
    /// ImageSavedPath.
    /// </summary>
    public string IOPrintTreeView()
    {
      // Save the tree view to the device
      TreeViewPrinter tvPrinter = new TreeViewPrinter();
      TreeViewInfo tvImage = tvPrinter.Initialize(m_instrumentListTreeView);

      // The path is read before ReleaseResources is called.
      string imageSavedPath = tvPrinter.ImageSavedPath;

      tvPrinter.ReleaseResources();
      return imageSavedPath;
    }

    /// <summary>
    /// Builds a fresh info object from the selected node, with the same fields IOGetItem fills.
    /// </summary>
    public InstrumentManagerDataInfo IOGetSelectedItem()
    {
      TreeNode node = m_instrumentListTreeView.SelectedNode;
      // Returns null when nothing is selected.
      if (node == null)
        return null;

      InstrumentManagerDataInfo dataInfo = new InstrumentManagerDataInfo();
      dataInfo.Name = node.Text;
      dataInfo.ImageIndex = node.ImageIndex;
      dataInfo.Parameter = (IntPtr)node.Tag;
      dataInfo.Handle = node.Handle;
      return dataInfo;
    }

    /// <summary>
    /// Any mode other than Detail hides the bar here, whereas app_ViewModeChanged reacts only to
    /// Panel and Detail. The value is recorded so AfterSelect keeps it, and in Runtime AfterSelect
    /// hides the bar anyway.
    /// </summary>
    public void IOSetToobarVisibility(ViewMode viewMode)
    {
      // show the toolbar only in Detail view
      m_flowLayoutPanelToolVisible = m_flowLayoutPanelTool.Visible = (viewMode == ViewMode.DetailView);
    }

    #endregion

    #region Private Functions

    private void FindInstrumentInternal()
    {
      // The find items and the configure drivers item all end in this same refresh request.
      m_imService.RequestRefreshDevice();
    }

    /// <summary>
    /// Acts only when an instrument node is selected and the user confirms with OK. Cancel, or a
    /// node of any other type, does nothing.
    /// </summary>
    private void DeleteInstrumentRequest()
    {
      if (!(m_instrumentListTreeView.SelectedNode is InstrumentManagerInstrumentTreeNode))
        return;
      InstrumentManagerInstrumentTreeNode selectedNode = m_instrumentListTreeView.SelectedNode as InstrumentManagerInstrumentTreeNode;
      // The instrument name fills placeholder 0 and a newline fills placeholder 1 of the resource
      // text.
      string message = String.Format(Resources.InstrumentManager_DeleteInstrumentMessage,
                                        selectedNode.InstrumentName, '\n');
      if (MessageBox.Show(message,
                          Resources.InstrumentManager_ToolWindowTitle,
                          MessageBoxButtons.OKCancel,
                          MessageBoxIcon.Warning,
                          MessageBoxDefaultButton.Button1) == DialogResult.OK)
      {
        m_imService.RequestDeleteInstrument();
      }
    }

    /// <summary>
    /// With no selection, or with a node of another type, the current menu stays attached.
    /// </summary>
    private void AssignContextMenu()
    {
      // check the selected node's type, and assign proper context menu to it
      if (m_instrumentListTreeView.SelectedNode is InstrumentManagerInstrumentTreeNode)
        m_instrumentListTreeView.ContextMenuStrip = m_contextMenuForInstrumentNode;
      else if (m_instrumentListTreeView.SelectedNode is InstrumentManagerInterfaceTreeNode)
        m_instrumentListTreeView.ContextMenuStrip = m_contextMenuForInterfaceNode;
      else if (m_instrumentListTreeView.SelectedNode is InstrumentManagerRootTreeNode)
        m_instrumentListTreeView.ContextMenuStrip = m_contextMenuForRootNode;
    }

    /// <summary>
    /// Turns the service's image enum into an image list key. Example: LiveInstrumentImage gives
    /// the verified key, while InstrumentImage and DisconnetedInstrumentImage both give the pending
    /// key.
    /// </summary>
    private static string GetImageKeyFromIndex(IMNodeImage nodeImage)
    {
      switch (nodeImage)
      {
        case IMNodeImage.InstrumentImage:
        case IMNodeImage.DisconnetedInstrumentImage:
          return c_pendingDevice;
        case IMNodeImage.LiveInstrumentImage:
          return c_verifiedDevice;
        case IMNodeImage.ComInterfaceImage:
          return c_comInterfaceKey;
        case IMNodeImage.LanInterfaceImage:
          return c_lanInterfaceKey;
        case IMNodeImage.UsbInterfaceImage:
          return c_usbInterfaceKey;
        case IMNodeImage.VxiInterfaceImage:
          return c_vxiInterfaceKey;
        case IMNodeImage.RootImage:
          return c_computerKey;
        case IMNodeImage.EmbeddedIOImage:
          return c_veeProKey;
        case IMNodeImage.EmbeddedIOExpressImage:
          return c_veeExpressKey;
        default:
          return null;
      }
    }

    #endregion

    #region Event Handlers

    private void m_createDirectIOObjectMenu_Click(object sender, EventArgs e)
    {
      // Each create handler records its type as the new default and clears the drag flag, so the
      // next menu opening is treated as a normal one.
      m_defaultCreateDeviceType = IMCreateDeviceType.DirectIODevice;
      // The service receives the IMCreateType as an int, the same numbering that IOEnableButton
      // casts back.
      m_imService.RequestCreateDevice((int)IMCreateType.DirectIOButton);
      m_isContextMenuOpened = false;
    }

    private void m_createPlugPlayDriverObjectMenu_Click(object sender, EventArgs e)
    {
      m_defaultCreateDeviceType = IMCreateDeviceType.VxiPnpDevice;
      m_imService.RequestCreateDevice((int)IMCreateType.PlugPlayButton);
      m_isContextMenuOpened = false;
    }

    private void m_createNIDaqObjectMenu_Click(object sender, EventArgs e)
    {
      m_defaultCreateDeviceType = IMCreateDeviceType.NiDaqDevice;
      m_imService.RequestCreateDevice((int)IMCreateType.NiDaqButton);
      m_isContextMenuOpened = false;
    }

    private void m_createIVIComObjectMenu_Click(object sender, EventArgs e)
    {
      m_defaultCreateDeviceType = IMCreateDeviceType.IviComDevice;
      m_imService.RequestCreateDevice((int)IMCreateType.IviComButton);
      m_isContextMenuOpened = false;
    }

    private void m_createPanelDriverObjectMenu_Click(object sender, EventArgs e)
    {
      m_defaultCreateDeviceType = IMCreateDeviceType.VeeIdDevice;
      m_imService.RequestCreateDevice((int)IMCreateType.PanelButton);
      m_isContextMenuOpened = false;
    }

    private void m_createComponentDriverObjectMenu_Click(object sender, EventArgs e)
    {
      m_defaultCreateDeviceType = IMCreateDeviceType.ComponentDevice;
      m_imService.RequestCreateDevice((int)IMCreateType.ComponentButton);
      m_isContextMenuOpened = false;
    }

    /// <summary>
    /// Wired to the interface menu's find item and to the toolbar find button.
    /// </summary>
    private void m_findInstrumentMenu_Click(object sender, EventArgs e)
    {
      FindInstrumentInternal();
    }

    /// <summary>
    /// Wired to the toolbar add button and to the root menu's add item.
    /// </summary>
    private void m_addInstrumentButton_Click(object sender, EventArgs e)
    {
      m_imService.RequestAddInstrument();
    }

    private void m_saveButton_Click(object sender, EventArgs e)
    {
      m_imService.RequestSaveConfig();
    }

    private void m_propertiesMenu_Click(object sender, EventArgs e)
    {
      m_imService.RequestProperties();
    }

    private void m_addInstrumentManagerMenu_Click(object sender, EventArgs e)
    {
      m_imService.RequestAddInstrument();
    }

    private void m_removeInstrumentMenu_Click(object sender, EventArgs e)
    {
      DeleteInstrumentRequest();
    }

    private void m_findInstrSplitButton_ButtonClick(object sender, EventArgs e)
    {
      // The root context menu's find item is wired here, so it works only while the toolbar find
      // button is enabled.
      if (m_findInstrumentToolStripButton.Enabled)
        FindInstrumentInternal();
    }

    private void m_settingsToolStripMenuItem_Click(object sender, EventArgs e)
    {
      m_imService.RequestOptionDialog();
    }

    private void m_createIOSplitButton_ButtonClick(object sender, EventArgs e)
    {
      // This repeats the create type chosen last. Types not listed do nothing.
      switch (m_defaultCreateDeviceType)
      {
        case IMCreateDeviceType.DirectIODevice:
          m_imService.RequestCreateDevice((int)IMCreateType.DirectIOButton);
          break;
        case IMCreateDeviceType.VxiPnpDevice:
          m_imService.RequestCreateDevice((int)IMCreateType.PlugPlayButton);
          break;
        case IMCreateDeviceType.NiDaqDevice:
          m_imService.RequestCreateDevice((int)IMCreateType.NiDaqButton);
          break;
        case IMCreateDeviceType.IviComDevice:
          m_imService.RequestCreateDevice((int)IMCreateType.IviComButton);
          break;
        case IMCreateDeviceType.VeeIdDevice:
          m_imService.RequestCreateDevice((int)IMCreateType.PanelButton);
          break;
        case IMCreateDeviceType.ComponentDevice:
          m_imService.RequestCreateDevice((int)IMCreateType.ComponentButton);
          break;
      }
    }

    private void m_propertiesOfInterface_Click(object sender, EventArgs e)
    {
      m_imService.IOInterfaceEditShowDialog();
    }

    /// <summary>
    /// Wired to the add items of both the interface menu and the instrument menu.
    /// </summary>
    private void m_addInstrumentsMenu_Click(object sender, EventArgs e)
    {
      m_imService.RequestAddInstrument();
    }

    /// <summary>
    /// Shared by the LXI menu item and the LXI toolbar button, which AfterSelect enables together.
    /// </summary>
    private void m_LxiWebBrowser_Click(object sender, EventArgs e)
    {
      m_imService.RequestOpenLxiWebpage();
    }

    /// <summary>
    /// Printing from the toolbar goes through TreeViewPrinter. The PrintPage handler below belongs
    /// to m_printDocument and is not part of this path.
    /// </summary>
    private void m_printIOButton_Click(object sender, EventArgs e)
    {
      TreeViewPrinter tvPrinter = new TreeViewPrinter();
      TreeViewInfo tvImage = tvPrinter.Initialize(m_instrumentListTreeView);
      tvPrinter.Print(Resources.InstrumentManager_PrintTitle, true);
      // The captured tree image is disposed once printing has been handed off.
      tvImage.TreeViewImage.Dispose();
    }

    /// <summary>
    /// The event handler for printing the documents.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void m_printDocument_PrintPage(object sender, PrintPageEventArgs e)
    {
      // An empty tree prints nothing.
      if (m_instrumentListTreeView.Nodes.Count == 0)
        return;

      IntPtr hDC = IntPtr.Zero, printHBitmap = IntPtr.Zero;
      Image printImage = null;
      Graphics printGfxTreeView = null, printGfx = null;
      Brush whiteBrush = new SolidBrush(Color.White);
      Brush blackBrush = new SolidBrush(Color.Black);

      TreeNode currentNode = null;
      // Selection, border, dock and size are saved so the finally block can put the tree back
      // after it has been resized for capture.
      TreeNode selectedNode = m_instrumentListTreeView.SelectedNode;
      BorderStyle currentBorderStyle = m_instrumentListTreeView.BorderStyle;
      DockStyle currentDockStyle = m_instrumentListTreeView.Dock;
      Size currentSize = m_instrumentListTreeView.Size;

      // Selection is cleared so no highlighted row is printed. ExpandAll makes every node count as
      // visible for the measurement loop. The selection is restored in the finally block.
      m_instrumentListTreeView.SelectedNode = null;
      m_instrumentListTreeView.ExpandAll();
      this.Cursor = Cursors.WaitCursor;

      // The date and title are drawn straight onto the page graphics, and the tree is drawn as the
      // captured image.
      printGfx = e.Graphics;

      // Calc size.
      currentNode = m_instrumentListTreeView.Nodes[0];
      // Scrolling the first node into view makes node bounds measure from the top of the tree, so
      // the loop's sum covers the whole tree.
      currentNode.EnsureVisible();
      // Calc width and height of TreeView.
      int maxWid = currentNode.Bounds.Right;
      int height = currentNode.Bounds.Height;
      // NextVisibleNode walks nodes in display order, which after ExpandAll covers every node. The
      // width is the largest right edge: right edges of 120, 180 and 150 give 180.
      for (TreeNode node = currentNode.NextVisibleNode; node != null; node = node.NextVisibleNode)
      {
        height += node.Bounds.Height;
        if (node.Bounds.Right > maxWid)
          maxWid = node.Bounds.Right;
      }
      // The first row's height is added once more after the loop, so the bitmap gets one spare row
      // below the last node. Example: three visible rows of 16 pixels give 16 + 16 + 16 + 16 = 64.
      height += currentNode.Bounds.Height;
      // Border and docking are dropped and the tree is sized to its content, so the paint below
      // renders every node at full size. The finally block puts all three back.
      m_instrumentListTreeView.BorderStyle = BorderStyle.None;
      m_instrumentListTreeView.Dock = DockStyle.None;
      m_instrumentListTreeView.Size = new Size(maxWid, height);

      try
      {
        // The screen DC serves only to make the bitmap compatible with the display format. It is
        // released once the tree has painted.
        hDC = Win32NativeMethods.GetDC(IntPtr.Zero);
        // draw the treeview to the bitmap
        printHBitmap = Win32NativeMethods.CreateCompatibleBitmap(hDC, maxWid, height);
        // FromHbitmap produces a GDI+ image from the native bitmap, which Graphics.FromImage can
        // then draw on.
        printImage = Image.FromHbitmap(printHBitmap);
        printGfxTreeView = Graphics.FromImage(printImage);
        // This gives a white background wherever the tree paints nothing.
        printGfxTreeView.FillRectangle(whiteBrush, new Rectangle(0, 0, maxWid, height));

        // The tree paints into the native DC that GetHdc returns.
        IntPtr destDC = printGfxTreeView.GetHdc();
        // WM_PRINTCLIENT asks the tree to paint its client area, non-client area and children into
        // the bitmap's DC instead of the screen.
        Win32NativeMethods.SendMessage(m_instrumentListTreeView.Handle, c_wmPrintClient, destDC, (IntPtr)(Win32NativeMethods.PRF_NONCLIENT | Win32NativeMethods.PRF_CLIENT | Win32NativeMethods.PRF_CHILDREN));
        // The HDC has to be released before Graphics calls on printGfxTreeView are made again.
        printGfxTreeView.ReleaseHdc(destDC);

        // release the screen dc
        Win32NativeMethods.ReleaseDC(IntPtr.Zero, hDC);

        // draw the title and date info to the printer
        printGfxTreeView.DrawImage(printImage, new Point(18, 0));
        // DateTime.Now.ToString uses the current culture's default date and time format.
        printGfx.DrawString(DateTime.Now.ToString(), new Font(Resources.InstrumentManager_PrintFontType, 14),
                            blackBrush, new PointF(0,0));
        printGfx.DrawString(Resources.InstrumentManager_PrintTitle, new Font(Resources.InstrumentManager_PrintFontType, 12),
                            blackBrush, new PointF(0,24));
        // Page layout: the date in 14 pt at y = 0, the title in 12 pt at y = 24, and the tree
        // image starting at y = 46.
        printGfx.DrawImageUnscaled(printImage, new Point(12, 46));
      }
      finally
      {
        // The brushes, the image and its Graphics are disposed whether or not drawing succeeded,
        // and the tree's appearance is restored afterwards.
        whiteBrush.Dispose();
        blackBrush.Dispose();
        printImage.Dispose();
        printGfxTreeView.Dispose();
        
        // restore to the original appearance
        m_instrumentListTreeView.SelectedNode = selectedNode;
        m_instrumentListTreeView.BorderStyle = currentBorderStyle;
        m_instrumentListTreeView.Dock = currentDockStyle;
        m_instrumentListTreeView.Size = currentSize;
        this.Cursor = Cursors.Arrow;
      }
    }

    private void m_helpIMButton_Click(object sender, EventArgs e)
    {
      m_imService.RequestHelp();
    }

    private void m_loadSampleMenu_Click(object sender, EventArgs e)
    {
      // Wired to both the sample menu item and the sample toolbar button. IOEnableButton and
      // AfterSelect decide when each one is enabled.
      m_imService.RequestLoadSample();
    }

    private void m_configDriversMenu_Click(object sender, EventArgs e)
    {
      // Configure drivers sends the same refresh request as the find items.
      m_imService.RequestRefreshDevice();
    }

    private void m_findInstrumentToolStripButton_Click(object sender, EventArgs e)
    {
      FindInstrumentInternal();
    }

    private void m_contextMenuForInstrumentNode_Closed(object sender, ToolStripDropDownClosedEventArgs e)
    {
      // The flag is cleared and every item shown again, so the next ordinary opening starts from
      // the full menu.
      m_isContextMenuOpened = false;
      // make items visible in case the IM is refreshed w/o this contextmenu
      foreach (ToolStripItem item in m_contextMenuForInstrumentNode.Items)
      {
        item.Visible = true;
      }
    }

    /// <summary>
    /// Runs on every opening, whether it comes from a right-click or from
    /// IOShowDragDropContextMenu. Only the six create items carry a tag. The separator and the
    /// other items are untagged, so during a drag they fall into the hiding branch.
    /// </summary>
    private void m_contextMenuForInstrumentNode_Opening(object sender, CancelEventArgs e)
    {
      foreach (ToolStripItem item in m_contextMenuForInstrumentNode.Items)
      {
        if (item.Tag != null)
        {
          if (VeerunNativeMethods.isDetailView()) // show the create object menu only in Detail View
          {
            if (item.Tag.ToString() == Resources.InstrumentManager_CreateDeviceTag)
              item.Visible = item.Enabled;
          }
          else
          {
            // Outside Detail view the create items and the separator after them are hidden. This
            // applies to right-click menus as well as drag menus.
            if (item.Tag.ToString() == Resources.InstrumentManager_CreateDeviceTag)
              item.Visible = false;
            toolStripSeparator8.Visible = false;
          }
        }
        else if (m_isContextMenuOpened) // Drag&Drop
        {
          item.Visible = false;
        }
      }
    }

    private void m_loadDefaultConfigButton_Click(object sender, EventArgs e)
    {
      // The default answer is No. An embedded configuration reverts to the temporary config, any
      // other to the stored one.
      if (DialogResult.Yes == MessageBox.Show(Resources.InstrumentManager_DiscardIOSettings,
      Resources.InstrumentManager_ToolWindowTitle,
      MessageBoxButtons.YesNo,
      MessageBoxIcon.Warning,
      MessageBoxDefaultButton.Button2))
      {
        if (m_isEmbedded)
          m_imService.RequestLoadTempIOConfig();
        else
          m_imService.RequestReloadIOConfig();

        m_loadDefaultConfigButton.Enabled = false;
        m_isIOModified = false;
      }
    }

    /// <summary>
    /// A left double-click on an instrument creates an object at once. The NI-DAQ item is used when
    /// the parent interface's text equals the NI-DAQ resource string, and Direct I/O otherwise.
    /// PerformClick does nothing when the chosen item is disabled.
    /// </summary>
    private void m_instrumentListTreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
    {
      if (e.Button == MouseButtons.Left && (e.Node is InstrumentManagerInstrumentTreeNode))
      {
        // Runtime editions cannot create objects by double-clicking.
        if (m_isRuntime)
          return;

        // The No cursor shows while the create request runs, and the cursor is set to Arrow
        // afterwards.
        this.Cursor = Cursors.No;
        // create device object
        if (e.Node.Parent.Text == Resources.InstrumentManager_NIDAQ)
          m_createNIDaqObjectMenu.PerformClick();
        else
          m_createDirectIOObjectMenu.PerformClick();
        this.Cursor = Cursors.Arrow;
      }
    }

    private void m_instrumentListTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
    {
      // Either mouse button selects the clicked node, which raises AfterSelect when the selection
      // changes.
      m_instrumentListTreeView.SelectedNode = e.Node;
      // if right button, assign proper context menu
      AssignContextMenu();
    }

    /// <summary>
    /// Sets button and menu states for the selected node's type and reports interface and
    /// instrument selections to the service. Root selections are not reported. Items that a branch
    /// does not touch keep their earlier state.
    /// </summary>
    private void m_instrumentListTreeView_AfterSelect(object sender, TreeViewEventArgs e)
    {
      AssignContextMenu();

      // Finding instruments is enabled only if the service reports the VISA library loaded.
      bool visaSuccess = m_imService.RequestIsVisaDllLoadSuccessful();

      if (e.Node is InstrumentManagerRootTreeNode)
      {
        m_addInstrumentButton.Enabled = true;
        m_findInstrumentToolStripButton.Enabled = visaSuccess;
        m_findInstrumentsToolStripMenuItem.Enabled = visaSuccess;
        m_loadSampleToolStripButton.Enabled = false;
        m_instrumentPropertiesButton.Enabled = false;
        m_LxiWebBrowserMenu.Enabled = false;
        m_lxiWebBrowserBtn.Enabled = false;
        // The create toolbar is disabled for root and interface nodes and enabled for instruments.
        m_flowLayoutPanelTool.Enabled = false;
      }
      else if (e.Node is InstrumentManagerInterfaceTreeNode)
      {
        m_propertiesMenu.Enabled = true;
        // Level is zero-based, so the service gets 2 for an interface node and 3 for an instrument
        // node.
        m_imService.RequestSelectNodeChange(e.Node.Level + 1, (IntPtr)e.Node.Tag, e.Node.Handle);
        m_findInterfaceInstrumentsToolStripMenuItem.Enabled = visaSuccess;
        m_loadSampleToolStripButton.Enabled = false;
        m_instrumentPropertiesButton.Enabled = false;
        m_LxiWebBrowserMenu.Enabled = false;
        m_lxiWebBrowserBtn.Enabled = false;
        m_flowLayoutPanelTool.Enabled = false;
      }
      else if (e.Node is InstrumentManagerInstrumentTreeNode)
      {
        m_addInstrumentsMenu.Enabled = true;
        m_addInstrumentButton.Enabled = true;
        m_findInstrumentToolStripButton.Enabled = false;
        // Selecting an instrument resets the remembered create type to Direct I/O and enables the
        // Direct I/O items, whatever IOEnableButton set before.
        m_defaultCreateDeviceType = IMCreateDeviceType.DirectIODevice;
        m_createDirectIOObjectMenu.Enabled = true;
        m_createDirectIOObjectToolStripButton.Enabled = true;
        m_instrumentPropertiesButton.Enabled = true;
        m_imService.RequestSelectNodeChange(e.Node.Level + 1, (IntPtr)e.Node.Tag, e.Node.Handle);

        // LXI needs an instrument that the service reports as TCP/IP and is never offered in
        // Runtime. The toolbar button copies the menu item's state.
        m_LxiWebBrowserMenu.Enabled = !m_isRuntime && m_imService.RequestCheckSelectIMIsTCPIP();
        m_lxiWebBrowserBtn.Enabled = m_LxiWebBrowserMenu.Enabled;
        m_flowLayoutPanelTool.Enabled = true;
        // Load Sample is offered only in the IDE, and only for instruments whose parent interface
        // is not the NI-DAQ node.
        if ((e.Node.Parent.Text != Resources.InstrumentManager_NIDAQ)
            && !m_isRuntime)
          m_loadSampleToolStripButton.Enabled = true;
        else
          m_loadSampleToolStripButton.Enabled = false;
      }
      if (!(e.Node is InstrumentManagerInstrumentTreeNode))
      {
        foreach (Control control in m_flowLayoutPanelTool.Controls)
        {
          control.Enabled = false;
        }
      }
      // In Runtime the bar is always hidden. Otherwise it returns to the visibility last recorded
      // for the edition or the view mode.
      m_flowLayoutPanelTool.Visible = (!m_isRuntime && m_flowLayoutPanelToolVisible);
    }

    /// <summary>
    /// Keys act only while the tree has focus, and they fire on release.
    /// </summary>
    private void m_instrumentListTreeView_KeyUp(object sender, KeyEventArgs e)
    {
      // Arrow keys move the selection, so the context menu is reassigned to match the new node
      // type.
      if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down || e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
      {
        AssignContextMenu();
      }

      if (m_instrumentListTreeView.SelectedNode is InstrumentManagerInstrumentTreeNode)
      {
        // Delete asks for confirmation first. Shift+Delete deletes the selected instrument without
        // asking.
        if (!e.Shift && e.KeyCode == Keys.Delete)
          DeleteInstrumentRequest();
        if (e.Shift && e.KeyCode == Keys.Delete)
          m_imService.RequestDeleteInstrument();
      }
      // Ctrl+S goes to the service directly, so it saves even while the save button is disabled.
      // Ctrl+F, Ctrl+P and F1 go through PerformClick, so they follow their buttons' enabled
      // state.
      if (e.Control && e.KeyCode == Keys.S)
      {
        m_imService.RequestSaveConfig();
      }
      if (e.Control && e.KeyCode == Keys.F)
      {
        m_findInstrumentToolStripButton.PerformClick();
      }
      if (e.Control && e.KeyCode == Keys.P)
      {
        m_printIOButton.PerformClick();
      }
      if (e.KeyCode == Keys.F1)
      {
        m_helpIMButton.PerformClick();
      }
      // D8 is the main-row 8 key, where Shift gives an asterisk. Shift is not checked, so a plain
      // 8 also expands the tree.
      if (e.KeyCode == Keys.Multiply || e.KeyCode == Keys.D8)
      {
        // ExpandAll reopens every node. BeforeCollapse guards only roots, so interface nodes can
        // still be collapsed by the user.
        m_instrumentListTreeView.ExpandAll();
      }
    }

    /// <summary>
    /// A drag on an instrument node in Detail view starts object creation. Example: with only
    /// Direct I/O enabled the count is 1 and that item is clicked. With none, or with two or more,
    /// the flag is set and RequestDoDragDrop is called.
    /// </summary>
    private void m_instrumentListTreeView_ItemDrag(object sender, ItemDragEventArgs e)
    {
      // if instrument node, check if any device construction available
      // if only one available, do it right away
      // or show context menu to choose to create

      int createMenuCount = 0;
      // Holds the last enabled create item found. It is used only when exactly one was found.
      ToolStripItem createMenu = null;

      // Drag only acts on instrument nodes in Detail view. The loop stops once two enabled create
      // items are found, because only "exactly one" matters.
      if ((m_instrumentListTreeView.SelectedNode is InstrumentManagerInstrumentTreeNode)
          && VeerunNativeMethods.isDetailView())
      {
        foreach (ToolStripItem item in m_contextMenuForInstrumentNode.Items)
        {
          if (item.Tag != null
              && item.Tag.ToString() == Resources.InstrumentManager_CreateDeviceTag
              && item.Enabled)
          {
            createMenuCount++;
            createMenu = item;
          }
          if (createMenuCount > 1)
            break;
        }
        this.Cursor = Cursors.No;
        // With exactly one choice, it is run at once. Otherwise the flag marks the next opening of
        // the instrument menu as a drag menu and the service starts the drag.
        if (createMenuCount == 1)
          createMenu.PerformClick();
        else
        {
          m_isContextMenuOpened = true;
          m_imService.RequestDoDragDrop();
        }
        this.Cursor = Cursors.Arrow;
      }
    }

    /// <summary>
    /// A press on empty space leaves the selection unchanged.
    /// </summary>
    private void m_instrumentListTreeView_MouseDown(object sender, MouseEventArgs e)
    {
      // A right-click does not select a node by default. Selecting it here lets AfterSelect assign
      // the right context menu before the menu opens.
      if (m_instrumentListTreeView.GetNodeAt(e.Location) != null)
        m_instrumentListTreeView.SelectedNode = m_instrumentListTreeView.GetNodeAt(e.Location);
    }

    private void m_instrumentListTreeView_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
    {
      // The computer node can never collapse, so interfaces and instruments stay visible.
      if (e.Node is InstrumentManagerRootTreeNode)
        e.Cancel = true;
    }

    private void app_ViewModeChanged(object sender, ViewModeEventArgs e)
    {
      // View modes other than Runtime and Detail leave the toolbar unchanged.
      if (e.ViewMode == ViewMode.PanelView)
      {
        // Panel view hides the bar and records that, so later AfterSelect calls keep it hidden.
        m_flowLayoutPanelToolVisible = m_flowLayoutPanelTool.Visible = false;
      }
      else if (e.ViewMode == ViewMode.DetailView)
      {
        // Detail view shows the bar and records that. AfterSelect still hides it in Runtime.
        m_flowLayoutPanelToolVisible = m_flowLayoutPanelTool.Visible = true;
      }
    }

    #endregion

    #region Component Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // components holds the image list and the three context menus. The child controls are
      // released by base.Dispose.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstrumentManagerControl));
      this.m_contextMenuForInterfaceNode = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.m_findInterfaceInstrumentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.m_propertiesOfInterface = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
      this.m_addInstrumentsMenu = new System.Windows.Forms.ToolStripMenuItem();
      this.m_imImageList = new System.Windows.Forms.ImageList(this.components);
      this.m_contextMenuForInstrumentNode = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.m_createDirectIOObjectMenu = new System.Windows.Forms.ToolStripMenuItem();
      this.m_createIVIComObjectMenu = new System.Windows.Forms.ToolStripMenuItem();
      this.m_createPlugPlayDriverObjectMenu = new System.Windows.Forms.ToolStripMenuItem();
      this.m_createPanelDriverObjectMenu = new System.Windows.Forms.ToolStripMenuItem();
      this.m_createComponentDriverObjectMenu = new System.Windows.Forms.ToolStripMenuItem();
      this.m_createNIDaqObjectMenu = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
      this.m_addInstruments = new System.Windows.Forms.ToolStripMenuItem();
      this.m_configureDriversToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.m_loadSampleMenu = new System.Windows.Forms.ToolStripMenuItem();
      this.m_LxiWebBrowserMenu = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
      this.m_removeInstrumentMenu = new System.Windows.Forms.ToolStripMenuItem();
      this.m_propertiesMenu = new System.Windows.Forms.ToolStripMenuItem();
      this.m_contextMenuForRootNode = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.m_findInstrumentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.m_settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.m_addInstrFromRootNodeContextMenu = new System.Windows.Forms.ToolStripMenuItem();
      this.m_printDialog = new System.Windows.Forms.PrintDialog();
      this.m_printDocument = new System.Drawing.Printing.PrintDocument();
      this.BottomToolStripPanel = new System.Windows.Forms.ToolStripPanel();
      this.TopToolStripPanel = new System.Windows.Forms.ToolStripPanel();
      this.RightToolStripPanel = new System.Windows.Forms.ToolStripPanel();
      this.LeftToolStripPanel = new System.Windows.Forms.ToolStripPanel();
      this.ContentPanel = new System.Windows.Forms.ToolStripContentPanel();
      this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.m_instrumentListTreeView = new System.Windows.Forms.TreeView();
      this.m_mainToolStrip = new System.Windows.Forms.ToolStrip();
      this.m_findInstrumentToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.m_loadSampleToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.m_addInstrumentButton = new System.Windows.Forms.ToolStripButton();
      this.m_instrumentPropertiesButton = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.m_lxiWebBrowserBtn = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.m_saveButton = new System.Windows.Forms.ToolStripButton();
      this.m_printIOButton = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      this.m_loadDefaultConfigButton = new System.Windows.Forms.ToolStripButton();
      this.m_helpIMButton = new System.Windows.Forms.ToolStripButton();
      this.m_flowLayoutPanelTool = new System.Windows.Forms.ToolStrip();
      this.m_createDirectIOObjectToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.m_createIVICOMDriverObjectToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.m_createPlugPlayDriverObjectToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
      this.m_createPanelDriverObjectToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.m_createComponentDriverObjectToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
      this.m_createNIDAQDriverObjectToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.m_contextMenuForInterfaceNode.SuspendLayout();
      this.m_contextMenuForInstrumentNode.SuspendLayout();
      this.m_contextMenuForRootNode.SuspendLayout();
      this.m_tableLayoutPanel.SuspendLayout();
      this.m_mainToolStrip.SuspendLayout();
      this.m_flowLayoutPanelTool.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_contextMenuForInterfaceNode
      // 
      this.m_contextMenuForInterfaceNode.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_findInterfaceInstrumentsToolStripMenuItem,
            this.m_propertiesOfInterface,
            this.toolStripSeparator7,
            this.m_addInstrumentsMenu});
      this.m_contextMenuForInterfaceNode.Name = "m_contextMenuForInterfaceNode";
      resources.ApplyResources(this.m_contextMenuForInterfaceNode, "m_contextMenuForInterfaceNode");
      // 
      // m_findInterfaceInstrumentsToolStripMenuItem
      // 
      resources.ApplyResources(this.m_findInterfaceInstrumentsToolStripMenuItem, "m_findInterfaceInstrumentsToolStripMenuItem");
      this.m_findInterfaceInstrumentsToolStripMenuItem.Name = "m_findInterfaceInstrumentsToolStripMenuItem";
      this.m_findInterfaceInstrumentsToolStripMenuItem.Click += new System.EventHandler(this.m_findInstrumentMenu_Click);
      // 
      // m_propertiesOfInterface
      // 
      resources.ApplyResources(this.m_propertiesOfInterface, "m_propertiesOfInterface");
      this.m_propertiesOfInterface.Name = "m_propertiesOfInterface";
      this.m_propertiesOfInterface.Click += new System.EventHandler(this.m_propertiesOfInterface_Click);
      // 
      // toolStripSeparator7
      // 
      this.toolStripSeparator7.Name = "toolStripSeparator7";
      resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
      // 
      // m_addInstrumentsMenu
      // 
      resources.ApplyResources(this.m_addInstrumentsMenu, "m_addInstrumentsMenu");
      this.m_addInstrumentsMenu.Name = "m_addInstrumentsMenu";
      this.m_addInstrumentsMenu.Click += new System.EventHandler(this.m_addInstrumentsMenu_Click);
      // 
      // m_imImageList
      // 
      this.m_imImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
      resources.ApplyResources(this.m_imImageList, "m_imImageList");
      this.m_imImageList.TransparentColor = System.Drawing.Color.Magenta;
      // 
      // m_contextMenuForInstrumentNode
      // 
      this.m_contextMenuForInstrumentNode.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_createDirectIOObjectMenu,
            this.m_createIVIComObjectMenu,
            this.m_createPlugPlayDriverObjectMenu,
            this.m_createPanelDriverObjectMenu,
            this.m_createComponentDriverObjectMenu,
            this.m_createNIDaqObjectMenu,
            this.toolStripSeparator8,
            this.m_addInstruments,
            this.m_configureDriversToolStripMenuItem,
            this.m_loadSampleMenu,
            this.m_LxiWebBrowserMenu,
            this.toolStripSeparator5,
            this.m_removeInstrumentMenu,
            this.m_propertiesMenu});
      this.m_contextMenuForInstrumentNode.Name = "contextMenuForInstrumentNode";
      resources.ApplyResources(this.m_contextMenuForInstrumentNode, "m_contextMenuForInstrumentNode");
      this.m_contextMenuForInstrumentNode.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.m_contextMenuForInstrumentNode_Closed);
      this.m_contextMenuForInstrumentNode.Opening += new System.ComponentModel.CancelEventHandler(this.m_contextMenuForInstrumentNode_Opening);
      // 
      // m_createDirectIOObjectMenu
      // 
      resources.ApplyResources(this.m_createDirectIOObjectMenu, "m_createDirectIOObjectMenu");
      this.m_createDirectIOObjectMenu.Name = "m_createDirectIOObjectMenu";
      this.m_createDirectIOObjectMenu.Tag = "CreateDevice";
      this.m_createDirectIOObjectMenu.Click += new System.EventHandler(this.m_createDirectIOObjectMenu_Click);
      // 
      // m_createIVIComObjectMenu
      // 
      resources.ApplyResources(this.m_createIVIComObjectMenu, "m_createIVIComObjectMenu");
      this.m_createIVIComObjectMenu.Name = "m_createIVIComObjectMenu";
      this.m_createIVIComObjectMenu.Tag = "CreateDevice";
      this.m_createIVIComObjectMenu.Click += new System.EventHandler(this.m_createIVIComObjectMenu_Click);
      // 
      // m_createPlugPlayDriverObjectMenu
      // 
      resources.ApplyResources(this.m_createPlugPlayDriverObjectMenu, "m_createPlugPlayDriverObjectMenu");
      this.m_createPlugPlayDriverObjectMenu.Name = "m_createPlugPlayDriverObjectMenu";
      this.m_createPlugPlayDriverObjectMenu.Tag = "CreateDevice";
      this.m_createPlugPlayDriverObjectMenu.Click += new System.EventHandler(this.m_createPlugPlayDriverObjectMenu_Click);
      // 
      // m_createPanelDriverObjectMenu
      // 
      resources.ApplyResources(this.m_createPanelDriverObjectMenu, "m_createPanelDriverObjectMenu");
      this.m_createPanelDriverObjectMenu.Name = "m_createPanelDriverObjectMenu";
      this.m_createPanelDriverObjectMenu.Tag = "CreateDevice";
      this.m_createPanelDriverObjectMenu.Click += new System.EventHandler(this.m_createPanelDriverObjectMenu_Click);
      // 
      // m_createComponentDriverObjectMenu
      // 
      resources.ApplyResources(this.m_createComponentDriverObjectMenu, "m_createComponentDriverObjectMenu");
      this.m_createComponentDriverObjectMenu.Name = "m_createComponentDriverObjectMenu";
      this.m_createComponentDriverObjectMenu.Tag = "CreateDevice";
      this.m_createComponentDriverObjectMenu.Click += new System.EventHandler(this.m_createComponentDriverObjectMenu_Click);
      // 
      // m_createNIDaqObjectMenu
      // 
      resources.ApplyResources(this.m_createNIDaqObjectMenu, "m_createNIDaqObjectMenu");
      this.m_createNIDaqObjectMenu.Name = "m_createNIDaqObjectMenu";
      this.m_createNIDaqObjectMenu.Tag = "CreateDevice";
      this.m_createNIDaqObjectMenu.Click += new System.EventHandler(this.m_createNIDaqObjectMenu_Click);
      // 
      // toolStripSeparator8
      // 
      this.toolStripSeparator8.Name = "toolStripSeparator8";
      resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
      // 
      // m_addInstruments
      // 
      resources.ApplyResources(this.m_addInstruments, "m_addInstruments");
      this.m_addInstruments.Name = "m_addInstruments";
      this.m_addInstruments.Click += new System.EventHandler(this.m_addInstrumentsMenu_Click);
      // 
      // m_configureDriversToolStripMenuItem
      // 
      this.m_configureDriversToolStripMenuItem.Name = "m_configureDriversToolStripMenuItem";
      resources.ApplyResources(this.m_configureDriversToolStripMenuItem, "m_configureDriversToolStripMenuItem");
      this.m_configureDriversToolStripMenuItem.Click += new System.EventHandler(this.m_configDriversMenu_Click);
      // 
      // m_loadSampleMenu
      // 
      resources.ApplyResources(this.m_loadSampleMenu, "m_loadSampleMenu");
      this.m_loadSampleMenu.Name = "m_loadSampleMenu";
      this.m_loadSampleMenu.Click += new System.EventHandler(this.m_loadSampleMenu_Click);
      // 
      // m_LxiWebBrowserMenu
      // 
      this.m_LxiWebBrowserMenu.Image = Resources.bmpViewLXI;
      resources.ApplyResources(this.m_LxiWebBrowserMenu, "m_LxiWebBrowserMenu");
      this.m_LxiWebBrowserMenu.Name = "m_LxiWebBrowserMenu";
      this.m_LxiWebBrowserMenu.Click += new System.EventHandler(this.m_LxiWebBrowser_Click);
      // 
      // toolStripSeparator5
      // 
      this.toolStripSeparator5.Name = "toolStripSeparator5";
      resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
      // 
      // m_removeInstrumentMenu
      // 
      resources.ApplyResources(this.m_removeInstrumentMenu, "m_removeInstrumentMenu");
      this.m_removeInstrumentMenu.Name = "m_removeInstrumentMenu";
      this.m_removeInstrumentMenu.Click += new System.EventHandler(this.m_removeInstrumentMenu_Click);
      // 
      // m_propertiesMenu
      // 
      resources.ApplyResources(this.m_propertiesMenu, "m_propertiesMenu");
      this.m_propertiesMenu.Name = "m_propertiesMenu";
      this.m_propertiesMenu.Click += new System.EventHandler(this.m_propertiesMenu_Click);
      // 
      // m_contextMenuForRootNode
      // 
      this.m_contextMenuForRootNode.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_findInstrumentsToolStripMenuItem,
            this.m_settingsToolStripMenuItem,
            this.toolStripSeparator1,
            this.m_addInstrFromRootNodeContextMenu});
      this.m_contextMenuForRootNode.Name = "m_contextMenuForRootNode";
      resources.ApplyResources(this.m_contextMenuForRootNode, "m_contextMenuForRootNode");
      // 
      // m_findInstrumentsToolStripMenuItem
      // 
      resources.ApplyResources(this.m_findInstrumentsToolStripMenuItem, "m_findInstrumentsToolStripMenuItem");
      this.m_findInstrumentsToolStripMenuItem.Name = "m_findInstrumentsToolStripMenuItem";
      this.m_findInstrumentsToolStripMenuItem.Click += new System.EventHandler(this.m_findInstrSplitButton_ButtonClick);
      // 
      // m_settingsToolStripMenuItem
      // 
      resources.ApplyResources(this.m_settingsToolStripMenuItem, "m_settingsToolStripMenuItem");
      this.m_settingsToolStripMenuItem.Name = "m_settingsToolStripMenuItem";
      this.m_settingsToolStripMenuItem.Click += new System.EventHandler(this.m_settingsToolStripMenuItem_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      // 
      // m_addInstrFromRootNodeContextMenu
      // 
      this.m_addInstrFromRootNodeContextMenu.Image = Resources.bmpIMAddInstrument;
      resources.ApplyResources(this.m_addInstrFromRootNodeContextMenu, "m_addInstrFromRootNodeContextMenu");
      this.m_addInstrFromRootNodeContextMenu.Name = "m_addInstrFromRootNodeContextMenu";
      this.m_addInstrFromRootNodeContextMenu.Click += new System.EventHandler(this.m_addInstrumentButton_Click);
      // 
      // m_printDialog
      // 
      this.m_printDialog.UseEXDialog = true;
      // 
      // m_printDocument
      // 
      this.m_printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.m_printDocument_PrintPage);
      // 
      // BottomToolStripPanel
      // 
      resources.ApplyResources(this.BottomToolStripPanel, "BottomToolStripPanel");
      this.BottomToolStripPanel.Name = "BottomToolStripPanel";
      this.BottomToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
      this.BottomToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
      // 
      // TopToolStripPanel
      // 
      resources.ApplyResources(this.TopToolStripPanel, "TopToolStripPanel");
      this.TopToolStripPanel.Name = "TopToolStripPanel";
      this.TopToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
      this.TopToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
      // 
      // RightToolStripPanel
      // 
      resources.ApplyResources(this.RightToolStripPanel, "RightToolStripPanel");
      this.RightToolStripPanel.Name = "RightToolStripPanel";
      this.RightToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
      this.RightToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
      // 
      // LeftToolStripPanel
      // 
      resources.ApplyResources(this.LeftToolStripPanel, "LeftToolStripPanel");
      this.LeftToolStripPanel.Name = "LeftToolStripPanel";
      this.LeftToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
      this.LeftToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
      // 
      // ContentPanel
      // 
      resources.ApplyResources(this.ContentPanel, "ContentPanel");
      // 
      // m_tableLayoutPanel
      // 
      resources.ApplyResources(this.m_tableLayoutPanel, "m_tableLayoutPanel");
      this.m_tableLayoutPanel.Controls.Add(this.m_instrumentListTreeView, 0, 2);
      this.m_tableLayoutPanel.Controls.Add(this.m_mainToolStrip, 0, 0);
      this.m_tableLayoutPanel.Controls.Add(this.m_flowLayoutPanelTool, 0, 1);
      this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
      // 
      // m_instrumentListTreeView
      // 
      this.m_instrumentListTreeView.AllowDrop = true;
      this.m_instrumentListTreeView.ContextMenuStrip = this.m_contextMenuForInterfaceNode;
      resources.ApplyResources(this.m_instrumentListTreeView, "m_instrumentListTreeView");
      this.m_instrumentListTreeView.HideSelection = false;
      this.m_instrumentListTreeView.ImageList = this.m_imImageList;
      this.m_instrumentListTreeView.Name = "m_instrumentListTreeView";
      this.m_instrumentListTreeView.ShowRootLines = false;
      this.m_instrumentListTreeView.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.m_instrumentListTreeView_NodeMouseDoubleClick);
      this.m_instrumentListTreeView.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.m_instrumentListTreeView_BeforeCollapse);
      this.m_instrumentListTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_instrumentListTreeView_AfterSelect);
      this.m_instrumentListTreeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_instrumentListTreeView_MouseDown);
      this.m_instrumentListTreeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_instrumentListTreeView_KeyUp);
      this.m_instrumentListTreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.m_instrumentListTreeView_NodeMouseClick);
      this.m_instrumentListTreeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.m_instrumentListTreeView_ItemDrag);
      // 
      // m_mainToolStrip
      // 
      resources.ApplyResources(this.m_mainToolStrip, "m_mainToolStrip");
      this.m_mainToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.m_mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_findInstrumentToolStripButton,
            this.m_loadSampleToolStripButton,
            this.m_addInstrumentButton,
            this.m_instrumentPropertiesButton,
            this.toolStripSeparator2,
            this.m_lxiWebBrowserBtn,
            this.toolStripSeparator3,
            this.m_saveButton,
            this.m_printIOButton,
            this.toolStripSeparator4,
            this.m_loadDefaultConfigButton,
            this.m_helpIMButton});
      this.m_mainToolStrip.Name = "m_mainToolStrip";
      // 
      // m_findInstrumentToolStripButton
      // 
      resources.ApplyResources(this.m_findInstrumentToolStripButton, "m_findInstrumentToolStripButton");
      this.m_findInstrumentToolStripButton.Name = "m_findInstrumentToolStripButton";
      this.m_findInstrumentToolStripButton.Click += new System.EventHandler(this.m_findInstrumentMenu_Click);
      // 
      // m_loadSampleToolStripButton
      // 
      resources.ApplyResources(this.m_loadSampleToolStripButton, "m_loadSampleToolStripButton");
      this.m_loadSampleToolStripButton.Name = "m_loadSampleToolStripButton";
      this.m_loadSampleToolStripButton.Click += new System.EventHandler(this.m_loadSampleMenu_Click);
      // 
      // m_addInstrumentButton
      // 
      this.m_addInstrumentButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.m_addInstrumentButton, "m_addInstrumentButton");
      this.m_addInstrumentButton.Name = "m_addInstrumentButton";
      this.m_addInstrumentButton.Click += new System.EventHandler(this.m_addInstrumentButton_Click);
      // 
      // m_instrumentPropertiesButton
      // 
      this.m_instrumentPropertiesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.m_instrumentPropertiesButton, "m_instrumentPropertiesButton");
      this.m_instrumentPropertiesButton.Name = "m_instrumentPropertiesButton";
      this.m_instrumentPropertiesButton.Click += new System.EventHandler(this.m_propertiesMenu_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
      // 
      // m_lxiWebBrowserBtn
      // 
      this.m_lxiWebBrowserBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.m_lxiWebBrowserBtn.Image = Resources.bmpViewLXI;
      resources.ApplyResources(this.m_lxiWebBrowserBtn, "m_lxiWebBrowserBtn");
      this.m_lxiWebBrowserBtn.Name = "m_lxiWebBrowserBtn";
      this.m_lxiWebBrowserBtn.Click += new System.EventHandler(this.m_LxiWebBrowser_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
      // 
      // m_saveButton
      // 
      this.m_saveButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.m_saveButton, "m_saveButton");
      this.m_saveButton.Name = "m_saveButton";
      this.m_saveButton.Click += new System.EventHandler(this.m_saveButton_Click);
      // 
      // m_printIOButton
      // 
      this.m_printIOButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.m_printIOButton, "m_printIOButton");
      this.m_printIOButton.Name = "m_printIOButton";
      this.m_printIOButton.Click += new System.EventHandler(this.m_printIOButton_Click);
      // 
      // toolStripSeparator4
      // 
      this.toolStripSeparator4.Name = "toolStripSeparator4";
      resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
      // 
      // m_loadDefaultConfigButton
      // 
      this.m_loadDefaultConfigButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.m_loadDefaultConfigButton, "m_loadDefaultConfigButton");
      this.m_loadDefaultConfigButton.Name = "m_loadDefaultConfigButton";
      this.m_loadDefaultConfigButton.Click += new System.EventHandler(this.m_loadDefaultConfigButton_Click);
      // 
      // m_helpIMButton
      // 
      this.m_helpIMButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.m_helpIMButton, "m_helpIMButton");
      this.m_helpIMButton.Name = "m_helpIMButton";
      this.m_helpIMButton.Click += new System.EventHandler(this.m_helpIMButton_Click);
      // 
      // m_flowLayoutPanelTool
      // 
      this.m_flowLayoutPanelTool.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.m_flowLayoutPanelTool.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_createDirectIOObjectToolStripButton,
            this.m_createIVICOMDriverObjectToolStripButton,
            this.m_createPlugPlayDriverObjectToolStripButton,
            this.toolStripSeparator6,
            this.m_createPanelDriverObjectToolStripButton,
            this.m_createComponentDriverObjectToolStripButton,
            this.toolStripSeparator9,
            this.m_createNIDAQDriverObjectToolStripButton});
      resources.ApplyResources(this.m_flowLayoutPanelTool, "m_flowLayoutPanelTool");
      this.m_flowLayoutPanelTool.Name = "m_flowLayoutPanelTool";
      // 
      // m_createDirectIOObjectToolStripButton
      // 
      this.m_createDirectIOObjectToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.m_createDirectIOObjectToolStripButton, "m_createDirectIOObjectToolStripButton");
      this.m_createDirectIOObjectToolStripButton.Name = "m_createDirectIOObjectToolStripButton";
      this.m_createDirectIOObjectToolStripButton.Click += new System.EventHandler(this.m_createDirectIOObjectMenu_Click);
      // 
      // m_createIVICOMDriverObjectToolStripButton
      // 
      this.m_createIVICOMDriverObjectToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.m_createIVICOMDriverObjectToolStripButton, "m_createIVICOMDriverObjectToolStripButton");
      this.m_createIVICOMDriverObjectToolStripButton.Name = "m_createIVICOMDriverObjectToolStripButton";
      this.m_createIVICOMDriverObjectToolStripButton.Click += new System.EventHandler(this.m_createIVIComObjectMenu_Click);
      // 
      // m_createPlugPlayDriverObjectToolStripButton
      // 
      this.m_createPlugPlayDriverObjectToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.m_createPlugPlayDriverObjectToolStripButton, "m_createPlugPlayDriverObjectToolStripButton");
      this.m_createPlugPlayDriverObjectToolStripButton.Name = "m_createPlugPlayDriverObjectToolStripButton";
      this.m_createPlugPlayDriverObjectToolStripButton.Click += new System.EventHandler(this.m_createPlugPlayDriverObjectMenu_Click);
      // 
      // toolStripSeparator6
      // 
      this.toolStripSeparator6.Name = "toolStripSeparator6";
      resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
      // 
      // m_createPanelDriverObjectToolStripButton
      // 
      this.m_createPanelDriverObjectToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.m_createPanelDriverObjectToolStripButton, "m_createPanelDriverObjectToolStripButton");
      this.m_createPanelDriverObjectToolStripButton.Name = "m_createPanelDriverObjectToolStripButton";
      this.m_createPanelDriverObjectToolStripButton.Click += new System.EventHandler(this.m_createPanelDriverObjectMenu_Click);
      // 
      // m_createComponentDriverObjectToolStripButton
      // 
      this.m_createComponentDriverObjectToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.m_createComponentDriverObjectToolStripButton, "m_createComponentDriverObjectToolStripButton");
      this.m_createComponentDriverObjectToolStripButton.Name = "m_createComponentDriverObjectToolStripButton";
      this.m_createComponentDriverObjectToolStripButton.Click += new System.EventHandler(this.m_createComponentDriverObjectMenu_Click);
      // 
      // toolStripSeparator9
      // 
      this.toolStripSeparator9.Name = "toolStripSeparator9";
      resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
      // 
      // m_createNIDAQDriverObjectToolStripButton
      // 
      this.m_createNIDAQDriverObjectToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.m_createNIDAQDriverObjectToolStripButton, "m_createNIDAQDriverObjectToolStripButton");
      this.m_createNIDAQDriverObjectToolStripButton.Name = "m_createNIDAQDriverObjectToolStripButton";
      this.m_createNIDAQDriverObjectToolStripButton.Click += new System.EventHandler(this.m_createNIDaqObjectMenu_Click);
      // 
      // InstrumentManagerControl
      // 
      this.AllowDrop = true;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.m_tableLayoutPanel);
      this.Name = "InstrumentManagerControl";
      this.m_contextMenuForInterfaceNode.ResumeLayout(false);
      this.m_contextMenuForInstrumentNode.ResumeLayout(false);
      this.m_contextMenuForRootNode.ResumeLayout(false);
      this.m_tableLayoutPanel.ResumeLayout(false);
      this.m_tableLayoutPanel.PerformLayout();
      this.m_mainToolStrip.ResumeLayout(false);
      this.m_mainToolStrip.PerformLayout();
      this.m_flowLayoutPanelTool.ResumeLayout(false);
      this.m_flowLayoutPanelTool.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
