/*
 * Wraps an IVeeObjectEventArgsContract arriving through the pipeline so host code can use it as
 * VeeObjectEventArgs.
 */
using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class VeeObjectEventArgsContractToViewHostAdapter : VeeObjectEventArgs
    {
        private IVeeObjectEventArgsContract m_contract;
        /// <summary>
        /// Holds a lifetime token on the contract while this adapter lives, which keeps the
        /// contract from being disposed under the view.
        /// </summary>
        private ContractHandle m_handle;

        public VeeObjectEventArgsContractToViewHostAdapter(IVeeObjectEventArgsContract contract)
            : base(IVeeObjectHostAdapter.ContractToViewAdapter(contract.VeeObject))
        {
            m_contract = contract;
            m_handle = new ContractHandle(m_contract);
        }

        public override IVeeObject VeeObject
        {
            get
            {
                // Re-reads the contract on each access instead of using the value passed to the
                // base constructor.
                return IVeeObjectHostAdapter.ContractToViewAdapter(m_contract.VeeObject);
            }
        }

        internal IVeeObjectEventArgsContract GetSourceContract()
        {
            return m_contract;
        }
    }
}
