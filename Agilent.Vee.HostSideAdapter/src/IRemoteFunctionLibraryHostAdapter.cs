/*
 * Converts a remote function library between its contract and view forms. When the argument is
 * already an adapter of the opposite direction, the wrapped original comes back; otherwise a new
 * adapter is created.
 */
using System;
using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    public class IRemoteFunctionLibraryHostAdapter
    {
        internal static Agilent.Vee.ObjectModel.IRemoteFunctionLibrary ContractToViewAdapter(Agilent.Vee.Contract.IRemoteFunctionLibraryContract contract)
        {
            // A contract that arrives as a proxy from another app domain is always wrapped, even
            // when its real type is the adapter, because the unwrap applies only in-domain and
            // only to the exact type.
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) &&
                contract.GetType().Equals(typeof(IRemoteFunctionLibraryViewToContractHostAdapter)))
            {
                return ((IRemoteFunctionLibraryViewToContractHostAdapter)contract).GetSourceView();
            }

            return new IRemoteFunctionLibraryContractToViewHostAdapter(contract);
        }

        internal static Agilent.Vee.Contract.IRemoteFunctionLibraryContract ViewToContractAdapter(Agilent.Vee.ObjectModel.IRemoteFunctionLibrary view)
        {
            if (view.GetType().Equals(typeof(IRemoteFunctionLibraryContractToViewHostAdapter)))
            {
                return ((IRemoteFunctionLibraryContractToViewHostAdapter)view).GetSourceContract();
            }
                  
            return new IRemoteFunctionLibraryViewToContractHostAdapter(view);
        }
    }    
}
