/*
 * Presents an expander button link contract from the add-in side as a host
 * ICommandLinkExpanderButton view. Visible, BeginGroup and Command are read through the contract's
 * ICommandLinkContract members, with Command adapted by ICommandHostAdapter. GetSourceContract
 * lets ICommandLinkExpanderButtonHostAdapter return the original contract when the view goes back.
 */
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;
using System.AddIn.Pipeline;

namespace Agilent.Vee.HostSideAdapter
{
    public class ICommandLinkExpanderButtonContractToViewHostAdapter : ICommandLinkExpanderButton
    {
        private Agilent.Vee.Contract.ICommandLinkExpanderButtonContract m_contract;
        private ContractHandle m_handle;

        public ICommandLinkExpanderButtonContractToViewHostAdapter(Agilent.Vee.Contract.ICommandLinkExpanderButtonContract contract)
        {
            m_contract = contract;
            // Wrapping the contract in a ContractHandle keeps its lifetime token held for as long
            // as this view exists.
            m_handle = new ContractHandle(m_contract);
        }

        public bool Visible
        {
            get
            {
                return (((ICommandLinkContract)m_contract).Visible);
            }
            set
            {
                ((ICommandLinkContract)m_contract).Visible = (value);
            }
        }

        public bool BeginGroup
        {
            get
            {
                return (((ICommandLinkContract)m_contract).BeginGroup);
            }
            set
            {
                ((ICommandLinkContract)m_contract).BeginGroup = (value);
            }
        }

        public ICommand Command
        {
            get
            {
                return (ICommandHostAdapter.ContractToViewAdapter(((ICommandLinkContract)m_contract).Command));
            }
        }

        #region Adapter-specific functionality

        internal Agilent.Vee.Contract.ICommandLinkExpanderButtonContract GetSourceContract()
        {
            return (m_contract);
        }

        #endregion
    }
}
