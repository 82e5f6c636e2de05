/*
 * Turns a solution event handler contract into an ordinary view event handler. Handler matches the
 * EventHandler of SolutionEventArgs signature, so it can be attached to a view event, and each
 * call converts the view arguments to a contract before forwarding them; the sender is dropped.
 */
using System;

using System.AddIn.Pipeline;

namespace Agilent.Vee.HostSideAdapter
{
    public class ISolutionEventHandlerContractToViewHostAdapter
    {
        private Agilent.Vee.Contract.ISolutionEventHandlerContract m_contract;
        private ContractHandle m_handle;

        public ISolutionEventHandlerContractToViewHostAdapter(Agilent.Vee.Contract.ISolutionEventHandlerContract contract)
        {
            m_contract = contract;
            m_handle = new ContractHandle(m_contract);
        }

        internal Agilent.Vee.Contract.ISolutionEventHandlerContract GetSourceContract()
        {
            return m_contract;
        }

        // wrapper delegate to support multicast delegates
        public void Handler(object sender, Agilent.Vee.ObjectModel.SolutionEventArgs args)
        {
            m_contract.EventHandler(Agilent.Vee.HostSideAdapter.SolutionEventArgsHostAdapter.ViewToContractAdapter(args));
        }
    }
}
