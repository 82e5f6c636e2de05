using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary> 
    /// This class adapts an instance of a type that implements the IUserFunctionEventArgs contract
    /// to an instance of a type that implements the UserFunctionEventArgs view. 
    /// </summary>
    public class UserFunctionEventArgsContractToViewHostAdapter : UserFunctionEventArgs
    {
        private IUserFunctionEventArgsContract m_contract;
        private ContractHandle m_handle;

        /// <summary>
        /// The base class needs the user function at construction, so the contract is read once
        /// before the fields are set.
        /// </summary>
        public UserFunctionEventArgsContractToViewHostAdapter(IUserFunctionEventArgsContract contract)
            : base(IUserFunctionHostAdapter.ContractToViewAdapter(contract.UserFunction))
        {
            m_contract = contract;
            m_handle = new ContractHandle(m_contract);
        }
        public override IUserFunction UserFunction
        {
            get
            {
                // Read and converted again from the contract on each access instead of reusing the
                // base value.
                return IUserFunctionHostAdapter.ContractToViewAdapter(m_contract.UserFunction);
            }
        }

        internal IUserFunctionEventArgsContract GetSourceContract()
        {
            return m_contract;
        }
    }
}
