/*
 * Adapts a command context menu between its contract and the IContextMenu view in both directions.
 * The static pair unwraps an adapter it made earlier, so a menu passed out and back is the same
 * object; otherwise it wraps. Name is passed through, and CommandLinks goes through the command
 * link collection adapter on every read. Show converts the owner control between a Windows Forms
 * control and a native handle contract by hosting it in the other UI framework.
 */
using System;
using Agilent.Vee.Contract;
using System.AddIn.Pipeline;
using System.Runtime.Remoting;

using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Media;

namespace Agilent.Vee.HostSideAdapter
{
    public class ICommandContextMenuHostAdapter
    {
        internal static Agilent.Vee.ObjectModel.IContextMenu ContractToViewAdapter(Agilent.Vee.Contract.ICommandContextMenuContract contract)
        {
            // Only an in-domain contract of exactly the view-to-contract type is unwrapped. One
            // from another AppDomain always gets a new view wrapper.
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) && contract.GetType().Equals(typeof(ICommandContextMenuViewToContractHostAdapter)))
            {
                return ((ICommandContextMenuViewToContractHostAdapter)contract).GetSourceView();
            }
            return new ICommandContextMenuContractToViewHostAdapter(contract);
        }

        internal static Agilent.Vee.Contract.ICommandContextMenuContract ViewToContractAdapter(Agilent.Vee.ObjectModel.IContextMenu view)
        {
            // This matches only this file's contract-to-view wrapper. An IContextMenu built by the
            // plain context menu adapter is wrapped rather than unwrapped.
            if (view.GetType().Equals(typeof(ICommandContextMenuContractToViewHostAdapter)))
            {
                return ((ICommandContextMenuContractToViewHostAdapter)view).GetSourceContract();
            }
            return new ICommandContextMenuViewToContractHostAdapter(view);
        }
    }

    public class ICommandContextMenuContractToViewHostAdapter : Agilent.Vee.ObjectModel.IContextMenu
    {
        ICommandContextMenuContract m_contract;
        ContractHandle m_handle;

        public ICommandContextMenuContractToViewHostAdapter(Agilent.Vee.Contract.ICommandContextMenuContract contract)
        {
            m_contract = contract;
            m_handle = new ContractHandle(m_contract);
        }

        public string Name
        {
            get
            {
                return m_contract.Name;
            }
        }

        public Agilent.Vee.ObjectModel.ICommandLinkCollection CommandLinks
        {
            get
            {
                return ICommandLinkCollectionHostAdapter.ContractToViewAdapter(m_contract.CommandLinks);
            }
        }

        public void Show(System.Windows.Forms.Control ownerControl, System.Drawing.Point location)
        {
            // The Windows Forms control is placed inside a WindowsFormsHost, painted with the
            // system control brush, so it can be turned into a native handle contract. A null
            // owner stays null.
            m_contract.Show(
                (ownerControl != null) ? FrameworkElementAdapters.ViewToContractAdapter(new WindowsFormsHost() { Child = ownerControl, Background = SystemColors.ControlBrush }) : null, location);
        }

        internal Agilent.Vee.Contract.ICommandContextMenuContract GetSourceContract()
        {
            return m_contract;
        }
    }

    public class ICommandContextMenuViewToContractHostAdapter : ContractBase, ICommandContextMenuContract
    {
        Agilent.Vee.ObjectModel.IContextMenu m_view;

        public ICommandContextMenuViewToContractHostAdapter(Agilent.Vee.ObjectModel.IContextMenu view)
        {
            m_view = view;
        }

        public string Name
        {
            get
            {
                return m_view.Name;
            }
        }

        public ICommandLinkCollectionContract CommandLinks
        {
            get
            {
                return ICommandLinkCollectionHostAdapter.ViewToContractAdapter(m_view.CommandLinks);
            }
        }

        public void Show(System.AddIn.Contract.INativeHandleContract ownerControl, System.Drawing.Point location)
        {
            // This is the reverse path: the handle contract becomes a WPF element, is cast to
            // UIElement, and is placed in an ElementHost, so the view receives a Windows Forms
            // control.
            m_view.Show((ownerControl != null) ? new ElementHost() { Child = (System.Windows.UIElement)FrameworkElementAdapters.ContractToViewAdapter(ownerControl) } : null, location);
        }

        internal Agilent.Vee.ObjectModel.IContextMenu GetSourceView()
        {
            return m_view;
        }
    }
}
