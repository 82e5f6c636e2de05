/*
 * Wraps a host expander button link view so it can travel to the add-in side as an
 * ICommandLinkExpanderButtonContract. Visible and BeginGroup are read and written through the
 * view's ICommandLink members, and Command is converted with ICommandHostAdapter. GetSourceView
 * returns the view for ICommandLinkExpanderButtonHostAdapter to unwrap.
 */
using System.AddIn.Pipeline;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class ICommandLinkExpanderButtonViewToContractHostAdapter :
        ContractBase,
        Agilent.Vee.Contract.ICommandLinkExpanderButtonContract
    {
        /// <summary>
        /// The wrapped view; this adapter keeps no other state.
        /// </summary>
        private ICommandLinkExpanderButton m_view;

        public ICommandLinkExpanderButtonViewToContractHostAdapter(ICommandLinkExpanderButton view)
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
                // Each read converts the view's current command, so later changes to the view's
                // command show up.
                return (ICommandHostAdapter.ViewToContractAdapter(((ICommandLink)m_view).Command));
            }
        }

        #region Adapter-specific functionality

        internal ICommandLinkExpanderButton GetSourceView()
        {
            return (m_view);
        }

        #endregion
    }
}
