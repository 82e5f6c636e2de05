/*
 * Presents a popup button link contract from the add-in side as a host ICommandLinkPopupButton
 * view. The shared Visible, BeginGroup and Command members go through ICommandLinkContract. The
 * popup's nested CommandLinks are exposed as a view collection via
 * ICommandLinkCollectionHostAdapter, so links inside the popup are adapted the same way as
 * top-level ones.
 */
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;
using System.AddIn.Pipeline;

namespace Agilent.Vee.HostSideAdapter
{
    public class ICommandLinkPopupButtonContractToViewHostAdapter : ICommandLinkPopupButton
    {
        private Agilent.Vee.Contract.ICommandLinkPopupButtonContract m_contract;
        private ContractHandle m_handle;

        public ICommandLinkPopupButtonContractToViewHostAdapter(Agilent.Vee.Contract.ICommandLinkPopupButtonContract contract)
        {
            m_contract = contract;
            // The ContractHandle keeps a lifetime token on the contract while this view is in use.
            m_handle = new ContractHandle(m_contract);
        }

        public ICommandLinkCollection CommandLinks
        {
            get
            {
                // A collection contract that is a local host wrapper comes back as its original
                // view; otherwise a new collection adapter is made on each read.
                return (ICommandLinkCollectionHostAdapter.ContractToViewAdapter(m_contract.CommandLinks));
            }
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

        internal Agilent.Vee.Contract.ICommandLinkPopupButtonContract GetSourceContract()
        {
            return (m_contract);
        }

        #endregion
    }
}
