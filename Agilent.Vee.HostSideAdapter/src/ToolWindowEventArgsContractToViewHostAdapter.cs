/*
 * Wraps a tool-window event arguments contract as ToolWindowEventArgs for host code, keeping a
 * handle on the contract while the adapter exists.
 */
using System;
using System.AddIn.Pipeline;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
    public class ToolWindowEventArgsContractToViewHostAdapter : ToolWindowEventArgs
    {
        private IToolWindowEventArgsContract m_contract;
        private ContractHandle m_handle;

        public ToolWindowEventArgsContractToViewHostAdapter(
            IToolWindowEventArgsContract contract) : base(contract.ToolWindowId)
        {
            m_contract = contract;

            // Adding a handle prevents expiration.
            m_handle = new ContractHandle(m_contract);
        }

        #region ToolWindowEventArgsContractToViewHostAdapter Members

        /// <summary>
        /// Declared without override, so only callers holding this adapter type reach this getter,
        /// which reads the contract on each access; the same id was also passed to the base
        /// constructor.
        /// </summary>
        public Guid ToolWindowId
        {
            get 
            {
                return m_contract.ToolWindowId;
            }
        }

        #endregion

        #region Methods

        internal IToolWindowEventArgsContract GetSourceContract()
        {
            return m_contract;
        }

        #endregion    // Methods
    }
}
