/*
 * Exercises add-ins inside the shared development environment: an add-in configuration file
 * installed in the user's folder is switched on and off through the Add-In Manager dialog, a class
 * that is absent from its assembly loads as null, and an extensible object is offered from the
 * Device menu. Each test instance records which of the three configuration folders existed before
 * it ran. Install records each file it writes. Dispose removes those files and then, deepest
 * first, only the folders this instance created. SetAvailable drives the dialog from an
 * Application.Idle handler that acts once the dialog is among the open forms and then removes
 * itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Agilent.Vee.AddIn.Utilities;
using Agilent.Vee.Ide;
using Agilent.Vee.Ide.Dialogs;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;
using Agilent.Vee.Ide.Commands;
using Xunit;

namespace Agilent.Vee.Tests
{
    /// <summary>
    /// The example add-in (examples/ExampleAddIn) installed in the user's add-in configuration
    /// folder, loaded and unloaded through the add-in pipeline laid out in bin/.
    /// </summary>
    [Collection("Development environment")]
    public class AddInTests : IDisposable
    {
        /// <summary>
        /// The configuration folders are formed under this folder by plain string concatenation.
        /// </summary>
        private static readonly string s_home = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        /// <summary>
        /// The user's add-in configuration folder (the first that AddInConfigFile names), after
        /// its two parents.
        /// </summary>
        private static readonly string[] s_folders = ConfigurationFolderAndParents();

        /// <summary>
        /// Reads the private static c_addinSubfolder by reflection, trims backslashes from its ends
        /// and splits it. parts[0] and parts[1] give the two parents, so the value needs at least
        /// two segments. The order, topmost first, is what Dispose reverses. For a value such as
        /// \A\B\C the result is home\A, home\A\B and home\A\B\C.
        /// </summary>
        private static string[] ConfigurationFolderAndParents()
        {
            string subfolder = (string)typeof(AddInConfigFile).GetField("c_addinSubfolder", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            string[] parts = subfolder.Trim('\\').Split('\\');
            return new string[] { s_home + @"\" + parts[0], s_home + @"\" + parts[0] + @"\" + parts[1], s_home + subfolder };
        }

        private readonly DevelopmentEnvironment m_ide;
        private readonly bool[] m_existed;
        private readonly List<string> m_installed = new List<string>();

        public AddInTests(DevelopmentEnvironment ide)
        {
            m_ide = ide;
            // Captured before any Install, index for index with s_folders, so that Dispose deletes
            // only the folders this test made.
            m_existed = s_folders.Select(Directory.Exists).ToArray();
        }

        private static string ExampleAssembly
        {
            // The example assembly is expected in the application base folder beside the tests.
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExampleAddIn.dll"); }
        }

        [Fact]
        public void TheExampleAddInLoadsFromItsConfigurationFolderAndUnloads()
        {
            Install("ExampleAddIn.addin");
            OutputWindow outputWindow = (OutputWindow)ServiceManager.Instance.GetService(typeof(SOutputWindow));
            string savedLayout = Path.Combine(((IUserSettingsInternal)ServiceManager.Instance.GetService(typeof(SUserSettings))).VeeUserFolderPath, "CommandBar.config");
            // Saving now writes CommandBar.config as it was before the add-in connected; the test
            // applies this file later and then deletes it.
            m_ide.Raise("Window.SaveUserWindowLayout");

            // Ticking Available and pressing OK connects the add-in, which must register its
            // SayHello command.
            SetAvailable("Example Add-In", true);
            Assert.True(m_ide.CommandBarManager.Commands.Contains("ExampleAddIn.SayHello"));
            // As at start, the layout saved before the add-in came, then the default one, is applied after it connects.
            MethodInfo applyLayout = m_ide.Controller.GetType().GetMethod("LoadUserSettingsCommandBarLayoutAndToolWindowLayout", DevelopmentEnvironment.Flags);
            applyLayout.Invoke(m_ide.Controller, null);
            Assert.True(m_ide.CommandBarManager.CommandBars["Tools"].CommandLinks.Contains("ExampleAddIn.SayHello"));
            // Deleting the saved file makes the next call apply the layout without it.
            File.Delete(savedLayout);
            applyLayout.Invoke(m_ide.Controller, null);
            Assert.True(m_ide.CommandBarManager.CommandBars["Tools"].CommandLinks.Contains("ExampleAddIn.SayHello"));
            // The add-in's pane is found by its friendly name, and raising its command must write
            // the greeting there.
            OutputWindowPane pane = (OutputWindowPane)outputWindow.GetPane("Example Add-In");
            m_ide.Raise("ExampleAddIn.SayHello");
            Assert.Contains("Hello from the ExampleAddIn.SayHello command.", pane.Lines);

            // Clearing Available disconnects the add-in; its command, its Tools link and its
            // output pane must all be gone.
            SetAvailable("Example Add-In", false);
            Assert.False(m_ide.CommandBarManager.Commands.Contains("ExampleAddIn.SayHello"));
            Assert.False(m_ide.CommandBarManager.CommandBars["Tools"].CommandLinks.Contains("ExampleAddIn.SayHello"));
            Assert.DoesNotContain(outputWindow.Panes, p => p.Name == "Example Add-In");
        }

        [Fact]
        public void AnAddInWhoseClassIsNotInItsAssemblyGivesNull()
        {
            // LoadAddIn is expected to return null, not throw, when the assembly loads but lacks
            // the named class.
            Assert.Null(new AddInLoader().LoadAddIn(ExampleAssembly, "ExampleAddIn.NoSuchAddIn"));
        }

        [Fact]
        public void AnExtensibleObjectInItsConfigurationFolderIsOfferedInTheDeviceMenuAndPlacedByTheEngine()
        {
            Install("ExampleAddIn.evo");
            // The running EVO manager is kept so that the finally block can put it back.
            object started = ServiceManager.Instance.GetService(typeof(SEvoManager));
            try
            {
                // As at start: a new EVO manager reads the configuration folders for the Device menu.
                ServiceManager.Instance.AddService(typeof(SEvoManager), new EvoManager());
                // LoadEvoMenuItems is static, hence the null target; it builds the Device menu
                // entries from the manager just registered.
                typeof(AppControllerPro).GetMethod("LoadEvoMenuItems", DevelopmentEnvironment.Flags).Invoke(null, new object[] { m_ide.CommandBarManager });

                ICommandLinkPopupButton device = (ICommandLinkPopupButton)m_ide.CommandBarManager.CommandBars["MainMenu"].CommandLinks["MainMenu.Device"];
                // Walks from Device to the popup whose command is category.Evo, then to its first
                // link's expander, which must hold exactly one entry.
                ICommandLinkPopupButton evo = device.CommandLinks.OfType<ICommandLinkPopupButton>().Single(link => link.Command.FullName == "category.Evo");
                ICommandExpanderButton expander = (ICommandExpanderButton)evo.CommandLinks[0].Command;
                RoutedObjcCommand scale = Assert.IsType<DeviceCreateEvoCommand>(expander.CommandLinks.Cast<ICommandLink>().Single().Command);
                Assert.Equal("Scale", scale.Caption);
                // Arg2 carries the full assembly path that Install wrote into the configuration
                // file.
                Assert.Equal(ExampleAssembly, scale.Arg2);

                // The engine places an object that holds the add-in's class in the open window.
                m_ide.Raise(scale.FullName);
                bool callerFrees;
                // After the create command, item 0 of the selection is the placed object's
                // carrier, and its model's title is checked.
                IntPtr selection = VeerunNativeMethods.ctxGetSelectedObjectCollection(out callerFrees);
                IntPtr placed = VeerunNativeMethods.carrierGetModel(VeerunNativeMethods.collectionGetItemAtIndex(selection, 0));
                Assert.Equal("ScaleObject", VeerunNativeMethods.nportTitle(placed));
                // Undo takes back the placement, so the shared program is left without the object.
                m_ide.Raise("Edit.Undo");
            }
            finally
            {
                // Restores the original manager even when an assertion above fails.
                ServiceManager.Instance.AddService(typeof(SEvoManager), started);
            }
        }

        /// <summary>
        /// Writes the example's configuration file into the configuration folder, naming the
        /// built assembly by its full path.
        /// </summary>
        private void Install(string configurationFile)
        {
            // Creates the deepest folder and any missing parents; m_existed has already recorded
            // which of them were there.
            Directory.CreateDirectory(s_folders[2]);
            string text = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, configurationFile));
            string file = Path.Combine(s_folders[2], configurationFile);
            // Only an element whose whole text is ExampleAddIn.dll is replaced, so the rewritten
            // file names the built assembly by its full path.
            File.WriteAllText(file, text.Replace(">ExampleAddIn.dll<", ">" + ExampleAssembly + "<"));
            m_installed.Add(file);
        }

        /// <summary>Takes away the configuration files and the folders that Install made.</summary>
        public void Dispose()
        {
            m_installed.ForEach(File.Delete);
            // Goes from the deepest folder to the topmost, so that a child this test made is gone
            // before its parent is tried. The delete is not recursive, so it throws if a folder
            // still holds anything.
            for (int i = s_folders.Length - 1; i >= 0; i--)
            {
                if (!m_existed[i] && Directory.Exists(s_folders[i]))
                {
                    Directory.Delete(s_folders[i]);
                }
            }
        }

        /// <summary>
        /// Ticks or clears the add-in's Available box in the Add-In Manager dialog and presses OK.
        /// </summary>
        private static void SetAvailable(string friendlyName, bool available)
        {
            // Declared before it is assigned, so that the delegate can refer to itself when it
            // unhooks.
            EventHandler whenShown = null;
            whenShown = delegate
            {
                AddInManagerDialog dialog = Application.OpenForms.OfType<AddInManagerDialog>().FirstOrDefault();
                // Idle can fire before the dialog is open; the handler then waits for a later
                // Idle.
                if (dialog == null)
                {
                    return;
                }
                // Unhooked before it touches the dialog, so it acts on this dialog only.
                Application.Idle -= whenShown;
                ListView list = Controls(dialog).OfType<ListView>().Single();
                // Single throws unless exactly one row has the friendly name.
                list.Items.Cast<AddinListViewItem>().Single(item => item.Text == friendlyName).Available = available;
                Controls(dialog).OfType<Button>().Single(button => button.Text == "OK").PerformClick();
            };
            Application.Idle += whenShown;
            AddInManager.Instance.ShowAddInManagerDialog();
        }

        private static Control[] Controls(Control parent)
        {
            // Flattens the control tree depth first, each child before its descendants, so
            // controls nested in panels are also found.
            return parent.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Controls(child))).ToArray();
        }
    }
}
