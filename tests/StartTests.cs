/*
 * Starts the run-only player as the program's entry point does and checks, once its main window is
 * up, that the engine got the program file, that the window holds a drawing area docked to fill it
 * and that the runtime window manager is registered. Settings are redirected to a temporary home
 * first. An idle handler does the checks and closes the window, so Run returns and the assertions
 * can run.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Agilent.Vee.Ide;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;
using Xunit;

namespace Agilent.Vee.Tests
{
    public class StartTests
    {
        [Fact]
        public void RunOnlyPlayerHandsTheProgramFileOnItsCommandLineToTheEngine()
        {
            string home = IdeTests.TempFolder();
            string savedConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            IdeTests.DeclareSettingsSections(home, Flavor.VeeRunOnly);
            string program = Path.Combine(home, "player.prog");
            File.WriteAllText(program, "main Main\nobject 1 Formula Start\n");
            try
            {
                // As Program.Main starts the player; the window closes itself once it is up.
                AppControllerBase controller = AppControllerRuntime.Instance;
                string handed = null;
                bool hasDrawingArea = false;
                object windowManager = null;
                // Assigned null first so the anonymous method can refer to itself when it unhooks.
                EventHandler whenShown = null;
                whenShown = delegate
                {
                    Form form = controller.MainForm;
                    // Idle fires repeatedly; the handler waits until the main form exists and is
                    // shown.
                    if (form == null || !form.Visible)
                    {
                        return;
                    }
                    // Unhooked before the work so the checks and Close happen only once.
                    Application.Idle -= whenShown;
                    // The engine returns the root file name as a pointer to an ANSI string, copied
                    // here into a managed string.
                    handed = Marshal.PtrToStringAnsi(VeerunNativeMethods.slnGetRootCarrierFileName());
                    hasDrawingArea = form.Controls.OfType<DispDriverSite>().Any(site => site.Dock == DockStyle.Fill);
                    windowManager = ServiceManager.Instance.GetService(typeof(SWindowManager));
                    // Closing the main form ends the message loop, which lets Run return.
                    form.Close();
                };
                Application.Idle += whenShown;

                // The program path is the only command-line argument; Run blocks until the form
                // closes and must return exit code 0.
                Assert.Equal(0, controller.Run(Flavor.VeeRunOnly, new string[] { program }));
                Assert.Equal(Path.GetFullPath(program), handed);
                Assert.True(hasDrawingArea);
                Assert.IsType<WindowManagerRuntime>(windowManager);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", savedConfigHome);
                Directory.Delete(home, true);
            }
        }
    }
}
