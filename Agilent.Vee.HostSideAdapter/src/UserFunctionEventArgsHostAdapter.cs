/*
 * Converts user-function event arguments between contract and view form. When handed an adapter
 * created in the opposite direction, it returns the object that adapter wraps, so passing
 * arguments back and forth does not build chains of wrappers.
 */
using System;
using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary> 
    /// This class performs the adaptation between contracts and views of a UserFunctionEventArgs. 
    /// </summary>
    public class UserFunctionEventArgsHostAdapter
    {
        internal static UserFunctionEventArgs ContractToViewAdapter(IUserFunctionEventArgsContract contract)
        {
            // Unwraps only when the contract is not a remoting proxy and is exactly the
            // view-to-contract adapter type.
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) 
                && contract.GetType().Equals(typeof(UserFunctionEventArgsViewToContractHostAdapter)))
            {
                return ((UserFunctionEventArgsViewToContractHostAdapter)contract).GetSourceView();
            }
            return new UserFunctionEventArgsContractToViewHostAdapter(contract);
        }

        internal static IUserFunctionEventArgsContract ViewToContractAdapter (UserFunctionEventArgs view)
        {
            // The view must be non-null; only the exact contract-to-view adapter type is
            // unwrapped.
            if (view.GetType().Equals(typeof(UserFunctionEventArgsContractToViewHostAdapter)))
            {
                return ((UserFunctionEventArgsContractToViewHostAdapter)view).GetSourceContract();
            }
            return new UserFunctionEventArgsViewToContractHostAdapter(view);
        } 
    }
}
