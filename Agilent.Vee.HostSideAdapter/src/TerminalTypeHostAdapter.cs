using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;
using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    public class TerminalTypeHostAdapter
    {
        /// <summary>
        /// Change Direction: ContractToView
        /// </summary>
        internal static TerminalType
            ContractToViewAdapter(
            TerminalTypeContract contract)
        {
            // The contract and view types share their values, so a cast is all; there is no wrapping or state
            // here.
            return (TerminalType)contract;
        }

        /// <summary>
        /// Change Direction: ViewToContract
        /// </summary>
        internal static TerminalTypeContract 
            ViewToContractAdapter(
            TerminalType view)
        {
            // This is the same pass-through conversion in the other direction.
            return (TerminalTypeContract)view;
        }
    }
}
