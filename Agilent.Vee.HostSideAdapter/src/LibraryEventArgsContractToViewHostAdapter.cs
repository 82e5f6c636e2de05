using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary> 
    /// This class adapts an instance of a type that implements the ILibraryEventArgs contract
    /// to an instance of a type that implements the LibraryEventArgs view.
    /// </summary>
    public class LibraryEventArgsContractToViewHostAdapter : LibraryEventArgs
    {
        private ILibraryEventArgsContract m_contract;
        private ContractHandle m_handle;

        /// <summary>
        /// The base constructor needs a library up front, so the contract is read once here; later
        /// reads go through the override.
        /// </summary>
        public LibraryEventArgsContractToViewHostAdapter(ILibraryEventArgsContract contract)
            : base(ILibraryHostAdapter.ContractToViewAdapter (contract.Library))
        {
            m_contract = contract;
            m_handle = new ContractHandle(m_contract);
        }
        public override ILibrary Library
        {
            get
            {
                // Read again from the contract on each access rather than from the value passed to
                // the base class.
                return ILibraryHostAdapter.ContractToViewAdapter(m_contract.Library);
            }
        }
        internal ILibraryEventArgsContract GetSourceContract()
        {
            return m_contract;
        }
    }
}
