/*
 * Wraps a host-side IContextWindow view as an IContextWindowContract, forwarding FullName and
 * converting Model to contract form through IVeeObjectHostAdapter.
 */
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
namespace Agilent.Vee.HostSideAdapter
{
    public class IContextWindowViewToContractHostAdapter: ContractBase, IContextWindowContract
    {
        private IContextWindow m_view;
	    public IContextWindowViewToContractHostAdapter(IContextWindow view)
		{
			m_view = view;
		}
        
        public IVeeObjectContract Model
        {
            get
			{
				return IVeeObjectHostAdapter.ViewToContractAdapter (m_view.Model);
			}
        }
        
        public string FullName
        {
            get
            {
                return m_view.FullName;
            }
        }
		/// <summary>
		/// IContextWindowHostAdapter.ContractToViewAdapter reads this to return the original view.
		/// </summary>
		internal IContextWindow GetSourceView()
		{
			return m_view;
		}
    }
}
