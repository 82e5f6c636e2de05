using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide
{
    /// <summary>
    /// Reports an unexpected exception through the engine's error reporter, with a dump of the
    /// process and the exception's managed call stack.
    /// </summary>
    internal static class ExceptionManager
    {
        public static void ErrorReport(Exception ex)
        {
            string miniDumpFileName = WriteMiniDumpWrapper.CreateMiniDumpFile();
            string callStackFileName = Path.Combine(Path.GetTempPath(),
                string.Format("VeeCallStack{0}.txt", Process.GetCurrentProcess().Id));
            File.WriteAllText(callStackFileName, ex.ToString());
            VeerunNativeMethods.clrErrorReporterReportError(Marshal.GetHRForException(ex), miniDumpFileName, callStackFileName);
        }
    }

    /// <summary>
    /// Writes a dump of the running process, for error reports.
    /// </summary>
    internal static class WriteMiniDumpWrapper
    {
        private const int c_miniDumpNormal = 0;

        [DllImport("dbghelp.dll", SetLastError = true)]
        private static extern bool MiniDumpWriteDump(IntPtr hProcess, int processId, Microsoft.Win32.SafeHandles.SafeFileHandle hFile,
            int dumpType, IntPtr exceptionParam, IntPtr userStreamParam, IntPtr callbackParam);

        /// <summary>
        /// Writes the dump into the temporary folder and returns its path; on a system without the
        /// dump writer the file stays empty.
        /// </summary>
        public static string CreateMiniDumpFile()
        {
            Process process = Process.GetCurrentProcess();
            string fileName = Path.Combine(Path.GetTempPath(), string.Format("VeeMiniDump{0}.dmp", process.Id));
            using (FileStream file = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Write))
            {
                try
                {
                    MiniDumpWriteDump(process.Handle, process.Id, file.SafeFileHandle, c_miniDumpNormal,
                        IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
                }
                catch (DllNotFoundException)
                {
                    // No dump writer on this system: the report goes with the empty file.
                }
            }
            return fileName;
        }
    }
}
