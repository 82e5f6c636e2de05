using System.AddIn.Pipeline;

using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary>
    /// This class performs the adaptation between contracts and views of VariableScope.
    /// </summary>
    public class VariableScopeHostAdapter
    {
        /// <summary>
        /// A cast between enums, so the numeric values must stay the same on both sides.
        /// </summary>
        internal static VariableScope ContractToViewAdapter (VariableScopeContract contract)
        {
            return (VariableScope)contract;
        }
        internal static VariableScopeContract ViewToContractAdapter(VariableScope view)
        {
            return (VariableScopeContract)view;
        } 
    }
}
