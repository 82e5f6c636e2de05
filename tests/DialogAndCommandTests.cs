/*
 * Raises IDE commands through the shared development-environment fixture and drives the modal
 * dialogs they open. Drive and Answering run a command while a WinForms timer, ticking inside the
 * dialog's own message loop, finds the open form or message box and acts on it. Drive then
 * rethrows any failure once the command has returned. Reflection helpers reach the private fields
 * and methods of those dialogs. Each test writes its programs into a temp folder of its own, and
 * Dispose calls dbgStop, reopens the fixture's program in the workspace and deletes that folder,
 * so the next test starts from the fixture's program. Tests that change user settings or write
 * files beside the assembly restore or delete them in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using ActiproSoftware.UIStudio.Bar;
using Agilent.Vee.Ide;
using Agilent.Vee.Ide.Dialogs;
using Agilent.Vee.Ide.Dialogs.DefaultPreferenceUserControl;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.Ide.Utilities;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;
using Xunit;

namespace Agilent.Vee.Tests
{
    /// <summary>
    /// Membership in this xUnit collection is what lets the constructor receive the shared
    /// DevelopmentEnvironment fixture, and it keeps these tests from running in parallel with the
    /// collection's other classes, which act on the same engine and main form.
    /// </summary>
    [Collection("Development environment")]
    public class DialogAndCommandTests : IDisposable
    {
        /// <summary>
        /// Adds Public to the fixture's binding flags, so Get, Call and the drag-drop invoke find
        /// members by name whether they are public or reached through the fixture's own flags.
        /// </summary>
        private const System.Reflection.BindingFlags Flags = DevelopmentEnvironment.Flags | System.Reflection.BindingFlags.Public;
        private readonly DevelopmentEnvironment m_ide;
        private readonly string m_folder;

        public DialogAndCommandTests(DevelopmentEnvironment ide)
        {
            m_ide = ide;
            // xUnit builds a new instance for every test, so each test gets a fresh folder and
            // Dispose deletes exactly that one.
            m_folder = IdeTests.TempFolder();
        }

        public void Dispose()
        {
            // Runs first so that a test which failed while a program was running or paused does
            // not leave it so; reopening the fixture's program then replaces any program loaded
            // from m_folder before that folder is deleted.
            VeerunNativeMethods.dbgStop();
            VeerunNativeMethods.workspaceOpenFile(m_ide.Program);
            Directory.Delete(m_folder, true);
        }

        #region Helpers
        private static object Get(object target, string field)
        {
            // If the field was renamed, GetField returns null and this throws
            // NullReferenceException, which is the usual sign that a dialog's private field name
            // changed.
            return target.GetType().GetField(field, Flags).GetValue(target);
        }

        private static object Call(object target, string method, params object[] args)
        {
            // A missing method gives a NullReferenceException here, an overloaded name gives
            // AmbiguousMatchException, and an exception inside the method arrives wrapped in
            // TargetInvocationException.
            return target.GetType().GetMethod(method, Flags).Invoke(target, args);
        }

        private static void Click(object target, string button)
        {
            // The field must hold a ToolStripItem or a Button; any other control type fails with
            // InvalidCastException.
            object control = Get(target, button);
            if (control is ToolStripItem)
            {
                ((ToolStripItem)control).PerformClick();
            }
            else
            {
                ((Button)control).PerformClick();
            }
        }

        /// <summary>Runs the action while a timer calls tick, also in the loops of the modal forms it shows.</summary>
        private static void WithTimer(EventHandler tick, Action action)
        {
            // This is the WinForms timer, whose Tick runs on the UI thread from whatever message
            // loop is pumping, including the loop of a modal ShowDialog the action starts;
            // disposing it when the action returns stops the ticks.
            using (Timer timer = new Timer())
            {
                // Every 20 ms the tick looks again for the form, so a dialog is acted on shortly
                // after it shows.
                timer.Interval = 20;
                timer.Tick += tick;
                timer.Start();
                action();
            }
        }

        /// <summary>
        /// Runs the command, and once its modal form of type T shows, acts on it and closes it if
        /// the act left it open.
        /// </summary>
        private void Drive<T>(string command, Action<T> act) where T : Form
        {
            // Exceptions from act are captured rather than thrown, because a throw inside Tick
            // would unwind into the dialog's modal loop instead of reaching the test; Capture
            // keeps the original stack trace for the rethrow.
            ExceptionDispatchInfo failure = null;
            bool acted = false;
            WithTimer(delegate
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault();
                // The timer keeps ticking while act runs and after it, so acted makes act run
                // once; a form that is in OpenForms but not yet visible is skipped until a later
                // tick.
                if (acted || form == null || !form.Visible)
                {
                    return;
                }
                acted = true;
                try
                {
                    act(form);
                }
                catch (Exception e)
                {
                    failure = ExceptionDispatchInfo.Capture(e);
                }
                // Closing ends the modal loop so Raise can return; if act left the dialog open,
                // the command and the test would never finish.
                if (!form.IsDisposed && form.Visible)
                {
                    form.Close();
                }
            }, () => m_ide.Raise(command));
            // A dialog that never showed leaves acted false, and the command name becomes the
            // assertion message.
            Assert.True(acted, command);
            if (failure != null)
            {
                // Rethrown only after the command returned and the dialog closed, so an assertion
                // failing inside act fails the test with its own stack.
                failure.Throw();
            }
        }

        /// <summary>Runs an action, answering each message box it shows; returns how many showed.</summary>
        private static int Answering(DialogResult answer, Action action)
        {
            int answered = 0;
            WithTimer(delegate
            {
                // The message box form is matched by its type name, since it is looked up by that
                // string and not by a type this code references.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
                // Setting DialogResult on a modal form closes it; the None check keeps a box whose
                // answer is already set from being counted again on a later tick before it
                // disappears.
                if (box != null && box.DialogResult == DialogResult.None)
                {
                    answered++;
                    box.DialogResult = answer;
                }
            }, action);
            return answered;
        }

        /// <summary>A main menu of its own, built as a start builds it.</summary>
        private static ICommandBarManager NewMainMenu(string menu, out MenuGenerator generator, out BarManager barManager)
        {
            // The caller owns the returned BarManager and must dispose it, as the tests do with
            // using; this menu is separate from the IDE's main menu.
            barManager = new BarManager();
            barManager.DockableToolBars.Add(new CommandBarMenuBar());
            ICommandBarManager commandBarManager = new CommandBarManager(barManager);
            generator = new MenuGenerator(commandBarManager, new VeeObjectFactory());
            // The menu text is parsed and turned into main-menu items before the generator is
            // handed back, so callers can add further items through it.
            generator.AddMenuItemsToMainMenu(new MenuParser().Parse(new StringReader(menu)));
            return commandBarManager;
        }

        private static string LoadedProgram()
        {
            // Reads the engine's ANSI string for the root file's path, which the tests compare
            // with the path they opened or dropped.
            return Marshal.PtrToStringAnsi(VeerunNativeMethods.slnGetRootCarrierFileName());
        }

        private string WriteFile(string name, string text)
        {
            // Overwrites any file of that name; the file is removed with the folder in Dispose.
            string path = Path.Combine(m_folder, name);
            File.WriteAllText(path, text);
            return path;
        }
        #endregion

        [Fact]
        public void ActiveXAutomationReferencesBecomeTheProgramsReferences()
        {
            string scope = WriteFile("Scope.tlb", "type library");
            string dmm = WriteFile("Dmm.tlb", "type library");
            string scopeClsid, dmmClsid;
            // This first call serves only to learn the Scope library's CLSID for the program text;
            // its returned pointer is not used.
            VeerunNativeMethods.activeXAutomationBrowseDLL(IntPtr.Zero, scope, out scopeClsid);
            // The program holds one reference, to Scope by CLSID and path, so Scope should start
            // out checked and Dmm unchecked.
            string program = WriteFile("refs.prog", "main Main\nobject 1 Formula A\nreference Scope " + scopeClsid + " " + scope + "\n");
            Assert.True(VeerunNativeMethods.workspaceOpenFile(program));
            IntPtr scopeLib = VeerunNativeMethods.activeXAutomationBrowseDLL(IntPtr.Zero, scope, out scopeClsid);
            IntPtr dmmLib = VeerunNativeMethods.activeXAutomationBrowseDLL(IntPtr.Zero, dmm, out dmmClsid);

            Drive<ActiveXAutomationDialog>("Device.ActiveXAutomationReferences", dialog =>
            {
                // The engine's part: every registered library, then the program's references.
                IActiveXAutomationView view = dialog;
                // The test fills the view as the engine would: clear the list, add every library,
                // then check the program's references.
                view.ClearReferencesItem();
                view.AddReferenceItem("Scope", scope, "English", scopeClsid, scopeLib);
                // Added with no name, Dmm is listed by a leading space and its file name, which is
                // the text the next assertions expect.
                view.AddReferenceItem(null, dmm, "English", dmmClsid, dmmLib);
                view.SetReferenceCheckState(scopeClsid);
                view.SetReferenceCheckState("{00000000-0000-0000-0000-000000000000}");

                // Checked references sit in the selected list and the rest in the available one.
                ModernListViewControl lists = (ModernListViewControl)Get(dialog, "m_modernListViewControl");
                Assert.Equal(new[] { " Dmm.tlb" }, ((ListView)lists.AvailableItemsListView).Items.Cast<ListViewItem>().Select(i => i.Text));
                Assert.Equal(new[] { "Scope" }, ((ListView)lists.SelectedItemsListView).Items.Cast<ListViewItem>().Select(i => i.Text));

                // The user swaps Scope for Dmm and applies.
                lists.SelectedItemsListView.Items[0].Selected = true;
                // Removing Scope and then selecting only Dmm among the available items makes the
                // add button move just Dmm across.
                Click(lists, "m_removeItemsButton");
                foreach (ListViewItem item in lists.AvailableItemsListView.Items)
                {
                    item.Selected = item.Text == " Dmm.tlb";
                }
                Click(lists, "m_addItemsButton");
                Click(dialog, "m_okButton");
                // OK must close or hide the dialog; Drive would otherwise close it itself and the
                // check would not notice.
                Assert.True(dialog.IsDisposed || !dialog.Visible);
            });

            // Saves the program by sending the engine's save selector to the receiver the engine
            // finds for it, so the references written to the file can be read back.
            IntPtr save = VeerunNativeMethods.ocmsgGetSelector("save:");
            VeerunNativeMethods.ocmsgCallMethodWithParmsVoidReturningVoid(VeerunNativeMethods.ocmsgFindCmdTargetReceiverForSelector(save), save);
            string[] references = File.ReadAllLines(program).Where(l => l.StartsWith("reference ")).ToArray();
            // Only Dmm remains, written under the name Dmm even though its view item had no name.
            Assert.Equal(new[] { "reference Dmm " + dmmClsid + " " + dmm }, references);
        }

        [Fact]
        public void CustomMenusConvertedAndCreatedLoadIntoTheMainMenuAtTheNextStart()
        {
            // The menu files go into the folder of the assembly that holds AppControllerPro, which
            // is where the later LoadCustomMenus call is expected to find them.
            string bin = Path.GetDirectoryName(typeof(AppControllerPro).Assembly.Location);
            string lab = Path.Combine(bin, "DlgTestLab.mnu");
            string bad = Path.Combine(bin, "DlgTestBad.mnu");
            string mine = Path.Combine(bin, "DlgTestMine.xmnu");
            try
            {
                File.WriteAllText(lab, "\"&Scope\" Insert=\"MainMenu.Tools.ConvertToXMLMenu\" Exec=\"createProcess:\" Arg=\"scope\"\n");
                File.WriteAllText(bad, "\"&Lab\" {\n    \"&Scope\" Exec=\"help:\"\n");

                // Convert: the good file gets its .xmnu beside it, the one missing its closing brace fails.
                string log = null;
                Drive<CustomMenuConverter>("Tools.ConvertToXMLMenu", converter =>
                {
                    // The element type of the binding list is built from its generic argument
                    // through a constructor taking the path, so the test needs no reference to
                    // that type.
                    System.ComponentModel.IBindingList files = (System.ComponentModel.IBindingList)Get(converter, "m_imageFileList");
                    foreach (string file in new[] { lab, bad })
                    {
                        files.Add(Activator.CreateInstance(files.GetType().GetGenericArguments()[0], file));
                    }
                    // Called with true, as after files are added, so the run button reflects the
                    // two entries before it is clicked.
                    Call(converter, "UpdateButtons", true);
                    Click(converter, "m_runButton");
                    // The log is read inside act because the converter is closed once act returns.
                    log = ((RichTextBox)Get(converter, "m_logRichTextBox")).Text;
                });
                Assert.True(File.Exists(Path.ChangeExtension(lab, ".xmnu")));
                Assert.False(File.Exists(Path.ChangeExtension(bad, ".xmnu")));
                Assert.Contains("Conversion failed!", log);
                // Only the converted and the created .xmnu files should take part in the load
                // below.
                File.Delete(bad);

                // Create: a Scope item after the Custom Menu Creator item, the same one the converted file holds.
                Drive<CustomMenuCreator>("Tools.CustomMenuCreator", creator =>
                {
                    // Nodes[0] is the tree's root; the Tools menu is one of its children, and its
                    // first child is the Custom Menu Creator item.
                    TreeView tree = (TreeView)Get(creator, "m_CutomMenutreeView");
                    TreeNode tools = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "&Tools");
                    tree.SelectedNode = tools.Nodes[0];
                    // The added node becomes the tree's selection, which is how the next line gets
                    // hold of it.
                    Click(creator, "m_buttonAddMenu");
                    TreeNode item = tree.SelectedNode;
                    // Renaming goes through the label-edit handler directly, since no real label
                    // edit takes place.
                    Call(creator, "m_CutomMenutreeView_AfterLabelEdit", tree, new NodeLabelEditEventArgs(item, "&Scope"));
                    ((ComboBox)Get(creator, "m_comboBoxExecName")).Text = "createProcess";
                    ((TextBox)Get(creator, "m_textBoxExecArg")).Text = "scope";
                    // The tag status is updated before the document is built, so the exec name and
                    // argument typed above become part of the new node.
                    Call(creator, "UpdateMenuTreeTagStatus");
                    Call(creator, "CreateXmlDocument");
                    ((XmlDocument)Get(creator, "document")).Save(mine);
                });

                // The next start: both files load, the second Scope is reported in the General pane.
                MenuGenerator generator;
                BarManager barManager;
                // A Tools menu with the two items the converted and the created files refer to;
                // their Exec selectors do not matter to the check.
                ICommandBarManager commandBarManager = NewMainMenu(
                    "\"&Tools\" { \"&Custom Menu Creator...\" Exec=\"a:\" \"Con&vert To XML Menu...\" Exec=\"b:\" }", out generator, out barManager);
                using (barManager)
                {
                    OutputWindowPane general = (OutputWindowPane)((IOutputWindow)ServiceManager.Instance.GetService(typeof(SOutputWindow))).GetPane("General");
                    // Lines already in the pane are counted so that only what the load adds is
                    // searched.
                    int lines = general.Lines.Count;
                    // The private loader of the controller is run against the separate menu, as a
                    // start would run it.
                    Call(m_ide.Controller, "LoadCustomMenus", generator);

                    ICommandLinkPopupButton menu = (ICommandLinkPopupButton)commandBarManager.CommandBars["MainMenu"].CommandLinks["MainMenu.Tools"];
                    // The converted and the created Scope items have the same command name, so
                    // only one is inserted and the other is reported.
                    Assert.Equal(new[] { "Tools.CustomMenuCreator", "Tools.Scope", "Tools.ConvertToXMLMenu" },
                        menu.CommandLinks.Cast<ICommandLink>().Select(l => l.Command.FullName));
                    // Skipping one fewer than the earlier count also keeps the line that was last
                    // before the load; with an empty pane, Skip(-1) skips nothing.
                    string reported = string.Join("\n", general.Lines.Skip(lines - 1));
                    Assert.Contains("The menu item Scope in ", reported);
                    Assert.Contains("already exists and is skipped.", reported);
                }
            }
            finally
            {
                // File.Delete does nothing for a file that is not there, so deleting the already
                // removed bad file or an .xmnu that was never written does no harm.
                foreach (string file in new[] { lab, bad, Path.ChangeExtension(lab, ".xmnu"), Path.ChangeExtension(bad, ".xmnu"), mine })
                {
                    File.Delete(file);
                }
            }
        }

        [Fact]
        public void DefaultPreferencesSavedThroughTheEngineComeBackOnReset()
        {
            IUserSettings settings = (IUserSettings)ServiceManager.Instance.GetService(typeof(SUserSettings));
            // The current values are read, with defaults if absent, so the finally block can put
            // them back.
            bool saved = settings.Read(UserSettingSection.PreferenceSetting, "AutoLineRouting", true);
            int savedRate = settings.Read(UserSettingSection.PreferenceSetting, "DebugFlowRate", 5);
            try
            {
                Drive<DefaultPreferencesDialog>("File.DefaultPreferences", dialog =>
                {
                    // The engine's part: it fills the pages from its preferences.
                    dialog.AutoRouteLining = false;
                    dialog.DataflowRate = 11;
                    // Setting 11 reads back as 10, so the rate is held at a maximum of 10.
                    Assert.Equal(10, dialog.DataflowRate);
                    dialog.RealFormat = RealFormat.Standard;
                    dialog.SignificantDigit = 6;
                    dialog.FractionDigit = 3;
                    // Saving closes the dialog and writes the values to the user settings, as the
                    // next assertion checks.
                    Click(dialog, "m_saveButton");
                    Assert.False(dialog.Visible);
                });
                Assert.False(settings.Read(UserSettingSection.PreferenceSetting, "AutoLineRouting", true));

                Drive<DefaultPreferencesDialog>("File.DefaultPreferences", dialog =>
                {
                    dialog.DebugFeatures = true;
                    Assert.True(dialog.DebugFeatures);
                    dialog.AutoRouteLining = true;
                    // Reset brings back the saved values, so the auto-routing just set to true
                    // returns to the false saved by the first run.
                    Click(dialog, "m_resetButton");
                    Assert.False(dialog.AutoRouteLining);
                    // Under Standard the shared digit box shows the significant count, not the fractional one.
                    Assert.Equal("6", ((TextBox)Get(((NumberNode)Get(dialog, "m_numberNode")).TagControl, "m_significantDigitTextBox")).Text);
                    // Cancel keeps the second run's changes out of the settings.
                    Click(dialog, "m_cancelButton");
                });
            }
            finally
            {
                settings.Write(UserSettingSection.PreferenceSetting, "AutoLineRouting", saved);
                settings.Write(UserSettingSection.PreferenceSetting, "DebugFlowRate", savedRate);
            }
        }

        [Fact]
        public void RecentFilesWindowsAndControlsListsFillTheirMenus()
        {
            IUserSettings settings = (IUserSettings)ServiceManager.Instance.GetService(typeof(SUserSettings));
            // The stored list is kept as a string so the finally block can write it back
            // unchanged.
            string savedList = settings.Read(UserSettingSection.PropertiesSetting, "MruFiles", string.Empty);
            IMruFiles mruFiles = (IMruFiles)ServiceManager.Instance.GetService(typeof(SMruFiles));
            string first = WriteFile("First.prog", "main Main\nobject 1 Formula A\n");
            string gone = WriteFile("gone.prog", "main Main\n");
            try
            {
                // The engine's part: the files it opened.
                mruFiles.Add(gone);
                mruFiles.Add(first);
                // The latest addition stands first, and entries are stored in lower case.
                Assert.Equal(first.ToLowerInvariant(), mruFiles[0]);

                // The first recent-file entry opens the top of the list, which is the program just
                // added.
                m_ide.Raise("File.RecentFiles.Files.OpenFile1");
                Assert.Equal(first, LoadedProgram());

                // Kept at closing; at the next start a file gone since is left out.
                Call(mruFiles, "HandleApplicationClosing", null, EventArgs.Empty);
                File.Delete(gone);
                MenuGenerator generator;
                BarManager barManager;
                ICommandBarManager commandBarManager = NewMainMenu("\"&File\" { \"E&xit\" Exec=\"exit:\" }", out generator, out barManager);
                using (barManager)
                {
                    // A new MruFiles over the separate menu reads the list back; the deleted file
                    // is left out, so only one entry and one enabled command remain.
                    IMruFiles restarted = new MruFiles(commandBarManager, (IApplication)ServiceManager.Instance.GetService(typeof(SApplication)), settings);
                    Assert.Equal(new[] { first.ToLowerInvariant() }, restarted.ToArray());
                    Assert.StartsWith("&1 ", commandBarManager.Commands["File.RecentFiles.Files.OpenFile1"].Caption);
                    Assert.False(commandBarManager.Commands["File.RecentFiles.Files.OpenFile2"].Enabled);
                }

                // Recent windows: the engine lists its open window, the entry activates it.
                IMruWindowsInternal mruWindows = (IMruWindowsInternal)ServiceManager.Instance.GetService(typeof(SMruWindowsInternal));
                // The engine's active window is registered as window 0, which becomes the first
                // entry of the window list.
                mruWindows.Add(0, VeerunNativeMethods.slnGetActiveWindow());
                ICommand window = m_ide.CommandBarManager.Commands["Window.ActiveWindows.Windows.Window0"];
                Assert.Equal("&1 Main", window.Caption);
                m_ide.Raise(window.FullName);
                // Clears the window list so the entry does not outlast this test.
                mruWindows.RemoveAll();

                // Recent .NET controls: a control used again moves to the top instead of standing twice.
                IMruControls controls = (IMruControls)ServiceManager.Instance.GetService(typeof(SMruBuiltInDotNetControls));
                ICommandExpanderButton common = (ICommandExpanderButton)m_ide.CommandBarManager.Commands["WinFormsControls.Common.CommonControls"];
                // Button is added twice; the list stays free of duplicates with Button and
                // CheckBox once each.
                foreach (string control in new[] { "Button", "CheckBox", "Button" })
                {
                    controls.Add(control, "createEvo:", "System.Windows.Forms." + control, "System.Windows.Forms");
                }
                Assert.Equal(new[] { "Button", "CheckBox" }, common.CommandLinks.Cast<ICommandLink>().Select(l => l.Command.Caption));
                controls.RemoveAll();
                Assert.Empty(common.CommandLinks);
            }
            finally
            {
                mruFiles.Remove(first);
                settings.Write(UserSettingSection.PropertiesSetting, "MruFiles", savedList);
            }
        }

        [Fact]
        public void WindowLayoutSavesLoadsAndFallsBackFromABadFile()
        {
            ICommandBar align = m_ide.CommandBarManager.CommandBars["Align"];
            // Both layout files are written to the user's folder for this application.
            string folder = ((IUserSettingsInternal)ServiceManager.Instance.GetService(typeof(SUserSettings))).VeeUserFolderPath;
            string commandBarFile = Path.Combine(folder, "CommandBar.config");
            try
            {
                m_ide.Raise("Window.SaveUserWindowLayout");
                Assert.True(File.Exists(commandBarFile));
                Assert.True(File.Exists(Path.Combine(folder, "ToolWindow.config")));

                align.Visible = false;
                // Loading asks a question first; Yes lets it go ahead and bring the hidden Align
                // bar back.
                Answering(DialogResult.Yes, () => m_ide.Raise("Window.LoadUserWindowLayout"));
                Assert.True(align.Visible);

                // A saved layout without the main menu is reported and the default layout loaded.
                File.WriteAllText(commandBarFile, "<BarLayout><ToolBar Key=\"MainMenu\" Active=\"false\" /><ToolBar Key=\"Align\" Active=\"false\" /></BarLayout>");
                Answering(DialogResult.Yes, () => m_ide.Raise("Window.LoadUserWindowLayout"));
                BarManager barManager = ((MainForm)m_ide.MainForm).BarManager;
                Assert.True(barManager.MenuBar.Active);
                Assert.True(align.Visible);

                align.Visible = false;
                // Answering No to the reset question leaves the layout as it is, so Align stays
                // hidden; Yes shows it again.
                Answering(DialogResult.No, () => m_ide.Raise("Window.ResetWindowLayout"));
                Assert.False(align.Visible);
                Answering(DialogResult.Yes, () => m_ide.Raise("Window.ResetWindowLayout"));
                Assert.True(align.Visible);
            }
            finally
            {
                align.Visible = true;
                // The layout file written by this test is removed so later starts do not read it.
                File.Delete(commandBarFile);
            }
        }

        [Fact]
        public void ViewAndDebugCommandsFollowTheRunStateOfAProgramDroppedOnTheMainForm()
        {
            ICommandCollection commands = m_ide.CommandBarManager.Commands;
            MainForm mainForm = (MainForm)m_ide.MainForm;
            // A control's Visible reads false while its form is hidden, so the form is shown for
            // the status bar and toolbar checks to mean anything.
            mainForm.Show();
            try
            {
                ViewAndDebugCommands(commands, mainForm);
            }
            finally
            {
                mainForm.Hide();
            }
        }

        private void ViewAndDebugCommands(ICommandCollection commands, MainForm mainForm)
        {
            m_ide.Raise("View.StatusBar");
            Assert.False(mainForm.StatusBar.Visible);
            m_ide.Raise("View.StatusBar");
            Assert.True(mainForm.StatusBar.Visible);
            foreach (string toolbar in new[] { "Standard", "Debug", "Tools", "Align", "WatchWindow" })
            {
                // The command is named WatchWindow while the bar's key holds a space.
                ICommandBar bar = m_ide.CommandBarManager.CommandBars[toolbar == "WatchWindow" ? "Watch Window" : toolbar];
                m_ide.Raise("View.Toolbars." + toolbar);
                Assert.False(bar.Visible, toolbar);
                m_ide.Raise("View.Toolbars." + toolbar);
                Assert.True(bar.Visible, toolbar);
            }

            // Dropping two files opens neither; dropping one opens it.
            string program = WriteFile("dropped.prog", "main Main\nobject 1 Formula First\nobject 2 Formula Second\nobject 3 Formula Third\nobject 4 Formula Fourth\nbreakpoint 4\n");
            string other = WriteFile("other.prog", "main Main\n");
            // OnDragDrop is protected, so it is invoked through reflection with a file-drop data
            // object, as a drop on the form would deliver it.
            Action<string[]> drop = files => typeof(Control).GetMethod("OnDragDrop", Flags).Invoke(mainForm,
                new object[] { new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, DragDropEffects.Link, DragDropEffects.Link) });
            // A drop of two files shows one message box and opens neither, so the fixture's
            // program stays loaded.
            Assert.Equal(1, Answering(DialogResult.OK, () => drop(new[] { program, other })));
            Assert.Equal(Path.GetFullPath(m_ide.Program), LoadedProgram());
            drop(new[] { program });
            Assert.Equal(program, LoadedProgram());

            string[] debugCommands = { "Debug.RunResume", "Debug.Pause", "Debug.Stop", "Debug.StepInto", "Debug.StepOver", "Debug.StepOut" };
            // UpdateState is called before each Enabled read so the flags follow the current run
            // state rather than the last update.
            Func<bool[]> enabled = () => debugCommands.Select(name => { commands[name].UpdateState(); return commands[name].Enabled; }).ToArray();
            // Stopped: only Run/Resume, Step Into and Step Over are enabled.
            Assert.Equal(new[] { true, false, false, true, true, false }, enabled());
            // Step Out while stopped leaves the program stopped.
            m_ide.Raise("Debug.StepOut");
            Assert.True(VeerunNativeMethods.dbgGetRunStateIsStopped());

            m_ide.Raise("Debug.RunResume");
            // Running: only Pause and Stop are enabled.
            Assert.Equal(new[] { false, true, true, false, false, false }, enabled());
            m_ide.Raise("Debug.Pause");
            Assert.True(VeerunNativeMethods.dbgGetRunStateIsPaused());
            // Paused: every command except Pause is enabled.
            Assert.Equal(new[] { true, false, true, true, true, true }, enabled());
            m_ide.Raise("Debug.StepOver");
            Assert.True(VeerunNativeMethods.dbgGetRunStateIsPaused());
            m_ide.Raise("Debug.RunResume");
            // Gives the engine up to ten idle passes to run on from the step until it pauses again
            // at the breakpoint.
            for (int i = 0; i < 10 && VeerunNativeMethods.dbgGetRunStateIsRunning(); i++)
            {
                VeerunNativeMethods.workspaceOnIdle();
            }
            Assert.True(VeerunNativeMethods.dbgGetRunStateIsPaused());
            m_ide.Raise("Debug.Stop");
            Assert.True(VeerunNativeMethods.dbgGetRunStateIsStopped());
            Assert.Equal(new[] { true, false, false, true, true, false }, enabled());
        }
    }
}
