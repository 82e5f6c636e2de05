using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary> 
    /// This class adapts an instance of a type that implements the ISolutionEventArgs contract
    /// to an instance of a type that implements the SolutionEventArgs view. 
    /// </summary>
    public class SolutionEventArgsContractToViewHostAdapter : SolutionEventArgs
    {
        private ISolutionEventArgsContract m_contract;
        private ContractHandle m_handle;

        /// <summary>
        /// The base constructor needs the solution now, so the contract is queried once during
        /// construction.
        /// </summary>
        public SolutionEventArgsContractToViewHostAdapter(ISolutionEventArgsContract contract)
            : base(ISolutionHostAdapter.ContractToViewAdapter(contract.Solution))
        {
            m_contract = contract;
            m_handle = new ContractHandle(m_contract);
        }
        public override ISolution Solution
        {
            get
            {
                // Read from the contract again on every access.
                return ISolutionHostAdapter.ContractToViewAdapter(m_contract.Solution);
            }
        }

        internal ISolutionEventArgsContract GetSourceContract()
        {
            return m_contract;
        }
    }
}
