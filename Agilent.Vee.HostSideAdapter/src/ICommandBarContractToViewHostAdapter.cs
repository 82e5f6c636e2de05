/*
 * Presents an ICommandBarContract from the pipeline as the host's ICommandBar view. Name, Text,
 * Visible and HasOptionsButton are read and written straight through the contract on every access,
 * and nothing is cached here. Values of pipeline types are converted at the boundary: CommandLinks
 * goes through ICommandLinkCollectionHostAdapter and the dock position through
 * ToolBarDockPositionHostAdapter. GetSourceContract lets ICommandBarHostAdapter unwrap this
 * adapter.
 */
using System.AddIn.Pipeline;
using System.AddIn.Contract;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
    public class ICommandBarContractToViewHostAdapter :
        Agilent.Vee.ObjectModel.ICommandBar
    {
        ICommandBarContract m_contract;

        /// <summary>
        /// Holds a lifetime token on the contract for as long as this handle is alive.
        /// </summary>
        ContractHandle m_handle;

        public ICommandBarContractToViewHostAdapter(ICommandBarContract contract)
        {
            m_contract = contract;
            m_handle =
                new System.AddIn.Pipeline.ContractHandle(m_contract);
        }

        /// <summary>
        /// Converts the contract's link collection on every read; no view is stored here.
        /// </summary>
        public ICommandLinkCollection CommandLinks
        {
            get
            {
                return (ICommandLinkCollectionHostAdapter.ContractToViewAdapter(m_contract.CommandLinks));
            }
        }
        
        public bool HasOptionsButton
        {
            get
            {
                return m_contract.HasOptionsButton;
            }
            set
            {
                m_contract.HasOptionsButton = value;
            }
        }

        public string Name
        {
            get
            {
                return m_contract.Name;
            }
        }

        public string Text
        {
            get
            {
                return m_contract.Text;
            }
            set
            {
                m_contract.Text = value;
            }
        }

        public bool Visible
        {
            get
            {
                return m_contract.Visible;
            }
            set
            {
                m_contract.Visible = value;
            }
        }

        /// <summary>
        /// Only the dock position needs converting; the row, the column and the new-row flag are
        /// passed through unchanged.
        /// </summary>
        public void DockTo(ToolBarDockPosition dockPosition, int dockedRow, int dockedColumn, bool requiresNewRow)
        {
            m_contract.DockTo(
                ToolBarDockPositionHostAdapter.ViewToContractAdapter(dockPosition),
                dockedRow,
                dockedColumn,
                requiresNewRow
            );
        }

        public void UpdateLayout()
        {
            m_contract.UpdateLayout();
        }


        internal ICommandBarContract GetSourceContract()
        {
            return m_contract;
        }
    }
}
