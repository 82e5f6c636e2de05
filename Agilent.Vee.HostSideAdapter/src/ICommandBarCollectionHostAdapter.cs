/*
 * Converts toolbar collections between contract and view form. An adapter of the opposite
 * direction is unwrapped to its original object rather than given a new wrapper, so a collection
 * that goes out and comes back is the same object.
 */
using System;
using System.AddIn;
using System.AddIn.Pipeline;
using System.Windows.Forms;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;
using System.AddIn.Contract;

namespace Agilent.Vee.HostSideAdapter
{
    public class ICommandBarCollectionHostAdapter
    {
        internal static Agilent.Vee.ObjectModel.ICommandBarCollection ContractToViewAdapter(Agilent.Vee.Contract.ICommandBarCollectionContract contract)
        {
            // Only a contract in this AppDomain can be one of this assembly's view-to-contract
            // adapters; a remote proxy skips the type test and always gets a new wrapper.
            if (System.Runtime.Remoting.RemotingServices.IsObjectOutOfAppDomain(contract) == false)
            {
                if (contract.GetType().Equals(typeof(Agilent.Vee.HostSideAdapter.ICommandBarCollectionViewToContractHostAdapter)))
                {
                    return ((Agilent.Vee.HostSideAdapter.ICommandBarCollectionViewToContractHostAdapter)(object)contract).GetSourceView();
                }
            }
            return (new Agilent.Vee.HostSideAdapter.ICommandBarCollectionContractToViewHostAdapter(contract));
        }

        internal static Agilent.Vee.Contract.ICommandBarCollectionContract ViewToContractAdapter(Agilent.Vee.ObjectModel.ICommandBarCollection view)
        {
            // The match is on exact type, so a subclass of the adapter is wrapped again; a null
            // view throws NullReferenceException here.
            if (view.GetType().Equals(
                  typeof(Agilent.Vee.HostSideAdapter.ICommandBarCollectionContractToViewHostAdapter)))
            {
                return ((Agilent.Vee.HostSideAdapter.ICommandBarCollectionContractToViewHostAdapter)(object)view).GetSourceContract();
            }
            return (new Agilent.Vee.HostSideAdapter.ICommandBarCollectionViewToContractHostAdapter(view));
        }
    }
}
