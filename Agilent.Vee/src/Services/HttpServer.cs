using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;
using System;
using System.Text;
using Agilent.Vee.AddIn.Utilities;
using System.ComponentModel;

namespace Agilent.Vee.Services
{
    /// <summary>
    /// Wraps the native embedded HTTP server. Properties and commands go straight to native calls,
    /// and the native side calls back through IHttpServerInternal to raise events.
    /// </summary>
    internal class HttpServer : SHttpServer, IHttpServer, IHttpServerInternal
    {
        private delegate void RaiseProcessingWebRequestEventDelegate(HttpProcessingWebRequestEventArgs ea);
        private ISynchronizeInvoke m_synchronizingObject;

        #region Event Handlers
        private EventHandler m_started;
        /// <summary>
        /// Occurs when the <see cref="IHttpServer"/> has started.
        /// </summary>
        public event EventHandler Started
        {
            add { m_started += value; }
            remove { m_started -= value; }
        }

        private EventHandler m_stopped;
        /// <summary>
        /// Occurs when the <see cref="IHttpServer"/> has been stopped.
        /// </summary>
        public event EventHandler Stopped
        {
            add { m_stopped += value; }
            remove { m_stopped -= value; }
        }

        private EventHandler m_errorOccurred;
        /// <summary>
        /// Occurs when an error has occurred.
        /// </summary>
        public event EventHandler ErrorOccurred
        {
            add { m_errorOccurred += value; }
            remove { m_errorOccurred -= value; }
        }

        private EventHandler<HttpProcessingWebRequestEventArgs> m_processingWebRequest;
        /// <summary>
        /// Occurs when a request from a web browser is being processed. No processing has been done yet.
        /// </summary>
        public event EventHandler<HttpProcessingWebRequestEventArgs> ProcessingWebRequest
        {
            add { m_processingWebRequest += value; }
            remove { m_processingWebRequest -= value; }
        }

        private EventHandler<HttpProcessingViewRequestEventArgs> m_processingViewRequest;
        /// <summary>
        /// Occurs when a view request from a web browser is being processed.
        /// The object's IsEnabled is user enabled, but at the time of this event can still be disabled by the application.
        /// If not enabled no response will go back to the browser.
        /// If enabled without Html set and response is taking a long time (user action with wait first cycle), then a busy message response will go back to the browser.
        /// </summary>
        public event EventHandler<HttpProcessingViewRequestEventArgs> ProcessingViewRequest
        {
            add { m_processingViewRequest += value; }
            remove { m_processingViewRequest -= value; }
        }

        private EventHandler m_processedViewRequest;
        /// <summary>
        /// Occurs when a view request from a web browser is finished processing.
        /// Only occurs for enabled objects. User actions, or an object switching cycle counts are some of the occurrences.
        /// The object state (Response, IsEnabled) will be used (or sent back) based on the end state of the object at this time.
        /// </summary>
        public event EventHandler ProcessedViewRequest
        {
            add { m_processedViewRequest += value; }
            remove { m_processedViewRequest -= value; }
        }
        #endregion // Event Handlers

        #region IHttpServer Properties
        bool IHttpServer.Enabled
        {
            get { return VeerunNativeMethods.httpServerEnabled(); }
        }

        int IHttpServer.PortNumber
        {
            get { return VeerunNativeMethods.httpGetPortNumber(); }
        }

        /// <summary>
        /// Gets the file path to the directory that serves as root for the http server.
        /// </summary>
        string IHttpServer.RootDirectory
        {
            get
            {
                // Reserves 1024 characters for the root path, and the capacity is passed as the
                // buffer limit.
                StringBuilder fileName = new StringBuilder(1024);
                VeerunNativeMethods.httpGetDirectory(fileName, fileName.Capacity);
                return fileName.ToString();
            }
        }

        /// <summary>
        /// Gets or sets the object used to marshal the event handler calls issued as a result of an change.
        /// </summary>
        ISynchronizeInvoke IHttpServer.SynchronizingObject
        {
            get { return m_synchronizingObject; }
            set { m_synchronizingObject = value; }
        }

        double IHttpServer.Timeout
        {
            get { return VeerunNativeMethods.httpGetTimeout(); }
            set { VeerunNativeMethods.httpSetTimemout(value); }
        }
        #endregion // IHttpServer Properties

        #region IHttpServer Methods
        /// <summary>
        /// Starts the embedded http server on the local host.
        /// </summary>
        /// <param name="portNumber"> Specifies the port number to listen to</param>
        /// <exception cref="VeeRunException">Provides error description</exception>
        void IHttpServer.Start(int portNumber)
        {
            VeerunNativeMethods.httpStartServer(portNumber);
        }

        /// <summary>
        /// Stops the embedded http server on the local host.
        /// </summary>
        /// <exception cref="VeeRunException">Provides error description</exception>
        void IHttpServer.Stop()
        {
            VeerunNativeMethods.httpStopServer();
        }
        #endregion // IHttpServer Methods

        #region IHttpServerInternal Methods
        void IHttpServerInternal.RaiseStartedEvent()
        {
            if (m_started != null)
            {
                m_started(this, EventArgs.Empty);
            }
        }

        void IHttpServerInternal.RaiseStoppedEvent()
        {
            if (m_stopped != null)
            {
                m_stopped(this, EventArgs.Empty);
            }

        }

        void IHttpServerInternal.RaiseErrorOccurredEvent()
        {
            if (m_errorOccurred != null)
            {
                m_errorOccurred(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Only this event is marshalled. When the synchronizing object needs an invoke, the method
        /// calls itself on that object's thread and raises the event there. With no synchronizing
        /// object set, the event is raised on the calling thread. All the other events fire on the calling thread.
        /// </summary>
        void IHttpServerInternal.RaiseProcessingWebRequestEvent(HttpProcessingWebRequestEventArgs ea)
        {
            if (m_synchronizingObject != null)
            {
                if (m_synchronizingObject.InvokeRequired)
                {
                    RaiseProcessingWebRequestEventDelegate del = new RaiseProcessingWebRequestEventDelegate(((IHttpServerInternal)this).RaiseProcessingWebRequestEvent);
                    m_synchronizingObject.Invoke(del, new object[] { ea });
                }
                else {
                    if (m_processingWebRequest != null)
                    {
                        m_processingWebRequest(this, ea);
                    }
                }
            }
            else if (m_processingWebRequest != null)
            {
                m_processingWebRequest(this, ea);
            }
        }

        void IHttpServerInternal.RaiseProcessingViewRequestEvent(HttpProcessingViewRequestEventArgs ea)
        {
            if (m_processingViewRequest != null)
            {
                m_processingViewRequest(this, ea);
            }
        }

        void IHttpServerInternal.RaiseProcessedViewRequestEvent()
        {
            if (m_processedViewRequest != null)
            {
                m_processedViewRequest(this, EventArgs.Empty);
            }
        }
        #endregion // IHttpServerInternal Methods
    }
}
