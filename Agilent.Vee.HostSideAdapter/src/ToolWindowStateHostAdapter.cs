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
            // The types share their values, so the value passes through a cast unchanged.
            return (ToolWindowState)contract;
        }

        /// <summary>
        /// Change Direction: ViewToContract
        /// </summary>
        internal static ToolWindowStateContract 
            ViewToContractAdapter(
            ToolWindowState view)
        {
            // This is the same pass-through in reverse.
            return (ToolWindowStateContract)view;
        }
    }
}
