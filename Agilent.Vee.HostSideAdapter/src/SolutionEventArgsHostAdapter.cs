/*
 * Converts solution event arguments between contract and view form, reusing the wrapped original
 * when given an adapter from the other direction. For example, a view sent through
 * ViewToContractAdapter and then back through ContractToViewAdapter returns the same view object.
 */
using System;
using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary> 
    /// This class performs the adaptation between contracts and views of a SolutionEventsArgs. 
    /// </summary>
    public class SolutionEventArgsHostAdapter
    {
        internal static SolutionEventArgs ContractToViewAdapter(ISolutionEventArgsContract contract)
        {
            // Only an exact-type adapter in this app domain is unwrapped; proxies are wrapped
            // anew.
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) 
                && contract.GetType().Equals(typeof(SolutionEventArgsViewToContractHostAdapter)))
            {
                return ((SolutionEventArgsViewToContractHostAdapter)contract).GetSourceView();
            }
            return new SolutionEventArgsContractToViewHostAdapter(contract);
        }

        internal static ISolutionEventArgsContract ViewToContractAdapter (SolutionEventArgs view)
        {
            // Exact type match on a non-null view; subclasses are wrapped.
            if (view.GetType().Equals(typeof(SolutionEventArgsContractToViewHostAdapter)))
            {
                return ((SolutionEventArgsContractToViewHostAdapter)view).GetSourceContract();
            }
            return new SolutionEventArgsViewToContractHostAdapter(view);
        } 
    }
}
