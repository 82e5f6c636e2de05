/*
 * Turns a user function event handler contract into a view event handler. Handler fits the
 * EventHandler of UserFunctionEventArgs signature, so it can be attached to a view event, and each
 * call converts the arguments to a contract before forwarding them.
 */
using System;

using System.AddIn.Pipeline;

namespace Agilent.Vee.HostSideAdapter
{
    public class IUserFunctionEventHandlerContractToViewHostAdapter
    {
        private Agilent.Vee.Contract.IUserFunctionEventHandlerContract m_contract;
        private ContractHandle m_handle;

        public IUserFunctionEventHandlerContractToViewHostAdapter(Agilent.Vee.Contract.IUserFunctionEventHandlerContract contract)
        {
            m_contract = contract;
            m_handle = new ContractHandle(m_contract);
        }

        internal Agilent.Vee.Contract.IUserFunctionEventHandlerContract GetSourceContract()
        {
            return m_contract;
        }

        // wrapper delegate to support multicast delegates
        public void Handler(object sender, Agilent.Vee.ObjectModel.UserFunctionEventArgs args)
        {
            // The sender is not passed on; the contract receives only the converted arguments.
            m_contract.EventHandler(Agilent.Vee.HostSideAdapter.UserFunctionEventArgsHostAdapter.ViewToContractAdapter(args));
        }
    }
}
