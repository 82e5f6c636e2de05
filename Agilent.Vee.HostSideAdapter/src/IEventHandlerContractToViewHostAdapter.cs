/*
 * Lets a pipeline event-handler contract be attached as an ordinary host-side event handler;
 * Handler turns each EventArgs into a contract and passes it on, dropping the sender.
 */
using System;
using System.AddIn.Pipeline;

using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class IEventHandlerContractToViewHostAdapter
    {
        private IEventHandlerContract m_contract;
        private ContractHandle m_handle;

        public IEventHandlerContractToViewHostAdapter(IEventHandlerContract contract)
        {
            this.m_contract = contract;
            // The ContractHandle takes a lifetime token on the contract, keeping it alive while
            // this adapter holds the handle.
            this.m_handle = new ContractHandle(this.m_contract);
        }

        internal IEventHandlerContract GetSourceContract()
        {
            return this.m_contract;
        }

        public void Handler(Object sender, EventArgs args)
        {
            m_contract.EventHandler( EventArgsHostAdapter.ViewToContractAdapter( args ) );
        }
    }
}
