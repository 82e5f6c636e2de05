using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary> 
    /// This class adapts an instance of a type that implements the SolutionEventArgs view
    /// to an instance of a type that implements the ISolutionEventArgs contract. 
    /// </summary>
    public class SolutionEventArgsViewToContractHostAdapter : ContractBase, ISolutionEventArgsContract
	{
        private SolutionEventArgs m_view;

        public SolutionEventArgsViewToContractHostAdapter(SolutionEventArgs view)
        {
            m_view = view;
        }

        public ISolutionContract Solution
        {
            get
            {
                // Converted on each access so a solution that came from the add-in is unwrapped.
                return ISolutionHostAdapter.ViewToContractAdapter(m_view.Solution);
            }
        }

        internal SolutionEventArgs GetSourceView ()
        {
            return m_view;
        }
    }
}
