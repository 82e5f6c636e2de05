/*
 * Drives the tool windows of the development environment against example.prog, using one
 * DevelopmentEnvironment shared by the xunit collection. Each test opens the program with
 * OpenProgram, which returns the startup project's code model. In finally it calls CloseProgram,
 * so the next test starts with no program open. Engine-side changes a test makes, such as a new
 * display or an edited breakpoint, are reversed in finally too. Field and Invoke reach non-public
 * members by reflection, Node walks tree paths, and WithDialog answers modal dialogs from
 * Application.Idle.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Agilent.Vee.Ide;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.Ide.ToolWindows;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.ObjectProperties;
using Agilent.Vee.Services;
using Agilent.Vee.UIControls;
using Agilent.Vee.VeerunInterop;
using Xunit;

namespace Agilent.Vee.Tests
{
    /// <summary>
    /// The program windows of the development environment, each opened from its command and
    /// showing example.prog. Where the engine hands data to a window, the test does it as the
    /// engine would.
    /// </summary>
    [Collection("Development environment")]
    public class ProgramWindowsTests
    {
        /// <summary>
        /// Supplied by xunit from the collection fixture. The same instance serves every test here,
        /// so any state one test leaves behind carries over to the next.
        /// </summary>
        private readonly DevelopmentEnvironment m_ide;

        public ProgramWindowsTests(DevelopmentEnvironment ide)
        {
            m_ide = ide;
        }

        /// <summary>
        /// Looked up from the service manager on each use and cast to the concrete WindowManager,
        /// which gives the presenters and the tool window table.
        /// </summary>
        private static WindowManager WindowManager
        {
            get { return (WindowManager)ServiceManager.Instance.GetService(typeof(SWindowManager)); }
        }

        /// <summary>The engine has read the program: it tells the application, which opens the solution.</summary>
        private static ICodeModel OpenProgram()
        {
            // Opening is raised before opened; only after both does the solution have a startup
            // project to give the code model.
            IApplicationInternal application = (IApplicationInternal)ServiceManager.Instance.GetService(typeof(SApplication));
            application.RaiseSolutionOpeningEvent();
            application.RaiseSolutionOpenedEvent();
            return ((IApplication)application).Solution.StartupProject.CodeModel;
        }

        /// <summary>The engine closes the program again, and the windows it opened are hidden.</summary>
        private void CloseProgram(params Guid[] toolWindows)
        {
            // Each named tool window is closed first, before the main form is hidden and the
            // closing and closed events are raised.
            foreach (Guid id in toolWindows)
            {
                WindowManager.ToolWindows[id].Close();
            }
            m_ide.MainForm.Hide();
            IApplicationInternal application = (IApplicationInternal)ServiceManager.Instance.GetService(typeof(SApplication));
            application.RaiseSolutionClosingEvent();
            application.RaiseSolutionClosedEvent();
        }

        private static object Field(object target, string name)
        {
            // GetField with NonPublic and Instance finds fields declared on the object's own
            // runtime type, so private fields of a base class are out of reach. A wrong name
            // yields null, and the GetValue call then throws.
            return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        private static void Invoke(object target, string method, params object[] args)
        {
            // The same lookup for methods also finds protected methods inherited from framework
            // classes, such as OnDropDown or OnMouseDoubleClick. The args array is passed through
            // as the call's arguments.
            target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        /// <summary>
        /// Each text is looked for among the children of the node the previous text found, starting
        /// at the given collection. The assertion carries the missing text as its message, and the
        /// last node found is returned.
        /// </summary>
        private static TreeNode Node(TreeNodeCollection nodes, params string[] path)
        {
            TreeNode node = null;
            foreach (string text in path)
            {
                node = nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == text);
                Assert.True(node != null, text);
                nodes = node.Nodes;
            }
            return node;
        }

        /// <summary>Runs the action; the first modal dialog it opens is handed to the handler, which closes it.</summary>
        private static void WithDialog(Action action, Action<Form> handle)
        {
            // The handler runs when the message loop goes idle, which happens inside the loop of
            // the modal dialog the action opens. It takes the first open modal form and detaches
            // itself before handing the form on, so it acts once. The finally detaches it again in
            // case no dialog appeared.
            EventHandler idle = null;
            idle = delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dialog != null)
                {
                    Application.Idle -= idle;
                    handle(dialog);
                }
            };
            Application.Idle += idle;
            try
            {
                action();
            }
            finally
            {
                Application.Idle -= idle;
            }
        }

        private static IntPtr Handle(IVeeObject veeObject)
        {
            // The engine's pointer for the object, the form in which the native calls and the
            // selection take objects.
            return ((IVeeObjectInternal)veeObject).NPortDevicePtr;
        }

        [Fact]
        public void ProgramExplorerShowsTheProgramAndActsOnTheSelectedNode()
        {
            ICodeModel codeModel = OpenProgram();
            try
            {
                // The engine reports the libraries the program imports.
                IProgramExplorerInternal programExplorer = (IProgramExplorerInternal)ServiceManager.Instance.GetService(typeof(SProgramExplorerInternal));
                // For each of the three library kinds, the engine's first library of that kind is
                // reported to the code model. The program explorer is then told about the library
                // now last in ImportedLibraries.
                foreach (int kind in new int[] { VeeConstants.def_USER_FUNC_EXTERNAL, VeeConstants.def_USER_FUNC_RPC, VeeConstants.def_USER_FUNC_DLL })
                {
                    IntPtr libraries = VeerunNativeMethods.rootCtxGetLibrariesOfType(kind);
                    ((ICodeModelInternal)codeModel).RaiseLibraryLoadedEvent(VeerunNativeMethods.collectionGetItemAtIndex(libraries, 0), kind);
                    programExplorer.RaiseLibraryLoadedEvent(codeModel.ImportedLibraries.Last());
                }

                m_ide.Raise("View.ProgramExplorerWindow");
                ProgramExplorerPresenter presenter = (ProgramExplorerPresenter)WindowManager.GetPresenter(ToolWindowId.ProgramExplorerWindow);
                TreeNodeCollection tree = presenter.TreeView.Nodes;
                // Node asserts every step of each path, so these lines check the tree layout by
                // themselves; the returned nodes are not used.
                Node(tree, "example.prog", "Main", "Local Variables", "count");
                Node(tree, "example.prog", "Local User Functions", "Scale", "Local Variables", "factor");
                Node(tree, "example.prog", "Local User Functions", "Private User Functions", "Offset");
                Node(tree, "example.prog", "Local User Functions", "Event Handlers", "OkButton_Click");
                Node(tree, "example.prog", "Imported User Functions", "shared", "Clamp");
                Node(tree, "example.prog", "Compiled User Functions", "mathlib", "Mean");
                Node(tree, "example.prog", "Remote User Functions", "station", "Measure");
                Node(tree, "example.prog", "Globals", "gain");

                // Properties of the selected user function go to the Properties window.
                TreeNode scale = Node(tree, "example.prog", "Local User Functions", "Scale");
                // The node is selected first, so that it is the one the context menu's Properties
                // command acts on.
                presenter.TreeView.SelectedNode = (ProgramExplorerTreeNode)scale;
                ContextMenuRetriever.GetContextMenu(ContextMenuNameCollection.UserFunctionContextMenuText);
                m_ide.Raise(ContextMenuNameCollection.UserFunctionContextMenuText + ".Properties");
                PropertyGrid grid = WindowManager.ToolWindows[ToolWindowId.PropertiesWindow].ChildControl.Controls.OfType<PropertyGrid>().Single();
                // The grid's object is read through TypeDescriptor by the property's display name.
                Assert.Equal("Scale", TypeDescriptor.GetProperties(grid.SelectedObject)["Title"].GetValue(grid.SelectedObject));

                // Renaming it to an empty name leaves its name.
                Invoke(presenter.TreeView, "OnAfterLabelEdit", new NodeLabelEditEventArgs(scale, ""));
                // The check is made on the code model's functions, not on the tree node's text.
                Assert.Contains("Scale", codeModel.LocalUserFunctionLibrary.Functions.Select(f => f.Name));

                // The engine deletes every local user function, then adds one again.
                IUserFunctionLibraryInternal local = (IUserFunctionLibraryInternal)codeModel.LocalUserFunctionLibrary;
                // The engine handles are kept in an array, so that after every function has been
                // deleted the first one can be added back.
                IntPtr[] functions = codeModel.LocalUserFunctionLibrary.Functions.Select(f => ((IVeeObjectInternal)f).NPortDevicePtr).ToArray();
                foreach (IntPtr function in functions)
                {
                    local.RaiseLocalUserFunctionDeletedEvent(function);
                }
                // With no local functions left, the group node itself is gone; adding one function
                // back restores it with exactly one child.
                Assert.DoesNotContain("Local User Functions", Node(tree, "example.prog").Nodes.Cast<TreeNode>().Select(n => n.Text));
                local.RaiseLocalUserFunctionAddedEvent(functions[0]);
                Assert.Single(Node(tree, "example.prog", "Local User Functions").Nodes);
            }
            finally
            {
                CloseProgram(ToolWindowId.PropertiesWindow);
            }
        }

        [Fact]
        public void PropertiesWindowShowsTheSelectedObject()
        {
            ICodeModel codeModel = OpenProgram();
            try
            {
                m_ide.Raise("View.PropertiesWindow");
                Control control = WindowManager.ToolWindows[ToolWindowId.PropertiesWindow].ChildControl;
                // Single asserts that the window holds exactly one combo box and one grid.
                ComboBox combo = control.Controls.OfType<ComboBox>().Single();
                PropertyGrid grid = control.Controls.OfType<PropertyGrid>().Single();
                // The drop-down offers the objects of the active window.
                Invoke(combo, "OnDropDown", EventArgs.Empty);
                // The placeholder comes first, then the active window's own name, then each of its
                // objects prefixed with that name and a slash, in this order.
                Assert.Equal(new string[] { "(No object selected)", "Main", "Main/Display", "Main/OkButton", "Main/Scale", "Main/Scale reading" },
                    combo.Items.Cast<object>().Select(i => i.ToString()));

                // The engine selects the object the user clicks and tells the selection service.
                ITrackSelectionInternal selection = (ITrackSelectionInternal)ServiceManager.Instance.GetService(typeof(STrackSelection));
                // The selection is made in the engine; the window learns of it only through the
                // event raised after it.
                VeerunNativeMethods.ctxAddSelection(selection.ActiveWindowClientView, Handle(codeModel.Main.VeeObjects.First(o => o.Title == "Display")));
                selection.RaiseSelectionChangedEvent(SelectionType.VeeView);
                PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(grid.SelectedObject);
                Assert.Equal("Main/Display", combo.Text);
                // Values are read by their display names, and the colour is compared as text
                // through the property's converter.
                Assert.Equal("AlphaNumeric", properties["Type"].GetValue(grid.SelectedObject));
                Assert.Equal("Yellow", properties["Background Color"].Converter.ConvertToString(properties["Background Color"].GetValue(grid.SelectedObject)));

                // With nothing selected the window says so.
                VeerunNativeMethods.ctxUnselectAll(selection.ActiveWindowClientView);
                selection.RaiseSelectionChangedEvent(SelectionType.VeeView);
                // After the engine unselects everything and the event is raised, the grid holds no
                // object and the combo shows its placeholder again.
                Assert.Empty(grid.SelectedObjects);
                Assert.Equal("(No object selected)", combo.Text);
            }
            finally
            {
                CloseProgram(ToolWindowId.PropertiesWindow);
            }
        }

        [Fact]
        public void TracesOfAnXyDisplayOpenFromThePropertiesWindowAndChangeTheEnginesTrace()
        {
            // The engine places an XY display with two traces in the open window.
            IntPtr createObject = VeerunNativeMethods.ocmsgGetSelector("createObject:");
            // The createObject: selector is sent, with the description text as it stands, to the
            // receiver the engine finds for it. This happens before OpenProgram, so Plot is among
            // Main's objects when the code model is read.
            VeerunNativeMethods.ocmsgCallMethodWithParmsStringReturningVoid(VeerunNativeMethods.ocmsgFindCmdTargetReceiverForSelector(createObject), createObject,
                "object 90 XY_Trace Plot\nxydisplay 90 2 cartesian\ntrace 90 Volts 0 2 12 0\ntrace 90 Amps 1 3 12 1");
            ICodeModel codeModel = OpenProgram();
            try
            {
                m_ide.Raise("View.PropertiesWindow");
                PropertyGrid grid = WindowManager.ToolWindows[ToolWindowId.PropertiesWindow].ChildControl.Controls.OfType<PropertyGrid>().Single();
                IntPtr display = Handle(codeModel.Main.VeeObjects.First(o => o.Title == "Plot"));
                ITrackSelectionInternal selection = (ITrackSelectionInternal)ServiceManager.Instance.GetService(typeof(STrackSelection));
                VeerunNativeMethods.ctxAddSelection(selection.ActiveWindowClientView, display);
                selection.RaiseSelectionChangedEvent(SelectionType.VeeView);
                PropertyDescriptor traces = TypeDescriptor.GetProperties(grid.SelectedObject)["Traces"];
                // The Traces property shows a summary text through its converter rather than the
                // trace values.
                Assert.Equal("X, Y Traces Properties", traces.Converter.ConvertToString(traces.GetValue(grid.SelectedObject)));

                // As the grid's button does: the editor on the display; the second trace renamed, coloured and dotted.
                UITypeEditor editor = (UITypeEditor)traces.GetEditor(typeof(UITypeEditor));
                // EditValue with no context or provider opens the editor's modal dialog, which
                // WithDialog answers, and whatever it returns is written back with SetValue. In
                // the dialog the second trace is chosen, renamed, given colour index 4 and line
                // type entry 3, and the accept button is clicked.
                WithDialog(() => traces.SetValue(grid.SelectedObject, editor.EditValue(null, null, traces.GetValue(grid.SelectedObject))), dialog =>
                {
                    EnginePartsTests.Find<ListBox>(dialog).SelectedIndex = 1;
                    EnginePartsTests.Find<TextBox>(dialog).Text = "Current";
                    EnginePartsTests.Find<DotNetVeeColorComboBox>(dialog).SelectedColorIndex = 4;
                    EnginePartsTests.Find<DotNetXyLineTypeComboBox>(dialog).SelectedIndex = 3;
                    ((Button)dialog.AcceptButton).PerformClick();
                });
                // The results are read back from the engine's traces, not from the grid. Index 1
                // must carry the new name, colour and LINE_DOT, while index 0 keeps its name and a
                // solid line.
                IntPtr volts = VeerunNativeMethods.xyDisplayGetTraceAt(display, 0), amps = VeerunNativeMethods.xyDisplayGetTraceAt(display, 1);
                Assert.Equal("Current", Marshal.PtrToStringAnsi(VeerunNativeMethods.xyTraceGetName(amps)));
                Assert.Equal(4, VeerunNativeMethods.xyTraceGetColorIndex(amps));
                Assert.Equal((int)XyLineTypeEnum.LINE_DOT, VeerunNativeMethods.xyTraceGetLineType(amps));
                Assert.Equal("Volts", Marshal.PtrToStringAnsi(VeerunNativeMethods.xyTraceGetName(volts)));
                Assert.Equal((int)XyLineTypeEnum.LINE_SOLID, VeerunNativeMethods.xyTraceGetLineType(volts));
            }
            finally
            {
                // Edit.Undo is raised before the program closes, to take back the last change in
                // the engine.
                m_ide.Raise("Edit.Undo");
                CloseProgram(ToolWindowId.PropertiesWindow);
            }
        }

        [Fact]
        public void WatchWindowsShowTheVariablesAndAddEditAndDeleteEntries()
        {
            OpenProgram();
            try
            {
                // Each watch window opens through its own View.WatchWindow command; all four are
                // open before their controls are looked up.
                foreach (string command in new string[] { "Global", "Local", "Terminal", "Variable" })
                {
                    m_ide.Raise("View.WatchWindow." + command);
                }
                VeeTreeGridView globals = (VeeTreeGridView)WindowManager.ToolWindows[ToolWindowId.GlobalWatchWindow].ChildControl;
                VeeTreeGridView locals = (VeeTreeGridView)WindowManager.ToolWindows[ToolWindowId.LocalWatchWindow].ChildControl;
                VeeTreeGridView terminals = (VeeTreeGridView)WindowManager.ToolWindows[ToolWindowId.TerminalWatchWindow].ChildControl;
                VeeTreeGridView variables = (VeeTreeGridView)WindowManager.ToolWindows[ToolWindowId.VariableWatchWindow].ChildControl;
                // The engine fills the windows: the program's globals, Main's local, a watched
                // terminal of Main's formula, and the program's watch entry.
                WatchWindowInternal watch = WatchWindowPresenter.WatchWindowService;
                // A parent of IntPtr.Zero adds a top-level entry. The texts are the name, the
                // value and the type name as the window shows them.
                watch.AddToTreeGridView(WatchWindowType.Global, IntPtr.Zero, "label", "Reading", "Text", false);
                watch.AddToTreeGridView(WatchWindowType.Global, IntPtr.Zero, "gain", "1.5", "Real64", false);
                watch.AddToTreeGridView(WatchWindowType.Local, IntPtr.Zero, "count", "0", "Int32", false);
                // A container entry returns its handle, which is then passed as the parent of the
                // terminal entry inside it.
                IntPtr formula = watch.AddContainerToTreeGridView(WatchWindowType.Terminal, IntPtr.Zero, "Scale reading", "", "", true, (int)NodeDataContainerType.Scope, (int)IconType.NodeNormal);
                watch.AddToTreeGridView(WatchWindowType.Terminal, formula, "reading", "2.5", "Real64", false);
                // A node looked up again, as each refresh does, is handed over under the handle it was added with.
                Assert.Equal(formula, watch.GetOptionalRootNodeNamed(WatchWindowType.Terminal, "Scale reading"));
                watch.AddToTreeGridView(WatchWindowType.Variable, IntPtr.Zero, "gain", "1.5", "Real64", false);
                // The globals come out as gain, then label, although label was added first.
                Assert.Equal(new string[] { "gain", "label" }, globals.VeeTreeView.Nodes.Cast<TreeNode>().Select(n => n.Name));
                Assert.Equal("count", locals.VeeTreeView.Nodes[0].Name);

                // Locate on the terminal shows its object.
                terminals.VeeTreeView.SelectNode((VeeTreeNode)terminals.VeeTreeView.Nodes[0].Nodes[0]);
                // Locate is found by its text. Its effect is checked on the engine's selection,
                // which is then cleared so that later steps start with nothing selected.
                terminals.VeeTreeView.ContextMenu.MenuItems.Cast<MenuItem>().First(i => i.Text == "Locate").PerformClick();
                ITrackSelection selection = (ITrackSelection)ServiceManager.Instance.GetService(typeof(STrackSelection));
                Assert.Equal("Main/Scale reading", selection.GetSelectedItems(SelectionType.VeeView).Single().VeeView.FullName);
                VeerunNativeMethods.ctxUnselectAll(((ITrackSelectionInternal)selection).ActiveWindowClientView);

                // Add Watch on the selected global adds it to the program's watch entries.
                globals.VeeTreeView.SelectNode((VeeTreeNode)globals.VeeTreeView.Nodes[1]);
                // With gain before label in the tree, Nodes[1] is label, and the last menu item is
                // taken as Add Watch.
                globals.VeeTreeView.ContextMenu.MenuItems.Cast<MenuItem>().Last().PerformClick();
                Assert.Contains("watch label", SavedProgram());
                // The engine shows the new entry.
                watch.AddToTreeGridView(WatchWindowType.Variable, IntPtr.Zero, "label", "Reading", "Text", false);
                VeeTreeNode label = variables.VeeTreeView.Nodes.Cast<VeeTreeNode>().Single(n => n.Name == "label");

                // Editing a value sets the variable; the window shows it as the engine writes it.
                VeeTreeNode gain = variables.VeeTreeView.Nodes.Cast<VeeTreeNode>().Single(n => n.Name == "gain");
                // The text "2.50" is entered. The node then shows "2.5", as the engine writes it,
                // and the saved program carries the same value.
                variables.SetContentOnNode(gain, "2.50", VeeTextBox.ContentType.Value);
                Assert.Equal("2.5", gain.Value);
                Assert.Contains("global gain Real64 2.5", SavedProgram());
                // A value that is no number is refused.
                string refusal = null;
                // The dialog's caption is kept and the dialog closed; the node must still show the
                // earlier value.
                WithDialog(() => variables.SetContentOnNode(gain, "two", VeeTextBox.ContentType.Value), dialog => { refusal = dialog.Text; dialog.Close(); });
                Assert.Equal("Invalid value", refusal);
                Assert.Equal("2.5", gain.Value);
                // Puts gain back to the 1.5 the engine first showed.
                variables.SetContentOnNode(gain, "1.5", VeeTextBox.ContentType.Value);

                // Delete takes the selected entry out of the window and the program.
                variables.VeeTreeView.SelectNode(label);
                variables.VeeTreeView.ContextMenu.MenuItems.Cast<MenuItem>().First(i => i.Text == "Delete").PerformClick();
                // The deletion is checked both in the tree and in the saved program text.
                Assert.DoesNotContain(label, variables.VeeTreeView.Nodes.Cast<TreeNode>());
                Assert.DoesNotContain("watch label", SavedProgram());
            }
            finally
            {
                // Every watch window is emptied before closing, so the next opening starts with no
                // entries.
                foreach (int window in new int[] { WatchWindowType.Global, WatchWindowType.Local, WatchWindowType.Terminal, WatchWindowType.Variable })
                {
                    WatchWindowPresenter.WatchWindowService.DeleteAllValuesFromTreeView(window);
                }
                CloseProgram(ToolWindowId.GlobalWatchWindow, ToolWindowId.LocalWatchWindow, ToolWindowId.TerminalWatchWindow, ToolWindowId.VariableWatchWindow);
            }
        }

        /// <summary>The program as the engine holds it, written back to its file.</summary>
        private string SavedProgram()
        {
            // The save: selector is sent without parameters to its receiver, which writes the
            // program to its file. The text of m_ide.Program is then read, so each call rewrites
            // that file.
            IntPtr selector = VeerunNativeMethods.ocmsgGetSelector("save:");
            VeerunNativeMethods.ocmsgCallMethodWithParmsVoidReturningVoid(VeerunNativeMethods.ocmsgFindCmdTargetReceiverForSelector(selector), selector);
            return System.IO.File.ReadAllText(m_ide.Program);
        }

        [Fact]
        public void CallStackWindowListsTheCallsAndLocatesOne()
        {
            ICodeModel codeModel = OpenProgram();
            try
            {
                m_ide.Raise("View.CallStack");
                ListView list = WindowManager.ToolWindows[ToolWindowId.CallStackWindow].ChildControl.Controls.OfType<ListView>().Single();
                // The engine hands the window the stack of a run paused in Scale, top first.
                ICallStackWindow callStack = (ICallStackWindow)ServiceManager.Instance.GetService(typeof(SCallStackWindow));
                // Single asserts exactly one local function named Scale and exactly one object
                // titled Scale in Main, the call to it.
                IUserFunction scale = (IUserFunction)codeModel.LocalUserFunctionLibrary.Functions.Single(f => f.Name == "Scale");
                IVeeObject call = codeModel.Main.VeeObjects.Single(o => o.Title == "Scale");
                // Items are handed over top first: Scale with its first object and the flag true,
                // then Main with the calling object. Column 1 shows the names in that order.
                callStack.RequestAddOneItem("Scale", Handle(scale.VeeObjects.First()), true);
                callStack.RequestAddOneItem("Main", Handle(call), false);
                Assert.Equal(new string[] { "Scale", "Main" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));

                // A double click without a chosen entry does nothing; on Main it shows the call there.
                ITrackSelection selection = (ITrackSelection)ServiceManager.Instance.GetService(typeof(STrackSelection));
                // A double click at 0,0 with no item selected must leave the engine's selection
                // empty.
                Invoke(list, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
                Assert.Equal(0, selection.CountSelectedVeeViews());
                list.Items[1].Selected = true;
                // With Main's row chosen, the double click selects the calling object, whose full
                // name is Main/Scale.
                Invoke(list, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
                Assert.Equal("Main/Scale", selection.GetSelectedItems(SelectionType.VeeView).Single().VeeView.FullName);
                VeerunNativeMethods.ctxUnselectAll(((ITrackSelectionInternal)selection).ActiveWindowClientView);
            }
            finally
            {
                CloseProgram(ToolWindowId.CallStackWindow);
            }
        }

        [Fact]
        public void BreakpointsWindowListsTheBreakpointsAndEditsACondition()
        {
            ICodeModel codeModel = OpenProgram();
            // Cast to VeeDebugger for its breakpoint list and its results.
            VeeDebugger debugger = (VeeDebugger)ServiceManager.Instance.GetService(typeof(SDebugger));
            IntPtr scaleReading = Handle(codeModel.Main.VeeObjects.First(o => o.Title == "Scale reading"));
            try
            {
                // The engine reports the program's breakpoint.
                debugger.InsertBreakpoint(scaleReading.ToInt32());
                debugger.DisplayBreakpoints(null);
                m_ide.MainForm.Show();
                m_ide.Raise("View.BreakpointsWindow");
                Control control = WindowManager.ToolWindows[ToolWindowId.BreakpointsWindow].ChildControl;
                DataGridView grid = control.Controls.OfType<DataGridView>().Single();
                // Column 1 holds the object's full name.
                Assert.Equal("Main/Scale reading", grid.Rows.Cast<DataGridViewRow>().Single().Cells[1].FormattedValue);

                // Without a chosen row the context menu offers no Condition...
                ToolStripMenuItem condition = (ToolStripMenuItem)Field(control, "m_conditionToolStripMenuItem");
                // The menu's enabling logic runs in OnOpening, which is invoked directly. With the
                // grid's selection cleared, Condition must be disabled.
                object menu = Field(control, "m_breakpointContextMenuStrip");
                grid.ClearSelection();
                Invoke(menu, "OnOpening", new CancelEventArgs());
                Assert.False(condition.Enabled);

                // On the row it opens the condition dialog, whose settings go to the breakpoint.
                grid.Rows[0].Selected = true;
                Invoke(menu, "OnOpening", new CancelEventArgs());
                Assert.True(condition.Enabled);
                // The condition dialog's controls are set through their private fields before OK
                // is clicked. BreakWhenMultiple with 3 is shown as a multiple of 3.
                WithDialog(() => condition.PerformClick(), dialog =>
                {
                    ((CheckBox)Field(dialog, "m_conditionCheckBox")).Checked = true;
                    ((TextBox)Field(dialog, "m_conditionTextBox")).Text = "reading > 2";
                    ((ComboBox)Field(dialog, "m_hitCountComboBox")).SelectedIndex = (int)HitCountOption.BreakWhenMultiple;
                    ((TextBox)Field(dialog, "m_hitCountTextBox")).Text = "3";
                    ((CheckBox)Field(dialog, "m_messageCheckBox")).Checked = true;
                    ((TextBox)Field(dialog, "m_messageTextBox")).Text = "reading is high at $HITCOUNT";
                    ((Button)Field(dialog, "m_okButton")).PerformClick();
                });
                // The cells from index 2 on show the condition, hit count and action texts. The
                // hit count text ends with a space, as the window writes it.
                Assert.Equal(new object[] { "when 'reading > 2' is true", "when hit count is a multiple of 3 ", "Print message 'reading is high at $HITCOUNT'" },
                    grid.Rows[0].Cells.Cast<DataGridViewCell>().Skip(2).Select(c => c.FormattedValue));
                // The message comes back with $HITCOUNT replaced by 0.
                Assert.Equal("reading is high at 0", debugger.BreakpointResults.Single().OutputMessage());
                Assert.Equal("reading > 2", System.Runtime.InteropServices.Marshal.PtrToStringAnsi(VeerunNativeMethods.DebuggerInternal_GetBreakpointExpression(scaleReading)));

                // Delete All, once agreed to, clears the breakpoint; the engine reports it gone.
                WithDialog(() => control.Controls.OfType<ToolStrip>().Single().Items["m_deleteAllToolStripButton"].PerformClick(),
                    dialog => dialog.DialogResult = DialogResult.Yes);
                // After Yes, the engine's breakpoint is inactive; the grid row goes away once
                // RemoveBreakpoint reports the breakpoint gone.
                Assert.False(VeerunNativeMethods.DebuggerInternal_GetActivateBreakpoint(scaleReading));
                debugger.RemoveBreakpoint(scaleReading.ToInt32());
                Assert.Equal(0, grid.RowCount);
            }
            finally
            {
                // The program's breakpoint as it was: set afresh, with its condition.
                if (VeerunNativeMethods.DebuggerInternal_GetActivateBreakpoint(scaleReading))
                {
                    // The breakpoint is toggled off only if still active, then toggled once more,
                    // so it ends active in either case.
                    VeerunNativeMethods.DebuggerInternal_ToggleBreakpoint(scaleReading);
                }
                VeerunNativeMethods.DebuggerInternal_ToggleBreakpoint(scaleReading);
                // Its condition is restored as "reading > 1", with the got-expression flag set to
                // true.
                VeerunNativeMethods.DebuggerInternal_SetGotBreakpointExpression(scaleReading, true);
                VeerunNativeMethods.DebuggerInternal_SetBreakpointExpression(scaleReading, "reading > 1");
                // The debugger's own list is cleared, so no entry outlives the test.
                debugger.ClearBreakpoints();
                CloseProgram(ToolWindowId.BreakpointsWindow);
            }
        }

        [Fact]
        public void MiniMapShowsTheActiveWindowAndScrollsIt()
        {
            OpenProgram();
            try
            {
                m_ide.MainForm.Show();
                m_ide.Raise("View.MiniMap");
                Control control = WindowManager.ToolWindows[ToolWindowId.MiniMapWindow].ChildControl;
                // Before the engine sends a map there is nothing to copy.
                using (MiniMapControl blank = new MiniMapControl())
                {
                    // A new control that has been sent no map runs its copy handler with a null
                    // sender; this must not throw.
                    Invoke(blank, "copyToClipBoardToolStripMenuItem_Click", null, EventArgs.Empty);
                }
                // The engine asks for the map of Main.
                ((IMiniMapInternal)ServiceManager.Instance.GetService(typeof(SMiniMapInternal))).RequestUpdateMiniMap();
                // Main's objects reach to 510 by 80: with a margin, the map is wider than the view.
                Assert.Equal(new System.Drawing.Size(530, 240), ((System.Drawing.Image)Field(control, "m_Image")).Size);
                // m_ImageRectangle is the frame of the view drawn on the map. It sits at the left
                // edge and is narrower than the control, at most half its width plus 30, because
                // the map is wider than the view.
                System.Drawing.Rectangle frame = (System.Drawing.Rectangle)Field(control, "m_ImageRectangle");
                Assert.Equal(0, frame.X);
                Assert.InRange(frame.Width, 1, control.Width / 2 + 30);
                // Dragging the view's frame past the edge scrolls Main to its last part.
                ((IMiniMapView)control).RaiseScrollWorkspaceEvent(new System.Drawing.Point(1000, 1000));
                // A point far past the bottom right moves the frame to the right edge, with its
                // Right within two pixels of the control's width, while Y stays 0.
                frame = (System.Drawing.Rectangle)Field(control, "m_ImageRectangle");
                Assert.InRange(frame.Right, control.Width - 2, control.Width);
                Assert.Equal(0, frame.Y);
                ((IMiniMapView)control).RaiseScrollWorkspaceEvent(new System.Drawing.Point(-1000, -1000));
            }
            finally
            {
                CloseProgram(ToolWindowId.MiniMapWindow);
            }
        }
    }
}
