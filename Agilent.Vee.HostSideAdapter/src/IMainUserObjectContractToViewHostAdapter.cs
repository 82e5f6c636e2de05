/*
 * Lets host code use an IMainUserObjectContract as if it were an IMainUserObject view. Property
 * reads go straight to the contract, and any contract-typed result is converted through the
 * matching host adapter. For each of the five events, the constructor builds one handler adapter
 * from this instance and a protected Fire method found by reflection. That handler is registered
 * with the contract when the first local subscriber arrives and unregistered when the last one
 * leaves. The Fire methods pass the event args on to local subscribers, with this adapter as the
 * sender.
 */
using System;
using System.Collections.Generic;
using System.AddIn.Pipeline;
using System.AddIn.Contract;
using System.Reflection;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class IMainUserObjectContractToViewHostAdapter : IMainUserObject
    {
        /// <summary>
        /// The wrapped contract; every member of this class reads or calls through it.
        /// </summary>
        IMainUserObjectContract m_contract;
        /// <summary>
        /// Keeping the ContractHandle in a field ties the contract's lifetime token to this
        /// adapter, so the contract stays usable while the adapter exists.
        /// </summary>
        ContractHandle m_handle;
        /// <summary>
        /// One handler adapter per event, created once in the constructor, so the same instance
        /// reaches both the EventAdd and EventRemove calls and the contract side can match them;
        /// the view-to-contract adapter keys its dictionaries on that instance.
        /// </summary>
        IVeeObjectEventHandlerViewToContractHostAdapter m_veeObjectAddedHandler;
        IVeeObjectEventHandlerViewToContractHostAdapter m_veeObjectDeletedHandler;
        IVariableEventHandlerViewToContractHostAdapter m_contextVariableAddedHandler;
        IVariableEventHandlerViewToContractHostAdapter m_contextVariableDeletedHandler;
        IVeeObjectEventHandlerViewToContractHostAdapter m_veeObjectTitleChangedHandler;
        /// <summary>
        /// Resolved once per type in the static constructor by method name; if no non-public
        /// instance method with that name exists, GetMethod returns null and that null is what the
        /// handler adapters receive.
        /// </summary>
        static MethodInfo s_veeObjectAddedEventAddFire;
        static MethodInfo s_veeObjectDeletedEventAddFire;
        static MethodInfo s_contextVariableAddedEventAddFire;
        static MethodInfo s_contextVariableDeletedEventAddFire;
        static MethodInfo s_veeObjectTitleChangedEventAddFire;
        /// <summary>
        /// Private backing delegates; a null value means no local subscriber, and the add and
        /// remove accessors use that to decide when to register with the contract.
        /// </summary>
        event EventHandler<VeeObjectEventArgs> m_veeObjectAdded;
        event EventHandler<VeeObjectEventArgs> m_veeObjectDeleted;
        event EventHandler<VariableEventArgs> m_contextVariableAdded;
        event EventHandler<VariableEventArgs> m_contextVariableDeleted;
        event EventHandler<VeeObjectEventArgs> m_veeObjectTitleChanged;
        
        
        /// <summary>
        /// Runs before the first instance is built, so the static MethodInfo fields are filled
        /// before the instance constructor passes them on; NonPublic together with Instance is what
        /// lets GetMethod find the protected Fire methods.
        /// </summary>
        static IMainUserObjectContractToViewHostAdapter()
		{
            // Find the method for firing VeeObjectAdded.
            s_veeObjectAddedEventAddFire = typeof(IMainUserObjectContractToViewHostAdapter).GetMethod("FireVeeObjectAdded", BindingFlags.Instance | BindingFlags.NonPublic);
            // Find the method for firing VeeObjectDeleted.
            s_veeObjectDeletedEventAddFire = typeof(IMainUserObjectContractToViewHostAdapter).GetMethod("FireVeeObjectDeleted", BindingFlags.Instance | BindingFlags.NonPublic);
            // Find the method for firing ContextVariableAdded.
            s_contextVariableAddedEventAddFire = typeof(IMainUserObjectContractToViewHostAdapter).GetMethod("FireContextVariableAdded", BindingFlags.Instance | BindingFlags.NonPublic);
            // Find the method for firing ContextVariableDeleted.
            s_contextVariableDeletedEventAddFire = typeof(IMainUserObjectContractToViewHostAdapter).GetMethod("FireContextVariableDeleted", BindingFlags.Instance | BindingFlags.NonPublic);
            // Find the method for firing VeeObjectTitleChanged.
            s_veeObjectTitleChangedEventAddFire = typeof(IMainUserObjectContractToViewHostAdapter).GetMethod("FireVeeObjectTitleChanged", BindingFlags.Instance | BindingFlags.NonPublic);
		}
		
        
        /// <summary>
        /// Only builds the handler adapters here; nothing is registered with the contract until
        /// someone subscribes to an event.
        /// </summary>
        public IMainUserObjectContractToViewHostAdapter(IMainUserObjectContract contract)
        {
            m_contract = contract;
            m_handle = new ContractHandle(m_contract);
            m_veeObjectAddedHandler = new IVeeObjectEventHandlerViewToContractHostAdapter(this, s_veeObjectAddedEventAddFire);
            m_veeObjectDeletedHandler = new IVeeObjectEventHandlerViewToContractHostAdapter(this, s_veeObjectDeletedEventAddFire);
            m_contextVariableAddedHandler = new IVariableEventHandlerViewToContractHostAdapter(this, s_contextVariableAddedEventAddFire);
            m_contextVariableDeletedHandler = new IVariableEventHandlerViewToContractHostAdapter(this, s_contextVariableDeletedEventAddFire);
            m_veeObjectTitleChangedHandler = new IVeeObjectEventHandlerViewToContractHostAdapter(this, s_veeObjectTitleChangedEventAddFire);
        }
        #region IContext Members

        public IContextWindow ContextWindow
        {
            // Converted on every read and not cached, so each get goes across to the contract
            // again.
            get { return IContextWindowHostAdapter.ContractToViewAdapter(m_contract.ContextWindow); }
        }

        public bool IsSecured 
        {
            get { return m_contract.IsSecured; }
        }

        public System.Collections.Generic.IList<IVeeObject> VeeObjects
        {
            // CollectionAdapters.ToIList gets converters for both directions, so items read from
            // the list come back as views and items written to it go down as contracts.
            get { return CollectionAdapters.ToIList(m_contract.VeeObjects, IVeeObjectHostAdapter.ContractToViewAdapter, IVeeObjectHostAdapter.ViewToContractAdapter); }
        }

        public System.Collections.Generic.IList<IContextVariable> ContextVariables
        {
            get { return CollectionAdapters.ToIList(m_contract.ContextVariables, IContextVariableHostAdapter.ContractToViewAdapter, IContextVariableHostAdapter.ViewToContractAdapter); }
        }

        public IConnections Connections
        {
            get { return IConnectionsHostAdapter.ContractToViewAdapter(m_contract.Connections); }
        }

        public event EventHandler<VeeObjectEventArgs> VeeObjectAdded
        {
            add
            {
                // The null test runs before the delegate is added, so it reflects the state before
                // this call: subscribing A and then B calls VeeObjectAddedEventAdd once, for A.
                if (m_veeObjectAdded == null)
                    m_contract.VeeObjectAddedEventAdd(m_veeObjectAddedHandler);
                m_veeObjectAdded += value;
            }
            remove
            {
                // Removing first and then testing for null unregisters only when the last local
                // subscriber is gone; with A and B subscribed, removing A keeps the registration
                // and removing B drops it.
                m_veeObjectAdded -= value;
                if (m_veeObjectAdded == null)
                    m_contract.VeeObjectAddedEventRemove(m_veeObjectAddedHandler);
            }
        }

        public event EventHandler<VeeObjectEventArgs> VeeObjectDeleted
        {
            add
            {
                // Same first-subscriber register and last-subscriber unregister pattern as
                // VeeObjectAdded, using its own handler adapter.
                if (m_veeObjectDeleted == null)
                    m_contract.VeeObjectDeletedEventAdd(m_veeObjectDeletedHandler);
                m_veeObjectDeleted += value;
            }
            remove
            {
                m_veeObjectDeleted -= value;
                if (m_veeObjectDeleted == null)
                    m_contract.VeeObjectDeletedEventRemove(m_veeObjectDeletedHandler);
            }
        }

        public event EventHandler<VariableEventArgs> ContextVariableAdded
        {
            add
            {
                // Same pattern for ContextVariableAdded, using the variable-event handler adapter.
                if (m_contextVariableAdded == null)
                    m_contract.ContextVariableAddedEventAdd(m_contextVariableAddedHandler);
                m_contextVariableAdded += value;
            }
            remove
            {
                m_contextVariableAdded -= value;
                if (m_contextVariableAdded == null)
                    m_contract.ContextVariableAddedEventRemove(m_contextVariableAddedHandler);
            }
        }

        public event EventHandler<VariableEventArgs> ContextVariableDeleted
        {
            add
            {
                // Same pattern for ContextVariableDeleted.
                if (m_contextVariableDeleted == null)
                    m_contract.ContextVariableDeletedEventAdd(m_contextVariableDeletedHandler);
                m_contextVariableDeleted += value;
            }
            remove
            {
                m_contextVariableDeleted -= value;
                if (m_contextVariableDeleted == null)
                    m_contract.ContextVariableDeletedEventRemove(m_contextVariableDeletedHandler);
            }
        }

        #endregion

        #region IVeeObject Members
        public string Id
        {
            get { return m_contract.Id; }
        }

        public ICodeModel CodeModel
        {
            get { return ICodeModelHostAdapter.ContractToViewAdapter(m_contract.CodeModel); }
        }

        public string Title
        {
            get { return m_contract.Title; }
        }

        public string FullName
        {
            get { return m_contract.FullName; }
        }

        public string DeviceName
        {
            get { return m_contract.DeviceName; }
        }

        public IContext Context
        {
            get { return IContextHostAdapter.ContractToViewAdapter(m_contract.Context); }
        }

        public string Description
        {
            get { return m_contract.Description; }
        }

        public event EventHandler<VeeObjectEventArgs> VeeObjectTitleChanged
        {
            add
            {
                // Same pattern for VeeObjectTitleChanged, which comes from the IVeeObject part of
                // the interface.
                if (m_veeObjectTitleChanged == null)
                    m_contract.VeeObjectTitleChangedEventAdd(m_veeObjectTitleChangedHandler);
                m_veeObjectTitleChanged += value;
            }
            remove
            {
                m_veeObjectTitleChanged -= value;
                if (m_veeObjectTitleChanged == null)
                    m_contract.VeeObjectTitleChangedEventRemove(m_veeObjectTitleChangedHandler);
            }
        }

        #endregion

        #region ISecuredViewBase Members

        public void MakeVisible()
        {
            m_contract.MakeVisible();
        }

        #endregion

        /// <summary>
        /// Found by name through reflection in the static constructor, so renaming a Fire method
        /// breaks that lookup; the null check covers an event raised when no local handler is
        /// attached.
        /// </summary>
        protected void FireVeeObjectAdded(VeeObjectEventArgs args)
        {
            if (m_veeObjectAdded != null)
                m_veeObjectAdded(this, args);
        }

        protected void FireVeeObjectDeleted(VeeObjectEventArgs args)
        {
            if (m_veeObjectDeleted != null)
                m_veeObjectDeleted(this, args);
        }

        protected void FireContextVariableAdded(VariableEventArgs args)
        {
            if (m_contextVariableAdded != null)
                m_contextVariableAdded(this, args);
        }

        protected void FireContextVariableDeleted(VariableEventArgs args)
        {
            if (m_contextVariableDeleted != null)
                m_contextVariableDeleted(this, args);
        }

        protected void FireVeeObjectTitleChanged(VeeObjectEventArgs args)
        {
            if (m_veeObjectTitleChanged != null)
                m_veeObjectTitleChanged(this, args);
        }

        /// <summary>
        /// Returns the wrapped contract, so a view-to-contract conversion can hand back the
        /// original contract instead of wrapping this adapter a second time.
        /// </summary>
        internal IMainUserObjectContract GetSourceContract()
        {
            return m_contract;
        }
    }    
}
