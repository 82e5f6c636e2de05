using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary> 
    /// This class adapts an instance of a tyoe that implements the IVeeObjectView contract
    /// to an instance of a type that implements the IVeeObjectView view.
    /// </summary>
    public class IVeeObjectViewContractToViewHostAdapter : IVeeObjectView
    {
        IVeeObjectViewContract m_contract;
        private ContractHandle m_handle;

        public IVeeObjectViewContractToViewHostAdapter(IVeeObjectViewContract contract)
        {
            m_contract = contract;
            // The handle keeps the contract alive for as long as this view adapter exists.
            m_handle = new ContractHandle(m_contract);
        }

        public IVeeObject Model
        {
            get
            {
                // The contract is cast to IVeeViewContract to reach Model and FullName; this
                // relies on IVeeObjectViewContract deriving from it.
                return IVeeObjectHostAdapter.ContractToViewAdapter(((IVeeViewContract)m_contract).Model);
            }
        }

        public string FullName
        {
            get
            {
                return ((IVeeViewContract)m_contract).FullName;
            }
        }

        internal IVeeObjectViewContract GetSourceContract()
        {
            return m_contract;
        }
    }
}
