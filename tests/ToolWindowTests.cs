/*
 * Tests each tool window of the development environment from end to end. A test opens the window
 * through its command, reaches the window's private controls by reflection, and makes on the
 * window's service the calls the engine would make. It then checks the grid, list or tree, and the
 * objects selected in the engine's active window. Modal dialogs are answered by WhenShown, which
 * must be armed before the call that shows the dialog, because that call blocks until the dialog
 * closes. Raise and Click call a control's protected On... methods in place of the mouse or
 * keyboard, and every test closes its window in a finally block so a failed assert still closes
 * it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.Ide.ToolWindows;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;
using Xunit;

namespace Agilent.Vee.Tests
{
    /// <summary>
    /// Find results, profiler, output, instrument manager, LXI web browser and function and object
    /// browser windows, each opened from its command in the development environment. Where the
    /// engine would fill a window by calling its service, the test makes those calls with items of
    /// example.prog.
    /// </summary>
    [Collection("Development environment")]
    public class ToolWindowTests : IDisposable
    {
        /// <summary>
        /// Passed in by xUnit to the constructor. Its MainForm hosts the tool windows, Home holds
        /// the files the tests write, and Raise runs a menu command by name.
        /// </summary>
        private readonly DevelopmentEnvironment m_ide;

        /// <summary>
        /// The windows are shown in the main window, as when the program runs; nothing is
        /// selected in the program's active window before and after.
        /// </summary>
        public ToolWindowTests(DevelopmentEnvironment ide)
        {
            m_ide = ide;
            m_ide.MainForm.Show();
            // Clears any selection left by earlier code, so that Selected() later reports only the
            // objects that this test's double-clicks or calls picked.
            Unselect();
        }

        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterward, so the selection is
        /// cleared and the main form hidden after every test, including one that fails.
        /// </summary>
        public void Dispose()
        {
            Unselect();
            m_ide.MainForm.Hide();
        }

        /// <summary>
        /// Writes one hit into row 0 through the find results service and checks the label and the
        /// grid. It then checks that a double-click selects the hit's object, and that Clear
        /// empties both the grid and the selection.
        /// </summary>
        [Fact]
        public void FindResultsListTheHitsAndShowThePickedOne()
        {
            FindResultsControl control = (FindResultsControl)Open("Edit.FindResults", ToolWindowId.FindResultsWindow);
            DataGridView grid = Field<DataGridView>(control, "m_findResultDataGridView");
            try
            {
                // The engine finds the objects naming the global "gain" and writes the hits.
                VeerunNativeMethods.referencesToGlobalVariable("gain");
                IFindResultsInternal results = (IFindResultsInternal)ServiceManager.Instance.GetService(typeof(SFindResultsInternal));
                // Clears any earlier find data, so the grid ends with exactly one row, as
                // Assert.Single below requires.
                results.ClearFindData();
                string[] hit = { "1", "Main", "Scale reading", "Formula", "reading * gain" };
                // Each string goes into row 0 at the column equal to its index, so "Scale reading"
                // lands in column 2, the cell checked after DisplayFindData.
                for (int column = 0; column < hit.Length; column++)
                {
                    results.SetFindData(hit[column], 0, column);
                }
                // A find without a name is shown with an empty quoted name.
                results.SetName(string.Empty);
                // The label changes at SetName itself, before DisplayFindData is called: the
                // resource prefix, a space, then a quote, a space and a quote.
                Assert.Equal(Agilent.Vee.Ide.Properties.Resources.FindResults_Name + " \" \"", Field<ToolStripLabel>(control, "m_labelFind").Text);
                results.SetName("Find");
                results.SetScope("Main");
                results.SetSummary("1 found");
                // DisplayFindData moves the stored cells into the grid. The label then shows the
                // set name "Find" alone, without the prefix.
                results.DisplayFindData();
                Assert.Equal("Find", Field<ToolStripLabel>(control, "m_labelFind").Text);
                Assert.Equal("Scale reading", Assert.Single(grid.Rows.Cast<DataGridViewRow>()).Cells[2].FormattedValue);

                // A double-click on the hit shows its object.
                Raise(grid, "OnCellDoubleClick", new DataGridViewCellEventArgs(0, 0));
                // Selected() returns the titles of the engine's selection, so the hit's third cell
                // must be the title of an object in the active program.
                Assert.Equal(new[] { "Scale reading" }, Selected());

                // Clear empties the grid and also drops the selection that the double-click made.
                Field<ToolStripButton>(control, "m_buttonClear").PerformClick();
                Assert.Empty(grid.Rows);
                Assert.Empty(Selected());
            }
            finally
            {
                Close(ToolWindowId.FindResultsWindow);
            }
        }

        /// <summary>
        /// Runs the program with the profiler on and saves the results as comma-separated values.
        /// It checks the rows and their descending name order, replays the rows into the list
        /// through the service, and checks that Clear resets every count to 0.
        /// </summary>
        [Fact]
        public void ProfilerTimesARunAndSavesSortsAndClearsItsResults()
        {
            // The save button writes to this path in Home; the asserts read the file back twice,
            // once after the run and once after Clear.
            string results = Path.Combine(m_ide.Home, "profile.csv");
            ProfilerWindowControl control = (ProfilerWindowControl)Open("View.Profiler", ToolWindowId.ProfilerWindow);
            ListView list = Field<ListView>(control, "m_listViewProfiler");
            // Kept so that finally can restore the engine's breakpoint setting, which the run
            // below turns off.
            bool breakpoints = VeerunNativeMethods.dbgGetBreakpointsEnabled();
            try
            {
                // Options: results file and comma separated values.
                WhenShown<ProfilerOptionsControl>(dialog =>
                {
                    // Runs on the first idle pass after the options dialog opens. The comma option
                    // makes each saved line split on ',' below.
                    dialog.ProfileName = results;
                    Field<CheckBox>(dialog, "m_checkBox_CommaDelimited").Checked = true;
                    Field<Button>(dialog, "m_buttonOK").PerformClick();
                });
                // WhenShown is armed first because this button shows the options dialog modally
                // and returns only after the handler has closed it.
                Field<ToolStripButton>(control, "m_buttonOptionsProfiler").PerformClick();

                Field<ToolStripButton>(control, "m_buttonStartProfiler").PerformClick();
                Assert.True(VeerunNativeMethods.profilerGetEnabled());
                // Breakpoints are off so that dbgRun does not halt inside the program and keep the
                // run state from ever reaching stopped.
                VeerunNativeMethods.dbgSetBreakpointsEnabled(false);
                VeerunNativeMethods.dbgRun();
                // Pumps the engine's idle work until the run stops, for at most 100 passes; after
                // that the loop ends whatever the run state is.
                for (int i = 0; i < 100 && !VeerunNativeMethods.dbgGetRunStateIsStopped(); i++)
                {
                    VeerunNativeMethods.workspaceOnIdle();
                }
                Field<ToolStripButton>(control, "m_buttonStopProfiler").PerformClick();
                Assert.False(VeerunNativeMethods.profilerGetEnabled());

                // A click on the name column sorts by name, descending.
                Raise(list, "OnColumnClick", new ColumnClickEventArgs(0));
                Field<ToolStripButton>(control, "m_buttonSaveProfiler").PerformClick();
                // Skip(1) drops the file's first line, leaving one line per profiled object, with
                // path/title in the first field and a count in the second.
                string[] rows = File.ReadAllLines(results).Skip(1).ToArray();
                Assert.Contains(rows, row => row.StartsWith("Main/Scale reading,1,"));
                Assert.Contains(rows, row => row.StartsWith("Offset/Add offset,1,"));
                // Titles are compared in ordinal order. Descending, "Scale reading" must come
                // before "Add offset", because 'S' is greater than 'A'.
                string[] names = rows.Select(row => row.Split(',')[0]).ToArray();
                string[] titles = names.Select(name => name.Split('/').Last()).ToArray();
                Assert.Equal(titles.OrderByDescending(title => title, StringComparer.Ordinal), titles);

                // The engine lists the rows; a double-click with none selected does nothing, on a
                // row it shows that object.
                IProfilerInternal profiler = (IProfilerInternal)ServiceManager.Instance.GetService(typeof(SProfilerInternal));
                // Replays every saved row into the list as the engine would: each cell with its
                // row and column, the same 1, and the handle row + 1, so row 0 gets handle 1.
                for (int row = 0; row < rows.Length; row++)
                {
                    string[] cells = rows[row].Split(',');
                    for (int column = 0; column < cells.Length; column++)
                    {
                        profiler.SetProfilerData(cells[column], row, column, 1, (IntPtr)(row + 1));
                    }
                }
                // names is already in the saved descending order, and the list must show its item
                // texts in that same order.
                Assert.Equal(names, list.Items.Cast<ListViewItem>().Select(item => item.Text));
                int scale = Array.IndexOf(names, "Main/Scale reading");
                // Left button, two clicks, at position 0,0; the same arguments are raised twice
                // below.
                MouseEventArgs doubleClick = new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0);
                Raise(list, "OnMouseDoubleClick", doubleClick);
                Assert.DoesNotContain("Scale reading", Selected());
                // Selecting the item before the second double-click is what lets the handler find
                // an object to show.
                list.Items[scale].Selected = true;
                Raise(list, "OnMouseDoubleClick", doubleClick);
                Assert.Equal(new[] { "Scale reading" }, Selected());

                // After Clear the counts are reset, so saving again writes 0 in the second field
                // of every row after the first line.
                Field<ToolStripButton>(control, "m_buttonClearProfiler").PerformClick();
                Field<ToolStripButton>(control, "m_buttonSaveProfiler").PerformClick();
                Assert.All(File.ReadAllLines(results).Skip(1), row => Assert.Equal("0", row.Split(',')[1]));
            }
            finally
            {
                // Restores the setting read before the run, even when an assert above has failed.
                VeerunNativeMethods.dbgSetBreakpointsEnabled(breakpoints);
                Close(ToolWindowId.ProfilerWindow);
            }
        }

        /// <summary>
        /// Checks the output window's panes and their combo box, writes two lines to a pane, and
        /// locates an error line by double-click. It then checks that the clear button empties the
        /// grid and that a removed pane leaves the box.
        /// </summary>
        [Fact]
        public void OutputWindowFromItsCommandShowsItsPanesAndLocatesAnErrorLine()
        {
            OutputWindowControl control = (OutputWindowControl)Open("View.OutputWindow", ToolWindowId.OutputWindow);
            ToolStripComboBox panes = Field<ToolStripComboBox>(control, "m_outputSelectComboBox");
            DataGridView grid = Field<DataGridView>(control, "m_dataGridView");
            IOutputWindow output = (IOutputWindow)ServiceManager.Instance.GetService(typeof(SOutputWindow));
            try
            {
                // Ordering the names keeps the check independent of the order in which the two
                // default panes were created.
                Assert.Equal(new[] { "Debug", "General" }, panes.Items.Cast<IOutputWindowPane>().Select(pane => pane.Name).OrderBy(name => name));
                // A pane created through the service appears in the box at once, without any
                // action on the window.
                IOutputWindowPane build = output.CreatePane("Build");
                Assert.Contains(build, panes.Items.Cast<object>());

                // Choosing a pane in the box makes it the active one; its lines are shown.
                panes.SelectedItem = output.GetPane("General");
                // Setting SelectedItem on the box is enough to change the service's active pane.
                Assert.Same(output.GetPane("General"), output.ActivePane);
                // Cleared first, so the grid shows only the two lines written here.
                output.ActivePane.Clear();
                output.ActivePane.WriteLine("Running Main");
                output.ActivePane.WriteLine("ERROR> Formula Scale reading (0x1): reading is not defined");
                // After two WriteLine calls RowCount is 3 here, while after the clear button it is
                // 0.
                Assert.Equal(3, grid.RowCount);
                Assert.Equal("Running Main", grid[0, 0].Value);

                // A double-click on a line without an error mark locates nothing, one on the
                // error line shows the object it names.
                grid.CurrentCell = grid[0, 0];
                // EventArgs.Empty carries no position, so the line acted on is the one set as
                // CurrentCell just before.
                Raise(grid, "OnDoubleClick", EventArgs.Empty);
                Assert.DoesNotContain("Scale reading", Selected());
                // Row 1 holds the ERROR> line, which names Formula Scale reading.
                grid.CurrentCell = grid[0, 1];
                Raise(grid, "OnDoubleClick", EventArgs.Empty);
                Assert.Equal(new[] { "Scale reading" }, Selected());

                Field<ToolStripButton>(control, "m_clearOutputButton").PerformClick();
                Assert.Equal(0, grid.RowCount);
                // Removing the pane through the service also takes it out of the box.
                output.RemovePane("Build");
                Assert.DoesNotContain(build, panes.Items.Cast<object>());
            }
            finally
            {
                Close(ToolWindowId.OutputWindow);
            }
        }

        /// <summary>
        /// Fills the instrument tree through the service and checks its nodes and child handles. It
        /// then checks that the web page button follows the selected instrument and that the create
        /// toolbar follows the view mode. Finally it opens a LAN instrument's page in the LXI
        /// browser.
        /// </summary>
        [Fact]
        public void InstrumentManagerShowsTheProgramsInstrumentsAndOpensTheWebPageOfALanOne()
        {
            InstrumentManagerControl control = (InstrumentManagerControl)Open("IO.InstrumentManager", ToolWindowId.InstrumentManagerWindow);
            TreeView tree = Field<TreeView>(control, "m_instrumentListTreeView");
            ToolStripButton webPage = Field<ToolStripButton>(control, "m_lxiWebBrowserBtn");
            try
            {
                IInstrumentManagerInternal manager = InstrumentManager;
                IntPtr lan, scope, gpib, dmm;
                // Builds My Configuration with TCPIP0 holding scope and GPIB0 holding dmm.
                FillInstrumentTree(out lan, out scope, out gpib, out dmm);
                // The expected child order, GPIB0 then TCPIP0, differs from the order in which
                // FillInstrumentTree inserted them.
                Assert.Equal(new[] { "GPIB0", "TCPIP0" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(node => node.Text));
                // Each interface node's child handle is the instrument node inserted under it.
                Assert.Equal(dmm, manager.IOGetChildItem(gpib));
                Assert.Equal(scope, manager.IOGetChildItem(lan));

                // A GPIB instrument has no web page; the LAN one opens its page in the LXI browser.
                manager.IOSelectItem(dmm);
                Assert.Equal("dmm", manager.IOGetSelectedItem().Name);
                Assert.False(webPage.Enabled);
                // The create toolbar, hidden in Panel view, stays hidden when a node is selected there.
                ToolStrip createBar = Field<ToolStrip>(control, "m_flowLayoutPanelTool");
                // Visible in Detail view, before any view mode change.
                Assert.True(createBar.Visible);
                IApplicationInternal application = (IApplicationInternal)ServiceManager.Instance.GetService(typeof(SApplication));
                // The mode change reaches the control through the application service; the toolbar
                // is checked only after the next selection.
                application.RaiseViewModeChanged(ViewMode.PanelView);
                manager.IOSelectItem(scope);
                Assert.False(createBar.Visible);
                // Back in Detail view, selecting the scope again enables the web page button for
                // the LAN instrument.
                application.RaiseViewModeChanged(ViewMode.DetailView);
                manager.IOSelectItem(scope);
                Assert.True(webPage.Enabled);
                // Opens the LXI browser window, whose address box lists the scope's host as an
                // http address.
                webPage.PerformClick();
                LxiBrowserWindowControl browser = (LxiBrowserWindowControl)WindowManager.ToolWindows[ToolWindowId.LxiWebBrowserWindow].ChildControl;
                Assert.Contains("http://127.0.0.1", browser.m_cmbAddress.Items.Cast<string>());
                // The stop button is clicked through the tool strip's ItemClicked handler before
                // the browser window is closed.
                Click(Field<ToolStrip>(browser, "m_toolStrip"), "m_StopTabButton");
                // Closed here, inside try; the helper's Contains check keeps this window from
                // being closed twice.
                Close(ToolWindowId.LxiWebBrowserWindow);
            }
            finally
            {
                Close(ToolWindowId.InstrumentManagerWindow);
            }
        }

        /// <summary>
        /// Drives, through the instrument manager service, each dialog the engine opens: instrument
        /// properties, gateway list, interface selection, interface properties and auto
        /// configuration. Each dialog is answered by a WhenShown callback armed just before the
        /// call that shows it.
        /// </summary>
        [Fact]
        public void InstrumentManagerDialogsEditAnInstrumentItsGatewayAndAnInterface()
        {
            // Only the open window is needed here; the dialogs are reached through the service
            // alone.
            Open("IO.InstrumentManager", ToolWindowId.InstrumentManagerWindow);
            IInstrumentManagerInternal manager = InstrumentManager;
            try
            {
                IntPtr lan, scope, gpib, dmm;
                FillInstrumentTree(out lan, out scope, out gpib, out dmm);

                // The engine fills the instrument dialog with the selected instrument and reads it
                // back; the SICL address takes digits only.
                manager.IOSelectItem(scope);
                // Bus types are added as name and value pairs; the initial value 6 picks LAN, and
                // the dialog reports 6 back.
                manager.IOInstrAddBusType("GPIB", 1);
                manager.IOInstrAddBusType("LAN", 6);
                manager.IOInstrInitialBusType(6);
                manager.IOInstrSetInstrName("scope");
                // IOSelectItem(scope) just before leaves the engine's selected device on the
                // scope, so this reads the TCPIP0 address that the last assert expects back
                // unchanged.
                manager.IOInstrSetVisaAddress(Marshal.PtrToStringAnsi(VeerunNativeMethods.instrumentManager_GetSelectDeviceAddress()));
                // Start values are the opposite of the expected results, so the asserts fail if
                // the dialog callback never ran.
                int busType = -1;
                bool letterTaken = true, digitTaken = false;
                WhenShown<IOInstrumentEditDialog>(dialog =>
                {
                    busType = manager.IOInstrGetBusTypeValue();
                    TextBox sicl = Field<TextBox>(dialog, "m_siclAddress");
                    KeyPressEventArgs letter = new KeyPressEventArgs('x'), digit = new KeyPressEventArgs('7');
                    // A key handler that rejects a key sets Handled, so Handled true means the key
                    // was refused.
                    Raise(sicl, "OnKeyPress", letter);
                    Raise(sicl, "OnKeyPress", digit);
                    letterTaken = !letter.Handled;
                    digitTaken = !digit.Handled;
                    Field<TextBox>(dialog, "m_instrName").Text = "scope2";
                    Field<Button>(dialog, "m_okButton").PerformClick();
                });
                // Shows the dialog modally and returns true after OK; by then the callback has run
                // and set the locals.
                Assert.True(manager.IOInstrPropEditDlg());
                Assert.Equal(6, busType);
                Assert.False(letterTaken);
                Assert.True(digitTaken);
                Assert.Equal("scope2", manager.IOInstrGetInstrName());
                Assert.Equal("TCPIP0::127.0.0.1::inst0::INSTR", manager.IOInstrGetVisaAddress());

                // Two gateways are listed, and the second is preset as the selection.
                manager.IOInstrAddGateway("This host");
                manager.IOInstrAddGateway("vxi-gateway");
                manager.IOInstrSetGatewaySelection("vxi-gateway");
                WhenShown<IOShowGatewayListDialog>(dialog => Field<Button>(dialog, "m_okButton").PerformClick());
                // OK without a change keeps the preset gateway.
                Assert.True(manager.IOInstrShowGatewaySelectionDialog());
                Assert.Equal("vxi-gateway", manager.IOInstrGetGatewaySelection());

                // An initial bus type the list lacks selects its first entry.
                manager.IOInterfaceSelectAddBusType("GPIB", 1);
                manager.IOInterfaceSelectAddBusType("LAN", 6);
                // 99 is not among the added values 1 and 6, so the dialog falls back to its first
                // entry, GPIB, and returns that entry's value, 1.
                manager.IOInterfaceSelectInitialBusTypeValue(99);
                WhenShown<IOInterfaceSelectDialog>(dialog => Field<Button>(dialog, "m_okButton").PerformClick());
                Assert.Equal(1, manager.IOInterfaceSelectShowDialog());

                // Properties of the GPIB interface: a board number the engine refuses is put back.
                manager.IOSelectItem(gpib);
                // -1 stays in each variable if the callback never runs, so such a run cannot pass
                // the asserts.
                int refused = -1, taken = -1, interfaceBusType = -1;
                WhenShown<IOInterfaceEditDialog>(dialog =>
                {
                    // The bus type and board 0 are set from inside the callback, once the dialog
                    // is shown.
                    manager.IOInterfaceEditAddBusType("GPIB", 1);
                    manager.IOInterfaceEditSetBoardNumber(0);
                    NumericUpDown board = Field<NumericUpDown>(dialog, "m_editInterfaceAddressNumericUpDown");
                    // 150 is refused and the box reverts, so the engine still holds 0; the next
                    // value, 7, is taken.
                    board.Value = 150;
                    refused = manager.IOInterfaceEditGetBoardNumber();
                    board.Value = 7;
                    taken = manager.IOInterfaceEditGetBoardNumber();
                    interfaceBusType = manager.IOInterfaceEditGetBusType();
                    Field<Button>(dialog, "m_okButton").PerformClick();
                });
                Assert.True(manager.IOInterfaceEditShowDialog());
                Assert.Equal(0, refused);
                Assert.Equal(7, taken);
                Assert.Equal(1, interfaceBusType);

                WhenShown<IOInstrumentSetting>(dialog =>
                {
                    Field<RadioButton>(dialog, "m_radioDetectN").Checked = true;
                    Field<Button>(dialog, "m_okButton").PerformClick();
                });
                // After OK with m_radioDetectN checked, both auto configuration getters report
                // true.
                Assert.True(manager.IOShowAutoConfig(true, false));
                Assert.True(manager.IOGetAutoConfigCheckIDNResult());
                Assert.True(manager.IOGetAutoConfigMultiDetectResult());
            }
            finally
            {
                Close(ToolWindowId.InstrumentManagerWindow);
            }
        }

        /// <summary>
        /// Opens and closes tabs in the LXI browser and loads local HTML files from Home. It checks
        /// tab titles, address history, and that a page still lands on its own tab after the tabs
        /// before it have moved.
        /// </summary>
        [Fact]
        public void LxiWebBrowserFromItsCommandShowsAPageInANewTab()
        {
            LxiBrowserWindowControl control = (LxiBrowserWindowControl)Open("View.LxiWebBrowser", ToolWindowId.LxiWebBrowserWindow);
            TabControl pages = Field<TabControl>(control, "m_pageTabControl");
            ToolStrip toolStrip = Field<ToolStrip>(control, "m_toolStrip");
            Button go = Field<Button>(control, "m_buttonGo");
            string page = Path.Combine(m_ide.Home, "scope.html");
            File.WriteAllText(page, "<html><head><title>scope</title></head><body>TCPIP0::127.0.0.1::inst0::INSTR</body></html>");
            // AbsoluteUri gives the file URI text that the address box and its history are
            // compared against.
            string url = new Uri(page).AbsoluteUri;
            try
            {
                int tabs = pages.TabCount;
                Click(toolStrip, "m_NewTabButton");
                Assert.Equal(tabs + 1, pages.TabCount);
                // The new tab shows the blank page at once, empty.
                Assert.Equal("Done", control.m_statusBar.Text);
                // The selected tab page holds a view whose first control shows the page; that text
                // is empty for the blank page.
                Assert.Equal(string.Empty, pages.SelectedTab.Controls[0].Controls[0].Text);

                // Go without an address goes nowhere; with one the page opens in the tab.
                control.m_cmbAddress.Text = string.Empty;
                // Go with an empty address adds nothing to the history.
                go.PerformClick();
                Assert.DoesNotContain(url, control.m_cmbAddress.Items.Cast<string>());
                control.m_cmbAddress.Text = url;
                go.PerformClick();
                // Loading is asynchronous, so the loop pumps messages every 50 ms, at most 100
                // times, about five seconds, until the tab takes the page's title.
                for (int i = 0; i < 100 && pages.SelectedTab.Text != "scope"; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
                Assert.Equal("scope", pages.SelectedTab.Text);
                Assert.Equal(url, control.m_cmbAddress.Text);
                // A visited address joins the items of the address box.
                Assert.Contains(url, control.m_cmbAddress.Items.Cast<string>());

                // Closing the first tab while it is selected: the tab selected after it takes the next address.
                pages.SelectedIndex = 0;
                Click(toolStrip, "m_CloseTabButton");
                Assert.Equal(tabs, pages.TabCount);
                // The view is taken from the tab selected after the close, and the next Go must
                // load into that same view.
                Control view = pages.SelectedTab.Controls[0].Controls[0];
                string bench = Path.Combine(m_ide.Home, "bench.html");
                File.WriteAllText(bench, "<html><body>GPIB0::22::INSTR</body></html>");
                control.m_cmbAddress.Text = new Uri(bench).AbsoluteUri;
                go.PerformClick();
                // Polls up to 100 times, as above, until the body text appears in the view.
                for (int i = 0; i < 100 && !view.Text.Contains("GPIB0"); i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
                Assert.Contains("GPIB0", view.Text);

                // Closing an earlier tab moves the later ones down; a later page's new title still lands on its own tab.
                Click(toolStrip, "m_NewTabButton");
                Click(toolStrip, "m_NewTabButton");
                pages.SelectedIndex = 0;
                Click(toolStrip, "m_CloseTabButton");
                // After the close, the last tab's index has dropped by one. RefreshPage must still
                // find that tab through the page object held in its Tag.
                TabPage last = pages.TabPages[pages.TabCount - 1];
                // Blanking the text first shows that the title asserted next comes from
                // RefreshPage.
                last.Text = string.Empty;
                control.RefreshPage((ILxiWebpage)last.Tag);
                Assert.Equal("about:blank", last.Text);
            }
            finally
            {
                Close(ToolWindowId.LxiWebBrowserWindow);
            }
        }

        /// <summary>
        /// Fills the categories and the function list through the browser service and checks the
        /// selection and the description. It checks that adding to a category not shown leaves the
        /// list alone. Then it places a call of the selected function and undoes it.
        /// </summary>
        [Fact]
        public void FunctionAndObjectBrowserShowsTheProgramsFunctionsAndCallsOne()
        {
            FOBWindowControl control = (FOBWindowControl)Open("Device.FunctionObjectBrowser", ToolWindowId.FunctionAndObjectBrowserWindow);
            TreeView categories = Field<TreeView>(control, "m_categoryTree");
            ListView functions = Field<ListView>(control, "m_functionList");
            try
            {
                // The engine fills the categories, then the functions of the one selected.
                IFOBInternal browser = (IFOBInternal)ServiceManager.Instance.GetService(typeof(SFOBInternal));
                // Tree changes are made between the Begin and End calls. After
                // EndModifyCategoryTree(null), the first root is selected, and a node's Name is
                // the second argument given for it.
                browser.BeginModifyCategoryTree(0);
                browser.AddRootToCategory("Local User Functions", "UserFunctions", "bmpCategory", false);
                browser.AddRootToCategory("mathlib", "mathlib", "bmpCategory", false);
                browser.EndModifyCategoryTree(null);
                Assert.Equal(new[] { "Local User Functions", "mathlib" }, categories.Nodes.Cast<TreeNode>().Select(node => node.Text));
                Assert.Equal("UserFunctions", categories.SelectedNode.Name);
                browser.BeginAddAllToFunctionList();
                // Each function is given as text, name, image key and null, in the order the list
                // shows them.
                browser.AddToFunctionList("Scale", "Scale", "bmpPEMethod", null);
                browser.AddToFunctionList("Offset", "Offset", "bmpPrivateUF", null);
                browser.EndAddAllToFunctionList();
                // The description of the selected function is shown in the info control.
                browser.EndUpdateDescription("Scale(x)", "Scales x by its factor.");
                Assert.Equal(new[] { "Scale", "Offset" }, functions.Items.Cast<ListViewItem>().Select(item => item.Text));
                // The first function added becomes the selected one.
                Assert.Equal("Scale", functions.SelectedItems[0].Name);
                Assert.Contains("Scales x by its factor.", Field<Control>(control, "m_functionInfo").Text);

                // A function added to a category not shown leaves the list as it is.
                browser.BeginModifyFunctionList();
                browser.AddToFunctionList("Mean", "Mean", "bmpCompileUF", null);
                // EndAddToFunctionList names the category; mathlib is not the one shown, so the
                // list keeps its two items.
                browser.EndAddToFunctionList("mathlib");
                Assert.Equal(2, functions.Items.Count);

                // Call makes a call of the selected function in the open window.
                browser.SetStatusOfButtons(0x1000 | 0x80 | 0x40);
                // Call acts under the button status set just before.
                Field<ToolStripButton>(control, "m_buttonCall").PerformClick();
                // A selected call's title may carry an argument list, so only the part before '('
                // is compared.
                Assert.Equal(new[] { "Scale" }, Selected().Select(name => name.Split('(')[0]));
                // Undo removes the placed call, and with it the selection.
                m_ide.Raise("Edit.Undo");
                Assert.Empty(Selected());
            }
            finally
            {
                Close(ToolWindowId.FunctionAndObjectBrowserWindow);
            }
        }

        /// <summary>
        /// Looked up through the service manager on every use rather than kept in a field.
        /// </summary>
        private static IInstrumentManagerInternal InstrumentManager
        {
            get { return (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal)); }
        }

        /// <summary>
        /// Fills the instrument manager's tree as the engine does, with the program's instruments
        /// and their handles as item data.
        /// </summary>
        private static void FillInstrumentTree(out IntPtr lan, out IntPtr scope, out IntPtr gpib, out IntPtr dmm)
        {
            IInstrumentManagerInternal manager = InstrumentManager;
            // Cleared first, so the tree holds only the nodes inserted below, whatever an earlier
            // test left.
            manager.IOClearTreeView();
            // Root and interface nodes carry IntPtr.Zero as item data; only instruments carry an
            // engine handle found by Instrument().
            IntPtr root = manager.IOInsertItem("My Configuration", IntPtr.Zero, IntPtr.Zero, (int)IMNodeImage.RootImage);
            lan = manager.IOInsertItem("TCPIP0", IntPtr.Zero, root, (int)IMNodeImage.LanInterfaceImage);
            scope = manager.IOInsertItem("scope", Instrument("TCPIP0::127.0.0.1::inst0::INSTR"), lan, (int)IMNodeImage.InstrumentImage);
            gpib = manager.IOInsertItem("GPIB0", IntPtr.Zero, root, (int)IMNodeImage.ComInterfaceImage);
            dmm = manager.IOInsertItem("dmm", Instrument("GPIB0::22::INSTR"), gpib, (int)IMNodeImage.InstrumentImage);
        }

        private static IWindowManager WindowManager
        {
            get { return (IWindowManager)ServiceManager.Instance.GetService(typeof(SWindowManager)); }
        }

        /// <summary>Runs the command as its menu item does and returns the control of its window.</summary>
        private Control Open(string command, Guid toolWindowId)
        {
            // Runs the command as the menu does, then requires its window to be listed and active,
            // or the test fails here.
            m_ide.Raise(command);
            IToolWindow window = WindowManager.ToolWindows[toolWindowId];
            Assert.True(window.Active);
            // Callers cast the child control to the window's own control type.
            return window.ChildControl;
        }

        private static void Close(Guid toolWindowId)
        {
            // Checked first, so closing a window that never opened, or one already closed, does
            // nothing.
            if (WindowManager.ToolWindows.Contains(toolWindowId))
            {
                WindowManager.ToolWindows[toolWindowId].Close();
            }
        }

        /// <summary>Titles of the objects selected in the engine's active window.</summary>
        private static string[] Selected()
        {
            bool callerFrees;
            IntPtr selection = VeerunNativeMethods.ctxGetSelectedObjectCollection(out callerFrees);
            // For each index below the collection's size, the item's carrier gives its model, and
            // nportTitle gives that model's title; an empty selection gives an empty array.
            return Enumerable.Range(0, VeerunNativeMethods.collectionGetSize(selection))
                .Select(i => VeerunNativeMethods.nportTitle(VeerunNativeMethods.carrierGetModel(VeerunNativeMethods.collectionGetItemAtIndex(selection, i)))).ToArray();
        }

        private static void Unselect()
        {
            // Goes from the active window to its client view and unselects everything in it.
            VeerunNativeMethods.ctxUnselectAll(VeerunNativeMethods.ctxContextCarrierGetClientView(VeerunNativeMethods.slnGetActiveWindow()));
        }

        /// <summary>The engine's handle of the program's instrument with that address.</summary>
        private static IntPtr Instrument(string address)
        {
            // Tries handles 0x01000001 up to 0x01000FFF in order and returns the first one whose
            // selected device address matches; if none matches, it throws ArgumentException with
            // the address.
            for (int node = 1; node < 4096; node++)
            {
                IntPtr handle = (IntPtr)(0x01000000 + node);
                // Changes the engine's selected node as a side effect, so after a match the engine
                // is left on that instrument.
                VeerunNativeMethods.instrumentManager_SelectedNodeChange(3, handle, IntPtr.Zero);
                if (Marshal.PtrToStringAnsi(VeerunNativeMethods.instrumentManager_GetSelectDeviceAddress()) == address)
                {
                    return handle;
                }
            }
            throw new ArgumentException(address);
        }

        /// <summary>Acts on the modal dialog of type T once it is shown.</summary>
        private static void WhenShown<T>(Action<T> act) where T : Form
        {
            // Set to null first, so the anonymous method can refer to itself when it unsubscribes.
            EventHandler handler = null;
            handler = delegate
            {
                // Idle fires again and again, including inside the modal loop, and the handler
                // waits until a visible form of type T exists.
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(form => form.Visible);
                if (dialog != null)
                {
                    // Unsubscribed before acting, so act runs once even if Idle fires again while
                    // it runs.
                    Application.Idle -= handler;
                    try
                    {
                        act(dialog);
                    }
                    finally
                    {
                        // Closed in finally, so an exception in act still ends the modal loop and
                        // lets the blocked call return.
                        dialog.Close();
                    }
                }
            };
            Application.Idle += handler;
        }

        private static T Field<T>(object owner, string name)
        {
            // Walks up the base types, because GetField with NonPublic does not return private
            // fields declared in a base class.
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                {
                    // The cast throws InvalidCastException if T does not match the field's value.
                    return (T)field.GetValue(owner);
                }
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        /// <summary>Clicks a button of a tool strip that handles its items' clicks.</summary>
        private static void Click(ToolStrip toolStrip, string item)
        {
            // Items[item] finds the item by its Name. The event is raised on the strip itself, so
            // handlers on ItemClicked run, not the item's own Click.
            Raise(toolStrip, "OnItemClicked", new ToolStripItemClickedEventArgs(toolStrip.Items[item]));
        }

        /// <summary>Raises a control's event as the user's action does (On... method).</summary>
        private static void Raise(Control control, string method, EventArgs e)
        {
            // Finds the non-public instance method taking exactly the argument's runtime type; for
            // example, DataGridViewCellEventArgs finds OnCellDoubleClick. GetMethod also returns
            // protected methods inherited from base types, and exceptions thrown by the invoked
            // method arrive wrapped in TargetInvocationException.
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
        }
    }
}
