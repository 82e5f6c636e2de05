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
            // The conversion is implicit and has no wrapper and no identity tracking.
            return contract;
        }

        /// <summary>
        /// Change Direction: ViewToContract
        /// </summary>
        internal static ToolBarDockPositionContract 
            ViewToContractAdapter(
            ToolBarDockPosition view)
        {
            // This is the implicit conversion in the reverse direction.
            return view;
        }
    }
}
