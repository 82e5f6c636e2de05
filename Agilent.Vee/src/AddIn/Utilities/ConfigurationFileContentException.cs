using System;

namespace Agilent.Vee.AddIn.Utilities
{
    /// <summary>
    /// Thrown when an add-in configuration file is not well formed or does not follow its schema.
    /// </summary>
    public class ConfigurationFileContentException : Exception
    {
        public ConfigurationFileContentException(string message)
            : base(message)
        {
        }
    }
}
