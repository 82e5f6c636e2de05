/*
 * Exposes a host command link button view to the add-in side as a button contract. Visible and
 * BeginGroup are forwarded through the view's ICommandLink members, and Command is converted with
 * ICommandHostAdapter. GetSourceView hands the wrapped view back, so a caller holding this
 * contract can recover the original view instead of wrapping it again.
 */
using System.AddIn.Pipeline;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class ICommandLinkButtonViewToContractHostAdapter :
        ContractBase,
        Agilent.Vee.Contract.ICommandLinkButtonContract
    {
        /// <summary>
        /// The wrapped view; every member reads and writes through it, and no other state is kept
        /// here.
        /// </summary>
        private ICommandLinkButton m_view;

        public ICommandLinkButtonViewToContractHostAdapter(ICommandLinkButton view)
        {
            m_view = view;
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

        internal ICommandLinkButton GetSourceView()
        {
            return (m_view);
        }

        #endregion
    }
}
