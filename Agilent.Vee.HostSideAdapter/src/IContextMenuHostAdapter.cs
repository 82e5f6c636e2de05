/*
 * Adapts a context menu between the IContextMenuContract and the IContextMenu view, in the same
 * way as the command context menu adapter. Conversion unwraps wrappers this file created, so a
 * menu that crosses and returns keeps its identity; anything else is wrapped. Name is forwarded,
 * and CommandLinks is converted through the command link collection adapter on each read. Show
 * moves the owner control between Windows Forms and WPF hosting so it can cross as a native handle
 * contract.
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
    public class IContextMenuHostAdapter
    {
        internal static Agilent.Vee.ObjectModel.IContextMenu ContractToViewAdapter(Agilent.Vee.Contract.IContextMenuContract contract)
        {
            // This unwraps only an in-domain contract whose exact type is the view-to-contract
            // wrapper defined below. Every other contract, including one from another AppDomain,
            // gets a fresh view wrapper.
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) && contract.GetType().Equals(typeof(IContextMenuViewToContractHostAdapter)))
            {
                return ((IContextMenuViewToContractHostAdapter)contract).GetSourceView();
            }
            return new IContextMenuContractToViewHostAdapter(contract);
        }

        internal static Agilent.Vee.Contract.IContextMenuContract ViewToContractAdapter(Agilent.Vee.ObjectModel.IContextMenu view)
        {
            if (view.GetType().Equals(typeof(IContextMenuContractToViewHostAdapter)))
            {
                // A view from the command context menu adapter does not match here and is wrapped
                // as a new contract. A null view throws at the type test.
                return ((IContextMenuContractToViewHostAdapter)view).GetSourceContract();
            }
            return new IContextMenuViewToContractHostAdapter(view);
        }
    }

    public class IContextMenuContractToViewHostAdapter : Agilent.Vee.ObjectModel.IContextMenu
    {
        IContextMenuContract m_contract;
        ContractHandle m_handle;

        public IContextMenuContractToViewHostAdapter(Agilent.Vee.Contract.IContextMenuContract contract)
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
            // Example: a TreeView owner becomes the child of a new WindowsFormsHost with the
            // system control brush as background. That host is turned into the handle contract
            // sent along with the unchanged location.
            m_contract.Show(
                (ownerControl != null) ? FrameworkElementAdapters.ViewToContractAdapter(new WindowsFormsHost() { Child = ownerControl, Background = SystemColors.ControlBrush }) : null, location);
        }

        internal Agilent.Vee.Contract.IContextMenuContract GetSourceContract()
        {
            return m_contract;
        }
    }

    public class IContextMenuViewToContractHostAdapter : ContractBase, IContextMenuContract
    {
        Agilent.Vee.ObjectModel.IContextMenu m_view;

        public IContextMenuViewToContractHostAdapter(Agilent.Vee.ObjectModel.IContextMenu view)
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
            // A non-null handle contract is converted to a WPF element and wrapped in a new
            // ElementHost, giving the view the Windows Forms control its Show expects.
            m_view.Show((ownerControl != null) ? new ElementHost() { Child = (System.Windows.UIElement)FrameworkElementAdapters.ContractToViewAdapter(ownerControl) } : null, location);
        }

        internal Agilent.Vee.ObjectModel.IContextMenu GetSourceView()
        {
            return m_view;
        }
    }
}
