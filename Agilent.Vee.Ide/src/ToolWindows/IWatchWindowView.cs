namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// Marks the controls of the watch windows (globals, locals, terminals, variables). The
    /// presenters hand them to the window manager as controls; the watch service fills them
    /// through their VeeTreeGridView base.
    /// </summary>
    internal interface IWatchWindowView
    {
    }
}
