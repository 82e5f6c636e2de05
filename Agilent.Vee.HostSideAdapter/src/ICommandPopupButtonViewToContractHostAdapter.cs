/*
 * Exposes a host popup button view as a contract so it can cross the add-in boundary. Properties
 * and UpdateState forward straight to the view. Each event is bridged by wrapping the incoming
 * contract handler in a contract-to-view handler adapter and subscribing that adapter's Handler
 * delegate on the view. The pair is then recorded in a dictionary keyed by the contract handler,
 * which the matching Remove method uses to find the delegate to unsubscribe. ContractBase supplies
 * the IContract plumbing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.AddIn.Pipeline;

using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary>
    /// This class adapts ICommandPopupButton view to 
    /// an ICommandPopupButtonContract object.
    /// </summary>
    public class ICommandPopupButtonViewToContractHostAdapter : 
                                                ContractBase , 
                                                ICommandPopupButtonContract
    {
        /// <summary>
        /// The view every member forwards to; GetSourceView returns it for unwrapping.
        /// </summary>
        private ICommandPopupButton m_view;

        /// <summary>
        /// Maps each registered contract handler to the delegate subscribed on the view. Remove
        /// receives only the contract handler and needs the exact delegate back to unsubscribe it.
        /// </summary>
        private Dictionary<ICancelEventHandlerContract,
                        CancelEventHandler> m_updatingStateHandlers;
        private Dictionary<IEventHandlerContract,
                                        EventHandler> m_updatedStateHandlers;
        private Dictionary<IPropertyChangedEventHandlerContract,
            PropertyChangedEventHandler> m_propertyChangedHandlers;

        #region Constructor
        
        /// <summary>
        /// Starts with empty maps; nothing is subscribed on the view until an Add method runs.
        /// </summary>
        public ICommandPopupButtonViewToContractHostAdapter(
                                    ICommandPopupButton view)
        {
            m_view = view;
            
            m_updatingStateHandlers = new Dictionary
                <ICancelEventHandlerContract , CancelEventHandler>();
            
            m_updatedStateHandlers = new Dictionary
                <IEventHandlerContract , EventHandler>();

            m_propertyChangedHandlers = new Dictionary<IPropertyChangedEventHandlerContract,
            PropertyChangedEventHandler>();
        }
        
        #endregion    // Constructor

        #region ICommandPopupButtonContract Members
        
        /// <summary>
        /// Category, Name and FullName have only getters; the remaining properties read and write
        /// the view directly.
        /// </summary>
        public string Category
        {
            get
            {
                return m_view.Category;
            }
        }
        
        public string Name
        {
            get
            {
                return m_view.Name;
            }
        }
        
        public string FullName
        {
            get
            {
                return m_view.FullName;
            }
        }
        
        public string Caption
        {
            get
            {
                return m_view.Caption;
            }
            set
            {
                m_view.Caption = value;
            }
        }
        
        public string ToolTipText
        {
            get
            {
                return m_view.ToolTipText;
            }
            set
            {
                m_view.ToolTipText = value;
            }
        }
        
        public Boolean ToolTipEnabled
        {
            get
            {
                return m_view.ToolTipEnabled;
            }
            set
            {
                m_view.ToolTipEnabled = value;
            }
        }
        
        public Boolean Enabled
        {
            get
            {
                return m_view.Enabled;
            }
            set
            {
                m_view.Enabled = value;
            }
        }
        
        public Image Image
        {
            get
            {
                return m_view.Image;
            }
            set
            {
                m_view.Image = value;
            }
        }
        
        public Keys KeyBinding
        {
            get
            {
                return m_view.KeyBinding;
            }
            set
            {
                m_view.KeyBinding = value;
            }
        }

        /// <summary>
        /// Forwards to the view; events it raises reach contract handlers through the delegates
        /// that the Add methods subscribed.
        /// </summary>
        public void UpdateState()
        {
            m_view.UpdateState();
        }

        /// <summary>
        /// A new handler adapter is created on each call, so its Handler is a distinct delegate
        /// each time. The indexer then stores it, replacing any earlier entry for the same contract
        /// handler.
        /// </summary>
        public void UpdatingStateEventAdd(ICancelEventHandlerContract handler)
        {
            CancelEventHandler contractHandler = new 
                ICancelEventHandlerContractToViewHostAdapter(handler).Handler;
            
            m_view.UpdatingState += contractHandler;
            
            m_updatingStateHandlers[handler] = contractHandler;
        }

        /// <summary>
        /// A handler that was never added, or was already removed, is not in the map, and the call
        /// does nothing. When the handler is found, its map entry is removed first and then the
        /// stored delegate is unsubscribed from the view.
        /// </summary>
        public void UpdatingStateEventRemove(ICancelEventHandlerContract handler)
        {
            CancelEventHandler contractHandler;
            
            if (m_updatingStateHandlers.TryGetValue(
                                        handler, out contractHandler))
            {
                m_updatingStateHandlers.Remove(handler);
                
                m_view.UpdatingState -= contractHandler;
            }
        }

        /// <summary>
        /// Uses the same wrapping and bookkeeping as UpdatingStateEventAdd, for UpdatedState.
        /// </summary>
        public void UpdatedStateEventAdd(IEventHandlerContract handler)
        {
            EventHandler contractHandler = new 
                IEventHandlerContractToViewHostAdapter(handler).Handler;
            
            m_view.UpdatedState += contractHandler;
            
            m_updatedStateHandlers[handler] = contractHandler;
        }

        /// <summary>
        /// Mirrors UpdatingStateEventRemove; unknown handlers are ignored.
        /// </summary>
        public void UpdatedStateEventRemove(IEventHandlerContract handler)
        {
            EventHandler contractHandler;
            
            if (m_updatedStateHandlers.TryGetValue(
                                        handler, out contractHandler))
            {
                m_updatedStateHandlers.Remove(handler);

                m_view.UpdatedState -= contractHandler;
            }
        }

        /// <summary>
        /// Uses the same pattern for PropertyChanged, keyed by the property-changed handler
        /// contract.
        /// </summary>
        public void PropertyChangedEventAdd(
                        IPropertyChangedEventHandlerContract handler)
        {
            PropertyChangedEventHandler contractHandler = new 
                IPropertyChangedEventHandlerContractToViewHostAdapter(handler).Handler;
            
            m_view.PropertyChanged += contractHandler;
            
            m_propertyChangedHandlers[handler] = contractHandler;
        }

        /// <summary>
        /// Unsubscribes only handlers found in the map.
        /// </summary>
        public void PropertyChangedEventRemove(
                            IPropertyChangedEventHandlerContract handler)
        {
            PropertyChangedEventHandler contractHandler;
            
            if (m_propertyChangedHandlers.TryGetValue(
                                        handler, out contractHandler))
            {
                m_propertyChangedHandlers.Remove(handler);

                m_view.PropertyChanged -= contractHandler;
            }
        }

        #endregion    // ICommandPopupButtonContract Members

        #region Methods
        /// <summary>
        /// Lets a converter return the original view instead of wrapping this adapter in another
        /// one.
        /// </summary>
        internal ICommandPopupButton GetSourceView()
        {
            return m_view;
        }

        #endregion    // Methods
    }
}
