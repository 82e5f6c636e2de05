using System;

namespace Agilent.Vee.Ide.Services
{
    /// <summary>
    /// Asks the program explorer to print its tree; the handler sets FilePath to the image it
    /// saved.
    /// </summary>
    public sealed class SolutionPrintEventArgs : EventArgs
    {
        public string FilePath { get; set; }
    }
}
