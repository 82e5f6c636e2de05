using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;
using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    public class ToolWindowDockPositionHostAdapter
    {
        /// <summary>
        /// Change Direction: ContractToView
        /// </summary>
        internal static ToolWindowDockPosition
            ContractToViewAdapter(
            ToolWindowDockPositionContract contract)
        {
            // This is a direct cast by value with nothing wrapped or stored.
            return (ToolWindowDockPosition)contract;
        }

        /// <summary>
        /// Change Direction: ViewToContract
        /// </summary>
        internal static ToolWindowDockPositionContract 
            ViewToContractAdapter(
            ToolWindowDockPosition view)
        {
            // This is the same direct conversion in the opposite direction.
            return (ToolWindowDockPositionContract)view;
        }
    }
}
