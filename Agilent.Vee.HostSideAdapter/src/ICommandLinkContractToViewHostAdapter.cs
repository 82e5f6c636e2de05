/*
 * Presents a command link contract from the add-in side as a host ICommandLink view. Visible and
 * BeginGroup are forwarded straight to the contract, and Command is adapted through
 * ICommandHostAdapter. GetSourceContract returns the wrapped contract so ICommandLinkHostAdapter
 * can unwrap it when the view is passed back.
 */
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;
using System.AddIn.Pipeline;

namespace Agilent.Vee.HostSideAdapter
{
    public class ICommandLinkContractToViewHostAdapter : ICommandLink
    {
        private Agilent.Vee.Contract.ICommandLinkContract m_contract;
        private ContractHandle m_handle;

        public ICommandLinkContractToViewHostAdapter(Agilent.Vee.Contract.ICommandLinkContract contract)
        {
            m_contract = contract;
            // The ContractHandle holds a lifetime token on the contract while this adapter is
            // alive.
            m_handle = new ContractHandle(m_contract);
        }

        public bool Visible
        {
            get
            {
                return (m_contract.Visible);
            }
            set
            {
                m_contract.Visible = (value);
            }
        }

        public bool BeginGroup
        {
            get
            {
                return (m_contract.BeginGroup);
            }
            set
            {
                m_contract.BeginGroup = (value);
            }
        }

        public ICommand Command
        {
            get
            {
                return (ICommandHostAdapter.ContractToViewAdapter(m_contract.Command));
            }
        }

        #region Adapter-specific functionality

        internal Agilent.Vee.Contract.ICommandLinkContract GetSourceContract()
        {
            return (m_contract);
        }

        #endregion
    }
}
