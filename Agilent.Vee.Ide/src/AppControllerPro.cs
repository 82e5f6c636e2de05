/*
 * Builds the IDE's main window at startup, registers its services, command bars, toolbars and
 * menus, and saves the window layout at shutdown. The base class calls InitMainForm first, then
 * CustomInitApp, which runs a fixed sequence: license check, splash screen, base services,
 * toolbars, commands, main menu, toolbar links, MRU services, add-ins, batch-mode detection,
 * native runtime start-up and, last, the user's saved layout. Services are shared through
 * m_serviceContainer and the global ServiceManager, and most steps look up earlier results by
 * name, so the order of that sequence matters. At run time, handlers for idle, debugger and
 * selection events refresh the enabled state of commands on active toolbars. The form also accepts
 * dropped files, and there are reset, save and load layout commands.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;

using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;

using Agilent.Vee.AddIn.Utilities;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;

using Agilent.Vee.Ide.Commands;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.Ide.ToolWindows;

using VeerServices = Agilent.Vee.Services;

namespace Agilent.Vee.Ide {
    /// <summary>
    /// Singleton: the constructor is private and the only instance is created in a static field
    /// initializer. The instance is exposed through Instance as the base type.
    /// </summary>
    class AppControllerPro : AppControllerBase {
        // Standard command bars
        private const string c_standardToolbarName = "Standard";
        /// <summary>
        /// Each toolbar name is both the key passed to CommandBars and DockableToolBars and the
        /// text the toolbar shows. c_debugToolbarName also names the second output window pane.
        /// </summary>
        private const string c_debugToolbarName = "Debug";
        private const string c_toolsToolbarName = "Tools";
        private const string c_alignToolbarName = "Align";
        private const string c_watchWindowToolbarName = "Watch Window";

        /// <summary>
        /// Set only through the MainForm property setter, whose 'as' cast leaves this null if a
        /// Form of another type is assigned.
        /// </summary>
        private MainForm m_mainAppForm;

        /// <summary>
        /// Taken from the service container in InitializeBaseServices and passed to the status bar.
        /// It is null if the registered service is not an IdleProcessor.
        /// </summary>
        private IdleProcessor m_idleProcessorService;

        /// <summary>
        /// Both layout paths stay null until LoadUserSettingsCommandBarLayoutAndToolWindowLayout
        /// fills them in. That method runs only outside batch and server mode, and the paths are
        /// computed from the user folder only once.
        /// </summary>
        private string m_toolWindowLayoutFilePath;
        private string m_commandBarsLayoutFilePath;

        // Resource file names
        private const string c_defaultToolWindowLayoutFilename = "DefaultToolWindow.config";
        /// <summary>
        /// The Reset methods resolve both default layout files against the directory of the
        /// executing assembly, not the working directory.
        /// </summary>
        private const string c_defaultCommandBarLayoutFilename = "DefaultCommandBar.config";

        // Singleton class
        private static readonly AppControllerPro m_instance = new AppControllerPro();

        // Standard mnu files
        private string[] m_standardMnuFiles = new string[] { 
            "ExcelLibrary.xmnu",
            "System.xmnu",
            "DatabaseLibrary.xmnu"};

        // constructor
        private AppControllerPro() {
        }

        // property Instance
        public static AppControllerBase Instance {
            // Returns the single instance created when the type is initialized, so every caller
            // shares the same controller state.
            get {
                return m_instance;
            }
        }

        // property MainForm
        public override Form MainForm {
            get {
                return m_mainAppForm;
            }
            protected set {
                // If the value is not a MainForm, the 'as' cast stores null and the getter then
                // returns null.
                m_mainAppForm = value as MainForm;
            }
        }

        // InitMainForm
        // Called by AppControllerBase.InitApp()
        // InitApp in turn is called by veeide.exe
        protected override Form InitMainForm(DispDriverSite dispDriverSite, int flavor) {
            // Assigning through the property sets m_mainAppForm, which the lines below and later
            // initialization steps rely on.
            MainForm = new MainForm(dispDriverSite);
            m_mainAppForm.Text = ProductInfo.GetFullProductName(m_flavor);

            // Set main form's icon
            if (m_flavor == Flavor.VeeExpress) {
                // Only the Express flavor gets its own icon. Every other flavor falls to the else
                // branch.
                m_mainAppForm.Icon = Properties.Resources.iconVeeExpress;
            }
            else {
                m_mainAppForm.Icon = Properties.Resources.iconVeePro;
            }

            return m_mainAppForm;
        }

        // CustomInitApp
        protected override void CustomInitApp(DispDriverSite dispDriverSite, string[] args) {
            // Check license
            VeerunNativeMethods.veeCheckLicensing();

            // Splash screen
            ShowLogo(args);

            // Must run first: CreateToolbars and the steps after it fetch the command bar manager,
            // output window and status bar that this call registers.
            InitializeBaseServices();

            //
            // Create command bars, commands, main menu, and toolbars
            //
            CreateToolbars();
            // CreateCommandObjects looks up the five toolbars by name to build the show/hide
            // commands, so CreateToolbars must already have created them.
            CreateCommandObjects();
            CreateInternalCommandObjects();
            // Menu items and toolbar links refer to commands by name, so the commands have to be
            // registered before these two calls.
            InitializeMainMenu();
            InitializeToolbars();

            // MruFiles needs the command bar manager and user settings, so it is created only
            // after the command bars exist.
            InitializeServicesRequiringUI();

            // This must happen after InitializeMenu()
            InitializeServicesRequiringDynamicBind();

            //
            // GetPreloadedAddins should happen before PreprocessCommandLineArgs
            // because some .vee files will appear on the commandline, 
            // the addins must be loaded before we open .vee files
            //
            AddInManager.Instance.LoadAddins();

            //
            // Batch mode argument check
            //
            bool batchMode = CheckCommandLineArgsForBatchMode(args);
            ((IApplicationInternal)m_application).SetBatchMode(batchMode);

            // In batch mode neither the program explorer tool window nor the main form's saved
            // user settings are set up.
            if (!batchMode) {
                // Create Exploder
                CreateProgramExplorer();
                LoadUserSettingsForMainForm();
            }

            bool defaultSizeOverridden;
            // Returns the file name to open, if any, and reports through the out flag whether the
            // arguments override the default window size. The native runtime receives both values.
            string fileNameOnCommandLine = PreprocessCommandLineArgs(args, out defaultSizeOverridden);

            VeerunNativeMethods.veerunInitialize(
                dispDriverSite.Handle,
                fileNameOnCommandLine,
                defaultSizeOverridden);

            // Batch runs and any server mode stop here. The saved layout is then never loaded and
            // the layout file paths stay null.
            if (batchMode || ServerModeInfo != ServerModeInfo.None) {
                return;
            }

            LoadUserSettingsCommandBarLayoutAndToolWindowLayout();
        }

        // ShutdownApp
        // Called by AppControllerBase.Terminate()
        protected override void ShutdownApp() {
            // Batch mode skips both the closing event and layout saving. This matches start-up,
            // which never loaded a layout in batch mode.
            if (!m_application.BatchMode) {
                ((IApplicationInternal)m_application).RaiseClosingEvent();
                SaveUserSettingsCommandBarLayoutAndToolWindowLayout();
            }

            // Allow base class to do whatever it needs to
            base.ShutdownApp();
        }

        protected override IWindowManager InitWindowManager() {
            // Wraps the main form and its dock manager, so InitMainForm must have created the form
            // before the base class asks for the window manager.
            return new WindowManager(
                m_mainAppForm,
                m_mainAppForm.DockManager);
        }

        protected override void InitializeBaseServices() {
            // The base call comes first because the lines below read the idle processor, debugger
            // and HTTP server from the container.
            base.InitializeBaseServices();

            m_idleProcessorService = m_serviceContainer.GetService(typeof(SIdleProcessor)) as IdleProcessor;

            IDebugger debugger = m_serviceContainer.GetService(typeof(SDebugger)) as IDebugger;
            // These three debugger subscriptions drive toolbar refreshes during runs and the
            // breakpoint condition dialog. A non-IDebugger service would make the 'as' cast return
            // null and these lines throw.
            debugger.RunStateChanged += HandleRunStateChanged;
            debugger.ToolButtonUpdatedOnRunIdle += HandleToolButtonUpdatedOnRunIdle;
            debugger.ConditionChange += HandleConditionChange;

            // The command bar manager wraps the form's BarManager. The toolbar and menu code later
            // registers its bars and commands through this wrapper.
            ICommandBarManager commandBarManager = new CommandBarManager(m_mainAppForm.BarManager);
            m_serviceContainer.AddService(typeof(SCommandBarManager), commandBarManager);

            IOutputWindow outputWindow = new OutputWindow();
            // Two panes are created and marked not removable. "General" receives the menu loading
            // messages written by LoadCustomMenus.
            IOutputWindowPane generalPane = outputWindow.CreatePane("General");
            ((OutputWindowPane)generalPane).Removable = false;
            IOutputWindowPane pane = outputWindow.CreatePane(c_debugToolbarName);
            ((OutputWindowPane)pane).Removable = false;

            m_serviceContainer.AddService(typeof(SOutputWindow), outputWindow);

            IVeeObjectFactory veeObjectFactory = new VeeObjectFactory();
            m_serviceContainer.AddService(typeof(SVeeObjectFactory), veeObjectFactory);

            ITrackSelection trackSelection = new TrackSelection();
            m_serviceContainer.AddService(typeof(STrackSelection), trackSelection);

            IPropertiesWindowInternal propertiesWindow = new PropertiesWindowInternal();
            m_serviceContainer.AddService(typeof(SPropertiesWindowInternal), propertiesWindow);
            IProgramExplorerInternal programExplorer = new ProgramExplorerInternal();
            m_serviceContainer.AddService(typeof(SProgramExplorerInternal), programExplorer);

            IHttpServer httpServer = m_serviceContainer.GetService(typeof(SHttpServer)) as IHttpServer;
            // The status bar is given the idle processor, application, HTTP server and debugger,
            // so each of those must be resolved before this point.
            IStatusBar statusBar = new VeeStatusBar(m_mainAppForm.StatusBar, m_idleProcessorService,
                m_application, httpServer, debugger);
            m_serviceContainer.AddService(typeof(SStatusBar), statusBar);

            // Handle drag-drop
            m_mainAppForm.DragDrop += m_mainAppForm_DragDrop;
            m_mainAppForm.DragEnter += m_mainAppForm_DragEnter;
            // Together with the two handlers, this lets a single file be dropped onto the main
            // window to open it.
            m_mainAppForm.AllowDrop = true;
        }

        /// <summary>
        /// Any one of the listed switches, matched case-insensitively, hides the splash screen. For
        /// example, {"-NoLogo", "a.vee"} gives false. Only exact matches count, so "/nologo" would
        /// not suppress it.
        /// </summary>
        private static void ShowLogo(string[] args) {
            bool showLogo = true;
            for (int i = 0; i < args.Length; i++) {
                string tmpArg = args[i];
                switch (tmpArg.ToLowerInvariant()) {
                case "-secure":
                case "-nologo":
                case "-r":  // batch mode
                case "-s1":
                case "-s2":
                case "-automation":
                case "/automation":
                case "-callserver":
                case "/callserver":
                    showLogo = false;
                    break;
                }
            }

            if (showLogo) {
                // Only show logo if there could be GUI
                // No need to show if -nologo -secure -r -s1 -s2
                // -automation -Automation /automation -callserver etc.
                VeerunNativeMethods.veerunShowLogo();
            }
        }

        // CheckCommandLineArgsForBatchMode
        // Loop over to find -r or -secure, enter batch mode
        private static bool CheckCommandLineArgsForBatchMode(string[] args) {
            // Batch mode is on if any argument equals -r or -secure, ignoring case. For example,
            // {"-R"} gives true. Both switches also suppress the splash screen in ShowLogo.
            bool batchMode = false;

            for (int i = 0; i < args.Length; i++) {
                string tmpArg = args[i];
                switch (tmpArg.ToLowerInvariant()) {
                case "-r":
                    // Always enter batch mode if -r
                    batchMode = true;
                    break;

                case "-secure":
                    // Always enter batch mode if -secure
                    batchMode = true;
                    break;
                }
            }

            return batchMode;
        }

        // InitializeServicesRequiringUI
        private void InitializeServicesRequiringUI() {
            // Depends on the command bar manager registered in InitializeBaseServices and on user
            // settings registered by the base class.
            ICommandBarManager commandBarManager = (ICommandBarManager)m_serviceContainer.GetService(typeof(SCommandBarManager));
            IUserSettings userSettings = (IUserSettings)m_serviceContainer.GetService(typeof(SUserSettings));
            IMruFiles mruFiles = new MruFiles(commandBarManager, m_application, userSettings);
            m_serviceContainer.AddService(typeof(SMruFiles), mruFiles);
        }

        /// <summary>
        /// The three MRU control lists and the MRU windows list are each registered under their own
        /// service key. All four share the same command bar manager.
        /// </summary>
        private void InitializeServicesRequiringDynamicBind() {
            ICommandBarManager commandBarManager = (ICommandBarManager)m_serviceContainer.GetService(typeof(SCommandBarManager));

            IMruControls mruWFControls = new MruBuiltInDotNetControls(commandBarManager, "Device.WindowsFormsControls");
            m_serviceContainer.AddService(typeof(SMruBuiltInDotNetControls), mruWFControls);

            IMruControls mruNetControls = new MruDotNetControls(commandBarManager, "Device.AdditionalNETControls");
            m_serviceContainer.AddService(typeof(SMruDotNetControls), mruNetControls);

            IMruControls mruActiveXControls = new MruActiveXControls(commandBarManager, "Device.ActiveXControls");
            m_serviceContainer.AddService(typeof(SMruActiveXControls), mruActiveXControls);

            IMruWindowsInternal mruWindows = new MruWindows(commandBarManager);
            m_serviceContainer.AddService(typeof(SMruWindowsInternal), mruWindows);
        }

        // CreateCommandObjects
        // Create external command objects and register for external use
        private void CreateCommandObjects() {

            // Fetched from the global ServiceManager rather than m_serviceContainer.
            // InitializeBaseServices must already have registered the manager, or this cast yields
            // null.
            ICommandBarManager commandBarManager =
                (ICommandBarManager)VeerServices.ServiceManager.Instance.GetService(typeof(SCommandBarManager));

            // Commands registered here become visible only when the main menu or a toolbar links
            // to them by name later in CustomInitApp.
            commandBarManager.Commands.AddButtonCommand(new ViewMiniMapCommand());
            commandBarManager.Commands.AddButtonCommand(new ViewCallStackCommand());

            commandBarManager.Commands.AddButtonCommand(new ViewProfilerCommand());
            commandBarManager.Commands.AddButtonCommand(new IoBusMonitorCommand());

            commandBarManager.Commands.AddButtonCommand(new ViewOutputWindowCommand());

            commandBarManager.Commands.AddButtonCommand(new IOInstrumentManagerCommand());
            commandBarManager.Commands.AddButtonCommand(new ViewProgramExplorerWindowCommand());
            commandBarManager.Commands.AddButtonCommand(new ViewPropertiesWindowCommand());
            commandBarManager.Commands.AddButtonCommand(new ViewGlobalWatchWindowCommand());
            commandBarManager.Commands.AddButtonCommand(new ViewLocalWatchWindowCommand());
            commandBarManager.Commands.AddButtonCommand(new ViewTerminalWatchWindowCommand());
            commandBarManager.Commands.AddButtonCommand(new ViewVariableWatchWindowCommand());

            commandBarManager.Commands.AddButtonCommand(new ResetCommandBarAndToolWindowLayoutCommand());
            commandBarManager.Commands.AddButtonCommand(new SaveCommandBarAndToolWindowLayoutCommand());
            commandBarManager.Commands.AddButtonCommand(new LoadCommandBarAndToolWindowLayoutCommand());

            commandBarManager.Commands.AddButtonCommand(new ConvertToXMLMenuCommand());

            commandBarManager.Commands.AddButtonCommand(new CustomMenuCreatorCommand());

            // Status bar commands
            IStatusBar statusBar = m_serviceContainer.GetService(typeof(SStatusBar)) as IStatusBar;
            commandBarManager.Commands.AddButtonCommand(new ViewStatusBarCommand(statusBar));

            // Toolbar show/hide commands
            ICommandBar commandBar;

            // Each show/hide command is given the actual command bar instance. The indexer lookup
            // depends on the name used in CreateToolbars.
            commandBar = commandBarManager.CommandBars[c_standardToolbarName];
            commandBarManager.Commands.AddButtonCommand(new ViewToolbarsStandardCommand(commandBar));

            commandBar = commandBarManager.CommandBars[c_debugToolbarName];
            commandBarManager.Commands.AddButtonCommand(new ViewToolbarsDebugCommand(commandBar));

            commandBar = commandBarManager.CommandBars[c_toolsToolbarName];
            commandBarManager.Commands.AddButtonCommand(new ViewToolbarsToolsCommand(commandBar));

            commandBar = commandBarManager.CommandBars[c_alignToolbarName];
            commandBarManager.Commands.AddButtonCommand(new ViewToolbarsAlignCommand(commandBar));

            commandBar = commandBarManager.CommandBars[c_watchWindowToolbarName];
            commandBarManager.Commands.AddButtonCommand(new ViewToolbarsWatchWindowCommand(commandBar));

            commandBarManager.Commands.AddButtonCommand(new DeviceFOBWindowCommand());
            commandBarManager.Commands.AddButtonCommand(new FindResultsCommand());
            commandBarManager.Commands.AddButtonCommand(new DeviceActiveXAutomationDialogCommand());
            commandBarManager.Commands.AddButtonCommand(new DefaultPreferencesDialogCommand());

            commandBarManager.Commands.AddButtonCommand(new DeviceActiveXControlDialogCommand());
            commandBarManager.Commands.AddButtonCommand(new DeviceDotNetCOMDialogCommand());
            commandBarManager.Commands.AddButtonCommand(new DeviceImportDotNetNamespacesCommand());

            commandBarManager.Commands.AddButtonCommand(new BreakpointsCommand());
            commandBarManager.Commands.AddButtonCommand(new DeleteAllBreakpointsCommand());
            commandBarManager.Commands.AddButtonCommand(new ActivateAllBreakpointsCommand());

            commandBarManager.Commands.AddButtonCommand(new ViewLxiWebBrowserCommand());
        }

        // CreateInternalCommandObjects
        // Create internal command objects that are used locally, but not
        // registered for external usage
        private static void CreateInternalCommandObjects() {

            // These commands are only registered in the collection. Their links are not added
            // here, so they are reached by name rather than through a toolbar.
            ICommandBarManager commandBarManager =
                (ICommandBarManager)VeerServices.ServiceManager.Instance.GetService(typeof(SCommandBarManager));

            commandBarManager.Commands.AddButtonCommand(new InternalRunProgramCommand());

            // Debugger commands (add these commands to the command manager but do not add them as links)
            commandBarManager.Commands.AddButtonCommand(new InternalDebugStepOverCommand());
            commandBarManager.Commands.AddButtonCommand(new InternalDebugStepIntoCommand());
            commandBarManager.Commands.AddButtonCommand(new InternalDebugStepOutCommand());
            commandBarManager.Commands.AddButtonCommand(new InternalStopProgramCommand());
            commandBarManager.Commands.AddButtonCommand(new EventBrowserCommand());
            commandBarManager.Commands.AddButtonCommand(new UserFunctionBrowserCommand());
            commandBarManager.Commands.AddButtonCommand(new InternalCtrlFCommand());
        }

        // UpdateStateOfAllCommandsOnVisibleToolbars
        // Loop over toolbars and commands to call UpdateState()
        // Called on Idle and on RunStateChanged
        private void UpdateStateOfAllCommandsOnVisibleToolbars() {
            // Loop over all command bars
            foreach (DockableToolBar commandBar in m_mainAppForm.BarManager.DockableToolBars) {

                if (commandBar.Active) {
                    // Perform command up for all command links on a given toolbar
                    foreach (BarCommandLink barCommandLink in commandBar.CommandLinks) {
                        BarCommand command = barCommandLink.CommandCore;
                        BarCommandLinkEventArgs e = new BarCommandLinkEventArgs(m_mainAppForm.BarManager, command);
                        command.UpdateState(e);
                    }
                }
            }
        }

        // InitializeMainMenu
        private void InitializeMainMenu() {
            ICommandBarManager commandBarManager =
                (ICommandBarManager)VeerServices.ServiceManager.Instance.GetService(typeof(SCommandBarManager));

            IVeeObjectFactory veeObjectFactory =
                (IVeeObjectFactory)VeerServices.ServiceManager.Instance.GetService(typeof(SVeeObjectFactory));

            // The generator turns parsed MenuItemInfo entries into menu links built from commands
            // in the command bar manager.
            MenuGenerator menuGenerator = new MenuGenerator(commandBarManager, veeObjectFactory);

            // Read in "MainMenu.txt" as embedded resource
            Assembly assembly = GetType().Assembly;
            // The built-in menu comes from an embedded resource. If that resource were absent, the
            // stream would be null and the StreamReader constructor would throw.
            Stream stream = assembly.GetManifestResourceStream("MainMenu.txt");
            using (StreamReader sr = new StreamReader(stream)) {
                MenuParser parser = new MenuParser();
                Collection<MenuItemInfo> menuItems = parser.Parse(sr);
                menuGenerator.AddMenuItemsToMainMenu(menuItems);
            }

            // Custom menu files and extension items are added only after the built-in menu exists.
            LoadCustomMenus(menuGenerator);
            LoadEvoMenuItems(commandBarManager);
        }

        /// <summary>
        /// Scans the assembly's directory. All .xmnu files load first, then any .mnu file whose
        /// name has no .xmnu counterpart. reportedMenuItems collects every accepted item across all
        /// files, so a later file cannot add an item that an earlier file already supplied.
        /// </summary>
        private void LoadCustomMenus(MenuGenerator menuGenerator) {
            IOutputWindow outputWindow = (IOutputWindow)m_serviceContainer.GetService(typeof(SOutputWindow));
            string location = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            DirectoryInfo dir = new DirectoryInfo(location);

            FileInfo[] mnuFiles = dir.GetFiles("*.mnu");
            FileInfo[] xmnuFiles = dir.GetFiles("*.xmnu");

            bool mnuFileIsHandled;
            Collection<MenuItemInfo> reportedMenuItems = new Collection<MenuItemInfo>();
            string msg = string.Empty;

            // Load xml-based menu
            foreach (FileInfo mnufile in xmnuFiles) {
                try {
                    XMLMenuParser parser = new XMLMenuParser();
                    Collection<MenuItemInfo> menuItems = null;
                    try {
                        // XML syntax and schema errors are written to the General pane with file,
                        // line and position. Execution then goes on to SelectNewMenuItems with
                        // whatever menuItems holds.
                        menuItems = parser.Parse(mnufile);
                    }
                    catch (XmlException xexcpt) {
                        if (outputWindow != null) {
                            msg = string.Format(Properties.Resources.MenuParse_LoadCustomFailedFmt4,
                                mnufile.FullName, xexcpt.LineNumber, xexcpt.LinePosition, xexcpt.Message);
                            outputWindow.GetPane("General").WriteLine(msg);
                        }
                    }
                    catch (XmlSchemaException xschemaexcpt) {
                        if (outputWindow != null) {
                            msg = string.Format(Properties.Resources.MenuParse_LoadCustomFailedFmt4,
                                mnufile.FullName, xschemaexcpt.LineNumber, xschemaexcpt.LinePosition, xschemaexcpt.Message);
                            outputWindow.GetPane("General").WriteLine(msg);
                        }
                    }

                    // only add new menu items and throw a message out if there are any conflicts
                    Collection<MenuItemInfo> newMenuItems = SelectNewMenuItems(
                        outputWindow, ref reportedMenuItems, mnufile, menuItems);
                    menuGenerator.AddMenuItemsToMainMenu(newMenuItems);

                    // Standard files (compared case-insensitively, so "system.XMNU" matches) load
                    // silently. Any other file gets a "custom menu loaded" message.
                    if (!System.Array.Exists(m_standardMnuFiles,
                        delegate(string f) { return String.Compare(f, mnufile.Name, true) == 0; })) {
                        if (outputWindow != null) {
                            msg = string.Format(Properties.Resources.MenuParse_LoadCustomMenuFmt1, mnufile.FullName);
                            outputWindow.GetPane("General").WriteLine(msg);
                        }
                    }
                }
                catch (Exception ex) {
                    if (outputWindow != null) {
                        msg = string.Format(Properties.Resources.MenuParse_LoadCustomFailedFmt2,
                            mnufile.FullName, ex.Message);
                        outputWindow.GetPane("General").WriteLine(msg);
                    }
                }
            }

            // A .mnu file is skipped when some .xmnu file has the same name with its extension
            // swapped. For example, Tools.xmnu covers Tools.mnu. The comparison is case-sensitive,
            // so tools.xmnu would not cover Tools.mnu.
            foreach (FileInfo mnufile in mnuFiles) {
                mnuFileIsHandled = false;
                foreach (FileInfo file in xmnuFiles) {
                    if (String.Equals(file.Name.Replace(".xmnu", ".mnu"), mnufile.Name)) {
                        mnuFileIsHandled = true;
                        break;
                    }
                }
                if (!mnuFileIsHandled) {
                    using (StreamReader sr = new StreamReader(mnufile.FullName)) {
                        try {
                            MenuParser parser = new MenuParser();
                            // Legacy files are parsed with the text-based MenuParser, the same
                            // parser used for the embedded main menu.
                            Collection<MenuItemInfo> menuItems = parser.Parse(sr);
                            // only add new menu items and throw a message out if there are any conflicts
                            Collection<MenuItemInfo> newMenuItems = SelectNewMenuItems(
                                outputWindow, ref reportedMenuItems, mnufile, menuItems);
                            menuGenerator.AddMenuItemsToMainMenu(newMenuItems);

                            msg = string.Format(Properties.Resources.MenuParse_LoadCustomMenuFmt1, mnufile.FullName);
                            outputWindow.GetPane("General").WriteLine(msg);
                        }
                        catch (Exception ex) {
                            if (outputWindow != null) {
                                msg = string.Format(Properties.Resources.MenuParse_LoadCustomFailedFmt2,
                                    mnufile.FullName, ex.Message);
                                outputWindow.GetPane("General").WriteLine(msg);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An item counts as a duplicate when both InsertionPoint and Name exactly equal
        /// (case-sensitive) those of an item accepted earlier, whether from an earlier file or
        /// earlier in the same file. Accepted items are appended to allMenuItems, so the first file
        /// loaded wins. For example, if A.xmnu and B.mnu both define Name "Scope" at
        /// "MainMenu.Device", B's copy is dropped with a message.
        /// </summary>
        private static Collection<MenuItemInfo> SelectNewMenuItems(IOutputWindow outputWindow,
            ref Collection<MenuItemInfo> allMenuItems, FileInfo file, Collection<MenuItemInfo> menuItems) {

            Collection<MenuItemInfo> newMenuItems = new Collection<MenuItemInfo>();

            bool isUsedItem;
            // check the conflict copies and only add new menu items
            foreach (MenuItemInfo newItem in menuItems) {
                // Each candidate is checked against every accepted item so far, so the work grows
                // with the product of the two counts.
                isUsedItem = false;
                foreach (MenuItemInfo oldItem in allMenuItems) {
                    if (String.Equals(newItem.InsertionPoint, oldItem.InsertionPoint) &&
                        String.Equals(newItem.Name, oldItem.Name)) {
                        isUsedItem = true;
                        break;
                    }
                }
                if (!isUsedItem) {
                    newMenuItems.Add(newItem);
                    allMenuItems.Add(newItem);
                }
                else {
                    // A rejected duplicate is reported with the name of the file that tried to add
                    // it.
                    string msg = string.Format(Properties.Resources.MenuParse_LoadCustomMenuFmt3,
                        newItem.Name, file.FullName);
                    outputWindow.GetPane("General").WriteLine(msg);
                }
            }
            return newMenuItems;
        }

        /// <summary>
        /// Registers a create command for every extension configuration. Only configurations with
        /// CreateMenu set are also linked into the menu, all under one popup and expander that the
        /// first such configuration creates beneath MainMenu.Device. Configurations without
        /// CreateMenu stay reachable by command name only.
        /// </summary>
        private static void LoadEvoMenuItems(ICommandBarManager commandBarManager) {
            IEvoManager evoManager = VeerServices.ServiceManager.Instance.GetService(typeof(SEvoManager)) as IEvoManager;

            bool createdMenuForEvo = false;

            if (evoManager == null || commandBarManager == null) {
                return;
            }

            // The 'as' cast gives null when the returned collection is not a
            // List<AddInItemConfig>. In that case, as with an empty list, nothing is added.
            IList<AddInItemConfig> lstAddInItemConfig = evoManager.GetConfigOfAllEvo() as List<AddInItemConfig>;
            if (lstAddInItemConfig == null || lstAddInItemConfig.Count == 0) {
                return;
            }

            ICommandExpanderButton expander = null;

            //insert to the main menu
            foreach (AddInItemConfig itemCfg in lstAddInItemConfig) {
                DeviceCreateEvoCommand createEvoCommand = new DeviceCreateEvoCommand(itemCfg);
                commandBarManager.Commands.AddButtonCommand(createEvoCommand);

                if (itemCfg.CreateMenu) {
                    // The flag makes sure the popup and expander are created once, no matter how
                    // many configurations ask for a menu.
                    if (createdMenuForEvo == false) {
                        createdMenuForEvo = true;
                        ICommandLinkPopupButton mainMenu =
                            (ICommandLinkPopupButton)commandBarManager.CommandBars["MainMenu"].CommandLinks["MainMenu.Device"];

                        ICommandPopupButton commandPopup = commandBarManager.Commands.AddPopupButtonCommand(
                            "category", "Evo", "Extensible Vee Objects");

                        ICommandLinkPopupButton link = mainMenu.CommandLinks.AddPopupButtonCommandLink(commandPopup);

                        expander = commandBarManager.Commands.AddExpanderButtonCommand(
                            "category", "Evo", "Extensible Vee Objects");

                        link.CommandLinks.AddExpanderButtonCommandLink(expander);
                    }

                    // Once the first CreateMenu configuration has built the expander, every later
                    // one links its command into the same expander.
                    if (expander != null) {
                        expander.CommandLinks.AddButtonCommandLink(createEvoCommand);
                    }
                }
            }
        }

        // CreateToolbars
        private static void CreateToolbars() {

            // Creates the five toolbars and docks each at the top. The numeric DockTo arguments go
            // from 1 through 5 in creation order, which sets their initial arrangement before any
            // saved layout is applied.
            ICommandBarManager commandBarManager = (ICommandBarManager)VeerServices.ServiceManager.Instance.GetService(typeof(SCommandBarManager));

            // Create the default commands (tool bars)
            ICommandBar commandBar;
            commandBar = commandBarManager.CommandBars.AddToolBar(c_standardToolbarName);
            commandBar.Text = c_standardToolbarName;
            commandBar.DockTo(ToolBarDockPosition.Top, 1, 1, false);

            // Debug toolbar
            commandBar = commandBarManager.CommandBars.AddToolBar(c_debugToolbarName);
            commandBar.Text = c_debugToolbarName;
            commandBar.DockTo(ToolBarDockPosition.Top, 1, 2, false);

            // Tools toolbar
            commandBar = commandBarManager.CommandBars.AddToolBar(c_toolsToolbarName);
            commandBar.Text = c_toolsToolbarName;
            commandBar.DockTo(ToolBarDockPosition.Top, 1, 3, false);

            // Align toolbar
            commandBar = commandBarManager.CommandBars.AddToolBar(c_alignToolbarName);
            commandBar.Text = c_alignToolbarName;
            commandBar.DockTo(ToolBarDockPosition.Top, 1, 4, false);

            // Watch Window
            commandBar = commandBarManager.CommandBars.AddToolBar(c_watchWindowToolbarName);
            commandBar.Text = c_watchWindowToolbarName;
            commandBar.DockTo(ToolBarDockPosition.Top, 1, 5, false);
        }

        // InitializeToolbars
        private void InitializeToolbars() {
            // Fills each toolbar with links, then copies the links present at that moment into the
            // DefaultCommandLinks of the matching dockable toolbar. That copy is the toolbar's
            // default content, so links added after this method are not part of it.
            ICommandBarManager commandBarManager = (ICommandBarManager)VeerServices.ServiceManager.Instance.GetService(typeof(SCommandBarManager));

            ICommandBar commandBar;

            commandBar = commandBarManager.CommandBars[c_standardToolbarName];
            IntializeStandardToolbar(commandBar, commandBarManager.Commands);

            commandBar = commandBarManager.CommandBars[c_debugToolbarName];
            IntializeDebugToolbar(commandBar, commandBarManager.Commands);

            commandBar = commandBarManager.CommandBars[c_toolsToolbarName];
            IntializeToolsToolbar(commandBar, commandBarManager.Commands);

            commandBar = commandBarManager.CommandBars[c_alignToolbarName];
            IntializeAlignToolbar(commandBar, commandBarManager.Commands);

            commandBar = commandBarManager.CommandBars[c_watchWindowToolbarName];
            IntializeWatchWindowToolbar(commandBar, commandBarManager.Commands);

            DockableToolBar toolBar;
            toolBar = m_mainAppForm.BarManager.DockableToolBars[c_standardToolbarName];
            toolBar.DefaultCommandLinks.AddRange(toolBar.CommandLinks.ToArray());

            toolBar = m_mainAppForm.BarManager.DockableToolBars[c_debugToolbarName];
            toolBar.DefaultCommandLinks.AddRange(toolBar.CommandLinks.ToArray());

            toolBar = m_mainAppForm.BarManager.DockableToolBars[c_toolsToolbarName];
            toolBar.DefaultCommandLinks.AddRange(toolBar.CommandLinks.ToArray());

            toolBar = m_mainAppForm.BarManager.DockableToolBars[c_alignToolbarName];
            toolBar.DefaultCommandLinks.AddRange(toolBar.CommandLinks.ToArray());

            toolBar = m_mainAppForm.BarManager.DockableToolBars[c_watchWindowToolbarName];
            toolBar.DefaultCommandLinks.AddRange(toolBar.CommandLinks.ToArray());
        }

        /// <summary>
        /// Every command is looked up by its registered name. BeginGroup marks the first link of
        /// each group: file commands, cut/copy/paste, undo/redo and the remaining edit commands.
        /// </summary>
        private static void IntializeStandardToolbar(ICommandBar toolbar, ICommandCollection commands) {
            const bool c_beginGroup = true;
            // File commands
            toolbar.CommandLinks.AddCommandLink(commands["File.New"]).BeginGroup = c_beginGroup;
            toolbar.CommandLinks.AddCommandLink(commands["File.Open"]);
            toolbar.CommandLinks.AddCommandLink(commands["File.Save"]);
            toolbar.CommandLinks.AddCommandLink(commands["File.PrintScreen"]);

            // Edit commands
            toolbar.CommandLinks.AddCommandLink(commands["Edit.Cut"]).BeginGroup = c_beginGroup;
            toolbar.CommandLinks.AddCommandLink(commands["Edit.Copy"]);
            toolbar.CommandLinks.AddCommandLink(commands["Edit.Paste"]);
            toolbar.CommandLinks.AddCommandLink(commands["Edit.Undo"]).BeginGroup = c_beginGroup;
            toolbar.CommandLinks.AddCommandLink(commands["Edit.Redo"]);
            toolbar.CommandLinks.AddCommandLink(commands["Edit.AddToPanel"]).BeginGroup = c_beginGroup;
            toolbar.CommandLinks.AddCommandLink(commands["Edit.DeleteLine"]);
            toolbar.CommandLinks.AddCommandLink(commands["Edit.Home"]);
        }

        /// <summary>
        /// The run-control group is followed by a second group that starts at ToggleBreakpoint. The
        /// breakpoint, call stack and flow-display commands share that group.
        /// </summary>
        private static void IntializeDebugToolbar(ICommandBar toolbar, ICommandCollection commands) {
            const bool c_beginGroup = true;

            toolbar.CommandLinks.AddCommandLink(commands["Debug.RunResume"]).BeginGroup = c_beginGroup;
            toolbar.CommandLinks.AddCommandLink(commands["Debug.Pause"]);
            toolbar.CommandLinks.AddCommandLink(commands["Debug.Stop"]);
            toolbar.CommandLinks.AddCommandLink(commands["Debug.StepInto"]);
            toolbar.CommandLinks.AddCommandLink(commands["Debug.StepOver"]);
            toolbar.CommandLinks.AddCommandLink(commands["Debug.StepOut"]);
            toolbar.CommandLinks.AddCommandLink(commands["Debug.ToggleBreakpoint"]).BeginGroup = c_beginGroup;

            toolbar.CommandLinks.AddCommandLink(commands["View.CallStack"]);

            toolbar.CommandLinks.AddCommandLink(commands["Debug.ShowExecutionFlow"]);
            toolbar.CommandLinks.AddCommandLink(commands["Debug.ShowDataFlow"]);
        }

        /// <summary>
        /// Three groups: find and mini map, preferences and instrument tools, then tool window
        /// views with bus monitor and web browser at the end.
        /// </summary>
        private static void IntializeToolsToolbar(ICommandBar toolbar, ICommandCollection commands) {
            const bool c_beginGroup = true;

            // Find and view commands 
            toolbar.CommandLinks.AddCommandLink(commands["View.MiniMap"]).BeginGroup = c_beginGroup;
            toolbar.CommandLinks.AddCommandLink(commands["Edit.Find"]);
            toolbar.CommandLinks.AddCommandLink(commands["Edit.FindResults"]);

            // Tool commands
            toolbar.CommandLinks.AddCommandLink(commands["File.DefaultPreferences"]).BeginGroup = c_beginGroup;
            toolbar.CommandLinks.AddCommandLink(commands["IO.InstrumentManager"]);
            toolbar.CommandLinks.AddCommandLink(commands["Device.FunctionObjectBrowser"]);

            // View commands
            toolbar.CommandLinks.AddCommandLink(commands["View.ProgramExplorerWindow"]).BeginGroup = c_beginGroup;
            toolbar.CommandLinks.AddCommandLink(commands["View.PropertiesWindow"]);
            toolbar.CommandLinks.AddCommandLink(commands["View.OutputWindow"]);
            toolbar.CommandLinks.AddCommandLink(commands["View.Profiler"]);
            toolbar.CommandLinks.AddCommandLink(commands["View.BreakpointsWindow"]);
            toolbar.CommandLinks.AddCommandLink(commands["IO.BusMonitor"]);

            toolbar.CommandLinks.AddCommandLink(commands["View.LxiWebBrowser"]);
        }

        /// <summary>
        /// Horizontal alignment commands form one group and vertical alignment commands a second.
        /// </summary>
        private static void IntializeAlignToolbar(ICommandBar toolbar, ICommandCollection commands) {
            const bool c_beginGroup = true;

            toolbar.CommandLinks.AddCommandLink(commands["View.Align.Left"]).BeginGroup = c_beginGroup;
            toolbar.CommandLinks.AddCommandLink(commands["View.Align.HorizontalCenter"]);
            toolbar.CommandLinks.AddCommandLink(commands["View.Align.Right"]);
            toolbar.CommandLinks.AddCommandLink(commands["View.Align.Top"]).BeginGroup = c_beginGroup;
            toolbar.CommandLinks.AddCommandLink(commands["View.Align.VerticalCenter"]);
            toolbar.CommandLinks.AddCommandLink(commands["View.Align.Bottom"]);
        }

        private static void IntializeWatchWindowToolbar(ICommandBar toolbar, ICommandCollection commands) {
            const bool c_beginGroup = true;

            toolbar.CommandLinks.AddCommandLink(commands["View.WatchWindow.Global"]).BeginGroup = c_beginGroup;
            toolbar.CommandLinks.AddCommandLink(commands["View.WatchWindow.Local"]);
            toolbar.CommandLinks.AddCommandLink(commands["View.WatchWindow.Terminal"]);
            toolbar.CommandLinks.AddCommandLink(commands["View.WatchWindow.Variable"]);
        }

        /// <summary>
        /// Called only outside batch mode, after the window manager has been registered in the
        /// container.
        /// </summary>
        private void CreateProgramExplorer() {

            // Retrieve the window manager services in order to create the tool windows.
            IWindowManager windowManager = m_serviceContainer.GetService(typeof(SWindowManager)) as IWindowManager;
            CreateProgramExplorerToolWindow(windowManager);
        }

        // Program Explorer tool window
        private void CreateProgramExplorerToolWindow(IWindowManager windowManager) {
            // The presenter joins the explorer service, application and command bars to the
            // control. It is registered with the window manager under the same ToolWindowId before
            // the tool window is created.
            ProgramExplorerInternal programExplorer =
                (ProgramExplorerInternal)m_serviceContainer.GetService(typeof(SProgramExplorerInternal));

            IApplication application =
                VeerServices.ServiceManager.Instance.GetService(typeof(SApplication)) as IApplication;

            ICommandBarManager commandBarManager =
                (ICommandBarManager)VeerServices.ServiceManager.Instance.GetService(typeof(SCommandBarManager));

            ProgramExplorerControl programExpControl = new ProgramExplorerControl();
            ProgramExplorerPresenter presenter = new ProgramExplorerPresenter(
                programExplorer, application, commandBarManager,
                programExpControl);

            ((IWindowManagerInternal)windowManager).AddPresenter(
                ToolWindowId.ProgramExplorerWindow,
                presenter);

            IToolWindow tw = windowManager.CreateToolWindow(
                ToolWindowId.ProgramExplorerWindow,
                programExpControl,
                Properties.Resources.ProgramExpWindow_ToolWindowTitle,
                null);
            // The icon is set after creation because CreateToolWindow is passed null for it.
            tw.Image = GetBitmapResourceByName("bmpViewProgramExplorer");
        }

        // LoadUserSettingsCommandBarLayoutAndToolWindowLayout
        // called by CustomInitApp() above
        private void LoadUserSettingsCommandBarLayoutAndToolWindowLayout() {
            IUserSettings userSettings =
                (IUserSettings)m_serviceContainer.GetService(typeof(SUserSettings));

            // StatusBarVisible
            m_mainAppForm.StatusBar.Visible =
                userSettings.Read(UserSettingSection.PropertiesSetting, "AppStatusBarVisible", true);

            if (m_toolWindowLayoutFilePath == null) {
                string veeUserFolderPath = ((IUserSettingsInternal)userSettings).VeeUserFolderPath;
                m_toolWindowLayoutFilePath =
                    Path.Combine(veeUserFolderPath, "ToolWindow.config");
                m_commandBarsLayoutFilePath =
                    Path.Combine(veeUserFolderPath, "CommandBar.config");
            }

            // The baseline is taken before any file is loaded, so it reflects the toolbars exactly
            // as CreateToolbars and InitializeToolbars built them.
            m_mainAppForm.BarManager.SetAsBaselineLayout();

            // User Command Bars/ Tool Windows config file doesn't exist, use default
            if (ServerModeInfo == ServerModeInfo.None) {
                if (File.Exists(m_commandBarsLayoutFilePath)) {
                    LoadCommandBarLayout(m_commandBarsLayoutFilePath);
                }
                else {
                    ResetCommandBarLayout();
                }

                if (File.Exists(m_toolWindowLayoutFilePath)) {
                    LoadToolWindowLayout(m_toolWindowLayoutFilePath);
                }
                else {
                    ResetToolWindowLayout();
                }
            }
        }

        // SaveUserSettingsCommandBarLayoutAndToolWindowLayout
        // called by ShutdownApp above
        // Save user settings and layout for current user
        private void SaveUserSettingsCommandBarLayoutAndToolWindowLayout() {
            IUserSettings userSettings =
                (IUserSettings)m_serviceContainer.GetService(typeof(SUserSettings));

            // WindowBounds
            userSettings.Write(UserSettingSection.PropertiesSetting, "AppWindowBounds", m_mainAppForm.Bounds);
            userSettings.Write(UserSettingSection.PropertiesSetting, "AppWindowRestoredBounds", m_mainAppForm.RestoreBounds);
            userSettings.Write(UserSettingSection.PropertiesSetting, "AppWindowState", m_mainAppForm.WindowState);
            userSettings.Write(UserSettingSection.PropertiesSetting, "AppStatusBarVisible", m_mainAppForm.StatusBar.Visible);
            VeerunNativeMethods.workspaceSaveSettings();

            if (ServerModeInfo == ServerModeInfo.None) {
                userSettings.Save();
                SaveCommandBarAndToolWindowLayout();
            }
        }

        // ResetCommandBarAndToolWindowLayout- 'Reset layout command'
        internal void ResetCommandBarAndToolWindowLayout() {
            string caption = ProductInfo.GetFullProductName(m_flavor);
            DialogResult res = MessageBox.Show(
                Properties.Resources.ResetLayoutCmd_DialogMessage,
                caption,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button1);

            if (res == DialogResult.Yes) {
                ResetCommandBarLayout();
                ResetToolWindowLayout();
            }
        }

        // LoadCommandBarLayout
        private void LoadCommandBarLayout(string path) {
            try {
                m_mainAppForm.BarManager.LoadBarLayoutFromFile(path);
            }
            catch (Exception e) {
                ReportBadLayoutFile(path, e.Message);
            }
            if (!m_mainAppForm.BarManager.MenuBar.Active) {
                ReportBadLayoutFile(path, Properties.Resources.LayoutSetting_BadFormat);
                ResetCommandBarLayout();
            }
        }

        /// <summary>
        /// Adds the file path, a note that default settings will be loaded, and the error details
        /// as caution lines, then shows them all under the load-failed title.
        /// </summary>
        private static void ReportBadLayoutFile(string path, string errorMessage) {
            VeerunNativeMethods.objectAddCautionInfo(path);
            VeerunNativeMethods.objectAddCautionInfo("");
            VeerunNativeMethods.objectAddCautionInfo(Properties.Resources.LayoutSettings_LoadDefaultLayoutSettings);
            VeerunNativeMethods.objectAddCautionInfo("");
            VeerunNativeMethods.objectAddCautionInfo(Properties.Resources.ErrorDetails);
            VeerunNativeMethods.objectAddCautionInfo(errorMessage);
            VeerunNativeMethods.objectReportCaution(Properties.Resources.LayoutSettings_LoadFailed);
        }

        // ResetCommandBarLayout
        internal void ResetCommandBarLayout() {
            string location = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string defaultCommandBarLayoutPath = Path.Combine(location, c_defaultCommandBarLayoutFilename);
            LoadCommandBarLayout(defaultCommandBarLayoutPath);
        }

        // LoadToolWindowLayout
        private void LoadToolWindowLayout(string path) {

            try {
                m_mainAppForm.DockManager.AutoCreateToolWindowsForLayoutLoad = true;
                m_mainAppForm.DockManager.LoadToolWindowLayoutFromFile(path);
            }
            catch (Exception e) {

                VeerunNativeMethods.objectAddCautionInfo(path);
                VeerunNativeMethods.objectAddCautionInfo("");
                VeerunNativeMethods.objectAddCautionInfo(
                    Properties.Resources.LayoutSettings_LoadDefaultLayoutSettings);
                VeerunNativeMethods.objectAddCautionInfo("");
                VeerunNativeMethods.objectAddCautionInfo(
                    Properties.Resources.ErrorDetails);
                VeerunNativeMethods.objectAddCautionInfo(e.Message);
                VeerunNativeMethods.objectReportCaution(Properties.Resources.LayoutSettings_LoadFailed);
            }
            finally {
                // workaround to remove any empty tool windows just shown
                WindowManager winManager = 
                    (WindowManager) VeerServices.ServiceManager.Instance.GetService(
                        typeof(SWindowManager));
                // A window counts as unwanted only if it was auto-created and holds no controls.
                // Its Key is parsed as a GUID to find and remove the matching window manager entry
                // before the window is closed.
                foreach (ActiproSoftware.UIStudio.Dock.ToolWindow toolWindow in m_mainAppForm.DockManager.ToolWindows ) {
                    if ( toolWindow.CreationMethod == TabbedMdiWindowCreationMethod.AutoCreate &&
                        toolWindow.Controls.Count == 0 ) {
                        Guid guid = new Guid(toolWindow.Key);
                        if ( winManager.ToolWindows[guid] != null ) {
                            winManager.ToolWindows.RemoveToolWindow(guid);
                        }
                        toolWindow.Close();
                    }
                }
            }
        }

        // ResetToolWindowLayout
        internal void ResetToolWindowLayout() {
            string location = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string defaultToolWindowLayoutPath = Path.Combine(location, c_defaultToolWindowLayoutFilename);
            LoadToolWindowLayout(defaultToolWindowLayoutPath);
        }

        // SaveCommandBarAndToolWindowLayout - 'Save Layout Command'
        internal void SaveCommandBarAndToolWindowLayout() {
            string tmpFilename = String.Empty;
            Mutex exclusiveMutex = null;
            IUserSettingsInternal userSettings = (IUserSettingsInternal)m_serviceContainer.GetService(typeof(SUserSettings));
            try {
                userSettings.OpenMutexAndWait("WindowLayout", ref exclusiveMutex);
                tmpFilename = m_commandBarsLayoutFilePath;
                m_mainAppForm.BarManager.SaveBarLayoutToFile(m_commandBarsLayoutFilePath, false);
                tmpFilename = m_toolWindowLayoutFilePath;
                m_mainAppForm.DockManager.SaveToolWindowLayoutToFile(m_toolWindowLayoutFilePath);
            }
            catch (Exception exc) {
                VeerunNativeMethods.objectAddCautionInfo(tmpFilename);
                VeerunNativeMethods.objectAddCautionInfo("");
                VeerunNativeMethods.objectAddCautionInfo(Properties.Resources.ErrorDetails);
                VeerunNativeMethods.objectAddCautionInfo(exc.Message);
                VeerunNativeMethods.objectReportCaution(Properties.Resources.LayoutSettings_SaveFailed);
            }
            finally {
                userSettings.SafeReleaseMutex(ref exclusiveMutex);
            }
        }

        // LoadCommandBarAndToolWindowLayout - 'Load Layout Command'
        internal void LoadCommandBarAndToolWindowLayout() {
            string caption = ProductInfo.GetFullProductName(m_flavor);
            DialogResult res = MessageBox.Show(
                Properties.Resources.LoadUserLayoutCmd_DialogMessage,
                caption,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button1);

            if (res == DialogResult.Yes) {
                LoadCommandBarLayout(m_commandBarsLayoutFilePath);
                LoadToolWindowLayout(m_toolWindowLayoutFilePath);
            }
        }

        // UpdateMainFormTitleText
        protected override void UpdateMainFormTitleText(bool idleUpdate) {

            if (m_application == null || m_application.Solution == null) {
                return;
            }

            // if we are updating from UpdateState and we have not actually changed the modified
            // status since the last time we updated then exit. This avoids doing frequent string
            // scrubbing if the user is clicking through menu items and not making changes.
            if (idleUpdate) {
                // Idle updates return early unless the modified flag differs from the last value
                // recorded below. Non-idle calls always rebuild the title.
                if (this.m_application.Solution.Modified == m_prevModifiedStatus) {
                    return;
                }
            }

            // currently no main form updates in terminal mode
            if (ServerModeInfo != ServerModeInfo.None) {
                return;
            }

            StringBuilder sb = new StringBuilder();

            if (m_application.Solution.Modified) {
                sb.Append("* ");
            }

            // The flag is recorded only on calls that reach this point, so server mode never
            // updates it.
            m_prevModifiedStatus = m_application.Solution.Modified;

            if (string.IsNullOrEmpty(m_application.Solution.Name)) {
                sb.AppendFormat("{0}", Properties.Resources.MainForm_UntitledSolution);
            }
            else {
                string name = Path.GetFileNameWithoutExtension(m_application.Solution.Name);
                sb.Append(name);
            }

            // The debugger run state is read only once the native workspace reports that it is
            // initialized.
            if (VeerunNativeMethods.workspaceInitialized()) {
                IDebugger debugger = (IDebugger)m_serviceContainer.GetService(typeof(SDebugger));
                if (debugger.RunState != RunState.Stopped) {
                    sb.AppendFormat(" ({0})", debugger.RunState);
                }
            }
            sb.AppendFormat(" - {0}", ProductInfo.GetFullProductName(m_flavor));

            this.MainForm.Text = sb.ToString();
        }

        protected override void HandleApplicationIdle(object sender, EventArgs e) {
            // Toolbar command states are refreshed before the base idle handling runs.
            UpdateStateOfAllCommandsOnVisibleToolbars();

            base.HandleApplicationIdle(sender, e);
        }

        /// <summary>
        /// Refreshes every toolbar command, then listens for selection changes only while paused.
        /// Removing a handler that was never added is a no-op, so the else branch is harmless for
        /// the other states.
        /// </summary>
        protected override void HandleRunStateChanged(object sender, RunStateChangedEventArgs e) {

            // Need to update state for all commands because search should only be enabled when 
            // the program is not running.
            UpdateStateOfAllCommandsOnVisibleToolbars();

            // Need to enable track selection when paused
            TrackSelection trackSel =
                    VeerServices.ServiceManager.Instance.GetService(typeof(STrackSelection)) as TrackSelection;

            if (trackSel != null) {
                if (e.NewState == RunState.Paused) {
                    trackSel.SelectionChanged += VeeObjectSelectionChanged;
                }
                else {
                    trackSel.SelectionChanged -= VeeObjectSelectionChanged;
                }
            }

            base.HandleRunStateChanged(sender, e);
        }

        // HandleToolButtonUpdatedOnRunIdle
        private void HandleToolButtonUpdatedOnRunIdle(object sender, EventArgs e) {

            // Loop over all command bars
            foreach (DockableToolBar commandBar in m_mainAppForm.BarManager.DockableToolBars) {
                if (commandBar.Active) {
                    // Perform command up for all command links on a given toolbar
                    foreach (BarCommandLink barCommandLink in commandBar.CommandLinks) {
                        BarCommand command = barCommandLink.CommandCore;
                        switch (command.Name) {
                        case "ShowDataFlow":
                        case "ShowExecutionFlow":
                            BarCommandLinkEventArgs e2 = new BarCommandLinkEventArgs(m_mainAppForm.BarManager, command);
                            command.UpdateState(e2);
                            break;
                        }
                    }
                }
            }
        }

        // VeeObjectSelectionChanged
        private void VeeObjectSelectionChanged(object sender, SelectionChangedEventArgs e) {

            // Loop over all command bars
            foreach (DockableToolBar commandBar in m_mainAppForm.BarManager.DockableToolBars) {
                if (commandBar.Active) {
                    // Perform command up for all command links on a given toolbar
                    foreach (BarCommandLink barCommandLink in commandBar.CommandLinks) {
                        BarCommand command = barCommandLink.CommandCore;
                        switch (command.Name) {
                        case "ToggleBreakpoint":
                        case "Copy":
                            BarCommandLinkEventArgs e2 = new BarCommandLinkEventArgs(m_mainAppForm.BarManager, command);
                            command.UpdateState(e2);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the breakpoint condition dialog modally. The debugger receives the dialog only
        /// when the user confirms with OK.
        /// </summary>
        private void HandleConditionChange(object sender, ConditionEventArgs e) {
            ConditionDialog conditionDialog = new ConditionDialog(e.Breakpoint);
            DialogResult res = conditionDialog.ShowDialog();
            if (res == DialogResult.OK) {
                IDebugger debugger = (IDebugger)m_serviceContainer.GetService(typeof(SDebugger));
                if (debugger != null) {
                    debugger.ChangeCondition(conditionDialog);
                }
            }
        }

        // handle mainform drag drop
        private void m_mainAppForm_DragEnter(object sender, DragEventArgs e) {
            // Only file drops are accepted, shown as a link effect. All other data is refused at
            // drag time.
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                e.Effect = DragDropEffects.Link;
            }
            else {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Ignores the drop if the form cannot take focus or the native workspace refuses it. More
        /// than one file shows an error. A single file goes to the native workspace, which returns
        /// false, with an error shown, when it cannot open the file in the current run state.
        /// </summary>
        private void m_mainAppForm_DragDrop(object sender, DragEventArgs e) {
            bool allowDrop = VeerunNativeMethods.workspaceAllowDragDropOpenFile();
            if (!m_mainAppForm.CanFocus || !allowDrop) {
                return;
            }

            System.Array files = (System.Array) e.Data.GetData(DataFormats.FileDrop);
            if (files.Length > 1) {
                MessageBox.Show(
                    m_mainAppForm,
                    Properties.Resources.MainForm_OpenMultipleFileWarning, //"Only one file is allowed to be open at one time.",
                    Properties.Resources.MainForm_OpenFileWarningCaption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                // Handled.
                return;
            }

            if (files != null) {
                string filePath = files.GetValue(0).ToString();
                bool bOpenFile = VeerunNativeMethods.workspaceOpenFile(filePath);
                if (!bOpenFile) {
                    MessageBox.Show(
                        m_mainAppForm,
                        Properties.Resources.MainForm_OpenFileRunningWarning, //"A file can only be opened in non-runtime state.",
                        Properties.Resources.MainForm_OpenFileWarningCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

    }
}
