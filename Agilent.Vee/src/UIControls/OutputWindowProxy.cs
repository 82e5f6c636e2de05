/*
 * Sends a status message to the application's "General" output pane, looked up once from the
 * service manager when the proxy is created; the base class lets callers send messages without
 * depending on that service.
 */
using System;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;

namespace Agilent.Vee.UIControls
{
    public abstract class OutputWindowProxy
    {
        public abstract void Request(string outPutString);
    }

    public class OutputWindowProxyForScpiBox : OutputWindowProxy
    {
        private IOutputWindow outputWindow;
        public OutputWindowProxyForScpiBox()
        {
            outputWindow = ServiceManager.Instance.GetService(typeof(SOutputWindow)) as IOutputWindow;
        }

        public override void Request(string message)
        {
            // With no output service, messages are dropped, even empty ones; only when the service
            // exists does an empty or null message throw.
            if (outputWindow == null)
                return;
            if( string.IsNullOrEmpty(message ) )
            {
                throw new ArgumentNullException("message");
            }
            outputWindow.GetPane( "General" ).WriteLine( message ) ;
        }
    }
}
