namespace Agilent.Vee.AddIn.Utilities
{
    /// <summary>
    /// What an add-in's configuration file says about it, as read by
    /// <see cref="AddInConfigFile"/>.
    /// </summary>
    public class AddInItemConfig
    {
        public string ConfigurationFilePath { get; set; }

        /// <summary>
        /// False when the configuration file is read-only.
        /// </summary>
        public bool Modifiable { get; set; }

        public string FriendlyName { get; set; }
        public string Description { get; set; }
        public string AssemblyFilePath { get; set; }
        public string FullClassName { get; set; }

        /// <summary>
        /// Whether the add-in is loaded when the application starts.
        /// </summary>
        public bool Startup { get; set; }

        public string Icon { get; set; }

        /// <summary>
        /// Whether a menu entry is created for the add-in.
        /// </summary>
        public bool CreateMenu { get; set; }

        public string CommandLine { get; set; }
    }
}
