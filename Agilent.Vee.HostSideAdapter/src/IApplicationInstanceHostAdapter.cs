/*
 * Wraps an application instance contract in an adapter that implements the host's
 * IApplicationInstance view; the static factory makes a new adapter for each contract.
 */
using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class IApplicationInstanceHostAdapter
    {
        internal static IApplicationInstance ContractToViewAdapter(IApplicationInstanceContract contract)
        {
            return new IApplicationInstanceContractToViewHostAdapter(contract);
        }
    }

    /// <summary>
    /// Presents an application instance contract as the host's view of it.
    /// </summary>
    public class IApplicationInstanceContractToViewHostAdapter : IApplicationInstance
    {
        private IApplicationInstanceContract m_contract;
        private ContractHandle m_handle;

        public IApplicationInstanceContractToViewHostAdapter(IApplicationInstanceContract contract)
        {
            m_contract = contract;
            // The ContractHandle takes a lifetime token on the contract, which keeps the contract
            // alive while this adapter lives.
            m_handle = new ContractHandle(m_contract);
        }
    }
}
