/*
 * Presents a context contract, possibly in another app domain, as the host-side IContext view.
 * Each property and call is forwarded to the contract, and each returned contract is converted to
 * its view form through the matching host adapter. Five events are bridged. Each has one handler
 * adapter, built in the constructor from this instance and the reflected Fire method for that
 * event. That adapter is registered with the contract when the first local subscriber arrives and
 * removed when the last one leaves.
 */
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting;
namespace Agilent.Vee.HostSideAdapter
{
    public class IContextContractToViewHostAdapter: IContext, IVeeObject
    {
        /// <summary>
        /// Every forwarded member uses this contract, and GetSourceContract hands the same
        /// reference back for unwrapping.
        /// </summary>
        private IContextContract m_contract;
        /// <summary>
        /// Acquires a lifetime token on the contract through the System.AddIn pipeline; keeping it
        /// in a field lets the handle live as long as this adapter.
        /// </summary>
        private ContractHandle m_handle;
        
        /// <summary>
        /// There is one handler adapter per event, created once, so the same object reaches both
        /// EventAdd and EventRemove on the contract. The contract side keys its subscriptions by
        /// that object, so a new instance at each call would not be found on removal.
        /// </summary>
        private IVeeObjectEventHandlerViewToContractHostAdapter m_veeObjectAddedHandler;
        private IVeeObjectEventHandlerViewToContractHostAdapter m_veeObjectDeletedHandler;
        private IVariableEventHandlerViewToContractHostAdapter m_contextVariableAddedHandler;
        private IVariableEventHandlerViewToContractHostAdapter m_contextVariableDeletedHandler;
        private IVeeObjectEventHandlerViewToContractHostAdapter m_veeObjectTitleChangedHandler;
        
        /// <summary>
        /// Reflection handles to the protected Fire methods, shared by all instances and filled
        /// once by the static constructor.
        /// </summary>
        static MethodInfo s_veeObjectAddedEventAddFire;
        static MethodInfo s_veeObjectDeletedEventAddFire;
        static MethodInfo s_contextVariableAddedEventAddFire;
        static MethodInfo s_contextVariableDeletedEventAddFire;
        static MethodInfo s_veeObjectTitleChangedEventAddFire;
	    /// <summary>
	    /// Each Fire method is looked up by its exact name. NonPublic | Instance is required
	    /// because they are protected instance methods. Renaming one without changing its string
	    /// here leaves that field null.
	    /// </summary>
	    static IContextContractToViewHostAdapter()
        {
			s_veeObjectAddedEventAddFire = typeof (IContextContractToViewHostAdapter).GetMethod ("FireVeeObjectAdded", BindingFlags.NonPublic | BindingFlags.Instance);
			s_veeObjectDeletedEventAddFire = typeof (IContextContractToViewHostAdapter).GetMethod ("FireVeeObjectDeleted", BindingFlags.NonPublic | BindingFlags.Instance);
			s_contextVariableAddedEventAddFire = typeof (IContextContractToViewHostAdapter).GetMethod ("FireContextVariableAdded", BindingFlags.NonPublic | BindingFlags.Instance);
			s_contextVariableDeletedEventAddFire = typeof (IContextContractToViewHostAdapter).GetMethod ("FireContextVariableDeleted", BindingFlags.NonPublic | BindingFlags.Instance);
			s_veeObjectTitleChangedEventAddFire = typeof (IContextContractToViewHostAdapter).GetMethod ("FireVeeObjectTitleChanged", BindingFlags.NonPublic | BindingFlags.Instance);
        }
        
	    public IContextContractToViewHostAdapter(IContextContract contract)
		{
			m_contract = contract;
			m_handle = new ContractHandle(m_contract);
			// The static constructor has already run, so the MethodInfo fields are set when they
			// are paired with this instance.
			m_veeObjectAddedHandler = new IVeeObjectEventHandlerViewToContractHostAdapter (this, s_veeObjectAddedEventAddFire);
			m_veeObjectDeletedHandler = new IVeeObjectEventHandlerViewToContractHostAdapter (this, s_veeObjectDeletedEventAddFire);
			m_contextVariableAddedHandler = new IVariableEventHandlerViewToContractHostAdapter (this, s_contextVariableAddedEventAddFire);
			m_contextVariableDeletedHandler = new IVariableEventHandlerViewToContractHostAdapter (this, s_contextVariableDeletedEventAddFire);
			m_veeObjectTitleChangedHandler = new IVeeObjectEventHandlerViewToContractHostAdapter (this, s_veeObjectTitleChangedEventAddFire);
		}
        
        public IContextWindow ContextWindow
        {
            get
			{
				// IContextWindowHostAdapter returns the original view when the window contract is
				// a local wrapper of one, and wraps it otherwise.
				return (IContextWindow)IContextWindowHostAdapter.ContractToViewAdapter (m_contract.ContextWindow);
			}
        }
        
        public bool IsSecured
        {
            get
			{
				return (bool)m_contract.IsSecured;
			}
        }
        
        public IList<IVeeObject> VeeObjects
        {
            get
			{
				// Returns a list view over the contract's list that converts on access: contract
				// to view on reads, view to contract on writes. Each read therefore goes through
				// IVeeObjectHostAdapter.ContractToViewAdapter.
				return CollectionAdapters.ToIList<IVeeObjectContract, IVeeObject>(m_contract.VeeObjects, veeObjectContract => (IVeeObject)IVeeObjectHostAdapter.ContractToViewAdapter(veeObjectContract), veeObject => IVeeObjectHostAdapter.ViewToContractAdapter(veeObject));
			}
        }
        
        public IList<IContextVariable> ContextVariables
        {
            get
			{
				// Same pattern for context variables: IContextVariableHostAdapter unwraps a local
				// wrapper to its original object and wraps anything else.
				return CollectionAdapters.ToIList<IContextVariableContract, IContextVariable>(m_contract.ContextVariables, contextVariableContract => (IContextVariable)IContextVariableHostAdapter.ContractToViewAdapter(contextVariableContract), contextVariable => IContextVariableHostAdapter.ViewToContractAdapter(contextVariable));
			}
        }
        
        public IConnections Connections
        {
            get
			{
				return (IConnections)IConnectionsHostAdapter.ContractToViewAdapter (m_contract.Connections);
			}
        }
        
        public string Id
        {
            get
            {
                return m_contract.Id;
            }
        }
        
        public ICodeModel CodeModel
        {
            get
            {
                return ICodeModelHostAdapter.ContractToViewAdapter (m_contract.CodeModel);
            }
        }
        
        public string Title
        {
            get
            {
                return m_contract.Title;
            }
        }
        
        public string FullName
        {
            get
            {
                return m_contract.FullName;
            }
        }
        
        public string DeviceName
        {
            get
            {
                return m_contract.DeviceName;
            }
        }
        
        public IContext Context
        {
            get
            {
                return IContextHostAdapter.ContractToViewAdapter (m_contract.Context);
            }
        }
        
        public string Description
        {
            get
            {
                return m_contract.Description;
            }
        }
        
        /// <summary>
        /// Example: subscriber A finds the backing event null, so m_veeObjectAddedHandler is
        /// registered with the contract. Subscriber B is only added locally. Removing B keeps the
        /// registration; removing A empties the backing event and unregisters.
        /// </summary>
        public event EventHandler<VeeObjectEventArgs> VeeObjectAdded
        {
            add
            {
                // The null test must come before the += because afterwards the backing event is no
                // longer null.
                if (m_veeObjectAdded == null)
					m_contract.VeeObjectAddedEventAdd((IVeeObjectEventHandlerContract)m_veeObjectAddedHandler);
                m_veeObjectAdded += value;
            }
            remove
            {
                m_veeObjectAdded -= value;
                // Unregisters whenever the backing event is null after the removal, which is the
                // case once the last subscriber is gone.
                if (m_veeObjectAdded == null)
					m_contract.VeeObjectAddedEventRemove((IVeeObjectEventHandlerContract)m_veeObjectAddedHandler);
            }
        }
        
        /// <summary>
        /// Backing multicast delegate invoked by FireVeeObjectAdded; null means there are no local
        /// subscribers.
        /// </summary>
        private event EventHandler<VeeObjectEventArgs> m_veeObjectAdded;
        
        /// <summary>
        /// This event and the three below follow the same first-subscriber registration and
        /// last-subscriber removal, each with its own handler adapter.
        /// </summary>
        public event EventHandler<VeeObjectEventArgs> VeeObjectDeleted
        {
            add
            {
                if (m_veeObjectDeleted == null)
					m_contract.VeeObjectDeletedEventAdd((IVeeObjectEventHandlerContract)m_veeObjectDeletedHandler);
                m_veeObjectDeleted += value;
            }
            remove
            {
                m_veeObjectDeleted -= value;
                if (m_veeObjectDeleted == null)
					m_contract.VeeObjectDeletedEventRemove((IVeeObjectEventHandlerContract)m_veeObjectDeletedHandler);
            }
        }
        
        private event EventHandler<VeeObjectEventArgs> m_veeObjectDeleted;
        
        public event EventHandler<VariableEventArgs> ContextVariableAdded
        {
            add
            {
                if (m_contextVariableAdded == null)
					m_contract.ContextVariableAddedEventAdd((IVariableEventHandlerContract)m_contextVariableAddedHandler);
                m_contextVariableAdded += value;
            }
            remove
            {
                m_contextVariableAdded -= value;
                if (m_contextVariableAdded == null)
					m_contract.ContextVariableAddedEventRemove((IVariableEventHandlerContract)m_contextVariableAddedHandler);
            }
        }
        
        private event EventHandler<VariableEventArgs> m_contextVariableAdded;
        
        public event EventHandler<VariableEventArgs> ContextVariableDeleted
        {
            add
            {
                if (m_contextVariableDeleted == null)
					m_contract.ContextVariableDeletedEventAdd((IVariableEventHandlerContract)m_contextVariableDeletedHandler);
                m_contextVariableDeleted += value;
            }
            remove
            {
                m_contextVariableDeleted -= value;
                if (m_contextVariableDeleted == null)
					m_contract.ContextVariableDeletedEventRemove((IVariableEventHandlerContract)m_contextVariableDeletedHandler);
            }
        }
        
        private event EventHandler<VariableEventArgs> m_contextVariableDeleted;
        
        public event EventHandler<VeeObjectEventArgs> VeeObjectTitleChanged
        {
            add
            {
                if (m_veeObjectTitleChanged == null)
					m_contract.VeeObjectTitleChangedEventAdd((IVeeObjectEventHandlerContract)m_veeObjectTitleChangedHandler);
                m_veeObjectTitleChanged += value;
            }
            remove
            {
                m_veeObjectTitleChanged -= value;
                if (m_veeObjectTitleChanged == null)
					m_contract.VeeObjectTitleChangedEventRemove((IVeeObjectEventHandlerContract)m_veeObjectTitleChangedHandler);
            }
        }
        
        private event EventHandler<VeeObjectEventArgs> m_veeObjectTitleChanged;
        
        public void MakeVisible()
        {
            m_contract.MakeVisible();
        }
        
        /// <summary>
        /// Its MethodInfo is handed to m_veeObjectAddedHandler, and nothing in this class calls it
        /// directly. The sender passed on is this adapter, so subscribers see the host-side view,
        /// not the contract.
        /// </summary>
        protected void FireVeeObjectAdded(VeeObjectEventArgs args)
        {
            // With no local subscribers the call does nothing.
            if (m_veeObjectAdded != null)
			{
                m_veeObjectAdded(this, args);
			}
        }
        
        /// <summary>
        /// Counterpart for deletions, paired with m_veeObjectDeletedHandler.
        /// </summary>
        protected void FireVeeObjectDeleted(VeeObjectEventArgs args)
        {
            if (m_veeObjectDeleted != null)
			{
                m_veeObjectDeleted(this, args);
			}
        }
        
        /// <summary>
        /// Counterpart for added variables, paired with m_contextVariableAddedHandler.
        /// </summary>
        protected void FireContextVariableAdded(VariableEventArgs args)
        {
            if (m_contextVariableAdded != null)
			{
                m_contextVariableAdded(this, args);
			}
        }
        
        /// <summary>
        /// Counterpart for deleted variables, paired with m_contextVariableDeletedHandler.
        /// </summary>
        protected void FireContextVariableDeleted(VariableEventArgs args)
        {
            if (m_contextVariableDeleted != null)
			{
                m_contextVariableDeleted(this, args);
			}
        }
        
        /// <summary>
        /// Counterpart for title changes, paired with m_veeObjectTitleChangedHandler.
        /// </summary>
        protected void FireVeeObjectTitleChanged(VeeObjectEventArgs args)
        {
            if (m_veeObjectTitleChanged != null)
			{
                m_veeObjectTitleChanged(this, args);
			}
        }
        
		/// <summary>
		/// Lets the context host adapter return this contract unchanged when the view is passed
		/// back toward the contract side, instead of wrapping the wrapper, as
		/// IContextVariableHostAdapter does for variables.
		/// </summary>
		internal IContextContract GetSourceContract()
		{
			return m_contract;
		}
    }
}
