/*
 * Wraps a context-window contract as the host-side IContextWindow view. FullName is forwarded,
 * Model is converted to a view through IVeeObjectHostAdapter, and a ContractHandle keeps a
 * lifetime token on the contract while the wrapper lives.
 */
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Runtime.Remoting;
namespace Agilent.Vee.HostSideAdapter
{
    public class IContextWindowContractToViewHostAdapter: IContextWindow, IVeeView
    {
        private IContextWindowContract m_contract;
        private ContractHandle m_handle;
	    public IContextWindowContractToViewHostAdapter(IContextWindowContract contract)
		{
			m_contract = contract;
			m_handle = new ContractHandle (m_contract);
		}
        
        public IVeeObject Model
        {
            get
			{
				return IVeeObjectHostAdapter.ContractToViewAdapter (m_contract.Model);
			}
        }
        
        public string FullName
        {
            get
            {
                return m_contract.FullName;
            }
        }
		/// <summary>
		/// IContextWindowHostAdapter.ViewToContractAdapter reads this to unwrap instead of wrapping
		/// again.
		/// </summary>
		internal IContextWindowContract GetSourceContract()
		{
			return m_contract;
		}
    }
}
