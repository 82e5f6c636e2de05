using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Services
{
    /// <summary>
    /// The one service container of the process, keyed by the S* service types. It starts with the
    /// services this assembly owns (the debugger and the http server); the IDE adds the others.
    /// Adding under a key that is already taken replaces the service held there.
    /// </summary>
    public sealed class ServiceManager : IServiceContainer
    {
        private static ServiceManager s_instance;
        private Dictionary<Type, object> m_services = new Dictionary<Type, object>();

        private ServiceManager()
        {
            m_services[typeof(SDebugger)] = new VeeDebugger();
            m_services[typeof(SHttpServer)] = new HttpServer();
        }

        /// <summary>
        /// Created on first use.
        /// </summary>
        public static ServiceManager Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new ServiceManager();
                }
                return s_instance;
            }
        }

        #region IServiceContainer Members

        public void AddService(Type serviceType, object serviceInstance)
        {
            m_services[serviceType] = serviceInstance;
        }

        public void AddService(Type serviceType, object serviceInstance, bool promote)
        {
            AddService(serviceType, serviceInstance);
        }

        /// <summary>
        /// The callback is asked for the service on the first GetService of its key.
        /// </summary>
        public void AddService(Type serviceType, ServiceCreatorCallback callback)
        {
            m_services[serviceType] = callback;
        }

        public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote)
        {
            AddService(serviceType, callback);
        }

        public void RemoveService(Type serviceType)
        {
            m_services.Remove(serviceType);
        }

        public void RemoveService(Type serviceType, bool promote)
        {
            RemoveService(serviceType);
        }

        #endregion

        #region IServiceProvider Members

        /// <summary>
        /// Returns null for a key nothing is registered under.
        /// </summary>
        public object GetService(Type serviceType)
        {
            object service;
            if (!m_services.TryGetValue(serviceType, out service))
            {
                return null;
            }
            ServiceCreatorCallback callback = service as ServiceCreatorCallback;
            if (callback != null)
            {
                service = callback(this, serviceType);
                m_services[serviceType] = service;
            }
            return service;
        }

        #endregion
    }
}
