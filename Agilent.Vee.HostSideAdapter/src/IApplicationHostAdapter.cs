/*
 * Converts the application object between its contract and view forms in both directions. Each
 * converter first checks whether it was handed an adapter going the other way and, if so, returns
 * the object that adapter wraps, so a round trip yields the original object instead of a wrapper
 * around a wrapper.
 */
using System;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;
using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    public class IApplicationHostAdapter
    {
        /// <summary>
        /// Change Direction: ContractToView
        /// </summary>
        internal static IApplication
            ContractToViewAdapter(
            IApplicationContract contract)
        {
            // Only a local object whose runtime type is exactly this adapter type is unwrapped; a
            // proxy from another application domain or a subclass gets a new adapter.
            if ((!RemotingServices.IsObjectOutOfAppDomain(contract)) &&
              contract.GetType().Equals(
            typeof(IApplicationViewToContractHostAdapter)))
                return ((IApplicationViewToContractHostAdapter)
                    contract).GetSourceView();

            return new IApplicationContractToViewHostAdapter(contract);
        }

        /// <summary>
        /// Change Direction: ViewToContract
        /// </summary>
        internal static IApplicationContract 
            ViewToContractAdapter(
            IApplication view)
        {
            if (view.GetType().Equals(
            typeof(IApplicationContractToViewHostAdapter)))
                return ((IApplicationContractToViewHostAdapter)
                    view).GetSourceContract();

            return new IApplicationViewToContractHostAdapter(view);
        }
    }
}
