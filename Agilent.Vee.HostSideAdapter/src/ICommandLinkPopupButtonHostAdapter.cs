/*
 * Converts popup button links between host view and contract, unwrapping an adapter it finds
 * instead of layering a second one on top.
 */
using System;
using System.AddIn.Pipeline;
using Agilent.Vee.ObjectModel;
using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    public class ICommandLinkPopupButtonHostAdapter
    {
        internal static ICommandLinkPopupButton ContractToViewAdapter(Agilent.Vee.Contract.ICommandLinkPopupButtonContract contract)
        {
            ICommandLinkPopupButton view;

            // Only a contract in this app domain whose exact type is the host's view-to-contract
            // wrapper is unwrapped; proxies from the add-in always get a new view adapter.
            if ((!RemotingServices.IsObjectOutOfAppDomain(contract)) &&
                (contract.GetType().Equals(typeof(ICommandLinkPopupButtonViewToContractHostAdapter))))
            {
                view = ((ICommandLinkPopupButtonViewToContractHostAdapter)contract).GetSourceView();
            }
            else
            {
                view = new ICommandLinkPopupButtonContractToViewHostAdapter(contract);
            }

            return (view);
        }

        internal static Agilent.Vee.Contract.ICommandLinkPopupButtonContract ViewToContractAdapter(ICommandLinkPopupButton view)
        {
            Agilent.Vee.Contract.ICommandLinkPopupButtonContract contract;

            // Views other than exactly the contract-to-view wrapper are wrapped in a new contract
            // adapter.
            if (view.GetType().Equals(typeof(ICommandLinkPopupButtonContractToViewHostAdapter)))
            {
                contract = ((ICommandLinkPopupButtonContractToViewHostAdapter)view).GetSourceContract();
            }
            else
            {
                contract = new ICommandLinkPopupButtonViewToContractHostAdapter((ICommandLinkPopupButton)view);
            }

            return (contract);
        }
    }
}
