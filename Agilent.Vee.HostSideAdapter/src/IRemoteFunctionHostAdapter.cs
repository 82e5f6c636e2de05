/*
 * Converts a remote function between its contract and view forms. It unwraps an adapter of the
 * opposite direction and builds a new adapter otherwise, so a value passed back and forth does not
 * gather layers of wrappers.
 */
using System;
using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    public class IRemoteFunctionHostAdapter
    {
        internal static Agilent.Vee.ObjectModel.IRemoteFunction ContractToViewAdapter(Agilent.Vee.Contract.IRemoteFunctionContract contract)
        {
            // The unwrap applies only to an in-domain object of exactly the adapter type; a
            // remoting proxy or a subclass gets a fresh wrapper.
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) &&
                contract.GetType().Equals(typeof(IRemoteFunctionViewToContractHostAdapter)))
            {
                return ((IRemoteFunctionViewToContractHostAdapter)contract).GetSourceView();
            }

            return new IRemoteFunctionContractToViewHostAdapter(contract);
        }

        internal static Agilent.Vee.Contract.IRemoteFunctionContract ViewToContractAdapter(Agilent.Vee.ObjectModel.IRemoteFunction view)
        {
            // view must not be null, since GetType on null throws a NullReferenceException.
            if (view.GetType().Equals(typeof(IRemoteFunctionContractToViewHostAdapter)))
            {
                return ((IRemoteFunctionContractToViewHostAdapter)view).GetSourceContract();
            }
                  
            return new IRemoteFunctionViewToContractHostAdapter(view);
        }
    }    
}
