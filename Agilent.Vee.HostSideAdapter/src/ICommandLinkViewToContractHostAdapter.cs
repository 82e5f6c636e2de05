/*
 * Wraps a plain host ICommandLink view so it can be handed to the add-in side as an
 * ICommandLinkContract. ICommandLinkHostAdapter uses it when the view is none of the button kinds.
 */
using System.AddIn.Pipeline;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class ICommandLinkViewToContractHostAdapter :
        ContractBase,
        Agilent.Vee.Contract.ICommandLinkContract
    {
        private ICommandLink m_view;

        public ICommandLinkViewToContractHostAdapter(ICommandLink view)
        {
            m_view = view;
        }

        public bool Visible
        {
            get
            {
                return (m_view.Visible);
            }
            set
            {
                m_view.Visible = value;
            }
        }

        public bool BeginGroup
        {
            get
            {
                return (m_view.BeginGroup);
            }
            set
            {
                m_view.BeginGroup = value;
            }
        }

        public Agilent.Vee.Contract.ICommandContract Command
        {
            get
            {
                // The command is converted on each read; nothing is cached here.
                return (ICommandHostAdapter.ViewToContractAdapter(m_view.Command));
            }
        }

        #region Adapter-specific functionality

        /// <summary>
        /// Lets ICommandLinkHostAdapter give back this view when the contract returns from the
        /// add-in.
        /// </summary>
        internal ICommandLink GetSourceView()
        {
            return (m_view);
        }

        #endregion
    }
}
