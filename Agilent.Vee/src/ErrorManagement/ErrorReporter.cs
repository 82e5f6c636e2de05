/*
 * Opens an error-report window built from two minidump paths and error text, centred on the
 * screen.
 */
using Agilent.Vee.ErrorReport;
using Agilent.Vee.Utils;

namespace Agilent.Vee.ErrorManagement
{
    public static class ErrorReporter
    {
        public static void SendReport(string pathToMinidump, string pathToManageCallStackMinidump, string errorInfo)
        {
            // The name is qualified because this static class is also called ErrorReporter.
            ErrorReport.ErrorReporter reporter = new Agilent.Vee.ErrorReport.ErrorReporter(pathToMinidump, pathToManageCallStackMinidump, errorInfo);
            reporter.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            reporter.Show();
        }
    }
}
