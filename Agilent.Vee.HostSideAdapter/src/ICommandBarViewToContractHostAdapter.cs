/*
 * Exposes a host ICommandBar view as an ICommandBarContract for the add-in pipeline and inherits
 * lifetime handling from ContractBase. Each member reads or writes the wrapped view directly.
 * CommandLinks and the dock position are converted through their host adapters on the way across.
 * ICommandBarHostAdapter.ContractToViewAdapter calls GetSourceView to recover the view when this
 * contract comes back within the same AppDomain.
 */
using System.AddIn.Pipeline;
using System.AddIn.Contract;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
    public class ICommandBarViewToContractHostAdapter :
        ContractBase, ICommandBarContract
    {
        Agilent.Vee.ObjectModel.ICommandBar m_view;

        public ICommandBarViewToContractHostAdapter(Agilent.Vee.ObjectModel.ICommandBar view)
        {
            m_view = view;
        }

        /// <summary>
        /// Converts the view's link collection to a contract on each read rather than storing one.
        /// </summary>
        public ICommandLinkCollectionContract CommandLinks
        {
            get
            {
                return (ICommandLinkCollectionHostAdapter.ViewToContractAdapter(m_view.CommandLinks));
            }
        }
        
        public bool HasOptionsButton
        {
            get
            {
                return m_view.HasOptionsButton;
            }
            set
            {
                m_view.HasOptionsButton = value;
            }
        }

        public string Name
        {
            get
            {
                return m_view.Name;
            }
        }

        public string Text
        {
            get
            {
                return m_view.Text;
            }
            set
            {
                m_view.Text = value;
            }
        }

        public bool Visible
        {
            get
            {
                return m_view.Visible;
            }
            set
            {
                m_view.Visible = value;
            }
        }

        /// <summary>
        /// Converts the incoming contract dock position to the view enum; the grid position and the
        /// new-row flag pass through as given.
        /// </summary>
        public void DockTo(ToolBarDockPositionContract dockPosition, int dockedRow, int dockedColumn, bool requiresNewRow)
        {
            m_view.DockTo(
                ToolBarDockPositionHostAdapter.ContractToViewAdapter(dockPosition),
                dockedRow,
                dockedColumn,
                requiresNewRow
            );
        }

        public void UpdateLayout()
        {
            m_view.UpdateLayout();
        }


        internal Agilent.Vee.ObjectModel.ICommandBar GetSourceView()
        {
            return m_view;
        }
    }
}
