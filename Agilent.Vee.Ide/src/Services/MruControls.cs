/*
 * Files recently used controls into the IDE's command-bar menus. MruBuiltInDotNetControls adds
 * five fixed submenus, each a popup under the inherited controls popup that holds its own expander
 * button. Add sends each control name to the expander whose static name list contains it, and
 * falls back to the inherited general expander. The other three classes add no submenus. Two of
 * them override the three-argument Add to pass their own tooltip with no second exec argument, and
 * one only forwards its constructor.
 */
using System;
using System.Collections.Generic;
using Agilent.Vee.Ide.Commands;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Services
{
    /// <summary>
    /// The popup links and expander buttons are kept in pairs, one popup with the expander inside
    /// it. Only the expander buttons are read again later, as targets in Add.
    /// </summary>
    internal class MruBuiltInDotNetControls : MruControls, SMruBuiltInDotNetControls
    {
        private ICommandLinkPopupButton m_commonControlPopupButtonLink;
        private ICommandExpanderButton m_commonControlControlsCommandExpanderButton;
        private ICommandLinkPopupButton m_containerControlPopupButtonLink;
        private ICommandExpanderButton m_containerControlControlsCommandExpanderButton;
        private ICommandLinkPopupButton m_dataControlPopupButtonLink;
        private ICommandExpanderButton m_dataControlCommandExpanderButton;
        private ICommandLinkPopupButton m_menuToolBarPopupButtonLink;
        private ICommandExpanderButton m_menuToolBarCommandExpanderButton;
        private ICommandLinkPopupButton m_printingControlPopupButtonLink;
        private ICommandExpanderButton m_printingControlCommandExpanderButton;

        /// <summary>
        /// The base constructor runs first and sets m_commandBarManager and
        /// m_controlsPopupButtonLink, which BuildSubMenus needs. The submenus therefore exist
        /// before any Add call can route to them.
        /// </summary>
        public MruBuiltInDotNetControls(ICommandBarManager commandBarManager, string category)
            : base(commandBarManager, category)
        {
            BuildSubMenus();
        }

        private void BuildSubMenus()
        {
            // Each block creates a popup command in the shared "WinFormsControls.Controls"
            // category and links it into the inherited controls popup. It then creates an expander
            // button with its own category and links it inside that popup. The submenus appear in
            // the order built: Common, Containers, Data, Menus & ToolBars, Printing.
            m_commonControlPopupButtonLink = m_controlsPopupButtonLink.CommandLinks.AddPopupButtonCommandLink(m_commandBarManager.Commands.AddPopupButtonCommand("WinFormsControls.Controls", "CommonControls", "Common Controls"));
            m_commonControlControlsCommandExpanderButton = m_commandBarManager.Commands.AddExpanderButtonCommand("WinFormsControls.Common", "CommonControls", "CommonControls");
            m_commonControlPopupButtonLink.CommandLinks.AddExpanderButtonCommandLink(m_commonControlControlsCommandExpanderButton);

            m_containerControlPopupButtonLink = m_controlsPopupButtonLink.CommandLinks.AddPopupButtonCommandLink(m_commandBarManager.Commands.AddPopupButtonCommand("WinFormsControls.Controls", "ContainerControls", "Containers"));
            m_containerControlControlsCommandExpanderButton = m_commandBarManager.Commands.AddExpanderButtonCommand("WinFormsControls.Container", "ContainerControls", "ContainerControls");
            m_containerControlPopupButtonLink.CommandLinks.AddExpanderButtonCommandLink(m_containerControlControlsCommandExpanderButton);

            m_dataControlPopupButtonLink = m_controlsPopupButtonLink.CommandLinks.AddPopupButtonCommandLink(m_commandBarManager.Commands.AddPopupButtonCommand("WinFormsControls.Controls", "DataControls", "Data Controls"));
            m_dataControlCommandExpanderButton = m_commandBarManager.Commands.AddExpanderButtonCommand("WinFormsControls.Data", "DataControls", "DataControls");
            m_dataControlPopupButtonLink.CommandLinks.AddExpanderButtonCommandLink(m_dataControlCommandExpanderButton);

            // The doubled ampersand shows a literal "&" in the caption, because a single "&" marks
            // an access key, as in "Recent &Files".
            m_menuToolBarPopupButtonLink = m_controlsPopupButtonLink.CommandLinks.AddPopupButtonCommandLink(m_commandBarManager.Commands.AddPopupButtonCommand("WinFormsControls.Controls", "MenuToolBarControls", "Menus && ToolBars"));
            m_menuToolBarCommandExpanderButton = m_commandBarManager.Commands.AddExpanderButtonCommand("WinFormsControls.MenuToolBar", "MenuToolBarControls", "MenuToolBarControls");
            m_menuToolBarPopupButtonLink.CommandLinks.AddExpanderButtonCommandLink(m_menuToolBarCommandExpanderButton);

            m_printingControlPopupButtonLink = m_controlsPopupButtonLink.CommandLinks.AddPopupButtonCommandLink(m_commandBarManager.Commands.AddPopupButtonCommand("WinFormsControls.Controls", "PrintingControls", "Printing Controls"));
            m_printingControlCommandExpanderButton = m_commandBarManager.Commands.AddExpanderButtonCommand("WinFormsControls.Printing", "PrintingControls", "PrintingControls");
            m_printingControlPopupButtonLink.CommandLinks.AddExpanderButtonCommandLink(m_printingControlCommandExpanderButton);
        }

        /// <summary>
        /// Routes the control to the first list that holds its name, checking common, container,
        /// data, menu/toolbar and then printing. For example, "Panel" lands in the Containers
        /// expander, while an unlisted name such as "UserControl" goes to the inherited general
        /// expander. Every branch uses the .NET tooltip.
        /// </summary>
        public override void Add(string controlname, string selectorName, string execArg, string execArg2) 
        {
            // List.Contains does a linear, case-sensitive ordinal comparison. So "button" does not
            // match "Button" and falls through to the general expander.
            if (s_commonControls.Contains(controlname))
            {
                Add(controlname, Resources.DynamicMenu_DotNet_ToolTipText, selectorName, execArg, execArg2, m_commonControlControlsCommandExpanderButton);
            }
            else if (s_containerControls.Contains(controlname))
            {
                Add(controlname, Resources.DynamicMenu_DotNet_ToolTipText, selectorName, execArg, execArg2, m_containerControlControlsCommandExpanderButton);
            }
            else if (s_dataControls.Contains(controlname))
            {
                Add(controlname, Resources.DynamicMenu_DotNet_ToolTipText, selectorName, execArg, execArg2, m_dataControlCommandExpanderButton);
            }
            else if (s_menuToolBarControls.Contains(controlname))
            {
                Add(controlname, Resources.DynamicMenu_DotNet_ToolTipText, selectorName, execArg, execArg2, m_menuToolBarCommandExpanderButton);
            }
            else if (s_printingControls.Contains(controlname))
            {
                Add(controlname, Resources.DynamicMenu_DotNet_ToolTipText, selectorName, execArg, execArg2, m_printingControlCommandExpanderButton);
            }
            else
            {
                Add(controlname, Resources.DynamicMenu_DotNet_ToolTipText, selectorName, execArg, execArg2, m_controlsCommandExpanderButton);
            }
        }

        /// <summary>
        /// The lists are static, built once and shared by every instance. No name appears in more
        /// than one list, so the check order in Add would only matter if an entry were added to two
        /// lists.
        /// </summary>
        private static List<string> s_commonControls = new List<string>(
            new string[] {  "Button", 
                            "CheckBox", 
                            "CheckedListBox", 
                            "ComboBox", 
                            "DateTimePicker", 
                            "DomainUpDown",
                            "Label",
                            "LinkLabel",
                            "ListBox",
                            "ListView",
                            "MaskedTextBox",
                            "MonthCalendar",
                            "NumericUpDown",
                            "PictureBox",
                            "ProgressBar",
                            "RadioButton",
                            "RichTextBox",
                            "TextBox",
                            "TrackBar",
                            "TreeView",
                            "WebBrowser"});

        private static List<string> s_containerControls = new List<string>(
            new string[] {  "ContainerControl",
                            "FlowLayoutPanel",
                            "GroupBox",
                            "Panel",
                            "ScrollableControl",
                            "SplitContainer",
                            "Splitter",
                            "TabControl",
                            "TableLayoutPanel",
                            "TabPage",
                            "ToolStripContainer",
                            "ToolStripContentPanel",
                            "ToolStripPanel"});

        /// <summary>
        /// Scroll bars are grouped here, so "HScrollBar" and "VScrollBar" land in the Menus
        /// &amp;&amp; ToolBars submenu.
        /// </summary>
        private static List<string> s_menuToolBarControls = new List<string>(
            new string[] {  "ContextMenuStrip",
                            "MenuStrip",
                            "HScrollBar",
                            "StatusBar",
                            "StatusStrip",
                            "ToolBar",
                            "ToolStrip",
                            "ToolStripDropDown",
                            "ToolStripDropDownMenu",
                            "VScrollBar"});

        private static List<string> s_dataControls = new List<string>(
            new string[] {  "BindingNavigator",
                            "DataGrid",
                            "DataGridTextBox",
                            "DataGridView",
                            "DataGridViewComboBoxEditingControl",
                            "DataGridViewTextBoxEditingControl",
                            "PropertyGrid"});

        /// <summary>
        /// This list has a single entry; any other printing-related name goes to the general
        /// expander.
        /// </summary>
        private static List<string> s_printingControls = new List<string>(
            new string[] {  "PrintPreviewControl"});
    }

    /// <summary>
    /// Builds no submenus and overrides the three-argument Add, sending every control to the
    /// inherited general expander with the .NET tooltip.
    /// </summary>
    internal class MruDotNetControls : MruControls, SMruDotNetControls
    {
        public MruDotNetControls(ICommandBarManager commandBarManager, string category)
            : base(commandBarManager, category)
        {
        }

        public override void Add(string controlname, string selectorName, string execArg) 
        {
            // Passes null for the second exec argument, since this overload receives only one.
            Add(controlname, Resources.DynamicMenu_DotNet_ToolTipText, selectorName, execArg, null, m_controlsCommandExpanderButton);
        }
    }

    /// <summary>
    /// Routes the same flat way as MruDotNetControls; only the tooltip text differs.
    /// </summary>
    internal class MruActiveXControls : MruControls, SMruActiveXControls
    {
        public MruActiveXControls(ICommandBarManager commandBarManager, string category)
            : base(commandBarManager, category)
        {
        }

        public override void Add(string controlname, string selectorName, string execArg) 
        {
            Add(controlname, Resources.DynamicMenu_ActiveX_ToolTipText, selectorName, execArg, null, m_controlsCommandExpanderButton);
        }
    }

    /// <summary>
    /// Overrides nothing, so every Add call goes to the base MruControls members unchanged.
    /// </summary>
    internal class MruManagedVeeObjects : MruControls, SMruManagedVeeObjects
    {
        public MruManagedVeeObjects(ICommandBarManager commandBarManager, string category)
            : base(commandBarManager, category)
        {
        }
    }  
}
