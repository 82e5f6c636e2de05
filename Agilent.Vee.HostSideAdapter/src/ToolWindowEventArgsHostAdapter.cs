/*
 * Converts tool-window event arguments between contract and view form. Given an adapter of the
 * opposite direction, each direction returns the original object; anything else is wrapped.
 */
using System;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;
using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    public class ToolWindowEventArgsHostAdapter
    {
        /// <summary>
        /// Change Direction: ContractToView
        /// </summary>
        internal static ToolWindowEventArgs
            ContractToViewAdapter(
            IToolWindowEventArgsContract contract)
        {
            // Requires a local object of exactly the view-to-contract adapter type. GetType here
            // goes through the contract interface, which that adapter implements by returning its
            // runtime type.
            if ((!RemotingServices.IsObjectOutOfAppDomain(contract)) &&
              contract.GetType().Equals(
            typeof(ToolWindowEventArgsViewToContractHostAdapter)))
                return ((ToolWindowEventArgsViewToContractHostAdapter)
                    contract).GetSourceView();

            return new ToolWindowEventArgsContractToViewHostAdapter(contract);
        }

        /// <summary>
        /// Change Direction: ViewToContract
        /// </summary>
        internal static IToolWindowEventArgsContract 
            ViewToContractAdapter(
            ToolWindowEventArgs view)
        {
            // Only an exact type match unwraps.
            if (view.GetType().Equals(
            typeof(ToolWindowEventArgsContractToViewHostAdapter)))
                return ((ToolWindowEventArgsContractToViewHostAdapter)
                    view).GetSourceContract();

            return new ToolWindowEventArgsViewToContractHostAdapter(view);
        }
    }
}
