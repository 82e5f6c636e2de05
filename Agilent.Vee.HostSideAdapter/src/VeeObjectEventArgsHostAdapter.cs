/*
 * Picks wrapping or unwrapping when event arguments cross the pipeline. An object made by the
 * opposite adapter is unwrapped to its original, so a round trip returns the same object instead
 * of nesting adapters.
 */
using System;
using System.AddIn.Pipeline;
using System.Runtime.Remoting;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class VeeObjectEventArgsHostAdapter
    {
        internal static VeeObjectEventArgs ContractToViewAdapter(IVeeObjectEventArgsContract contract)
        {
            // Only an object in this AppDomain can be the view-to-contract adapter. Exact type
            // equality means subclasses get wrapped rather than unwrapped.
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) && contract.GetType().Equals(typeof(VeeObjectEventArgsViewToContractHostAdapter)))
            {
                return ((VeeObjectEventArgsViewToContractHostAdapter)contract).GetSourceView();
            }
            return new VeeObjectEventArgsContractToViewHostAdapter(contract);
        }


        internal static IVeeObjectEventArgsContract ViewToContractAdapter(VeeObjectEventArgs view)
        {
            if (view.GetType().Equals(typeof(VeeObjectEventArgsContractToViewHostAdapter)))
            {
                return ((VeeObjectEventArgsContractToViewHostAdapter)view).GetSourceContract();
            }
            return new VeeObjectEventArgsViewToContractHostAdapter(view);
        }
    }
}
