/*
 * Converts expander button links between host view and contract. It reuses the object an existing
 * adapter wraps, so a link passed out and back again is the same object.
 */
using System;
using System.AddIn.Pipeline;
using Agilent.Vee.ObjectModel;
using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    public class ICommandLinkExpanderButtonHostAdapter
    {
        internal static ICommandLinkExpanderButton ContractToViewAdapter(Agilent.Vee.Contract.ICommandLinkExpanderButtonContract contract)
        {
            ICommandLinkExpanderButton view;

            // A remote proxy cannot be the host's own wrapper, so only a contract in this app
            // domain with exactly the wrapper type is unwrapped to its view.
            if ((!RemotingServices.IsObjectOutOfAppDomain(contract)) &&
                (contract.GetType().Equals(typeof(ICommandLinkExpanderButtonViewToContractHostAdapter))))
            {
                view = ((ICommandLinkExpanderButtonViewToContractHostAdapter)contract).GetSourceView();
            }
            else
            {
                view = new ICommandLinkExpanderButtonContractToViewHostAdapter(contract);
            }

            return (view);
        }

        internal static Agilent.Vee.Contract.ICommandLinkExpanderButtonContract ViewToContractAdapter(ICommandLinkExpanderButton view)
        {
            Agilent.Vee.Contract.ICommandLinkExpanderButtonContract contract;

            // Any view that is not exactly the contract-to-view wrapper gets a new contract
            // adapter.
            if (view.GetType().Equals(typeof(ICommandLinkExpanderButtonContractToViewHostAdapter)))
            {
                contract = ((ICommandLinkExpanderButtonContractToViewHostAdapter)view).GetSourceContract();
            }
            else
            {
                contract = new ICommandLinkExpanderButtonViewToContractHostAdapter((ICommandLinkExpanderButton)view);
            }

            return (contract);
        }
    }
}
