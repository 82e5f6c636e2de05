/*
 * Converts tool-window cancel arguments between contract and view form. An adapter of the opposite
 * direction is unwrapped back to the object it holds; anything else gets a new adapter.
 */
using System;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;
using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    public class ToolWindowCancelEventArgsHostAdapter
    {
        /// <summary>
        /// Change Direction: ContractToView
        /// </summary>
        internal static ToolWindowCancelEventArgs
            ContractToViewAdapter(
            IToolWindowCancelEventArgsContract contract)
        {
            // Unwraps only a contract that lives in this application domain and is exactly the
            // view-to-contract adapter type. GetType is called here through the contract
            // interface, which that adapter implements by returning its runtime type.
            if ((!RemotingServices.IsObjectOutOfAppDomain(contract)) &&
              contract.GetType().Equals(
            typeof(ToolWindowCancelEventArgsViewToContractHostAdapter)))
                return ((ToolWindowCancelEventArgsViewToContractHostAdapter)
                    contract).GetSourceView();

            return new ToolWindowCancelEventArgsContractToViewHostAdapter(contract);
        }

        /// <summary>
        /// Change Direction: ViewToContract
        /// </summary>
        internal static IToolWindowCancelEventArgsContract 
            ViewToContractAdapter(
            ToolWindowCancelEventArgs view)
        {
            if (view.GetType().Equals(
            typeof(ToolWindowCancelEventArgsContractToViewHostAdapter)))
                return ((ToolWindowCancelEventArgsContractToViewHostAdapter)
                    view).GetSourceContract();

            return new ToolWindowCancelEventArgsViewToContractHostAdapter(view);
        }
    }
}
