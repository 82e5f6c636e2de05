/*
 * Checks the state the shared development environment reaches: it is not in batch mode, every
 * top-level menu and the named toolbars have links, the command-line program is open as the root
 * file, View.MiniMap links to the registered command, and the Standard bar begins with File.New
 * and File.Open. It then hides and trims the Standard bar and checks that ResetCommandBarLayout
 * restores it. Last, it checks that the active windows list and the ActiveX controls list are
 * bound into their menus.
 */
using System.IO;
using System.Runtime.InteropServices;
using Agilent.Vee.Ide;
using Agilent.Vee.Ide.Commands;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;
using Xunit;

namespace Agilent.Vee.Tests
{
    [Collection("Development environment")]
    public class DevelopmentEnvironmentTests
    {
        private readonly DevelopmentEnvironment m_ide;

        public DevelopmentEnvironmentTests(DevelopmentEnvironment ide)
        {
            m_ide = ide;
        }

        [Fact]
        public void DevelopmentEnvironmentStartsBehindTheLicenceCheck()
        {
            AppControllerBase controller = m_ide.Controller;
            string program = m_ide.Program;
            Assert.False(m_ide.BatchMode);
            ICommandBarManager commandBarManager = (ICommandBarManager)ServiceManager.Instance.GetService(typeof(SCommandBarManager));
            ICommandLinkCollection mainMenu = commandBarManager.CommandBars["MainMenu"].CommandLinks;
            foreach (string menu in new string[] { "File", "Edit", "View", "Debug", "Device", "IO", "Tools", "Window", "Help" })
            {
                Assert.True(mainMenu.Contains("MainMenu." + menu), menu);
            }
            foreach (string toolbar in new string[] { "Standard", "Debug", "Tools", "Align", "Watch Window" })
            {
                // A count above zero shows only that the bar has links, not which ones.
                Assert.True(commandBarManager.CommandBars[toolbar].CommandLinks.Count > 0, toolbar);
            }
            // The native side returns the root file name as an ANSI string, and it must equal the
            // full path of the copied program.
            Assert.Equal(Path.GetFullPath(program), Marshal.PtrToStringAnsi(VeerunNativeMethods.slnGetRootCarrierFileName()));
            ICommandLinkPopupButton view = (ICommandLinkPopupButton)mainMenu["MainMenu.View"];
            Assert.Same(commandBarManager.Commands["View.MiniMap"], view.CommandLinks["View.MiniMap"].Command);
            Assert.Equal(new string[] { "File.New", "File.Open" }, new string[] {
                commandBarManager.CommandBars["Standard"].CommandLinks[0].Command.FullName,
                commandBarManager.CommandBars["Standard"].CommandLinks[1].Command.FullName });

            // Reset Window Layout brings a hidden toolbar back with its links.
            ICommandBar standard = commandBarManager.CommandBars["Standard"];
            standard.Visible = false;
            // Hiding the bar and dropping a link gives the reset both visibility and contents to
            // restore; 12 is the link count expected afterwards.
            standard.CommandLinks.RemoveAt(0);
            ((AppControllerPro)controller).ResetCommandBarLayout();
            Assert.True(standard.Visible);
            Assert.Equal(12, standard.CommandLinks.Count);

            // The recent windows and controls lists bind to their menus.
            ICommandLinkPopupButton window = (ICommandLinkPopupButton)mainMenu["MainMenu.Window"];
            ICommandLinkPopupButton activeWindows = (ICommandLinkPopupButton)window.CommandLinks["Window.ActiveWindows"];
            // Assert.Single fails unless there is exactly one link, and its command must be an
            // expander.
            Assert.IsAssignableFrom<ICommandExpanderButton>(Assert.Single(activeWindows.CommandLinks).Command);
            // Adding an entry under Device.ActiveXControls is expected to put it into the last
            // link of that popup, whose expander's first command carries the caption.
            new MruActiveXControls(commandBarManager, "Device.ActiveXControls").Add("Calendar", "createActiveX:", "MSCAL.Calendar");
            ICommandLinkPopupButton device = (ICommandLinkPopupButton)mainMenu["MainMenu.Device"];
            ICommandLinkPopupButton activeX = (ICommandLinkPopupButton)device.CommandLinks["Device.ActiveXControls"];
            Assert.Equal("Calendar", ((ICommandExpanderButton)activeX.CommandLinks[activeX.CommandLinks.Count - 1].Command).CommandLinks[0].Command.Caption);
        }
    }
}
