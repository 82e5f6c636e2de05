/*
 * Presents a popup button contract to host code as an ordinary view object. Property reads and
 * writes go straight to the contract on every call, with nothing cached. For each of the three
 * events, host subscribers are kept in a private delegate. One handler adapter per event, built in
 * the constructor from this instance and a Fire method found by reflection, is registered with the
 * contract only while that delegate has subscribers. GetSourceContract exposes the wrapped
 * contract so converters can unwrap it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.AddIn.Pipeline;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary>
    /// This class adapts ICommandPopupButtonContract to an ICommandPopupButton
    /// view.
    /// </summary>
    public class ICommandPopupButtonContractToViewHostAdapter : 
        ICommandPopupButton
    {
        /// <summary>
        /// The contract every member forwards to; it is set once in the constructor.
        /// </summary>
        private ICommandPopupButtonContract m_contract;
        /// <summary>
        /// Kept in a field so the handle lives as long as this adapter does.
        /// </summary>
        private ContractHandle m_handle;

        // There is a one to one relationship between these adapters
        // and the handlers.  These can be created at construction
        // time.  We should not need adapter classes to handle 
        // unregistering, the proxy support should be enough

        private ICancelEventHandlerViewToContractHostAdapter m_updatingStateHandler;
        private IEventHandlerViewToContractHostAdapter 
                                            m_updatedStateHandler;
        private IPropertyChangedEventHandlerViewToContractHostAdapter 
                                            m_propertyChangedHandler;

        /// <summary>
        /// Shared by all instances; the static constructor fills these and each new instance passes
        /// them to its handler adapters.
        /// </summary>
        private static MethodInfo s_updatingStateEventAddFire ;
        private static MethodInfo s_updatedStateEventAddFire ;
        private static MethodInfo s_propertyChangedEventAddFire ;

        #region Constructor

        /// <summary>
        /// Looks up the Fire methods by name as non-public instance methods, which matches their
        /// protected access; renaming one of them makes GetMethod return null here without a build
        /// error.
        /// </summary>
        static ICommandPopupButtonContractToViewHostAdapter()
        {
            s_updatingStateEventAddFire = 
                typeof(ICommandPopupButtonContractToViewHostAdapter).GetMethod(
                    "FireUpdatingState", 
                    BindingFlags.Instance | BindingFlags.NonPublic);

            s_updatedStateEventAddFire = 
                typeof(ICommandPopupButtonContractToViewHostAdapter).GetMethod(
                    "FireUpdatedState", 
                    BindingFlags.Instance | BindingFlags.NonPublic);

            s_propertyChangedEventAddFire = 
                typeof(ICommandPopupButtonContractToViewHostAdapter).GetMethod(
                    "FirePropertyChanged", 
                    BindingFlags.Instance | BindingFlags.NonPublic);
        }
        
        /// <summary>
        /// Builds all three handler adapters up front, so the same object is later passed to both
        /// the contract's add call and its remove call for each event.
        /// </summary>
        public ICommandPopupButtonContractToViewHostAdapter(
                    ICommandPopupButtonContract contract)
        {
            m_contract = contract;
            
            // Adding a handle prevents expiration.
            m_handle = new ContractHandle(m_contract);
            
            m_updatingStateHandler = new 
                    ICancelEventHandlerViewToContractHostAdapter(this, 
                    s_updatingStateEventAddFire);

            m_updatedStateHandler = new 
                    IEventHandlerViewToContractHostAdapter(this, 
                    s_updatedStateEventAddFire);

            m_propertyChangedHandler = new IPropertyChangedEventHandlerViewToContractHostAdapter(this, s_propertyChangedEventAddFire);
        }
        
        #endregion    // Constructor

        #region ICommandPopupButton Members
        
        /// <summary>
        /// Category, Name and FullName are read-only; the other properties write through to the
        /// contract, and each access is a separate call on it.
        /// </summary>
        public string Category
        {
            get
            {
                return m_contract.Category;
            }
        }
        
        public string Name
        {
            get
            {
                return m_contract.Name;
            }
        }
        
        public string FullName
        {
            get
            {
                return m_contract.FullName;
            }
        }
        
        public string Caption
        {
            get
            {
                return m_contract.Caption;
            }
            set
            {
                m_contract.Caption = value;
            }
        }
        
        public string ToolTipText
        {
            get
            {
                return m_contract.ToolTipText;
            }
            set
            {
                m_contract.ToolTipText = value;
            }
        }
        
        public Boolean ToolTipEnabled
        {
            get
            {
                return m_contract.ToolTipEnabled;
            }
            set
            {
                m_contract.ToolTipEnabled = value;
            }
        }
        
        public Boolean Enabled
        {
            get
            {
                return m_contract.Enabled;
            }
            set
            {
                m_contract.Enabled = value;
            }
        }
        
        public Image Image
        {
            get
            {
                return m_contract.Image;
            }
            set
            {
                m_contract.Image = value;
            }
        }
        
        public Keys KeyBinding
        {
            get
            {
                return m_contract.KeyBinding;
            }
            set
            {
                m_contract.KeyBinding = value;
            }
        }

        /// <summary>
        /// Holds the host subscribers for UpdatingState; whether it is null decides whether the
        /// contract has the handler adapter registered.
        /// </summary>
        private event CancelEventHandler m_updatingState;
        
        public event CancelEventHandler UpdatingState
        {
            add
            {
                // Registers with the contract only for the first subscriber, so the contract sees
                // one handler however many host handlers attach. With subscribers A then B: adding
                // A registers, adding B does not, removing A keeps the registration, and removing
                // B drops it.
                if (m_updatingState == null)
                {
                    m_contract.UpdatingStateEventAdd(
                                            m_updatingStateHandler);
                }
                
                m_updatingState += value;
            }
            remove
            {
                m_updatingState -= value;
                
                // Once the last subscriber is gone the delegate is null, and the contract
                // registration is removed.
                if (m_updatingState == null)
                {
                    m_contract.UpdatingStateEventRemove(
                                        m_updatingStateHandler);
                }
            }
        }

        private event EventHandler m_updatedState;
        
        public event EventHandler UpdatedState
        {
            add
            {
                // Uses the same first-subscriber registration as UpdatingState, with the
                // UpdatedState handler adapter.
                if (m_updatedState == null)
                {
                    m_contract.UpdatedStateEventAdd(m_updatedStateHandler);
                }
                
                m_updatedState += value;
            }
            remove
            {
                m_updatedState -= value;
                
                if (m_updatedState == null)
                {
                    m_contract.UpdatedStateEventRemove(
                                    m_updatedStateHandler);
                }
            }
        }

        private event PropertyChangedEventHandler m_propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Uses the same pattern again for PropertyChanged.
                if (m_propertyChanged == null)
                {
                    m_contract.PropertyChangedEventAdd(
                                            m_propertyChangedHandler);
                }
                
                m_propertyChanged += value;
            }
            remove
            {
                m_propertyChanged -= value;
                
                if (m_propertyChanged == null)
                {
                    m_contract.PropertyChangedEventRemove(
                            m_propertyChangedHandler);
                }
            }
        }

        public void UpdateState()
        {
            m_contract.UpdateState();
        }
        
        #endregion    // ICommandPopupButton Members

        #region Methods

        /// <summary>
        /// Raises UpdatingState to host subscribers with this adapter as sender. The same args
        /// object is passed on, so a Cancel set by a handler is visible to the caller. With no
        /// subscribers it does nothing. Its MethodInfo is handed to the handler adapter in the
        /// constructor.
        /// </summary>
        protected void FireUpdatingState(CancelEventArgs args)
        {
            if (m_updatingState != null)
            {
                m_updatingState(this, args);
            }
        }

        /// <summary>
        /// Works like FireUpdatingState, for UpdatedState.
        /// </summary>
        protected void FireUpdatedState(EventArgs args)
        {
            if (m_updatedState != null)
            {
                m_updatedState(this, args);
            }
        }

        /// <summary>
        /// Works the same way for PropertyChanged; the args object is passed through unchanged.
        /// </summary>
        protected void FirePropertyChanged(
                            PropertyChangedEventArgs args)
        {
            if (m_propertyChanged != null)
            {
                m_propertyChanged(this, args);
            }
        }

        /// <summary>
        /// Returns the wrapped contract so a converter can hand it back instead of wrapping this
        /// adapter again.
        /// </summary>
        internal ICommandPopupButtonContract GetSourceContract()
        {
            return m_contract;
        }

        #endregion    // Methods
    }
}
