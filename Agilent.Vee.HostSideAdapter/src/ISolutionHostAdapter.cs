/*
 * Converts a solution between its contract and view forms. When the argument is already an adapter
 * of the opposite direction, the wrapped original is returned; otherwise a new adapter is created.
 */
using System;
using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    public class ISolutionHostAdapter
    {
        internal static Agilent.Vee.ObjectModel.ISolution ContractToViewAdapter(Agilent.Vee.Contract.ISolutionContract contract)
        {
            // A remoting proxy is never unwrapped, even when the object behind it is a
            // view-to-contract adapter.
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) &&
                contract.GetType().Equals(typeof(ISolutionViewToContractHostAdapter)))
            {
                return ((ISolutionViewToContractHostAdapter)contract).GetSourceView();
            }

            return new ISolutionContractToViewHostAdapter(contract);
        }

        internal static Agilent.Vee.Contract.ISolutionContract ViewToContractAdapter(Agilent.Vee.ObjectModel.ISolution view)
        {
            // The check is on the exact type, so a subclass of the contract-to-view adapter is
            // wrapped again rather than unwrapped.
            if (view.GetType().Equals(typeof(ISolutionContractToViewHostAdapter)))
            {
                return ((ISolutionContractToViewHostAdapter)view).GetSourceContract();
            }
                  
            return new ISolutionViewToContractHostAdapter(view);
        }
    }    
}
