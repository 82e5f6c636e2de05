/*
 * Converts variable event arguments between contract and view form, returning the wrapped original
 * when given an adapter from the other direction. For example, a contract wrapped by
 * ContractToViewAdapter and passed to ViewToContractAdapter comes back as the same contract.
 */
using System;
using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary> 
    /// This class perfroms the adaptation between contracts and views of VaraibleEventArgs.
    /// </summary>
    public class VariableEventArgsHostAdapter
    {
        internal static VariableEventArgs ContractToViewAdapter(IVariableEventArgsContract contract)
        {
            // An in-domain object of exactly this adapter type is unwrapped; a proxy gets a new
            // wrapper.
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) 
                && contract.GetType().Equals(typeof(VariableEventArgsViewToContractHostAdapter)))
            {
                return ((VariableEventArgsViewToContractHostAdapter)contract).GetSourceView();
            }
            return new VariableEventArgsContractToViewHostAdapter(contract);
        }

        internal static IVariableEventArgsContract ViewToContractAdapter(VariableEventArgs view)
        {
            // Requires a non-null view; only the exact adapter type is unwrapped.
            if (view.GetType().Equals(typeof(VariableEventArgsContractToViewHostAdapter)))
            {
                return ((VariableEventArgsContractToViewHostAdapter)view).GetSourceContract();
            }
            return new VariableEventArgsViewToContractHostAdapter(view);
        } 
    }
}
