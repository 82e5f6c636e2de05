using System;
using System.AddIn.Pipeline;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
    public class ToolWindowCancelEventArgsContractToViewHostAdapter : ToolWindowCancelEventArgs
    {
        private IToolWindowCancelEventArgsContract m_contract;
        private ContractHandle m_handle;

        /// <summary>
        /// The base gets the id once, but the members below read from the contract on every access.
        /// </summary>
        public ToolWindowCancelEventArgsContractToViewHostAdapter(
            IToolWindowCancelEventArgsContract contract) : base(contract.ToolWindowId)
        {
            m_contract = contract;
            base.Cancel = contract.Cancel;

            // Adding a handle prevents expiration.
            m_handle = new ContractHandle(m_contract);
        }

        #region ToolWindowCancelEventArgs Members

        public Guid ToolWindowId
        {
            get 
            {
                return m_contract.ToolWindowId;
            }
        }


        /// <summary>
        /// Setting Cancel here writes through to the contract and the base field. A host handler
        /// that sets the base Cancel reaches the contract when the handler adapter hands it back.
        /// </summary>
        public bool Cancel
        {
            get 
            {
                return m_contract.Cancel;
            }
            set 
            {
                base.Cancel = m_contract.Cancel = value;
            }
        }

        #endregion

        #region Methods

        internal IToolWindowCancelEventArgsContract GetSourceContract()
        {
            return m_contract;
        }

        #endregion    // Methods
    }
}
