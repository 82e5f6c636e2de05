/*
 * Converts a user function between its contract and view forms. When the argument is an adapter of
 * the opposite direction, the wrapped original is returned; otherwise a new adapter is built, so
 * repeated crossings do not stack wrappers.
 */
using System;
using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    public class IUserFunctionHostAdapter
    {
        internal static Agilent.Vee.ObjectModel.IUserFunction ContractToViewAdapter(Agilent.Vee.Contract.IUserFunctionContract contract)
        {
            // Only an in-domain object of exactly the view-to-contract adapter type is unwrapped;
            // proxies and subclasses are wrapped.
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) &&
                contract.GetType().Equals(typeof(IUserFunctionViewToContractHostAdapter)))
            {
                return ((IUserFunctionViewToContractHostAdapter)contract).GetSourceView();
            }

            return new IUserFunctionContractToViewHostAdapter(contract);
        }

        internal static Agilent.Vee.Contract.IUserFunctionContract ViewToContractAdapter(Agilent.Vee.ObjectModel.IUserFunction view)
        {
            // view must not be null, because GetType on null throws.
            if (view.GetType().Equals(typeof(IUserFunctionContractToViewHostAdapter)))
            {
                return ((IUserFunctionContractToViewHostAdapter)view).GetSourceContract();
            }
                  
            return new IUserFunctionViewToContractHostAdapter(view);
        }
    }    
}
