/*
 * Wraps a host popup button link view for the add-in side as an ICommandLinkPopupButtonContract.
 * Shared link members go through the view's ICommandLink members, and Command goes through
 * ICommandHostAdapter. The popup's nested CommandLinks go through
 * ICommandLinkCollectionHostAdapter, which returns the original collection contract when the
 * view's collection is itself a contract wrapper.
 */
using System.AddIn.Pipeline;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class ICommandLinkPopupButtonViewToContractHostAdapter :
        ContractBase,
        Agilent.Vee.Contract.ICommandLinkPopupButtonContract
    {
        private ICommandLinkPopupButton m_view;

        public ICommandLinkPopupButtonViewToContractHostAdapter(ICommandLinkPopupButton view)
        {
            m_view = view;
        }

        public Agilent.Vee.Contract.ICommandLinkCollectionContract CommandLinks
        {
            get
            {
                // The nested collection is converted on every read, so the add-in always sees the
                // view's current collection object.
                return (ICommandLinkCollectionHostAdapter.ViewToContractAdapter(m_view.CommandLinks));
            }
        }

        public bool Visible
        {
            get
            {
                return (((ICommandLink)m_view).Visible);
            }
            set
            {
                ((ICommandLink)m_view).Visible = value;
            }
        }

        public bool BeginGroup
        {
            get
            {
                return (((ICommandLink)m_view).BeginGroup);
            }
            set
            {
                ((ICommandLink)m_view).BeginGroup = value;
            }
        }

        public Agilent.Vee.Contract.ICommandContract Command
        {
            get
            {
                return (ICommandHostAdapter.ViewToContractAdapter(((ICommandLink)m_view).Command));
            }
        }

        #region Adapter-specific functionality

        internal ICommandLinkPopupButton GetSourceView()
        {
            return (m_view);
        }

        #endregion
    }
}
