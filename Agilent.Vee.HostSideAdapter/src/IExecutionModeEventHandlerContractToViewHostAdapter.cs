/*
 * Lets an execution-mode event-handler contract be attached as a host-side handler for
 * ExecutionModeEventArgs; Handler converts the args to a contract and forwards them, dropping the
 * sender.
 */
using System;
using System.AddIn.Pipeline;

using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class IExecutionModeEventHandlerContractToViewHostAdapter
    {
        private IExecutionModeEventHandlerContract m_contract;
        private ContractHandle m_handle;

        public IExecutionModeEventHandlerContractToViewHostAdapter(IExecutionModeEventHandlerContract contract)
        {
            this.m_contract = contract;
            // Holding the ContractHandle keeps a lifetime token on the contract, so it stays
            // usable across the boundary while this adapter exists.
            this.m_handle = new ContractHandle(this.m_contract);
        }

        internal IExecutionModeEventHandlerContract GetSourceContract()
        {
            return this.m_contract;
        }

        public void Handler(Object sender, ExecutionModeEventArgs args)
        {
            m_contract.EventHandler( ExecutionModeEventArgsHostAdapter.ViewToContractAdapter( args ) );
        }
    }
}
