/*
 * Sets up a Say Hello command and an output pane when the host connects, and takes them away when
 * it disconnects. OnConnection must run first, because every other method uses the pane, command
 * or application it stores. OnDisconnection undoes the setup step by step: it unhooks the handler,
 * then removes the toolbar link, the command and the pane.
 */
using System;
using Agilent.Vee.Extensibility;

namespace ExampleAddIn
{
    /// <summary>
    /// An example add-in: on connection it adds a Say Hello command to the Tools toolbar and an
    /// output pane of its own, which the command writes to; disconnection takes both away.
    /// </summary>
    public class HelloAddIn : IVeeExtensibility
    {
        private const string c_paneName = "Example Add-In";
        private const string c_toolBarName = "Tools";

        private IApplication m_application;
        private IOutputWindowPane m_pane;
        private ICommandButton m_command;

        public void OnConnection(IApplication application, IVeeExtensibility addin)
        {
            m_application = application;
            m_pane = application.OutputWindow.CreatePane(c_paneName);
            m_command = application.Commands.AddButtonCommand("ExampleAddIn", "SayHello", "Say Hello");
            // The handler gets the command as its sender, which SayHello relies on.
            m_command.Executed += SayHello;
            application.CommandBars[c_toolBarName].CommandLinks.AddButtonCommandLink(m_command);
            m_pane.WriteLine("Connected to version " + application.Version + ".");
        }

        public void OnStartupComplete()
        {
            m_pane.WriteLine("Startup complete.");
        }

        public void OnBeginShutdown()
        {
            m_pane.WriteLine("Shutting down.");
        }

        public void OnDisconnection()
        {
            // Removal is matched to the earlier add by event and delegate; a handler that was
            // never added is ignored.
            m_command.Executed -= SayHello;
            // The toolbar link is found by the command's full name, so it is removed while the
            // command still exists.
            m_application.CommandBars[c_toolBarName].CommandLinks.Remove(m_command.FullName);
            m_application.Commands.Remove(m_command);
            m_application.OutputWindow.RemovePane(c_paneName);
        }

        private void SayHello(object sender, EventArgs e)
        {
            // Any sender that is not an ICommand makes this cast throw.
            m_pane.WriteLine("Hello from the " + ((ICommand)sender).FullName + " command.");
        }
    }
}
