/*
 * Converts between the host-side DataType view and VariableTypeContract by a plain cast in each
 * direction, so no adapter object or lifetime handle is created for this type.
 */
using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class VariableTypeHostAdapter
    {
        #region static ToView/ToContract Adapters

        internal static DataType ContractToViewAdapter(VariableTypeContract contract)
        {
            return (DataType) contract;
        }

        internal static VariableTypeContract ViewToContractAdapter(DataType view)
        {
            return (VariableTypeContract) view;
        }
        #endregion
    }
}
