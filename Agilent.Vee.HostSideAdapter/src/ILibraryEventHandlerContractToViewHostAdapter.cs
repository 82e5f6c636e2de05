/*
 * Lets a library event-handler contract be attached as a host-side handler for LibraryEventArgs;
 * Handler converts the args to a contract and forwards them without the sender.
 */
using System;
using System.AddIn.Pipeline;

using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;


namespace Agilent.Vee.HostSideAdapter
{ 
    public class ILibraryEventHandlerContractToViewHostAdapter
    { 
        private ILibraryEventHandlerContract m_contract;
        private ContractHandle m_handle; 

        public ILibraryEventHandlerContractToViewHostAdapter(ILibraryEventHandlerContract contract)
        {
            this.m_contract = contract;
            // Holding the ContractHandle keeps a lifetime token on the contract while this adapter
            // exists.
            this.m_handle = new ContractHandle(this.m_contract);
        }

        internal ILibraryEventHandlerContract GetSourceContract()
        {
            return this.m_contract;
        }

        public void Handler(Object sender, LibraryEventArgs args)
        {
            m_contract.EventHandler( LibraryEventArgsHostAdapter.ViewToContractAdapter( args ) );
        }
    }
} 
