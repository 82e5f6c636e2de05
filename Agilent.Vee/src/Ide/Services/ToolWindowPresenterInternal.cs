using Agilent.Vee.ObjectModel;
using System.Windows.Forms;

namespace Agilent.Vee.Ide.Services
{
    /// <summary>
    /// Abstract class that defines behavior for any presenter of a built-in tool window.
    /// Concrete implementations are specific to each tool window, but a factory abstracts the creation of instances
    /// of these implementation classes.
    /// </summary>
    public abstract class ToolWindowPresenterInternal
    {
        /// <summary>
        /// Creates a user control for the tool window. The presenter is responsible for connecting all of the model-related
        /// behavior to the new tool window.
        /// </summary>
        /// <param name="windowManager">The window manager that manages the tool window.</param>
        /// <returns>The actual tool window (user control).</returns>
        public abstract Control CreateBuiltInToolWindow(IWindowManager windowManager);

        /// <summary>
        /// Performs any required cleanup such as unhooking from events.
        /// </summary>
        public virtual void DestroyBuiltInToolWindow(IWindowManager windowManager)
        {
        }
    }
}
