namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// The names of the Program Explorer's context menus, one per kind of node. Each name keys the
    /// menu in the command bar manager and is the category of the commands on it.
    /// </summary>
    internal static class ContextMenuNameCollection
    {
        public const string DocumentContextMenuText = "ProgramExplorer.Document";
        public const string MainUserObjectContextMenuText = "ProgramExplorer.Main";
        public const string UserObjectContextMenuText = "ProgramExplorer.UserObject";
        public const string UserFunctionContextMenuText = "ProgramExplorer.UserFunction";
        public const string PrivateUserFunctionContextMenuText = "ProgramExplorer.PrivateUserFunction";
        /// <summary>
        /// The menu for several user functions selected together.
        /// </summary>
        public const string NPrivateUserFunctionContextMenuText = "ProgramExplorer.SelectedUserFunctions";
        public const string ImportedUserFunctionContextMenuText = "ProgramExplorer.ImportedUserFunction";
        public const string ExternalUserFunctionContextMenuText = "ProgramExplorer.ExternalUserFunctions";
        public const string CompiledFunctionContextMenuText = "ProgramExplorer.CompiledFunction";
        public const string RemotedFunctionContextMenuText = "ProgramExplorer.RemoteFunction";
        public const string LibraryContextMenuText = "ProgramExplorer.Library";
        public const string VariableContextMenuText = "ProgramExplorer.Variable";
    }
}
