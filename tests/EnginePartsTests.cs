/*
 * Runs the .NET controls and services the engine calls against a small program written to a unique
 * temp file and opened in the workspace, and against a host form shown for the controls. Dispose
 * disposes that form and deletes the file. View finds an object's engine pointer by its title
 * through a new CodeModel, and EngineText reads back the text the engine keeps for that object, so
 * a control's effect on the engine can be checked. Send and Type push window messages straight
 * into Control.WndProc, so keys reach a control without the message queue or real keyboard focus.
 * The domain tests use the EvsaTro wrapper and the engine's message selectors to save the program
 * and inspect the handler's terminals.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using Agilent.Vee.ErrorManagement;
using Agilent.Vee.EvsaTroInterop;
using Agilent.Vee.InstrumentSampleFinder;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.UIControls;
using Agilent.Vee.VeerunInterop;
using Agilent.Vee.Win32Interop;
using Xunit;

namespace Agilent.Vee.Tests
{
    /// <summary>
    /// The parts the engine calls, each on a program of its own opened in the engine stand-in;
    /// the test plays the engine's part (it creates the control on an object's view, as the engine
    /// does) and reads the result back from the engine.
    /// </summary>
    public class EnginePartsTests : IDisposable
    {
        /// <summary>
        /// The GUID keeps programs of different runs and instances from sharing a file.
        /// </summary>
        private readonly string m_program = Path.Combine(Path.GetTempPath(), "engineparts-" + Guid.NewGuid().ToString("N") + ".prog");
        private readonly Form m_host = new Form();

        public EnginePartsTests()
        {
            // The user function's two input terminals start as "old", so the event test can tell
            // when the handler's terminals have changed.
            File.WriteAllLines(m_program, new[]
            {
                "main Main",
                "object 1 Formula Scale",
                "text 1 a",
                "object 2 To_File Log",
                "text 2 WRITE TEXT a EOL",
                "object 3 Radio_Buttons Range",
                "object 5 Formula Comp",
                "userfunction Comp_Disposed eventhandler",
                "terminal . in sender old",
                "terminal . in e old",
            });
            Assert.True(VeerunNativeMethods.workspaceOpenFile(m_program));
            // The host is shown so that its handle exists for the controls the tests create inside
            // it.
            m_host.Show();
        }

        public void Dispose()
        {
            m_host.Dispose();
            File.Delete(m_program);
        }

        private static IntPtr View(string title)
        {
            // Single throws when no object, or more than one, has the title.
            return ((VeeObject)new CodeModel(null).Main.VeeObjects.Single(o => o.Title == title)).NPortDevicePtr;
        }

        private static string EngineText(IntPtr view)
        {
            return Marshal.PtrToStringAnsi(VeerunNativeMethods.VeeGetDefaultTransText(view));
        }

        private static readonly MethodInfo s_wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>Hands the control a window message as the message loop would.</summary>
        private static void Send(Control control, int message, int wParam)
        {
            // Reading Handle creates the control's window if needed, so the message carries a
            // valid handle.
            s_wndProc.Invoke(control, new object[] { Message.Create(control.Handle, message, (IntPtr)wParam, IntPtr.Zero) });
        }

        /// <summary>Types the text as the keyboard does: key down, character, key up for each.</summary>
        private static void Type(Control control, string text)
        {
            foreach (char c in text)
            {
                // Letters and digits are sent with their upper-case code, and space and carriage
                // return as themselves; any other character, such as '*' or '"', gets 0, so only
                // the character message carries it.
                int key = char.IsLetterOrDigit(c) || c == ' ' || c == '\r' ? char.ToUpperInvariant(c) : 0;
                Send(control, Win32NativeMethods.WM_KEYDOWN, key);
                Send(control, (int)Win32Enum.WindowsMessage.WM_CHAR, c);
                Send(control, 0x0101, key);
            }
        }

        internal static T Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                // Searches depth first and returns the first match in control order, or null if
                // none.
                T found = (child as T) ?? Find<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }

        [Fact]
        public void FormulaTypedIntoTheFormulaBoxIsColouredClearsItsErrorMarksAndGoesToTheEngine()
        {
            IntPtr view = View("Scale");
            // The box is created as a child window of the host at the top left, 300 by 40.
            DotNetFormulaBox box = new DotNetFormulaBox(view, m_host.Handle, 0, 0, 300, 40, false, false, false, false);
            m_host.Controls.Add(box);
            // The engine marks the error its check found.
            SpanIndicatorLayer errors = new SpanIndicatorLayer(DotNetFormulaBox.ErrorTipsSpanIndicatorLayersName);
            box.Document.SpanIndicatorLayers.Add(errors);
            errors.Add(0, 1);

            Type(box, "gain * 2.5 + \"V\" # scaled");

            // Typing into the box cleared the error marks.
            Assert.Equal(0, errors.Count);
            // Selects the first occurrence of the word and reads its colour, so each word checked
            // must appear once in the text.
            Func<string, Color> colourOf = word => { box.Select(box.Text.IndexOf(word), word.Length); return box.SelectionColor; };
            Assert.Equal(Color.Blue.ToArgb(), colourOf("2.5").ToArgb());
            Assert.Equal(Color.Maroon.ToArgb(), colourOf("\"V\"").ToArgb());
            Assert.Equal(Color.Green.ToArgb(), colourOf("# scaled").ToArgb());
            Assert.Equal(box.ForeColor.ToArgb(), colourOf("gain").ToArgb());
            // Pushes the box's text to the engine, which then returns it unchanged.
            box.UpdateVEEModel();
            Assert.Equal("gain * 2.5 + \"V\" # scaled", EngineText(view));
        }

        [Fact]
        public void CommandTypedIntoTheScpiEditBoxIsCompletedFromTheCommandTreeAndFormatted()
        {
            UIControls.DotNetScpiEditBox box = new UIControls.DotNetScpiEditBox(m_host.Handle, 0, 0, 300, 24);
            m_host.Controls.Add(box);
            // No command file of this instrument: the common commands.
            box.ScpiXmlFileName = "dmm";

            // After the opening quote, "*es" shows the member list with *ESE selected.
            Type(box, "\"*es");
            Assert.True(box.IntelliPrompt.MemberList.Visible);
            Assert.Equal("*ESE", box.IntelliPrompt.MemberList.SelectedItem.Text);
            // Enter completes the command and closes the quote, leaving the caret just before the
            // closing quote.
            Type(box, "\r");
            Assert.Equal("\"*ESE\"", box.Text);
            Assert.Equal(box.Text.Length - 1, box.Caret.Offset);

            // A space after the command shows its parameter info.
            Type(box, " ");
            Assert.True(box.IntelliPrompt.ParameterInfo.Visible);
            Assert.Contains("enableValue", box.IntelliPrompt.ParameterInfo.Info[0]);
        }

        [Fact]
        public void ListViewShowsTheEnginesLinesAndComboBoxHandsItsSelectionToTheEngine()
        {
            DotNetListView list = new DotNetListView(View("Log"), m_host.Handle, 0, 0, 200, 80, false);
            DotNetComboBox combo = new DotNetComboBox(View("Range"), m_host.Handle, 0, 90, 120, 20);
            m_host.Controls.Add(list);
            m_host.Controls.Add(combo);

            // Inserted at position 0, the new line precedes the engine's line, which moves to the
            // default index.
            list.InsertItemAtPos(0, "READ TEXT x REAL64");
            list.HighlightAtLine(1);
            Assert.Equal(new[] { "READ TEXT x REAL64", "WRITE TEXT a EOL" }, new[] { list.GetItemTextAt(0), list.GetItemTextAt(list.DefaultItemIndex) });
            Assert.Equal(new[] { 1, -1 }, list.CurrentSelectedItems);
            // Moving the selection replaces it, at either end and between.
            list.MoveToNextLine();
            Assert.Equal(new[] { 0, -1 }, list.CurrentSelectedItems);
            list.MoveToPreLine();
            Assert.Equal(new[] { 1, -1 }, list.CurrentSelectedItems);
            list.MoveToPreLine();
            Assert.Equal(new[] { 0, -1 }, list.CurrentSelectedItems);
            // A typed "y" has F10's code but is no key press for the parent: the focus stays.
            Win32NativeMethods.SetFocus(list.Handle);
            Send(list, (int)Win32Enum.WindowsMessage.WM_CHAR, 'y');
            // SetFocus returns the window that had the focus, so getting the list's handle back
            // shows the focus did not move.
            Assert.Equal(list.Handle, Win32NativeMethods.SetFocus(list.Handle));

            combo.Items.AddRange(new object[] { "Low", "High" });
            // Selecting index 1 hands "High" to the engine without any further call.
            combo.SelectedIndex = 1;
            Assert.Equal("High", EngineText(View("Range")));
        }

        [Fact]
        public void WebServerAnswersOnAFreeLocalPortUntilStopped()
        {
            IHttpServer server = (IHttpServer)ServiceManager.Instance.GetService(typeof(SHttpServer));
            // Port 0 lets the system pick a free port; the listener is stopped at once so the
            // server can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The root directory may not exist yet, and the page must be written into it.
            Directory.CreateDirectory(server.RootDirectory);
            string page = Path.Combine(server.RootDirectory, Guid.NewGuid().ToString("N") + ".html");
            File.WriteAllText(page, "<p>reading 2.5</p>");
            try
            {
                server.Start(port);
                Assert.True(server.Enabled);
                Assert.Equal(port, server.PortNumber);
                string url = "http://127.0.0.1:" + port + "/";
                using (WebClient client = new WebClient())
                {
                    Assert.Equal("<p>reading 2.5</p>", client.DownloadString(url + Path.GetFileName(page)));
                    WebException missing = Assert.Throws<WebException>(() => client.DownloadString(url + "none.html"));
                    // A page that is not there answers 404, surfaced by WebClient as a
                    // WebException.
                    Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)missing.Response).StatusCode);
                    server.Stop();
                    Assert.False(server.Enabled);
                    // After Stop no request is answered, so the download throws.
                    Assert.Throws<WebException>(() => client.DownloadString(url + Path.GetFileName(page)));
                }
            }
            finally
            {
                // Stops again in case an assertion failed while the server was running.
                server.Stop();
                File.Delete(page);
            }
        }

        [Fact]
        public void SnippetSchemaAcceptsAGoodFileAndRejectsOneWithoutCode()
        {
            const string ns = "urn:Agilent.Vee.InstrumentSampleFinder.InstrSampleSnippet";
            // GetTempFileName creates both files, which are then overwritten.
            string good = Path.GetTempFileName(), bad = Path.GetTempFileName();
            File.WriteAllText(good, "<InstrSampleSnippet xmlns=\"" + ns + "\"><Instrument>dmm</Instrument><Title>Read a voltage</Title><Code>MEAS:VOLT:DC?</Code></InstrSampleSnippet>");
            File.WriteAllText(bad, "<InstrSampleSnippet xmlns=\"" + ns + "\"><Instrument>dmm</Instrument><Title>Read a voltage</Title></InstrSampleSnippet>");
            try
            {
                SchemaValidator validator = new SchemaValidator("Agilent.Vee.InstrumentSampleFinder.InstrSampleSnippet");
                StringCollection errors;
                Assert.Equal(ns, validator.RootNamespaceName);
                // ValidateFile returns false for the file with Code and no errors, and true for
                // the one without it, with the errors listed.
                Assert.False(validator.ValidateFile(good, out errors));
                Assert.Empty(errors);
                Assert.True(validator.ValidateFile(bad, out errors));
                Assert.StartsWith("VALIDATION ERROR", errors[0]);
            }
            finally
            {
                File.Delete(good);
                File.Delete(bad);
            }
        }

        [Fact]
        public void ErrorReportWindowOpensAndDotNetErrorsAreDescribedFromTheThrownException()
        {
            ErrorReporter.SendReport("dump.dmp", "stack.txt", "failed");
            Form report = Application.OpenForms.OfType<Agilent.Vee.ErrorReport.ErrorReporter>().Single();
            // The report's text box holds the message, the dump file and the stack file, in that
            // order.
            Assert.Equal(new[] { "failed", "dump.dmp", "stack.txt" }, Find<TextBox>(report).Lines);
            report.Close();

            Exception thrown = new TargetInvocationException(new COMException("Device busy", unchecked((int)0x80070057)));
            // The outer TargetInvocationException is left out; the description is built from the
            // inner COM exception's type, message and error code.
            Assert.Equal("Exception type: System.Runtime.InteropServices.COMException\nDevice busyreturned error code: 0x80070057",
                ErrorUtils.GetVeeErrorInfoFromDotNetException(thrown));
        }

        /// <summary>
        /// The EvsaTro the wrapper gives. Its domain stays for the rest of the run: Mono cannot
        /// unload a domain that has handed out a COM pointer (CreateInstance). The domain's base, the
        /// Cache folder of the programs folder in the documents folder, is not needed after the start.
        /// </summary>
        private static EvsaTro WrapperEvsaTro()
        {
            EvsaTro evsaTro = EvsaTroWrapper.g_evsaTroWrapper.GetEvsaTroObject();
            string cache = EvsaTroWrapper.g_evsaTroWrapper.GetAppBaseDir(false), programs = Path.GetDirectoryName(cache);
            if (Directory.Exists(cache))
                Directory.Delete(cache, true);
            // The programs folder is removed only when it is empty, so other contents stay.
            if (Directory.Exists(programs) && !Directory.EnumerateFileSystemEntries(programs).Any())
                Directory.Delete(programs);
            return evsaTro;
        }

        [Fact]
        public void EvsaTroWrapperGivesTheTypeBrowserInItsOwnDomainWhereTheResolverFoundIt()
        {
            EvsaTro evsaTro = WrapperEvsaTro();
            // The object lives in another domain, so the wrapper hands out a transparent proxy.
            Assert.True(RemotingServices.IsTransparentProxy(evsaTro));
            Assembly assembly = typeof(Uri).Assembly;
            ManagedAssemblyInfo info = evsaTro.GetAssemblyReflector().QueryAdvancedAssemblyInfo(assembly.FullName, assembly.Location);
            Assert.Contains("System.Uri", info.ManagedTypeInfos.Keys.Cast<string>());
        }

        [Fact]
        public void DotNetEventRunsTheHandlerUserFunctionWhenTheObjectsEventFires()
        {
            string saved = Path.Combine(Path.GetTempPath(), "engineparts-" + Guid.NewGuid().ToString("N") + ".prog");
            // The engine's part: the object, created in the .NET domain, and its type's handle.
            EvsaTro evsaTro = WrapperEvsaTro();
            Assembly system = typeof(System.ComponentModel.Component).Assembly;
            // Creates the component with no constructor arguments and gets the engine-side pointer
            // to it.
            IntPtr component = evsaTro.CreateInstance(system.FullName, "System.ComponentModel.Component", new IntPtr[0], 0);
            ManagedTypeInfo type = (ManagedTypeInfo)evsaTro.GetAssemblyReflector()
                .QueryAdvancedAssemblyInfo(system.FullName, system.Location).ManagedTypeInfos["System.ComponentModel.Component"];
            // Connects the Comp object's events to the handler user function named in the list.
            DotNetEvent events = new DotNetEvent("Comp", View("Comp"), type.Type, component, 1, new[] { "Comp_Disposed" });
            Assert.True(events.Connect());

            // Disposing it raises its Disposed event.
            short flags = (short)System.Runtime.InteropServices.ComTypes.INVOKEKIND.INVOKE_FUNC;
            string returnType = null;
            IntPtr result = Marshal.AllocCoTaskMem(24);
            // Calls Dispose on the component through the wrapper as a function call; the result
            // buffer is freed right after.
            evsaTro.InvokeMember(IntPtr.Zero, "", component, IntPtr.Zero, ref flags, "Dispose", new IntPtr[0], 0, 0, result, ref returnType);
            Marshal.FreeCoTaskMem(result);
            Assert.True(events.Disconnect(null));

            // The handler ran with the event's arguments on its input terminals.
            IntPtr saveAs = VeerunNativeMethods.ocmsgGetSelector("saveAs:");
            // Saves the program under a new name through the engine's saveAs selector, so the
            // handler's terminals can be read from the file.
            VeerunNativeMethods.ocmsgCallMethodWithParmsStringReturningVoid(VeerunNativeMethods.ocmsgFindCmdTargetReceiverForSelector(saveAs), saveAs, saved);
            string[] lines = File.ReadAllLines(saved);
            File.Delete(saved);
            Assert.Contains("terminal . in sender ", lines);
            // The handler's sender terminal now holds a different value from the one written at
            // the start.
            Assert.DoesNotContain("terminal . in sender old", lines);
        }
    }
}
