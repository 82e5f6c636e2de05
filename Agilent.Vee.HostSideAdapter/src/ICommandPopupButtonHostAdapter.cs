/*
 * Converts popup button commands between host view and contract. It recovers the object an
 * existing adapter wraps, so a command that crosses and comes back is not wrapped twice.
 */
using System;
using Agilent.Vee.Contract;
using System.AddIn.Pipeline;
using Agilent.Vee.ObjectModel;
using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    public class ICommandPopupButtonHostAdapter
    {
        internal static ICommandPopupButton ContractToViewAdapter(ICommandPopupButtonContract contract)
        {
            ICommandPopupButton view;

            // A remote proxy is never the host's own wrapper, so the type test applies only to
            // contracts in this app domain.
            if ((!RemotingServices.IsObjectOutOfAppDomain(contract)) &&
                (contract.GetType().Equals(typeof(ICommandPopupButtonViewToContractHostAdapter))))
            {
                view = ((ICommandPopupButtonViewToContractHostAdapter)contract).GetSourceView();
            }
            else
            {
                view = new ICommandPopupButtonContractToViewHostAdapter(contract);
            }

            return (view);
        }

        internal static ICommandPopupButtonContract ViewToContractAdapter(ICommandPopupButton view)
        {
            ICommandPopupButtonContract contract;

            // The exact type is compared; any other view gets a new contract adapter.
            if (view.GetType().Equals(typeof(ICommandPopupButtonContractToViewHostAdapter)))
            {
                contract = ((ICommandPopupButtonContractToViewHostAdapter)view).GetSourceContract();
            }
            else
            {
                contract = new ICommandPopupButtonViewToContractHostAdapter(view);
            }

            return (contract);
        }
    }
}
