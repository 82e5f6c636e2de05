// Stand-in for System.AddIn (not in Mono): see stubs/System.AddIn/System.AddIn.csproj.
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Runtime.CompilerServices;

namespace System.AddIn.Hosting
{
    /// <summary>
    /// Controls an activated add-in through its host view: holds a lifetime token on the contract
    /// and the domain created for the add-in, if any.
    /// </summary>
    public sealed class AddInController
    {
        private static readonly ConditionalWeakTable<object, AddInController> s_controllers = new ConditionalWeakTable<object, AddInController>();

        private readonly object m_hostView;
        private readonly ContractHandle m_handle;
        private readonly AppDomain m_domain;

        private AddInController(object hostView, IContract contract, AppDomain domain)
        {
            m_hostView = hostView;
            m_handle = new ContractHandle(contract);
            m_domain = domain;
        }

        internal static void Register(object hostView, IContract contract, AppDomain domain)
        {
            lock (s_controllers)
            {
                s_controllers.Add(hostView, new AddInController(hostView, contract, domain));
            }
        }

        /// <summary>The controller of the add-in whose host view this is.</summary>
        public static AddInController GetAddInController(object addIn)
        {
            if (addIn == null)
            {
                throw new ArgumentNullException("addIn");
            }
            AddInController controller;
            lock (s_controllers)
            {
                if (s_controllers.TryGetValue(addIn, out controller))
                {
                    return controller;
                }
            }
            throw new ArgumentException("The object is not the host view of an active add-in.", "addIn");
        }

        /// <summary>
        /// Revokes the controller's lifetime token on the contract and unloads the domain that
        /// activation created for the add-in, if any; a second call does nothing.
        /// </summary>
        public void Shutdown()
        {
            lock (s_controllers)
            {
                if (!s_controllers.Remove(m_hostView))
                {
                    return;
                }
            }
            m_handle.Dispose();
            if (m_domain != null)
            {
                AppDomain.Unload(m_domain);
            }
        }
    }
}
