using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary> 
    /// This class adapts an instance of a type that implements the UserFunctionEventArgs view
    /// to an instance of a type that implements the IUserFunctionEventArgs contract. 
    /// </summary>
    public class UserFunctionEventArgsViewToContractHostAdapter : ContractBase, IUserFunctionEventArgsContract
	{
        private UserFunctionEventArgs m_view;

        public UserFunctionEventArgsViewToContractHostAdapter(UserFunctionEventArgs view)
        {
            m_view = view;
        }

        public IUserFunctionContract UserFunction
        {
            get
            {
                // Goes through the static adapter, which can return the original contract instead
                // of a new wrapper.
                return IUserFunctionHostAdapter.ViewToContractAdapter(m_view.UserFunction);
            }
        }

        internal UserFunctionEventArgs GetSourceView()
        {
            return m_view;
        }
    }
}
