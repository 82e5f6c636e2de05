/*
 * Converts user-function libraries between contract and view forms, unwrapping an existing adapter
 * instead of stacking a new one. A view-to-contract-to-view round trip therefore yields the
 * original object.
 */
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Runtime.Remoting;
using Agilent.Vee;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
    public class IUserFunctionLibraryHostAdapter
    {
        internal static IUserFunctionLibrary ContractToViewAdapter(IUserFunctionLibraryContract contract)
        {
            // A proxy from another AppDomain cannot be this host's own adapter, so only local
            // objects get the type test. The exact-type match also leaves subclasses wrapped.
            if(!RemotingServices.IsObjectOutOfAppDomain(contract))
            {
                if(contract.GetType().Equals(typeof(IUserFunctionLibraryViewToContractHostAdapter)))
                {
                    return ((IUserFunctionLibraryViewToContractHostAdapter)contract).GetSourceView();
                }
            }
            return new IUserFunctionLibraryContractToViewHostAdapter(contract);
        }
        
        internal static IUserFunctionLibraryContract ViewToContractAdapter(IUserFunctionLibrary view)
        {
            if(view.GetType().Equals(typeof(IUserFunctionLibraryContractToViewHostAdapter)))
            {
                return ((IUserFunctionLibraryContractToViewHostAdapter)view).GetSourceContract();
            }
            return new IUserFunctionLibraryViewToContractHostAdapter(view);
        }
    }
}
