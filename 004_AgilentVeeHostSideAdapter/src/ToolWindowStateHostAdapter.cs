using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;
using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    public class ToolWindowStateHostAdapter
    {
        /// <summary>
        /// Change Direction: ContractToView
        /// </summary>
        internal static ToolWindowState
            ContractToViewAdapter(
            ToolWindowStateContract contract)
        {
            // The types convert implicitly, so the value passes through unchanged.
            return contract;
        }

        /// <summary>
        /// Change Direction: ViewToContract
        /// </summary>
        internal static ToolWindowStateContract 
            ViewToContractAdapter(
            ToolWindowState view)
        {
            // This is the same implicit pass-through in reverse.
            return view;
        }
    }
}
