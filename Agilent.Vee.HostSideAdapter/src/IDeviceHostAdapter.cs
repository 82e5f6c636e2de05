/*
 * Converts between the device contract and the host's IDevice view in both directions. Each
 * factory method recognizes an adapter of the opposite direction by its exact type and hands back
 * the object that adapter wraps; anything else is wrapped in a new adapter. The contract-to-view
 * adapter keeps a ContractHandle on its contract, and the view-to-contract adapter derives from
 * ContractBase.
 */
using System.AddIn.Pipeline;
using System.Runtime.Remoting;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class IDeviceHostAdapter
    {
        /// <summary>
        /// The domain check comes first, so only an adapter living in this AppDomain is cast and
        /// unwrapped.
        /// </summary>
        internal static IDevice ContractToViewAdapter(IDeviceContract contract)
        {
            // Our own wrapper from this domain is unwrapped; anything else is wrapped.
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) && contract.GetType().Equals(typeof(IDeviceViewToContractHostAdapter)))
            {
                // The host gets back the very IDevice it wrapped, not an adapter stacked on a
                // contract on top of it.
                return ((IDeviceViewToContractHostAdapter)contract).GetSourceView();
            }
            return new IDeviceContractToViewHostAdapter(contract);
        }

        /// <summary>
        /// The match is on the exact type, so a subclass of the adapter is wrapped again rather
        /// than unwrapped.
        /// </summary>
        internal static IDeviceContract ViewToContractAdapter(IDevice view)
        {
            if (view.GetType().Equals(typeof(IDeviceContractToViewHostAdapter)))
            {
                return ((IDeviceContractToViewHostAdapter)view).GetSourceContract();
            }
            return new IDeviceViewToContractHostAdapter(view);
        }
    }

    /// <summary>
    /// Presents a device contract as the host's view of the device.
    /// </summary>
    public class IDeviceContractToViewHostAdapter : IDevice
    {
        private IDeviceContract m_contract;
        private ContractHandle m_handle;

        public IDeviceContractToViewHostAdapter(IDeviceContract contract)
        {
            m_contract = contract;
            // The handle holds a lifetime token on the contract for as long as this view is in
            // use.
            m_handle = new ContractHandle(m_contract);
        }

        internal IDeviceContract GetSourceContract()
        {
            return m_contract;
        }
    }

    /// <summary>
    /// Exposes a host device as a contract.
    /// </summary>
    public class IDeviceViewToContractHostAdapter : ContractBase, IDeviceContract
    {
        private IDevice m_view;

        public IDeviceViewToContractHostAdapter(IDevice view)
        {
            m_view = view;
        }

        internal IDevice GetSourceView()
        {
            return m_view;
        }
    }
}
