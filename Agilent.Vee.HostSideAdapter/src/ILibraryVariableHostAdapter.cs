/*
 * Picks the adapter for a library variable crossing in either direction, unwrapping an adapter of
 * the opposite kind so a round trip returns the original object rather than a nested wrapper.
 */
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Runtime.Remoting;

using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class ILibraryVariableHostAdapter
    {
        internal static Agilent.Vee.ObjectModel.ILibraryVariable ContractToViewAdapter(Agilent.Vee.Contract.ILibraryVariableContract contract)
        {
            // Only a local object of exactly this adapter type is unwrapped; a cross-AppDomain
            // proxy is wrapped.
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) && contract.GetType().Equals(typeof(ILibraryVariableViewToContractHostAdapter)))
            {
                return ((ILibraryVariableViewToContractHostAdapter)contract).GetSourceView();
            }
            return new ILibraryVariableContractToViewHostAdapter(contract);
        }

        internal static Agilent.Vee.Contract.ILibraryVariableContract ViewToContractAdapter(Agilent.Vee.ObjectModel.ILibraryVariable view)
        { 
            // A view that already wraps a contract yields that contract.
            if (view.GetType().Equals(typeof(ILibraryVariableContractToViewHostAdapter)))
            {
                return ((ILibraryVariableContractToViewHostAdapter)view).GetSourceContract();
            }
             
            return new ILibraryVariableViewToContractHostAdapter(view);
        }
    }
}
