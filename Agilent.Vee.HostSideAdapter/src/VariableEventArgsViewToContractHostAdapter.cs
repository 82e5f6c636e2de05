using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary> 
    /// This class adapts an instance of a  type that implements the VariableEventArgs view 
    /// to an instance of a type that implements the IVariableEventArgs contract.
    /// </summary>
    public class VariableEventArgsViewToContractHostAdapter : ContractBase, IVariableEventArgsContract
	{
        private VariableEventArgs m_view;

        public VariableEventArgsViewToContractHostAdapter(VariableEventArgs view)
        {
            m_view = view;
        }

        public IVariableContract Variable
        {
            get
            {
                // Goes through the static adapter, so a variable that came from the add-in is
                // unwrapped.
                return IVariableHostAdapter.ViewToContractAdapter(m_view.Variable);
            }
        }

        internal VariableEventArgs GetSourceView()
        {
            return m_view;
        }
    }
}
