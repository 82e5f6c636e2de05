/*
 * Builds named context menus on first request and keeps them in the command bar manager's
 * ContextMenus collection, so later requests for the same name return the stored menu.
 * GetContextMenu checks that collection, and on a miss AddNewContextMenu registers an empty menu
 * and matches its name against the ContextMenuNameCollection texts to choose a builder. The
 * builders chain small helpers that each construct command objects, register them with the
 * manager's Commands collection and link them into the menu or into a "Generate" popup. Items
 * appear in the order they are added, and setting BeginGroup on a returned link starts a new
 * visual group at that item.
 */
namespace Agilent.Vee.Ide.ToolWindows {
  using System;
  using System.Windows.Forms;
  using Agilent.Vee.ObjectModel;
  using Agilent.Vee.Ide.Commands;
  using Agilent.Vee.Services;
  using Agilent.Vee.Ide.Properties;

  /// <summary>
  /// Stateless helper: everything it creates lives in the command bar manager, which is looked up
  /// again through ServiceManager on every use of the CommandBarManager property.
  /// </summary>
  internal static class ContextMenuRetriever {
    #region Constants
    /// <summary>
    /// These strings go in as the second argument of the command constructors and of
    /// AddPopupButtonCommand. Other commands in this class pass inline literals in that same
    /// position, such as "PrintProgram", "CalledBy", "Call" or "View". Constants and literals are
    /// mixed freely, so a renamed constant only affects the commands that reference it.
    /// </summary>
    private const string c_calls = "Calls";
    private const string c_cut = "Cut";
    private const string c_copy = "Copy";
    private const string c_clone = "Clone";
    private const string c_delete = "Delete";
    private const string c_rename = "Rename";
    private const string c_description = "Description";
    private const string c_document = "Document";
    private const string c_find = "Find";
    private const string c_generate = "Generate";
    private const string c_open = "Open";
    private const string c_print = "Print";
    private const string c_properties = "Properties";
    #endregion

    /// <summary>
    /// Lazy lookup: a null entry means no menu of that name exists yet, so one is built and then
    /// read back through the same indexer. For a name that matches no known menu text,
    /// AddNewContextMenu still registers a menu with no items. That empty menu is returned now and
    /// on every later call, because the null check no longer triggers a rebuild.
    /// </summary>
    public static IContextMenu GetContextMenu(string contextMenuName) {
      // Each use of CommandBarManager asks ServiceManager again. A cache miss therefore resolves
      // the service once here, once in AddNewContextMenu's builder calls and once more for the
      // final read.
      if (CommandBarManager.ContextMenus[contextMenuName] == null) {
        AddNewContextMenu(contextMenuName);
      }

      // This is a second indexer read rather than the value returned by AddContextMenu. It relies
      // on AddContextMenu having stored the new menu under exactly this name.
      return CommandBarManager.ContextMenus[contextMenuName];
    }

    /// <summary>
    /// The menu name doubles as the command category: it is passed as both contextMenuName and
    /// category to every builder. Commands with the same name, such as Find in the document and
    /// library menus, therefore still differ in category. Matching uses string.Equals(string),
    /// which is an ordinal, case-sensitive comparison, and the first matching branch wins.
    /// </summary>
    private static void AddNewContextMenu(string contextMenuName) {
      // The menu is registered before it is filled, so it stays in the collection, possibly empty,
      // even when no branch below matches.
      IContextMenu menu = CommandBarManager.ContextMenus.AddContextMenu(contextMenuName);
      if (contextMenuName.Equals(ContextMenuNameCollection.DocumentContextMenuText)) {
        AddDocumentContextMenu(contextMenuName, menu, CommandBarManager);
      } else if (contextMenuName.Equals(ContextMenuNameCollection.CompiledFunctionContextMenuText)) {
        AddCompiledFunctionContextMenu(contextMenuName, menu, CommandBarManager);
      } else if (contextMenuName.Equals(ContextMenuNameCollection.RemotedFunctionContextMenuText)) {
        AddRemoteFunctionContextMenu(contextMenuName, menu, CommandBarManager);
      } else if (contextMenuName.Equals(ContextMenuNameCollection.MainUserObjectContextMenuText)) {
        AddMainContextMenu(contextMenuName, menu, CommandBarManager);
      } else if (contextMenuName.Equals(ContextMenuNameCollection.UserObjectContextMenuText)) {
        AddUserObjectContextMenu(contextMenuName, menu, CommandBarManager);
      } else if (contextMenuName.Equals(ContextMenuNameCollection.UserFunctionContextMenuText)) {
        AddLocalUserFunctionContextMenu(contextMenuName, menu, CommandBarManager);
      } else if (contextMenuName.Equals(ContextMenuNameCollection.ImportedUserFunctionContextMenuText)) {
        AddImportedUserFunctionContextMenu(contextMenuName, menu, CommandBarManager);
      } else if (contextMenuName.Equals(ContextMenuNameCollection.LibraryContextMenuText)) {
        AddLibraryContextMenu(contextMenuName, menu, CommandBarManager);
      } else if (contextMenuName.Equals(ContextMenuNameCollection.VariableContextMenuText)) {
        AddVariableContextMenu(contextMenuName, menu, CommandBarManager);
      } else if (contextMenuName.Equals(ContextMenuNameCollection.ExternalUserFunctionContextMenuText)) {
        AddExternalUserFunctionsContextMenu(contextMenuName, menu, CommandBarManager);
      } else if (contextMenuName.Equals(ContextMenuNameCollection.PrivateUserFunctionContextMenuText)) {
        AddPrivateUserFunctionsContextMenu(contextMenuName, menu, CommandBarManager);
      } else if (contextMenuName.Equals(ContextMenuNameCollection.NPrivateUserFunctionContextMenuText)) {
        AddMultipleSelectionPrivateUserFunctionContextMenu(contextMenuName, menu, CommandBarManager);
      }
    }

    /// <summary>
    /// No caching: every read goes to ServiceManager.Instance. The as-cast yields null when the
    /// registered service does not implement ICommandBarManager, and the callers here use the
    /// result without a null check.
    /// </summary>
    private static ICommandBarManager CommandBarManager {
      get {
        ICommandBarManager commandBarManager = ServiceManager.Instance.GetService(typeof(SCommandBarManager)) as ICommandBarManager;

        return commandBarManager;
      }
    }
    #region Document
    /// <summary>
    /// Document-level menu with four items in one group: Find with the Ctrl+F shortcut,
    /// PrintProgram, PrintProgramExplorer and Document. No link here sets BeginGroup, so no
    /// separators appear between them.
    /// </summary>
    private static void AddDocumentContextMenu(string category, IContextMenu contextMenu, ICommandBarManager commandBarManager) {
      //Find
      ProgramExplorerCommandBase command = new ProgramExplorerDocumentFindCommand(category
        , ContextMenuRetriever.c_find, Resources.ProgramExplorerContextMenu_Find
        , Keys.F | Keys.Control);
      AddButtonCommand(commandBarManager, command, contextMenu, Resources.ProgramExplorerContextMenu_Find_TooltipText);
      //Program
      command = new ProgramExplorerDocumentPrintProgramCommand(category, "PrintProgram", Resources.ProgramExplorerContextMenu_PrintProgram);
      AddButtonCommand(commandBarManager, command, contextMenu, Resources.ProgramExplorerContextMenu_PrintProgram_TooltipText);
      //Print Program Explorer
      command = new ProgramExplorerDocumentPrintProgramExplorerCommand(category,
        "PrintProgramExplorer",
        Resources.ProgramExplorerContextMenu_PrintProgramExplorer);
      AddButtonCommand(commandBarManager, command, contextMenu, Resources.ProgramExplorerContextMenu_PrintProgramExplorer_TooltipText);
      //Document
      command = new ProgramExplorerDocumentSaveDocumentationCommand(category,
        ContextMenuRetriever.c_document,
        Resources.ProgramExplorerContextMenu_Document);
      AddButtonCommand(commandBarManager, command, contextMenu, Resources.ProgramExplorerContextMenu_Document_TooltipText);
    }
    #endregion
    #region UserObject
    /// <summary>
    /// Layout is Open/Find/Print/Document, then a Calls group, then a Description/Properties group.
    /// Without the editing block, the Calls group holds only the Calls item.
    /// </summary>
    private static void AddMainContextMenu(string category, IContextMenu contextMenu, ICommandBarManager commandBarManager) {
      AddVeeContextContextMenuOpenFindPrintDocument(category, commandBarManager, contextMenu);
      ICommandLinkButton link = AddVeeContextContextMenuCalls(category, commandBarManager, contextMenu);
      // AddVeeContextContextMenuCalls does not set BeginGroup itself, because the user-function
      // menus place Calls inside the Generate group. Callers that want Calls to start its own
      // group must set it here.
      link.BeginGroup = true;
      // Main offers no cut, copy, clone, delete or rename.
      AddVeeContextContextMenuDescriptionProperties(category, commandBarManager, contextMenu);
    }

    /// <summary>
    /// Same layout as the main menu, with the Cut/Copy/Clone/Delete/Rename block placed between
    /// Calls and Description. That block starts its own group, so this menu has four groups.
    /// </summary>
    private static void AddUserObjectContextMenu(string category, IContextMenu contextMenu, ICommandBarManager commandBarManager) {
      AddVeeContextContextMenuOpenFindPrintDocument(category, commandBarManager, contextMenu);
      ICommandLinkButton link = AddVeeContextContextMenuCalls(category, commandBarManager, contextMenu);
      link.BeginGroup = true;
      AddVeeContextContextMenuCutCopyCloneDeleteRenameAsNewGroup(category, commandBarManager, contextMenu);
      AddVeeContextContextMenuDescriptionProperties(category, commandBarManager, contextMenu);
    }
    #endregion
    #region UserFunction
    /// <summary>
    /// Groups in order: Open/Find/Print/Document; Generate submenu with Calls and Called By; the
    /// editing block; To Private/To Normal; Description/Properties. Each later group's first link
    /// sets BeginGroup inside its helper.
    /// </summary>
    private static void AddLocalUserFunctionContextMenu(string category, IContextMenu contextMenu, ICommandBarManager commandBarManager) {
      AddVeeContextContextMenuOpenFindPrintDocument(category, commandBarManager, contextMenu);
      AddUserFunctionContextMenuGenerateCallsCalledBy(category, commandBarManager, contextMenu);
      AddVeeContextContextMenuCutCopyCloneDeleteRenameAsNewGroup(category, commandBarManager, contextMenu);
      AddVeeContextContextMenuPrivate(category, commandBarManager, contextMenu);
      AddVeeContextContextMenuDescriptionProperties(category, commandBarManager, contextMenu);
    }

    /// <summary>
    /// Used for a multiple selection, so only the editing block and the private/normal toggles are
    /// offered. The Cut link sets BeginGroup even though it is the first item in the menu.
    /// </summary>
    private static void AddMultipleSelectionPrivateUserFunctionContextMenu(string category, IContextMenu contextMenu, ICommandBarManager commandBarManager) {
      AddVeeContextContextMenuCutCopyCloneDeleteRenameAsNewGroup(category, commandBarManager, contextMenu);
      AddVeeContextContextMenuPrivate(category, commandBarManager, contextMenu);
    }

    /// <summary>
    /// Imported functions get the same navigation and Generate/Calls/Called By items as local ones,
    /// but neither the editing block nor the private/normal toggles.
    /// </summary>
    private static void AddImportedUserFunctionContextMenu(string category, IContextMenu contextMenu, ICommandBarManager commandBarManager) {
      AddVeeContextContextMenuOpenFindPrintDocument(category, commandBarManager, contextMenu);
      AddUserFunctionContextMenuGenerateCallsCalledBy(category, commandBarManager, contextMenu);
      AddVeeContextContextMenuDescriptionProperties(category, commandBarManager, contextMenu);
    }
    #endregion
    #region Function
    /// <summary>
    /// Remote functions get the Generate submenu, Called By and then Description, built from the
    /// function-specific ProgramExplorerFunctionDescriptionCommand. Its link does not set
    /// BeginGroup, so Description stays in the same group as Generate and Called By.
    /// </summary>
    private static void AddRemoteFunctionContextMenu(string category, IContextMenu contextMenu, ICommandBarManager commandBarManager) {
      AddCompiledFunctionAndRomoteFunctionContextMenuGenerateCalledBy(category, commandBarManager, contextMenu);
      ProgramExplorerCommandBase command = new ProgramExplorerFunctionDescriptionCommand(category,
        c_description,
        Resources.ProgramExplorerContextMenu_Description);
      AddButtonCommand(commandBarManager, command, contextMenu, Resources.ProgramExplorerContextMenu_Description_TooltipText);
    }

    /// <summary>
    /// Compiled functions differ from remote ones only by the missing Description item.
    /// </summary>
    private static void AddCompiledFunctionContextMenu(string category, IContextMenu contextMenu, ICommandBarManager commandBarManager) {
      AddCompiledFunctionAndRomoteFunctionContextMenuGenerateCalledBy(category, commandBarManager, contextMenu);
    }
    #endregion
    #region Library
    /// <summary>
    /// Library menu: Find, Print and Document in a single group, using library-specific command
    /// types.
    /// </summary>
    private static void AddLibraryContextMenu(string category, IContextMenu contextMenu, ICommandBarManager commandBarManager) {
      AddLibraryContextMenuFindPrintDocument(category, commandBarManager, contextMenu);
    }
    #endregion
    #region Variable
    /// <summary>
    /// The Generate submenu comes first and is not marked as a new group. View, Reference, Add
    /// Watch and Locate follow in the same group.
    /// </summary>
    private static void AddVariableContextMenu(string category, IContextMenu contextMenu, ICommandBarManager commandBarManager) {
      AddVariableContextMenuGenerateGetVariableSetVariableFormulaGetVariableFormulaSetVariableIfThenElseVariable(category, commandBarManager, contextMenu);
      AddVariableContextMenuViewReferencesAddwatchLocate(category, commandBarManager, contextMenu);
    }
    #endregion
    #region ExternalUserFunctions
    /// <summary>
    /// Find, PrintProgram and Document in one group, using commands specific to external user
    /// functions.
    /// </summary>
    private static void AddExternalUserFunctionsContextMenu(string category, IContextMenu contextMenu, ICommandBarManager commandBarManager) {
      AddExternalUserFunctionsContextMenuFindPrintDocument(category, commandBarManager, contextMenu);
    }
    #endregion
    #region PrivateUserFunctionss
    /// <summary>
    /// Private user functions get only Open, Called By and a separate Description/Properties group,
    /// with no Find, Print, Generate or editing items.
    /// </summary>
    private static void AddPrivateUserFunctionsContextMenu(string category, IContextMenu contextMenu, ICommandBarManager commandBarManager) {
      AddPrivateUserFunctionContextMenuOpenCalledByDescriptionProperties(category, commandBarManager, contextMenu);
    }
    #endregion
    #region ContextMenu
    /// <summary>
    /// Opening block shared by the main, user-object, local and imported user-function menus. No
    /// BeginGroup is set, so these four items form the first group. Find carries the Ctrl+F
    /// shortcut, the same one used by the document, library and external-function Find commands.
    /// </summary>
    private static void AddVeeContextContextMenuOpenFindPrintDocument(string category, ICommandBarManager commandBarManager, IContextMenu menu) {
      // Open
      ProgramExplorerContextCommandBase command = new ProgramExplorerContextOpenCommand(category,
        ContextMenuRetriever.c_open,
        Resources.ProgramExplorerContextMenu_Open);
      AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_Open_TooltipText);

      // Find
      command = new ProgramExplorerContextFindCommand(category,
        ContextMenuRetriever.c_find,
        Resources.ProgramExplorerContextMenu_Find,
        Keys.F | Keys.Control);
      AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_Find_TooltipText);

      // Print
      command = new ProgramExplorerContextPrintCommand(category,
        ContextMenuRetriever.c_print,
        Resources.ProgramExplorerContextMenu_Print);
      AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_Print_TooltipText);

      // Document
      command = new ProgramExplorerContextSaveDocumentationCommand(category,
        c_document,
        Resources.ProgramExplorerContextMenu_Document);
      AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_Document_TooltipText);
    }

    /// <summary>
    /// The link is returned so the caller decides whether Calls opens a new group. Main and
    /// user-object menus set BeginGroup on it, while the Generate helper leaves it in the Generate
    /// group.
    /// </summary>
    private static ICommandLinkButton AddVeeContextContextMenuCalls(string category, ICommandBarManager commandBarManager, IContextMenu menu) {
      // Calls
      ProgramExplorerContextCommandBase command = new ProgramExplorerContextCallsCommand(category,
        ContextMenuRetriever.c_calls,
        Resources.ProgramExplorerContextMenu_Calls);
      ICommandLinkButton link = AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_Calls_TooltipText);

      return link;
    }

    /// <summary>
    /// Shortcuts: Cut Ctrl+X, Copy Ctrl+C, Delete the Delete key, Rename F2; Clone has none. Each
    /// later assignment to link overwrites the previous value, and only the Cut link is used, to
    /// open the group.
    /// </summary>
    private static void AddVeeContextContextMenuCutCopyCloneDeleteRenameAsNewGroup(string category, ICommandBarManager commandBarManager, IContextMenu menu) {
      // Cut
      ProgramExplorerContextCommandBase command = new ProgramExplorerContextCutCommand(category,
        c_cut,
        Resources.ProgramExplorerContextMenu_Cut,
        Keys.X | Keys.Control);
      ICommandLinkButton link = AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_Cut_TooltipText);
      // A separator before Cut keeps the editing block apart from whatever the calling builder
      // added before it.
      link.BeginGroup = true;
      // Copy
      command = new ProgramExplorerContextCopyCommand(category,
        c_copy,
        Resources.ProgramExplorerContextMenu_Copy,
        Keys.C | Keys.Control);
      link = AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_CopyTooltip);
      // Clone
      command = new ProgramExplorerContextCloneCommand(category,
        c_clone,
        Resources.ProgramExplorerContextMenu_Clone);
      link = AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_CloneTooltip);
      // Delete
      command = new ProgramExplorerContextDeleteCommand(category,
        c_delete,
        Resources.ProgramExplorerContextMenu_Delete, Keys.Delete);
      link = AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_DeleteTooltip);
      // Rename
      command = new ProgramExplorerContextRenameCommand(category,
        c_rename,
        Resources.ProgramExplorerContextMenu_Rename,
        Keys.F2);
      link = AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_RenameTooltip);
    }

    /// <summary>
    /// Open and Called By are built inline. The Description/Properties pair repeats
    /// AddVeeContextContextMenuDescriptionProperties step for step, including BeginGroup on
    /// Description.
    /// </summary>
    private static void AddPrivateUserFunctionContextMenuOpenCalledByDescriptionProperties(string category, ICommandBarManager commandBarManager, IContextMenu menu) {
      // Open
      ProgramExplorerContextCommandBase command = new ProgramExplorerContextOpenCommand(category,
        ContextMenuRetriever.c_open,
        Resources.ProgramExplorerContextMenu_Open);
      AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_Open_TooltipText);
      // CalledBy
      command = new ProgramExplorerUserFunctionCalledByCommand(category,
        "CalledBy",
        Resources.ProgramExplorerContextMenu_CalledBy);
      AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_CalledBy_ToolTipText);
      // Description
      command = new ProgramExplorerContextDescriptionCommand(category,
        c_description,
        Resources.ProgramExplorerContextMenu_Description);
      ICommandLinkButton link = AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_Description_TooltipText);
      // Description and Properties form their own group after Open and Called By.
      link.BeginGroup = true;
      // Properties
      command = new ProgramExplorerContextPropertiesCommand(category,
        c_properties,
        Resources.ProgramExplorerContextMenu_Properties);
      link = AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_Properties_ToolTipText);
    }

    /// <summary>
    /// Trailing group used by the main, user-object, local and imported user-function menus. Only
    /// the Description link sets BeginGroup, and the Properties link is assigned but not used
    /// further.
    /// </summary>
    private static void AddVeeContextContextMenuDescriptionProperties(string category, ICommandBarManager commandBarManager, IContextMenu menu) {
      // Description
      ProgramExplorerContextCommandBase command = new ProgramExplorerContextDescriptionCommand(category,
        c_description,
        Resources.ProgramExplorerContextMenu_Description);
      ICommandLinkButton link = AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_Description_TooltipText);
      link.BeginGroup = true;
      // Properties
      command = new ProgramExplorerContextPropertiesCommand(category,
        c_properties,
        Resources.ProgramExplorerContextMenu_Properties);
      link = AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_Properties_ToolTipText);
    }

    /// <summary>
    /// The same resource string serves as both the second and third constructor arguments for each
    /// toggle command, unlike the other commands here, which pass a constant or literal as the
    /// second argument. The two toggles always appear together, and only To Private opens the
    /// group.
    /// </summary>
    private static void AddVeeContextContextMenuPrivate(string category, ICommandBarManager commandBarManager, IContextMenu menu) {
      // To Private
      ProgramExplorerContextCommandBase command = new ProgramExplorerContextToPrivateCommand(category,
        Resources.ProgramExplorerContextMenu_ToPrivateUF,
        Resources.ProgramExplorerContextMenu_ToPrivateUF);
      ICommandLinkButton link = AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_ToPrivateUFToolTip);
      link.BeginGroup = true;
      // To Normal
      command = new ProgramExplorerContextToNormalCommand(category,
        Resources.ProgramExplorerContextMenu_ToNormalUF,
        Resources.ProgramExplorerContextMenu_ToNormalUF);
      link = AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_ToNormalUFTooltip);
    }
    #endregion
    #region Generate, Call, CalledBy
    /// <summary>
    /// The Generate popup holds five items: Call, Formula Call, If/Then/Else Call, ShowPanel() and
    /// HidePanel(). The two panel captions are literal text rather than resources. Calls and Called
    /// By are then added to the top-level menu, not to the popup. They share the group opened by
    /// Generate because neither link sets BeginGroup.
    /// </summary>
    private static void AddUserFunctionContextMenuGenerateCallsCalledBy(string category, ICommandBarManager commandBarManager, IContextMenu menu) {
      // Generate Submenu
      ProgramExplorerContextCommandBase command;
      // The popup is created and linked into the menu first; its own CommandLinks collection then
      // receives the generate commands below.
      ICommandLinkPopupButton subMenu = AddGenerateSubMenuButtonCommand(category, commandBarManager, menu);
      // Opens the Generate/Calls/Called By group after the navigation block.
      subMenu.BeginGroup = true;
      // Call
      command = new ProgramExplorerUserFunctionGenerateCallCommand(category,
        "Call",
        Resources.ProgramExplorerContextMenu_Generate_Call);
      CommandLinkPopupButtonAddButtonCommand(subMenu, commandBarManager, command, Resources.ProgramExplorerContextMenu_Generate_Call_TooltipText);
      // FormulaCall
      command = new ProgramExplorerUserFunctionGenerateFormulaCallCommand(category,
        "FormulaCall",
        Resources.ProgramExplorerContextMenu_Generate_FormulaCall);
      CommandLinkPopupButtonAddButtonCommand(subMenu, commandBarManager, command, Resources.ProgramExplorerContextMenu_Generate_FormulaCall_TooltipText);
      // IfThenElseCall
      command = new ProgramExplorerUserFunctionGenerateIfThenElseCallCommand(category,
        "IfThenElseCall",
        Resources.ProgramExplorerContextMenu_Generate_IfThenElseCall);
      CommandLinkPopupButtonAddButtonCommand(subMenu, commandBarManager, command, Resources.ProgramExplorerContextMenu_Generate_IfThenElseCall_TooltipText);
      // Show Panel
      command = new ProgramExplorerUserFunctionGenerateShowPanelCommand(category,
        "ShowPanel",
        "ShowPanel()");
      CommandLinkPopupButtonAddButtonCommand(subMenu, commandBarManager, command, Resources.ProgramExplorerContextMenu_Generate_ShowPanel_TooltipText);
      // Hide Panel
      command = new ProgramExplorerUserFunctionGenerateHidePanelCommand(category,
        "HidePanel",
        "HidePanel()");
      CommandLinkPopupButtonAddButtonCommand(subMenu, commandBarManager, command, Resources.ProgramExplorerContextMenu_Generate_HidePanel_TooltipText);
      // Calls
      AddVeeContextContextMenuCalls(category, commandBarManager, menu);
      // CalledBy
      command = new ProgramExplorerUserFunctionCalledByCommand(category,
        "CalledBy",
        Resources.ProgramExplorerContextMenu_CalledBy);
      AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_CalledBy_ToolTipText);
    }

    /// <summary>
    /// The function version of the Generate popup has Call, Formula Call and If/Then/Else Call, but
    /// no panel items. Called By goes on the top-level menu right after the popup, in the group the
    /// popup opens. The variable is typed ProgramExplorerFunctionCommandBase because every command
    /// here derives from the function command types.
    /// </summary>
    private static void AddCompiledFunctionAndRomoteFunctionContextMenuGenerateCalledBy(string category, ICommandBarManager commandBarManager, IContextMenu menu) {
      ProgramExplorerFunctionCommandBase command;
      // Generate Submenu
      ICommandLinkPopupButton subMenu = AddGenerateSubMenuButtonCommand(category, commandBarManager, menu);
      // Marked as a new group even though, in the remote and compiled menus, it is the first item.
      subMenu.BeginGroup = true;
      // Call
      command = new ProgramExplorerFunctionGenerateCallCommand(category,
        "Call",
        Resources.ProgramExplorerContextMenu_Generate_Call);
      CommandLinkPopupButtonAddButtonCommand(subMenu, commandBarManager,
        command, Resources.ProgramExplorerContextMenu_Generate_Call_TooltipText);
      // FormulaCall
      command = new ProgramExplorerFunctionGenerateFormulaCallCommand(category,
        "FormulaCall",
        Resources.ProgramExplorerContextMenu_Generate_FormulaCall);
      CommandLinkPopupButtonAddButtonCommand(subMenu, commandBarManager,
        command, Resources.ProgramExplorerContextMenu_Generate_FormulaCall_TooltipText);
      // IfThenElseCall
      command = new ProgramExplorerFunctionGenerateIfThenElseCallCommand(category,
        "IfThenElseCall",
        Resources.ProgramExplorerContextMenu_Generate_IfThenElseCall);
      CommandLinkPopupButtonAddButtonCommand(subMenu, commandBarManager,
        command, Resources.ProgramExplorerContextMenu_Generate_IfThenElseCall_TooltipText);
      // CalledBy
      command = new ProgramExplorerFunctionCalledByCommand(category,
        "CalledBy",
        Resources.ProgramExplorerContextMenu_CalledBy);
      AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_CalledBy_ToolTipText);
    }
    #endregion
    #region Library
    /// <summary>
    /// The variable is typed ProgramExplorerUserFunctionLibraryCommandBase, so all three commands
    /// must derive from that base. Find again uses Ctrl+F.
    /// </summary>
    private static void AddLibraryContextMenuFindPrintDocument(string category, ICommandBarManager commandBarManager, IContextMenu menu) {
      // Find
      ProgramExplorerUserFunctionLibraryCommandBase command = new ProgramExplorerUserFunctionLibraryFindCommand(category,
        ContextMenuRetriever.c_find,
        Resources.ProgramExplorerContextMenu_Find,
        Keys.F | Keys.Control);
      AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_Find_TooltipText);

      // Print
      command = new ProgramExplorerUserFunctionLibraryPrintCommand(category,
        ContextMenuRetriever.c_print,
        Resources.ProgramExplorerContextMenu_Print);
      AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_Print_TooltipText);

      // Document
      command = new ProgramExplorerUserFunctionLibrarySaveDocumentationCommand(category,
        c_document,
        Resources.ProgramExplorerContextMenu_Document);
      AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_Document_TooltipText);

    }
    #endregion
    #region Variable GetVariable SetVariable AddWatch Generate
    /// <summary>
    /// The Generate popup for variables holds five items: GetVariable, SetVariable,
    /// FormulaGetVariable, FormulaSetVariable and If/Then/ElseVariable. Unlike the other Generate
    /// helpers, this one does not set BeginGroup on the popup link.
    /// </summary>
    private static void AddVariableContextMenuGenerateGetVariableSetVariableFormulaGetVariableFormulaSetVariableIfThenElseVariable(string category, ICommandBarManager commandBarManager, IContextMenu menu) {
      ProgramExplorerVariableCommandBase command;
      // Generate Submenu
      ICommandLinkPopupButton subMenu = AddGenerateSubMenuButtonCommand(category, commandBarManager, menu);
      // The first submenu entry goes into the popup's CommandLinks, not the top-level menu, like
      // every entry in this helper.
      command = new ProgramExplorerVariableGenerateGetVariableCommand(category, "GetVariable", Resources.ProgramExplorerContextMenu_Generate_GetVariable);
      CommandLinkPopupButtonAddButtonCommand(subMenu, commandBarManager, command, Resources.ProgramExplorerContextMenu_Generate_GetVariable_TooltipText);
      // SetVariable
      command = new ProgramExplorerVariableGenerateSetVariableCommand(category,
        "SetVariable",
        Resources.ProgramExplorerContextMenu_Generate_SetVariable);
      CommandLinkPopupButtonAddButtonCommand(subMenu, commandBarManager,
        command, Resources.ProgramExplorerContextMenu_Generate_SetVariable_TooltipText);
      // FormulaGetVariable
      command = new ProgramExplorerVariableGenerateFormulaGetVariableCommand(category,
        "FormulaGetVariable",
        Resources.ProgramExplorerContextMenu_Generate_FormulaGetVariable);
      CommandLinkPopupButtonAddButtonCommand(subMenu, commandBarManager,
        command, Resources.ProgramExplorerContextMenu_Generate_FormulaGetVariable_TooltipText);
      // FormulaSetVariable
      command = new ProgramExplorerVariableGenerateFormulaSetVariableCommand(category,
        "FormulaSetVariable",
        Resources.ProgramExplorerContextMenu_Generate_FormulaSetVariable);
      CommandLinkPopupButtonAddButtonCommand(subMenu, commandBarManager,
        command, Resources.ProgramExplorerContextMenu_Generate_FormulaSetVariable_TooltipText);
      // IfThenElseVariable
      command = new ProgramExplorerVariableGenerateIfThenElseVariableCommand(category,
        "If/Then/ElseVariable",
        Resources.ProgramExplorerContextMenu_Generate_IfThenElseVariable);
      CommandLinkPopupButtonAddButtonCommand(subMenu, commandBarManager,
        command, Resources.ProgramExplorerContextMenu_Generate_IfThenElseVariable_TooltipText);
    }

    /// <summary>
    /// View, Reference, Add Watch and Locate are added directly to the menu after the Generate
    /// popup, with no separator. None of them has a keyboard shortcut.
    /// </summary>
    private static void AddVariableContextMenuViewReferencesAddwatchLocate(string category, ICommandBarManager commandBarManager, IContextMenu menu) {
      // View
      ProgramExplorerVariableCommandBase command = new ProgramExplorerVariableViewCommand(category,
        "View",
        Resources.ProgramExplorerContextMenu_View);
      AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_View_TooltipText);

      // Reference
      command = new ProgramExplorerVariableReferencesCommand(category,
        "Reference",
        Resources.ProgramExplorerContextMenu_References);
      AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_References_TooltipText);

      // AddWatch
      command = new ProgramExplorerVariableAddWatchCommand(category,
        "AddWatch",
        Resources.ProgramExplorerContextMenu_AddWatch);
      AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_AddWatch_TooltipText);

      // Locate 
      command = new ProgramExplorerVariableLocateCommand(category,
        "Locate",
        Resources.ProgramExplorerContextMenu_Locate);
      AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_Locate_TooltipText);
    }
    #endregion
    #region ExternalUserFunctions
    /// <summary>
    /// The variable is typed ProgramExplorerCommandBase, the same base that AddButtonCommand
    /// accepts.
    /// </summary>
    private static void AddExternalUserFunctionsContextMenuFindPrintDocument(string category, ICommandBarManager commandBarManager, IContextMenu menu) {
      // Find
      ProgramExplorerCommandBase command = new ProgramExplorerExternalUserFunctionsFindCommand(category,
        ContextMenuRetriever.c_find,
        Resources.ProgramExplorerContextMenu_Find,
        Keys.F | Keys.Control);
      AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_Find_TooltipText);

      // PrintProgram
      command = new ProgramExplorerExternalUserFunctionsPrintProgramCommand(category,
        "PrintProgram",
        Resources.ProgramExplorerContextMenu_PrintProgram);
      AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_PrintProgram_TooltipText);

      // Document
      command = new ProgramExplorerExternalUserFunctionsSaveDocumentationCommand(category,
        c_document,
        Resources.ProgramExplorerContextMenu_Document);
      AddButtonCommand(commandBarManager, command, menu, Resources.ProgramExplorerContextMenu_Document_TooltipText);
    }
    #endregion
    #region Internal
    /// <summary>
    /// Sets the tooltip on the command, registers the command in the manager's shared Commands
    /// collection and only then links it into this menu. Registration comes first because the link
    /// is made from the command object that was just registered. The returned link is what callers
    /// use to set BeginGroup.
    /// </summary>
    private static ICommandLinkButton AddButtonCommand(ICommandBarManager commandBarManager, ProgramExplorerCommandBase command, IContextMenu menu, string toolTipText) {
      command.ToolTipText = toolTipText;
      command.ToolTipEnabled = true;
      commandBarManager.Commands.AddButtonCommand(command);
      ICommandLinkButton link = menu.CommandLinks.AddButtonCommandLink(command);
      return link;
    }
    /// <summary>
    /// Registers a popup command with the menu name as category and c_generate as its second
    /// argument, then links it into the menu. Returning the popup link gives callers its
    /// CommandLinks collection for submenu items and its BeginGroup flag. Unlike button commands,
    /// no tooltip is set on the popup.
    /// </summary>
    private static ICommandLinkPopupButton AddGenerateSubMenuButtonCommand(string category, ICommandBarManager commandBarManager,IContextMenu menu) {
      ICommandPopupButton command = commandBarManager.Commands.AddPopupButtonCommand(category,
        c_generate,
        Resources.ProgramExplorerContextMenu_Generate);
      ICommandLinkPopupButton link = menu.CommandLinks.AddPopupButtonCommandLink(command);
      return link;
    }
    /// <summary>
    /// Same steps as AddButtonCommand: set the tooltip, enable it and register the command with the
    /// manager. The link goes into the popup's own CommandLinks, so the item appears inside the
    /// Generate submenu instead of on the context menu itself.
    /// </summary>
    private static ICommandLinkButton CommandLinkPopupButtonAddButtonCommand(ICommandLinkPopupButton popupButton,
                                                                         ICommandBarManager commandBarManager,
                                                                         ProgramExplorerCommandBase command,
                                                                         string toolTipText) {
      command.ToolTipText = toolTipText;
      command.ToolTipEnabled = true;
      commandBarManager.Commands.AddButtonCommand(command);
      ICommandLinkButton link = popupButton.CommandLinks.AddButtonCommandLink(command);
      return link;
    }
    #endregion
  }
}
