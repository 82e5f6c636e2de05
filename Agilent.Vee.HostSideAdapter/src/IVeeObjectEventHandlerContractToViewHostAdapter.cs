using System;
using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary> 
    /// This class adapt an instance of a type that implements the IVeeObjectEventHandler contract
    /// to an instance of a type that implements the IVeeObjectEventHandler view.
    /// </summary>
    
    public class IVeeObjectEventHandlerContractToViewHostAdapter
    {
        IVeeObjectEventHandlerContract m_contract;
        private ContractHandle m_handle;

        public IVeeObjectEventHandlerContractToViewHostAdapter(IVeeObjectEventHandlerContract contract)
        {
            m_contract = contract;
            // The handle keeps the contract's lifetime token for as long as this adapter lives, so
            // the add-in side is not unloaded underneath it.
            m_handle = new ContractHandle(m_contract);
        }

        internal IVeeObjectEventHandlerContract GetSourceContract()
        {
            return m_contract;
        }

        /// <summary>
        /// Matches the EventHandler signature so it can be attached to a view event; the sender is
        /// dropped and only the arguments cross over.
        /// </summary>
        public void Handler(object sender, VeeObjectEventArgs args)
        {
            m_contract.EventHandler(VeeObjectEventArgsHostAdapter.ViewToContractAdapter(args));
        }
    }
}
