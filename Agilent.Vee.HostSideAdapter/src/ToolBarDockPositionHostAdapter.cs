using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;
using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    public class ToolBarDockPositionHostAdapter
    {
        /// <summary>
        /// Change Direction: ContractToView
        /// </summary>
        internal static ToolBarDockPosition
            ContractToViewAdapter(
            ToolBarDockPositionContract contract)
        {
            // The conversion is a cast by value and has no wrapper and no identity tracking.
            return (ToolBarDockPosition)contract;
        }

        /// <summary>
        /// Change Direction: ViewToContract
        /// </summary>
        internal static ToolBarDockPositionContract 
            ViewToContractAdapter(
            ToolBarDockPosition view)
        {
            // This is the same cast in the reverse direction.
            return (ToolBarDockPositionContract)view;
        }
    }
}
