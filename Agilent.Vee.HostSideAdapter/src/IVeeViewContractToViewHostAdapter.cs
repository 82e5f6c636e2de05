using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary> 
    /// This class performing adaptation between an object that implements the IVeeView contract
    /// to an object that implements the IVeeView view.
    /// </summary>
    public class IVeeViewContractToViewHostAdapter : IVeeView
    {
        IVeeViewContract m_contract;
        private ContractHandle m_handle;

        public IVeeViewContractToViewHostAdapter(IVeeViewContract contract)
        {
            m_contract = contract;
            // The handle ties the contract's lifetime to this adapter.
            m_handle = new ContractHandle(m_contract);
        }

        public IVeeObject Model
        {
            get
            {
                return IVeeObjectHostAdapter.ContractToViewAdapter(m_contract.Model);
            }
        }

        public string FullName
        {
            get
            {
                return m_contract.FullName;
            }
        }

        internal IVeeViewContract GetSourceContract()
        {
            return m_contract;
        }
    }   
}
