using System.AddIn.Pipeline;

using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary> 
    /// This class performs the adaptation between contracts and views of a ProductEdition. 
    /// </summary>
    public class ProductEditionHostAdapter
    {
        /// <summary>
        /// A plain cast between enums, so both enums must keep the same numeric values.
        /// </summary>
        internal static ProductEdition ContractToViewAdapter (ProductEditionContract contract)
        {
            return (ProductEdition)contract;
        }
        internal static ProductEditionContract ViewToContractAdapter(ProductEdition view)
        {
            return (ProductEditionContract)view;
        } 
    }

}
