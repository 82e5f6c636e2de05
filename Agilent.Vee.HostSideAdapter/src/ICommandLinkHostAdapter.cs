/*
 * Chooses the right adapter for a single command link in each direction. From contract to view, it
 * asks the contract whether it also offers the popup button, expander button or button contract
 * and hands off to that type's host adapter; only a plain link is wrapped or unwrapped here. From
 * view to contract, it tests the view's interfaces and builds the matching view-to-contract
 * wrapper, so the specific link type survives the crossing both ways.
 */
using System;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;
using System.AddIn.Pipeline;
using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    public class ICommandLinkHostAdapter
    {
        internal static ICommandLink ContractToViewAdapter(Agilent.Vee.Contract.ICommandLinkContract contract)
        {
            System.AddIn.Contract.IContract adaptedContract;

            ICommandLink view;

            // QueryContract returns null when the contract does not offer the named contract,
            // which is what each branch tests. Popup is asked for first, then expander, then
            // button, so a contract offering several gets the first match.
            adaptedContract = contract.QueryContract("Agilent.Vee.Contract.ICommandLinkPopupButtonContract, Agilent.Vee.Contract, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");

            if (adaptedContract != null)
            {
                view = ICommandLinkPopupButtonHostAdapter.ContractToViewAdapter((ICommandLinkPopupButtonContract)adaptedContract);
            }
            else
            {
                adaptedContract = contract.QueryContract("Agilent.Vee.Contract.ICommandLinkExpanderButtonContract, Agilent.Vee.Contract, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");

                if (adaptedContract != null)
                {
                    view = ICommandLinkExpanderButtonHostAdapter.ContractToViewAdapter((ICommandLinkExpanderButtonContract)adaptedContract);
                }
                else
                {
                    adaptedContract = contract.QueryContract("Agilent.Vee.Contract.ICommandLinkButtonContract, Agilent.Vee.Contract, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");

                    if (adaptedContract != null)
                    {
                        view = ICommandLinkButtonHostAdapter.ContractToViewAdapter((ICommandLinkButtonContract)adaptedContract);
                    }
                    else
                    {
                        // Reached only for a plain link. A local contract that is exactly the
                        // host's wrapper gives back its view; anything else gets a new view
                        // adapter.
                        if ((!RemotingServices.IsObjectOutOfAppDomain(contract)) &&
                            (contract.GetType().Equals(typeof(ICommandLinkViewToContractHostAdapter))))
                        {
                            view = ((ICommandLinkViewToContractHostAdapter)contract).GetSourceView();
                        }
                        else
                        {
                            view = new ICommandLinkContractToViewHostAdapter(contract);
                        }
                    }
                }
            }

            return (view);
        }

        internal static Agilent.Vee.Contract.ICommandLinkContract ViewToContractAdapter(ICommandLink view)
        {
            Agilent.Vee.Contract.ICommandLinkContract contract;

            // Only the plain contract-to-view wrapper is unwrapped here; wrappers for the button
            // kinds fall through to the interface tests below.
            if (view.GetType().Equals(typeof(ICommandLinkContractToViewHostAdapter)))
            {
                contract = ((ICommandLinkContractToViewHostAdapter)view).GetSourceContract();
            }
            else
            {
                // The as-casts follow the same order as the contract queries above: popup button,
                // expander button, button, then plain link.
                ICommandLinkPopupButton popupButtonCommandLink = view as ICommandLinkPopupButton;

                if (popupButtonCommandLink != null)
                {
                    contract = new ICommandLinkPopupButtonViewToContractHostAdapter(popupButtonCommandLink);
                }
                else
                {
                    ICommandLinkExpanderButton expanderButtonCommandLink = view as ICommandLinkExpanderButton;

                    if (expanderButtonCommandLink != null)
                    {
                        contract = new ICommandLinkExpanderButtonViewToContractHostAdapter(expanderButtonCommandLink);
                    }
                    else
                    {
                        ICommandLinkButton buttonCommandLink = view as ICommandLinkButton;

                        if (buttonCommandLink != null)
                        {
                            contract = new ICommandLinkButtonViewToContractHostAdapter(buttonCommandLink);
                        }
                        else
                        {
                            contract = new ICommandLinkViewToContractHostAdapter((ICommandLink)view);
                        }
                    }
                }
            }

            return (contract);
        }
    }
}
