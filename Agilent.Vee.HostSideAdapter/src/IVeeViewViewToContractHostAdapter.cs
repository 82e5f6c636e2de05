using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary> 
    /// This class adapts an instance of a type that implements the IVeeView view
    /// to an instance of a type that implements the IVeeView contract.
    /// </summary>
    public class IVeeViewViewToContractHostAdapter : ContractBase, IVeeViewContract
	{
        private IVeeView m_view;

        public IVeeViewViewToContractHostAdapter(IVeeView view)
        {
            m_view = view;
        }

        public IVeeObjectContract Model
        {
            get
            {
                // Model goes through the static adapter, so a model that came from the add-in is
                // unwrapped rather than wrapped twice.
                return IVeeObjectHostAdapter.ViewToContractAdapter(m_view.Model);
            }
        }

        public string FullName
        {
            get
            {
                return m_view.FullName;
            }
        }

        internal IVeeView GetSourceView()
        {
            return m_view;
        }
    }
}
