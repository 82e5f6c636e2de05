/*
 * Exposes the host's UserObjectEventHandlerArgs as an IUserObjectEventHandlerArgsContract by
 * wrapping them in an adapter derived from ContractBase.
 */
using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class IUserObjectEventHandlerArgsHostAdapter
    {
        /// <summary>
        /// A new adapter is made on every call, so two calls with the same arguments give two
        /// distinct contract objects.
        /// </summary>
        internal static IUserObjectEventHandlerArgsContract ViewToContractAdapter(UserObjectEventHandlerArgs view)
        {
            return new UserObjectEventHandlerArgsViewToContractHostAdapter(view);
        }
    }

    /// <summary>
    /// Exposes the host's user object event arguments as a contract.
    /// </summary>
    public class UserObjectEventHandlerArgsViewToContractHostAdapter : ContractBase, IUserObjectEventHandlerArgsContract
    {
        private UserObjectEventHandlerArgs m_view;

        public UserObjectEventHandlerArgsViewToContractHostAdapter(UserObjectEventHandlerArgs view)
        {
            m_view = view;
        }
    }
}
