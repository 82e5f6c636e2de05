/*
 * Converts between the data type contract and view by explicit cast, so no wrapper object or
 * lifetime handle is created either way.
 */
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
    public class DataTypeHostAdapter
    {
        internal static DataType ContractToViewAdapter(DataTypeContract contract)
        {
            return (DataType)(contract);
        }

        internal static DataTypeContract ViewToContractAdapter(DataType view)
        {
            return  (DataTypeContract)view;
        }
    }
}
