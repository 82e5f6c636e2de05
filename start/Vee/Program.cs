/*
 * Builds a controller for Flavor.VeeClassic, runs it with that flavor and the command-line
 * arguments, and returns its result as the exit code.
 */
using System;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide
{
    /// <summary>
    /// Starts the development environment.
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            return AppController.CreateController(Flavor.VeeClassic).Run(Flavor.VeeClassic, args);
        }
    }
}
