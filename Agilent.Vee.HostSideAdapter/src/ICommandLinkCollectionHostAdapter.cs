/*
 * Converts command link collections between host view and contract in both directions. When the
 * object is already an adapter, it is unwrapped, so a round trip returns the original object
 * instead of a wrapper of a wrapper.
 */
using System;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;
using System.Runtime.Remoting;
using System.AddIn.Pipeline;

namespace Agilent.Vee.HostSideAdapter
{
    public class ICommandLinkCollectionHostAdapter
    {
        internal static ICommandLinkCollection ContractToViewAdapter(ICommandLinkCollectionContract contract)
        {
            ICommandLinkCollection view;

            // Only a contract in this app domain can be the host's own wrapper; a remote proxy
            // always gets a new view adapter.
            if ((!RemotingServices.IsObjectOutOfAppDomain(contract)) &&
                (contract.GetType().Equals(typeof(ICommandLinkCollectionViewToContractHostAdapter))))
            {
                view = ((ICommandLinkCollectionViewToContractHostAdapter)contract).GetSourceView();
            }
            else
            {
                view = new ICommandLinkCollectionContractToViewHostAdapter(contract);
            }

            return (view);
        }

        internal static ICommandLinkCollectionContract ViewToContractAdapter(ICommandLinkCollection view)
        {
            ICommandLinkCollectionContract contract;

            // The exact type is compared, so subclasses are wrapped rather than unwrapped.
            if (view.GetType().Equals(typeof(ICommandLinkCollectionContractToViewHostAdapter)))
            {
                contract = ((ICommandLinkCollectionContractToViewHostAdapter)view).GetSourceContract();
            }
            else
            {
                contract = new ICommandLinkCollectionViewToContractHostAdapter((ICommandLinkCollection)view);
            }

            return (contract);
        }
    }
}
