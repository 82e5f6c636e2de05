using System;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Ide.Services;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// View contract of the instrument manager: a tree of interfaces and instruments that the
    /// engine builds and walks through item handles, plus the toolbar, settings and auto-config
    /// dialog.
    /// </summary>
    internal interface IInstrumentManagerView
    {
        // Tree items, addressed by their handles
        IntPtr IOInsertItem(string tvNodeName, IntPtr param, IntPtr hParent, int iImageIndex);
        void IOSetItem(string tvNodeName, IntPtr param, IntPtr hItem, int iImageIndex);
        bool IOGetItem(IntPtr hItem, ref InstrumentManagerDataInfo dataInfo);
        void IODeleteItem(IntPtr hItem);
        void IOSelectItem(IntPtr hItem);
        InstrumentManagerDataInfo IOGetSelectedItem();
        IntPtr IOGetChildItem(IntPtr hParent);
        IntPtr IOGetNextSiblingItem(IntPtr hItem);
        IntPtr IOGetPrevSiblingItem(IntPtr hItem);
        IntPtr IOGetParentItem(IntPtr hItem);
        void IOClearTreeView();
        void IORefreshTreeView();
        /// <summary>
        /// Saves the tree as an image and returns the path of the file.
        /// </summary>
        string IOPrintTreeView();

        // Toolbar, menus and settings
        void IOEnableButton(int btnEnum, bool enable);
        void IOSetToobarVisibility(ViewMode viewMode);
        void IOShowDragDropContextMenu();
        void IOSaveSettings();
        void OnShowMessageBoxRequest(InstrumentPropertyMessageBoxEventArgs e);

        // Auto configuration
        bool IOShowAutoConfigDialog(bool bCheckIDN, bool bMultiDetect);
        bool IOGetAutoConfigCheckIDNResult();
        bool IOGetAutoConfigMultiDetectResult();
    }
}
