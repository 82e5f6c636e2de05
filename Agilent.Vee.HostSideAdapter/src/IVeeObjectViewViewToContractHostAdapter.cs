using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary> 
    /// This class adapts an instance of a tyoe that implements the IVeeObjectView view 
    /// to an instance of a type that implements the IVeeObjectView contract.
    /// </summary>
    public class IVeeObjectViewViewToContractHostAdapter : ContractBase, IVeeObjectViewContract
	{
        private IVeeObjectView m_view;

        public IVeeObjectViewViewToContractHostAdapter(IVeeObjectView view)
        {
            m_view = view;
        }

        public IVeeObjectContract Model
        {
            get
            {
                // The view is cast to IVeeView to reach Model and FullName; this relies on
                // IVeeObjectView deriving from it.
                return IVeeObjectHostAdapter.ViewToContractAdapter(((IVeeView)m_view).Model);
            }
        }

        public string FullName
        {
            get
            {
                return ((IVeeView)m_view).FullName;
            }
        }

        internal IVeeObjectView GetSourceView()
        {
            return m_view;
        }
    }
}
