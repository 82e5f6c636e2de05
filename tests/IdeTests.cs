/*
 * Exercises the IDE's menu, settings and output-window code with xUnit facts: the text and XML
 * menu parsers turn menu descriptions into MenuItemInfo trees, MenuGenerator places those trees on
 * a command-bar main menu, UserSettings round-trips values through a user.config file, and the
 * OutputWindow service manages named panes. TempFolder and DeclareSettingsSections are also called
 * from StartTests, so that test shares their folder layout. Tests that touch files, an environment
 * variable or the ServiceManager singleton undo it in a finally block so later tests start from
 * the same state.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Schema;
using ActiproSoftware.UIStudio.Bar;
using Agilent.Vee.Ide;
using Agilent.Vee.Ide.Commands;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;
using Xunit;

namespace Agilent.Vee.Tests
{
    public class IdeTests
    {
        /// <summary>
        /// Wraps the text in a StringReader so each test can give its menu source inline, with no
        /// file.
        /// </summary>
        private static Collection<MenuItemInfo> ParseMenu(string text)
        {
            return new MenuParser().Parse(new StringReader(text));
        }

        /// <summary>
        /// Creates a fresh folder under the system temp path, named ide- followed by the 32 hex
        /// digits of a new Guid in N format; callers own it and delete it recursively in their
        /// finally blocks.
        /// </summary>
        internal static string TempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ide-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// The programs' configuration (start/App.config) declares the settings sections; under the
        /// test host the user file in the settings folder under home does.
        /// </summary>
        internal static void DeclareSettingsSections(string home, int flavor)
        {
            // Builds home\company\product\major-version from ProductInfo, so each flavor gets its
            // own folder; callers pass the same flavor they then give to UserSettings or to Run.
            string userFolder = Path.Combine(home, string.Format(@"{0}\{1}\{2}", ProductInfo.ShortCompanyName,
                ProductInfo.GetProductName(flavor), ProductInfo.MajorVersionString));
            Directory.CreateDirectory(userFolder);
            string sections = string.Empty;
            // Declares three sections in the userSettings group, each a ClientSettingsSection with
            // MachineToLocalUser, which allows the section to be defined at user level; the file
            // holds only these declarations and no values.
            foreach (string name in new string[] { "Agilent.Vee.Properties.Settings", "Agilent.Vee.DefaultPreference", "Agilent.Vee.Customization" })
            {
                sections += "<section name=\"" + name + "\" type=\"System.Configuration.ClientSettingsSection, System\" allowExeDefinition=\"MachineToLocalUser\" />";
            }
            File.WriteAllText(Path.Combine(userFolder, "user.config"),
                "<configuration><configSections><sectionGroup name=\"userSettings\" type=\"System.Configuration.UserSettingsGroup, System\">" +
                sections + "</sectionGroup></configSections></configuration>");
        }

        [Fact]
        public void MenuParserReadsMenusItemsAndShortcuts()
        {
            // The source format, as the assertions show: a quoted caption with an optional
            // backslash-a separated shortcut, then key=value attributes, the Command keyword or
            // Separator; braces hold a submenu, and doubled quotes inside a quoted value stand for
            // one quote.
            Collection<MenuItemInfo> items = ParseMenu(
                "# tools\n" +
                "\"&Tools\" {\n" +
                "    \"&Notepad\\aCtrl+Shift+N\" Exec=\"createProcess:\" Arg=\"notepad.exe\" VisibleWhen=notRunning Description=\"Opens \"\"Notepad\"\".\"\n" +
                "    Separator\n" +
                "    \"&Custom Menu Creator...\" Command\n" +
                "}\n" +
                "\"Formula\" Insert=\"MainMenu.Device.FunctionObjectBrowser\" Exec=\"createObjectByName:\" Arg=Formula\n");

            Assert.Equal(2, items.Count);
            MenuItemInfo tools = items[0];
            Assert.Equal("Tools", tools.Name);
            // A menu that only holds children has no Exec, so its selector stays null.
            Assert.Null(tools.ExecSel);
            Assert.Equal(3, tools.ChildItems.Count);
            MenuItemInfo notepad = tools.ChildItems[0];
            // Text keeps the ampersand mnemonic but drops the shortcut part, which is parsed into
            // a combination of Keys flags.
            Assert.Equal("&Notepad", notepad.Text);
            Assert.Equal(Keys.Control | Keys.Shift | Keys.N, notepad.Shortcut);
            Assert.Equal("createProcess:", notepad.ExecSel);
            Assert.Equal("notepad.exe", notepad.ExecArg1);
            Assert.Equal("notRunning", notepad.VisibleWhenSel);
            Assert.Equal("Opens \"Notepad\".", notepad.Description);
            Assert.True(tools.ChildItems[1].IsSeparator);
            Assert.True(tools.ChildItems[2].IsCommandLink);
            // Name is the caption with the ampersand, spaces and dots dropped: &Custom Menu
            // Creator... becomes CustomMenuCreator.
            Assert.Equal("CustomMenuCreator", tools.ChildItems[2].Name);

            // A top-level item with Insert= keeps the dotted path of where it goes, and an Exec of
            // createObjectByName: marks it as an object-creation item.
            Assert.Equal("MainMenu.Device.FunctionObjectBrowser", items[1].InsertionPoint);
            Assert.True(items[1].IsCreateObjectByName);
        }

        [Fact]
        public void MenuParserRejectsFaultyItemsNamingWhere()
        {
            // The message must name a position; (2, 4) points into the second input line, whose
            // item has neither Command nor Exec.
            MenuParseException noAction = Assert.Throws<MenuParseException>(() => ParseMenu("\"&File\" {\n  \"&Open\"\n}"));
            Assert.Contains("(2, 4)", noAction.Message);
            // Two items with the same caption in one menu are refused.
            Assert.Throws<MenuParseException>(() => ParseMenu("\"&File\" { \"&Open\" Command \"&Open\" Command }"));
            // A submenu left without its closing brace is refused.
            Assert.Throws<MenuParseException>(() => ParseMenu("\"&File\" { \"&Open\" Command"));
            // A caption without its closing quote is refused.
            Assert.Throws<MenuParseException>(() => ParseMenu("\"&File { }"));
            // An unknown key name in a shortcut raises the separate shortcut exception type, not
            // MenuParseException.
            Assert.Throws<MenuKbdShortcutParseException>(() => ParseMenu("\"&Open\\aCtrl+Foo\" Exec=open:"));
        }

        [Fact]
        public void XmlMenuParserReadsItemsWithTheirInsertionPoints()
        {
            // The XML parser reads a FileInfo, so the menu is written to a temp file that the
            // finally block removes.
            string folder = TempFolder();
            try
            {
                FileInfo file = new FileInfo(Path.Combine(folder, "Lab.xmnu"));
                // The outer Device element only gives the location: its Lab Tools child comes back
                // as a top-level item, and Device itself is not among the results.
                File.WriteAllText(file.FullName,
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
                    "<MainMenu xmlns=\"urn:Agilent.Vee.Schemas.CustomMenu\">\n" +
                    "  <MenuItem name=\"Device\">\n" +
                    "    <MenuItem name=\"Lab Tools\" shortcut=\"L\" InsertionBefore=\"Function &amp; Object Browser\">\n" +
                    "      <MenuItem name=\"Scope\"><Exec name=\"createProcess\" arg=\"scope.exe\" /></MenuItem>\n" +
                    "      <Separator />\n" +
                    "      <MenuItem name=\"Formula\"><Exec name=\"createObjectByName\"><Arg>Formula</Arg></Exec></MenuItem>\n" +
                    "    </MenuItem>\n" +
                    "  </MenuItem>\n" +
                    "  <MenuItem name=\"Help Desk\"><VisibleWhen>notRunning</VisibleWhen><Description>Calls help.</Description><Exec name=\"help\" arg=\"desk.chm\" /></MenuItem>\n" +
                    "</MainMenu>\n");

                Collection<MenuItemInfo> items = new XMLMenuParser().Parse(file);

                Assert.Equal(2, items.Count);
                MenuItemInfo lab = items[0];
                // The shortcut attribute L is turned into the ampersand mnemonic before the L of
                // Lab.
                Assert.Equal("&Lab Tools", lab.Text);
                // Function &amp; Object Browser is reduced to FunctionObjectBrowser, with spaces
                // and the ampersand dropped, under the path MainMenu.Device.
                Assert.Equal("MainMenu.Device.FunctionObjectBrowser", lab.InsertionPoint);
                Assert.Equal(3, lab.ChildItems.Count);
                // The Exec name attribute gains a trailing colon to form the selector; the
                // argument may be an arg attribute or, as the Formula item shows, an Arg child
                // element.
                Assert.Equal("createProcess:", lab.ChildItems[0].ExecSel);
                Assert.Equal("scope.exe", lab.ChildItems[0].ExecArg1);
                Assert.True(lab.ChildItems[1].IsSeparator);
                Assert.Equal("Formula", lab.ChildItems[2].ExecArg1);
                Assert.Equal("help:", items[1].ExecSel);
                Assert.Equal("notRunning", items[1].VisibleWhenSel);
                // An item with no InsertionBefore attribute has no insertion point.
                Assert.Null(items[1].InsertionPoint);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void XmlMenuParserRejectsAFileTheSchemaDoesNotAllow()
        {
            string folder = TempFolder();
            try
            {
                FileInfo file = new FileInfo(Path.Combine(folder, "Bad.xmnu"));
                File.WriteAllText(file.FullName,
                    "<MainMenu xmlns=\"urn:Agilent.Vee.Schemas.CustomMenu\"><MenuItem><Exec name=\"help\" /></MenuItem></MainMenu>");

                // ThrowsAny also accepts subclasses such as XmlSchemaValidationException.
                Assert.ThrowsAny<XmlSchemaException>(() => new XMLMenuParser().Parse(file));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void MenuGeneratorBuildsTheMainMenuAndInsertsCustomItems()
        {
            // The BarManager is disposed by the using block; the menu bar added to it is the one
            // the test later reaches as the MainMenu command bar.
            using (BarManager barManager = new BarManager())
            {
                barManager.DockableToolBars.Add(new CommandBarMenuBar());
                ICommandBarManager commandBarManager = new CommandBarManager(barManager);
                int created = 0;
                // Registers File.New beforehand with a counting delegate; the Command keyword on
                // the New item links to this existing command, which RaiseCommand checks below.
                commandBarManager.Commands.AddButtonCommand("File", "New", null, delegate { created++; });
                MenuGenerator generator = new MenuGenerator(commandBarManager, new VeeObjectFactory());

                generator.AddMenuItemsToMainMenu(ParseMenu(
                    "\"&File\" { \"&New\" Command Separator \"E&xit\" Exec=\"exit:\" }\n\"&Help\" { \"&About\" Exec=\"about:\" }"));
                // Inserting at MainMenu.File.Exit places Merge just before Exit, giving New,
                // Merge, Exit; Exit still begins the group the separator opened, so Merge sits
                // above the separator.
                generator.AddMenuItemsToMainMenu(ParseMenu("\"&Merge\" Insert=\"MainMenu.File.Exit\" Exec=\"merge:\""));

                // Command links are keyed by their dotted path, while commands go by names without
                // the MainMenu prefix, such as File.Merge.
                ICommandLinkPopupButton file = (ICommandLinkPopupButton)commandBarManager.CommandBars["MainMenu"].CommandLinks["MainMenu.File"];
                Assert.Equal(new string[] { "File.New", "File.Merge", "File.Exit" },
                    new string[] { file.CommandLinks[0].Command.FullName, file.CommandLinks[1].Command.FullName, file.CommandLinks[2].Command.FullName });
                Assert.Equal("&New", file.CommandLinks[0].Command.Caption);
                Assert.True(file.CommandLinks[2].BeginGroup);
                // An Exec item becomes a RoutedObjcCommand that carries the selector text
                // unchanged.
                RoutedObjcCommand merge = Assert.IsType<RoutedObjcCommand>(commandBarManager.Commands["File.Merge"]);
                Assert.Equal("merge:", merge.ExecuteSelectorName);

                commandBarManager.RaiseCommand("File.New");
                Assert.Equal(1, created);

                // A custom item that names a menu the main menu lacks is refused.
                Assert.Throws<ArgumentException>(() =>
                    generator.AddMenuItemsToMainMenu(ParseMenu("\"X\" Insert=\"MainMenu.Nothing.Exit\" Exec=\"x:\"")));
            }
        }

        [Fact]
        public void UserSettingsKeepAWrittenSettingAcrossARestart()
        {
            // The old XDG_CONFIG_HOME is kept so finally can restore it, since environment
            // variables are process-wide and other tests would otherwise see the deleted folder.
            string home = TempFolder();
            string savedConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            try
            {
                // Runs before any UserSettings is built, so the user.config it finds already
                // declares the three sections.
                DeclareSettingsSections(home, Flavor.VeeClassic);

                IUserSettings settings = new UserSettings(Flavor.VeeClassic);
                settings.Write(UserSettingSection.PropertiesSetting, "AppWindowBounds", new Rectangle(10, 20, 300, 200));
                settings.Write(UserSettingSection.PropertiesSetting, "AppWindowState", FormWindowState.Maximized);
                // Save persists the values; the second instance, built afterwards, acts as a
                // restart and reads them back from the file.
                settings.Save();

                IUserSettings restarted = new UserSettings(Flavor.VeeClassic);
                Assert.Equal(new Rectangle(10, 20, 300, 200), restarted.Read(UserSettingSection.PropertiesSetting, "AppWindowBounds", Rectangle.Empty));
                Assert.Equal(FormWindowState.Maximized, restarted.Read<FormWindowState>(UserSettingSection.PropertiesSetting, "AppWindowState"));
                // A key never written returns the supplied default, true here.
                Assert.True(restarted.Read(UserSettingSection.PropertiesSetting, "AppStatusBarVisible", true));
                // The overload without a default throws ArgumentException for the same missing
                // key, so callers must pass a default unless the key was written.
                Assert.Throws<ArgumentException>(() => restarted.Read<bool>(UserSettingSection.PropertiesSetting, "AppStatusBarVisible"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", savedConfigHome);
                Directory.Delete(home, true);
            }
        }

        [Fact]
        public void OutputWindowWritesToPanesAndKeepsItsBuiltInPanes()
        {
            // The General pane is made non-removable before registration, which the removal check
            // below relies on.
            OutputWindow outputWindow = new OutputWindow();
            ((OutputWindowPane)outputWindow.CreatePane(OutputWindowPaneName.General)).Removable = false;
            // Registers on the process-wide ServiceManager; finally removes it so other tests
            // don't get this instance.
            ServiceManager.Instance.AddService(typeof(SOutputWindow), outputWindow);
            try
            {
                IOutputWindow service = (IOutputWindow)ServiceManager.Instance.GetService(typeof(SOutputWindow));
                // The name is trimmed: the pane created as " Build " is found as Build, and
                // creating Build again counts as a duplicate.
                IOutputWindowPane build = service.CreatePane(" Build ");
                build.WriteLine("compiled");
                build.Write("linked ");
                build.WriteLine("ok");
                service.GetPane(OutputWindowPaneName.General).WriteLine("started");

                // Write appends to the current line and WriteLine ends it, so the three calls give
                // compiled and linked ok, plus an empty last line opened by the final WriteLine.
                Assert.Equal(new string[] { "compiled", "linked ok", "" }, ((OutputWindowPane)service.GetPane("Build")).Lines.ToArray());
                Assert.Same(service.GetPane(OutputWindowPaneName.General), service.ActivePane);
                Assert.Throws<ArgumentException>(() => service.CreatePane("Build"));
                Assert.Throws<OutputWindowPaneRemovalException>(() => service.RemovePane(OutputWindowPaneName.General));

                // Showing Build and then removing it leaves General as the active pane again, and
                // the removed name can no longer be looked up.
                service.ShowPane("Build");
                service.RemovePane("Build");
                Assert.Same(service.GetPane(OutputWindowPaneName.General), service.ActivePane);
                Assert.Throws<ArgumentException>(() => service.GetPane("Build"));
            }
            finally
            {
                ServiceManager.Instance.RemoveService(typeof(SOutputWindow));
            }
        }
    }
}
