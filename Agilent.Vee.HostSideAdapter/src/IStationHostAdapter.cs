/*
 * Wraps the host's IStation view in an adapter derived from ContractBase, so the station can be
 * passed across the pipeline as an IStationContract.
 */
using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class IStationHostAdapter
    {
        /// <summary>
        /// A new adapter is made on every call, even for the same station.
        /// </summary>
        internal static IStationContract ViewToContractAdapter(IStation view)
        {
            return new IStationViewToContractHostAdapter(view);
        }
    }

    /// <summary>
    /// Exposes the host's station as a contract.
    /// </summary>
    public class IStationViewToContractHostAdapter : ContractBase, IStationContract
    {
        private IStation m_view;

        public IStationViewToContractHostAdapter(IStation view)
        {
            m_view = view;
        }
    }
}
