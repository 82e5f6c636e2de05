/*
 * Adapts tool windows between the host's IToolWindow view and the IToolWindowContract that crosses
 * the add-in boundary. The static converters unwrap an adapter of the opposite kind, so a window
 * that makes a round trip comes back as its original object. Both adapter classes forward every
 * member. They convert state and dock position through their enum adapters and pass caption, id,
 * location, size and image through unchanged. In the child control the two UI stacks meet: Windows
 * Forms controls go into a WindowsFormsHost before becoming a native handle contract, and
 * contracts coming back go into an ElementHost to become a Windows Forms control.
 */
using System;
using System.AddIn.Pipeline;
using Drawing = System.Drawing;
using IContract = System.AddIn.Contract.IContract;
using Agilent.Vee.ObjectModel;
using Contracts = Agilent.Vee.Contract;
using System.Runtime.Remoting;
using System.AddIn.Contract;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows;
using System.Windows.Media;

namespace Agilent.Vee.HostSideAdapter
{
    public class IToolWindowHostAdapter
    {
        static internal ObjectModel.IToolWindow ContractToViewAdapter(Contracts.IToolWindowContract contract)
        {
	        // A local adapter of this exact type is unwrapped. A proxy from another AppDomain
	        // never passes the test and is wrapped.
	        if (!RemotingServices.IsObjectOutOfAppDomain(contract) && contract.GetType().Equals(typeof(IToolWindowViewToContractHostAdapter)))
	        {
		        return ((IToolWindowViewToContractHostAdapter)contract).GetSourceView();
	        }

	        return new IToolWindowContractToViewHostAdapter(contract);
        }

        static internal Contracts.IToolWindowContract ViewToContractAdapter(ObjectModel.IToolWindow view)
        {
	        if (view.GetType().Equals(typeof(IToolWindowContractToViewHostAdapter)))
	        {
		        return ((IToolWindowContractToViewHostAdapter)view).GetSourceContract();
	        }

	        return new IToolWindowViewToContractHostAdapter(view);
        }
    }

    public class IToolWindowContractToViewHostAdapter : ObjectModel.IToolWindow
    {
        Contracts.IToolWindowContract m_contract;
        /// <summary>
        /// Keeps the contract's lifetime token alive as long as this view is reachable.
        /// </summary>
        ContractHandle m_handle;

        public IToolWindowContractToViewHostAdapter(Contracts.IToolWindowContract contract)
        {
            m_contract = contract;
            m_handle = new ContractHandle(m_contract);
        }

        public string Caption
        {
            get { return m_contract.Caption; }
            set { m_contract.Caption = value; }
        }

        public Guid Id
        {
            get { return m_contract.Id; }
        }

        public Drawing.Point FloatingLocation
        {
            get { return m_contract.FloatingLocation; }
            set { m_contract.FloatingLocation = value; }
        }

        public Drawing.Size FloatingSize
        {
            get { return m_contract.FloatingSize; }
            set { m_contract.FloatingSize = value; }
        }

        public Drawing.Image Image
        {
            get { return m_contract.Image; }
            set { m_contract.Image = value; }
        }

        public ToolWindowState State
        {
            get { return ToolWindowStateHostAdapter.ContractToViewAdapter(m_contract.State); }
        }

        public System.Windows.Forms.Control ChildControl
        {
            get
            {
                // Reads the contract property twice, once to test it and once to convert it. A
                // null contract child gives a null control.
                if (m_contract.ChildControl != null)
                {
                    // A new ElementHost and WPF view are built on every read, so two reads never
                    // return the same Control instance.
                    ElementHost host = new ElementHost();
                    host.Child = (UIElement) FrameworkElementAdapters.ContractToViewAdapter(m_contract.ChildControl);
                    return host;
                }
                return null;
            }
            set
            {
                // A non-null control is placed in a WindowsFormsHost with the system control brush
                // as background, then converted to a native handle contract. Null clears the
                // contract's child.
                m_contract.ChildControl = (value != null) ? FrameworkElementAdapters.ViewToContractAdapter((System.Windows.FrameworkElement)new WindowsFormsHost() { Child = value, Background = System.Windows.SystemColors.ControlBrush }) : null;
            }
        }

        public bool Active
        {
            get { return m_contract.Active; }
        }

        public void Activate()
        {
            m_contract.Activate();
        }

        public void Activate(bool setFocus)
        {
            m_contract.Activate(setFocus);
        }

        public void AutoHide()
        {
            m_contract.AutoHide();
        }

        public void Close()
        {
            m_contract.Close();
        }

        public void DockTo(Guid dockTargetId, ToolWindowDockPosition dockPosition)
        {
            // Only the dock position needs converting to its contract enum; the target id is
            // passed as is.
            m_contract.DockTo(dockTargetId, ToolWindowDockPositionHostAdapter.ViewToContractAdapter(dockPosition));
        }

        public void DockToMainWindow(ToolWindowDockPosition dockPosition)
        {
            m_contract.DockToMainWindow(ToolWindowDockPositionHostAdapter.ViewToContractAdapter(dockPosition));
        }

        public void Undock()
        {
            m_contract.Undock();
        }

        #region IHostAdapter Members

        /// <summary>
        /// Used by ViewToContractAdapter to hand back the original contract instead of wrapping
        /// this view.
        /// </summary>
        internal Contracts.IToolWindowContract GetSourceContract()
        {
            return m_contract;
        }

        #endregion
	}


    public class IToolWindowViewToContractHostAdapter : ContractBase, Contracts.IToolWindowContract
    {
        ObjectModel.IToolWindow m_view;

        public IToolWindowViewToContractHostAdapter(ObjectModel.IToolWindow view)
        {
            m_view = view;
        }

        public string Caption
        {
            get { return m_view.Caption; }
            set { m_view.Caption = value; }
        }

        public Guid Id
        {
            get { return m_view.Id; }
        }

        public System.Drawing.Point FloatingLocation
        {
            get { return m_view.FloatingLocation; }
            set { m_view.FloatingLocation = value; }
        }

        public System.Drawing.Size FloatingSize
        {
            get { return m_view.FloatingSize; }
            set { m_view.FloatingSize = value; }
        }

        public System.Drawing.Image Image
        {
            get { return m_view.Image; }
            set { m_view.Image = value; }
        }

        public Contracts.ToolWindowStateContract State
        {
            get { return ToolWindowStateHostAdapter.ViewToContractAdapter(m_view.State); }
        }

        public INativeHandleContract ChildControl
        {
            get
            {
                if (m_view.ChildControl != null)
                {
                    // Same Windows Forms to WPF wrapping as the contract-to-view setter, so both
                    // directions build identical hosts. A new host is made on each read.
                    WindowsFormsHost host = new WindowsFormsHost();
                    host.Child = m_view.ChildControl;
                    host.Background = System.Windows.SystemColors.ControlBrush;
                    return (INativeHandleContract) FrameworkElementAdapters.ViewToContractAdapter(host);
                }
                return null;
            }
            set
            {
                // The incoming contract becomes a WPF element inside an ElementHost, so the
                // Windows Forms view can take it as a Control. Null clears the child.
                m_view.ChildControl = (value != null) ? (Control) new ElementHost() { Child = (UIElement)FrameworkElementAdapters.ContractToViewAdapter(value) } : null;
            }
        }

        public bool Active
        {
            get { return m_view.Active; }
        }

        public void Activate()
        {
            m_view.Activate();
        }

        public void Activate(bool setFocus)
        {
            m_view.Activate(setFocus);
        }

        public void AutoHide()
        {
            m_view.AutoHide();
        }

        public void Close()
        {
            m_view.Close();
        }

        public void DockTo(Guid dockTargetId, Contracts.ToolWindowDockPositionContract dockPosition)
        {
            // The contract dock position is converted back to the view enum before the host window
            // acts on it.
            m_view.DockTo(dockTargetId, ToolWindowDockPositionHostAdapter.ContractToViewAdapter(dockPosition));
        }

        public void DockToMainWindow(Contracts.ToolWindowDockPositionContract dockPosition)
        {
            m_view.DockToMainWindow(ToolWindowDockPositionHostAdapter.ContractToViewAdapter(dockPosition));
        }

        public void Undock()
        {
            m_view.Undock();
        }

        #region IHostAdapter Members

        /// <summary>
        /// Used by ContractToViewAdapter to return the host's own window when a local adapter comes
        /// back.
        /// </summary>
        internal ObjectModel.IToolWindow GetSourceView()
        {
            return m_view;
        }

        #endregion
    }
}
