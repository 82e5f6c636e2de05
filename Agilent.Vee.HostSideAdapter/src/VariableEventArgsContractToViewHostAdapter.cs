using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary> 
    /// This class adaptsa an instance of a type that implements the VariableEventArgs contract
    /// to an instance of a type that implements the VariableEventArgs view.
    /// </summary>
    public class VariableEventArgsContractToViewHostAdapter : VariableEventArgs
    {
        private IVariableEventArgsContract m_contract;
        private ContractHandle m_handle;

        /// <summary>
        /// The base constructor needs the variable at once, so the contract is read here as well as
        /// in the override.
        /// </summary>
        public VariableEventArgsContractToViewHostAdapter(IVariableEventArgsContract contract)
            : base(IVariableHostAdapter.ContractToViewAdapter(contract.Variable))
        {
            m_contract = contract;
            m_handle = new ContractHandle(m_contract);
        }
        public override IVariable Variable
        {
            get
            {
                // Converted afresh from the contract on every access.
                return IVariableHostAdapter.ContractToViewAdapter(m_contract.Variable);
            }
        }

        internal IVariableEventArgsContract GetSourceContract()
        {
            return m_contract;
        }
    }
}
