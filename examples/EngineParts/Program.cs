/*
 * Runs as a console host that loads EngineParts.prog into the engine, then runs the one
 * demonstration named by its first argument. It returns 0 on success, 1 when a step reports
 * failure and 2 for bad usage. The control and event demonstrations find engine objects by title
 * through View, which walks the main context of a new CodeModel, and pass the engine pointer to
 * .NET controls or to the event connector; EngineText reads an object's text back from the engine.
 * The remaining commands call a library part directly: regression, the HTTP service, schema
 * validation, the type and member dialogs, and the error report.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Agilent.Vee.DataAnalysis;
using Agilent.Vee.ErrorManagement;
using Agilent.Vee.EvsaTroInterop;
using Agilent.Vee.InstrumentSampleFinder;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.UIControls;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Examples
{
    /// <summary>
    /// Plays the engine's part for the .NET parts it calls: opens EngineParts.prog in the engine
    /// and, by the first argument, hosts the parts on its objects or calls them, then prints what
    /// the engine holds afterwards.
    /// </summary>
    internal static class Program
    {
        private const string c_usage = "EngineParts controls | events | fit X Y X Y ... | serve PORT | validate FILE | browse [ASSEMBLY] | report";

        [STAThread]
        private static int Main(string[] args)
        {
            string program = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EngineParts.prog");
            // The file is opened before any command is examined, so every command, fit included,
            // needs EngineParts.prog beside the executable; a failed open is reported the same way
            // as missing arguments, with the usage text and 2.
            if (args.Length == 0 || !VeerunNativeMethods.workspaceOpenFile(program))
            {
                Console.Error.WriteLine(c_usage);
                return 2;
            }
            switch (args[0])
            {
                case "controls": return Controls();
                case "events": return Events();
                // Arguments after fit are parsed with the current culture and passed on in order
                // as interleaved x and y values; for example, fit 0 1 1 3 2 7 gives the pairs
                // (0,1), (1,3) and (2,7).
                case "fit": return Fit(args.Skip(1).Select(double.Parse).ToArray());
                case "serve": return Serve(int.Parse(args[1]));
                case "validate": return Validate(args[1]);
                // With no assembly path given, the type dialog lists the assembly that holds
                // System.Uri.
                case "browse": return Browse(args.Length > 1 ? Assembly.LoadFrom(args[1]) : typeof(Uri).Assembly);
                case "report": return Report();
            }
            Console.Error.WriteLine(c_usage);
            return 2;
        }

        private static IntPtr View(string title)
        {
            // Single throws unless exactly one object in the main context has this title;
            // NPortDevicePtr is the engine-side pointer that the .NET controls and native calls
            // take.
            return ((VeeObject)new CodeModel(null).Main.VeeObjects.Single(o => o.Title == title)).NPortDevicePtr;
        }

        private static string EngineText(string title)
        {
            // The engine returns a pointer to an ANSI string, and PtrToStringAnsi gives null if
            // that pointer is zero.
            return Marshal.PtrToStringAnsi(VeerunNativeMethods.VeeGetDefaultTransText(View(title)));
        }

        /// <summary>The formula box, SCPI edit box, list view and combo box in the objects' window.</summary>
        private static int Controls()
        {
            Form window = new Form();
            window.Text = "Main";
            window.ClientSize = new Size(420, 260);
            // Every control takes the form's handle and then its x, y, width and height, stacked
            // top to bottom inside the 420 by 260 client area.
            DotNetFormulaBox formula = new DotNetFormulaBox(View("Scale"), window.Handle, 10, 10, 400, 40, false, false, false, false);
            formula.Text = EngineText("Scale");
            UIControls.DotNetScpiEditBox scpi = new UIControls.DotNetScpiEditBox(window.Handle, 10, 60, 400, 24);
            scpi.ScpiXmlFileName = "dmm";
            DotNetListView list = new DotNetListView(View("Log"), window.Handle, 10, 90, 400, 80, false);
            DotNetComboBox combo = new DotNetComboBox(View("Range"), window.Handle, 10, 180, 150, 24);
            combo.Items.AddRange(new object[] { "Low", "High" });
            window.Controls.AddRange(new Control[] { formula, scpi, list, combo });
            // The formula box's text is written back to the engine as the form closes, so the
            // Scale line printed afterwards reads the edited value from the engine.
            window.FormClosing += delegate { formula.UpdateVEEModel(); };
            // Blocks until the window is closed, so the results are printed only after that.
            Application.Run(window);
            Console.WriteLine("Scale: {0}\nSCPI: {1}\nLog selection: {2}\nRange: {3}", EngineText("Scale"), scpi.Text,
                string.Join(" ", list.CurrentSelectedItems), EngineText("Range"));
            return 0;
        }

        /// <summary>
        /// A .NET object's Disposed event hooked to its handler user function, then raised; the
        /// program, written out, shows the handler's inputs set. The .NET domain is not released:
        /// Mono cannot unload it once it has handed out a COM pointer.
        /// </summary>
        private static int Events()
        {
            EvsaTro evsaTro = EvsaTroWrapper.g_evsaTroWrapper.GetEvsaTroObject();
            Assembly system = typeof(System.ComponentModel.Component).Assembly;
            // The Component is created through the EvsaTro object and comes back as a pointer, not
            // as a managed reference.
            IntPtr component = evsaTro.CreateInstance(system.FullName, "System.ComponentModel.Component", new IntPtr[0], 0);
            ManagedTypeInfo type = (ManagedTypeInfo)evsaTro.GetAssemblyReflector()
                .QueryAdvancedAssemblyInfo(system.FullName, system.Location).ManagedTypeInfos["System.ComponentModel.Component"];
            // Links the instance's events, for the object titled Comp, to the listed handler user
            // function; if Connect returns false, the run ends with 1.
            DotNetEvent events = new DotNetEvent("Comp", View("Comp"), type.Type, component, 1, new[] { "Comp_Disposed" });
            if (!events.Connect())
                return 1;
            short flags = (short)System.Runtime.InteropServices.ComTypes.INVOKEKIND.INVOKE_FUNC;
            string returnType = null;
            IntPtr result = Marshal.AllocCoTaskMem(24);
            // Dispose raises the Component's Disposed event while the connection is still made,
            // which is why Disconnect comes only after this call.
            evsaTro.InvokeMember(IntPtr.Zero, "", component, IntPtr.Zero, ref flags, "Dispose", new IntPtr[0], 0, 0, result, ref returnType);
            Marshal.FreeCoTaskMem(result);
            events.Disconnect(null);
            // The saveAs: command goes to whichever target answers that selector, with /dev/stdout
            // as the file, so the program text appears on standard output.
            IntPtr saveAs = VeerunNativeMethods.ocmsgGetSelector("saveAs:");
            VeerunNativeMethods.ocmsgCallMethodWithParmsStringReturningVoid(VeerunNativeMethods.ocmsgFindCmdTargetReceiverForSelector(saveAs), saveAs, "/dev/stdout");
            return 0;
        }

        private static int Fit(double[] xyData)
        {
            double[] coefficients, fitted;
            double goodness;
            Regression.PolynomialRegression(xyData, 2, out coefficients, out goodness, out fitted);
            Console.WriteLine("coefficients {0}\ngoodness {1}", string.Join(" ", coefficients), goodness);
            return 0;
        }

        private static int Serve(int port)
        {
            IHttpServer server = (IHttpServer)ServiceManager.Instance.GetService(typeof(SHttpServer));
            server.Start(port);
            if (!server.Enabled)
                return 1;
            Console.WriteLine("http://127.0.0.1:{0}/ serves {1}; Enter stops it.", server.PortNumber, server.RootDirectory);
            Console.ReadLine();
            server.Stop();
            return 0;
        }

        private static int Validate(string file)
        {
            StringCollection errors;
            // A true result is treated as failure: after the errors are listed, the code prints
            // invalid and exits with 1.
            bool failed = new SchemaValidator("Agilent.Vee.InstrumentSampleFinder.InstrSampleSnippet").ValidateFile(file, out errors);
            foreach (string error in errors)
                Console.WriteLine(error);
            Console.WriteLine(failed ? "invalid" : "valid");
            return failed ? 1 : 0;
        }

        /// <summary>The type dialog over the assembly's types, then the member dialog of the type picked.</summary>
        private static int Browse(Assembly assembly)
        {
            EvsaTro evsaTro = EvsaTroWrapper.g_evsaTroWrapper.GetEvsaTroObject();
            try
            {
                string typeName = null, file = null, member = null, prefix = null;
                bool isSet = false, isStatic = false;
                // The null check sits inside try so the finally block still releases the EvsaTro
                // object; the dialog fills typeName and file by reference, and a false return ends
                // the run with 1.
                if (evsaTro == null || !evsaTro.ShowDotNetSelectTypeDlg(AssemblyInfos(evsaTro, assembly), "", ref typeName, ref file))
                    return 1;
                // The member dialog takes the type and file the first dialog chose, and a zero
                // handle ends the run with 1.
                IntPtr dialog = evsaTro.ShowDotNetSelectMemberDlg(IntPtr.Zero, typeName, file, false, ref member, ref prefix, ref isSet, ref isStatic, assembly.GetName().Name);
                if (dialog == IntPtr.Zero)
                    return 1;
                Console.WriteLine("{0}\n{1}{2}", typeName, prefix, member);
                return 0;
            }
            finally
            {
                // Runs on every return and exception path, pairing with the GetEvsaTroObject call
                // above.
                EvsaTroWrapper.g_evsaTroWrapper.ReleaseEvsaTroObject();
            }
        }

        /// <summary>The assembly's record and the closing empty one, with its types as the reflector lists them.</summary>
        private static IntPtr AssemblyInfos(EvsaTro evsaTro, Assembly assembly)
        {
            ManagedAssemblyInfo info = evsaTro.GetAssemblyReflector().QueryAdvancedAssemblyInfo(assembly.FullName, assembly.Location);
            int size = Marshal.SizeOf(typeof(tagASSEMTYPEINFO)), infoSize = Marshal.SizeOf(typeof(tagASSEMBLYINFO)), count = 0;
            // Reserves room for one type record per reflected type and for two assembly records:
            // the filled one and the closing empty one.
            IntPtr types = Marshal.AllocHGlobal(size * info.ManagedTypeInfos.Count), infos = Marshal.AllocHGlobal(2 * infoSize);
            foreach (ManagedTypeInfo type in info.ManagedTypeInfos.Values)
            {
                // Records sit back to back: with count at 2, the third record starts at types + 2
                // * size, and count ends equal to the number of records written.
                IntPtr record = types + size * count++;
                // Classes map to COCLASS, value types to VALUETYPE, interfaces to INTERFACE, and
                // any other kind to ENUM.
                tagASSEMTYPEKIND kind = type.TypeKind == TypeKind.TypeClass ? tagASSEMTYPEKIND.COCLASS : type.TypeKind == TypeKind.TypeValue ? tagASSEMTYPEKIND.VALUETYPE
                    : type.TypeKind == TypeKind.TypeInterface ? tagASSEMTYPEKIND.INTERFACE : tagASSEMTYPEKIND.ENUM;
                // Each name is copied to its own unmanaged ANSI string; none of these blocks is
                // freed here, because the dialog reads them through the returned pointer.
                Marshal.WriteIntPtr(record, (int)Marshal.OffsetOf(typeof(tagASSEMTYPEINFO), "name"), Marshal.StringToHGlobalAnsi(type.Name));
                Marshal.WriteInt32(record, (int)Marshal.OffsetOf(typeof(tagASSEMTYPEINFO), "type"), (int)type.Type);
                Marshal.WriteInt32(record, (int)Marshal.OffsetOf(typeof(tagASSEMTYPEINFO), "typeKind"), (int)kind);
            }
            // Only the second record's name is written, set to zero, which makes it the closing
            // empty record.
            Marshal.WriteIntPtr(infos + infoSize, (int)Marshal.OffsetOf(typeof(tagASSEMBLYINFO), "name"), IntPtr.Zero);
            Marshal.WriteIntPtr(infos, (int)Marshal.OffsetOf(typeof(tagASSEMBLYINFO), "name"), Marshal.StringToHGlobalAnsi(info.Name));
            Marshal.WriteIntPtr(infos, (int)Marshal.OffsetOf(typeof(tagASSEMBLYINFO), "displayName"), Marshal.StringToHGlobalAnsi(info.DisplayName));
            Marshal.WriteIntPtr(infos, (int)Marshal.OffsetOf(typeof(tagASSEMBLYINFO), "location"), Marshal.StringToHGlobalAnsi(assembly.Location));
            Marshal.WriteInt32(infos, (int)Marshal.OffsetOf(typeof(tagASSEMBLYINFO), "numTypes"), count);
            Marshal.WriteIntPtr(infos, (int)Marshal.OffsetOf(typeof(tagASSEMBLYINFO), "types"), types);
            return infos;
        }

        /// <summary>The report window of an unexpected error, with the .NET error's description.</summary>
        private static int Report()
        {
            // The InvalidOperationException is wrapped as the inner exception of a
            // TargetInvocationException, the shape reflection gives to exceptions thrown by an
            // invoked method.
            Exception thrown = new TargetInvocationException(new InvalidOperationException("The instrument did not answer."));
            string info = ErrorUtils.GetVeeErrorInfoFromDotNetException(thrown);
            Console.WriteLine(info);
            ErrorReporter.SendReport("", "", info);
            // Runs the message loop on the first open form, relying on SendReport having opened
            // its window without blocking.
            Application.Run(Application.OpenForms[0]);
            return 0;
        }
    }
}
