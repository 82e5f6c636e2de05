/*
 * Presents an ICommandButtonContract from the add-in pipeline as the host's ICommandButton view.
 * Properties and the Execute and UpdateState calls forward to the contract on each access. The
 * five events are counted on local delegates: the first local subscriber registers a pre-built
 * handler with the contract, and the last one to leave unregisters it. Each handler is built from
 * this adapter and the MethodInfo of the matching protected Fire method. The Fire methods raise
 * the local event with this adapter as sender.
 */
using System;
using System.AddIn.Pipeline;
using System.AddIn.Contract;
using System.Reflection;
using System.ComponentModel;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;
using Image = System.Drawing.Image;
using Keys = System.Windows.Forms.Keys;
using EventHandler = System.EventHandler;

namespace Agilent.Vee.HostSideAdapter
{
    public class ICommandButtonContractToViewHostAdapter : Agilent.Vee.ObjectModel.ICommandButton
    {
        // The contract we are wrapping
        ICommandButtonContract m_contract;

        // A handle for us to tell the pipeline when we are being disposed
        ContractHandle m_handle;

        /// <summary>
        /// One handler per event, created once in the constructor; the same instance is passed to
        /// the contract's add call and to its later remove call.
        /// </summary>
        ICancelEventHandlerViewToContractHostAdapter m_executingHandler;
        IEventHandlerViewToContractHostAdapter m_executedHandler;
        ICancelEventHandlerViewToContractHostAdapter m_updatingStateHandler;
        IEventHandlerViewToContractHostAdapter m_updatedStateHandler;
        IPropertyChangedEventHandlerViewToContractHostAdapter m_propertyChangedHandler;
        /// <summary>
        /// Resolved once per type from the non-public instance Fire methods; each name must match
        /// its method exactly, because GetMethod returns null for a name it does not find.
        /// </summary>
        static MethodInfo s_executingEventAddFire = typeof(ICommandButtonContractToViewHostAdapter).GetMethod(
            "FireExecuting",
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        static MethodInfo s_executedEventAddFire = typeof(ICommandButtonContractToViewHostAdapter).GetMethod(
            "FireExecuted",
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        static MethodInfo s_updatingStateEventAddFire = typeof(ICommandButtonContractToViewHostAdapter).GetMethod(
            "FireUpdatingState",
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        static MethodInfo s_updatedStateEventAddFire = typeof(ICommandButtonContractToViewHostAdapter).GetMethod(
            "FireUpdatedState",
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        static MethodInfo s_propertyChangedEventAddFire = typeof(ICommandButtonContractToViewHostAdapter).GetMethod(
            "FirePropertyChanged",
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        /// <summary>
        /// Takes the lifetime handle first and then builds the five handlers; the static MethodInfo
        /// fields are already set before any instance is constructed.
        /// </summary>
        public ICommandButtonContractToViewHostAdapter(ICommandButtonContract contract)
        {
            m_contract = contract;
            m_handle =
                new System.AddIn.Pipeline.ContractHandle(m_contract);

            m_executingHandler = new ICancelEventHandlerViewToContractHostAdapter(
               this,
                s_executingEventAddFire);

            m_executedHandler = new IEventHandlerViewToContractHostAdapter(
               this,
                s_executedEventAddFire);

            m_updatingStateHandler = new ICancelEventHandlerViewToContractHostAdapter(
               this,
                s_updatingStateEventAddFire);

            m_updatedStateHandler = new IEventHandlerViewToContractHostAdapter(
               this,
                s_updatedStateEventAddFire);

            m_propertyChangedHandler = new IPropertyChangedEventHandlerViewToContractHostAdapter(
               this,
                s_propertyChangedEventAddFire);
        }

        /// <summary>
        /// Used by ICommandButtonHostAdapter.ViewToContractAdapter to hand back the original
        /// contract instead of wrapping this view again.
        /// </summary>
        internal ICommandButtonContract GetSourceContract()
        {
            return m_contract;
        }

        
        /// <summary>
        /// The contract subscription is made only on the change from no subscribers to one and is
        /// dropped when the last one leaves. Example: adding A and then B calls ExecutingEventAdd
        /// once; removing A leaves B, so nothing is sent; removing B empties m_executing and calls
        /// ExecutingEventRemove.
        /// </summary>
        public event CancelEventHandler Executing{
            add
            {
               if (this.m_executing == null)
                {
                    m_contract.ExecutingEventAdd(m_executingHandler);
                }
                m_executing += value;
            }
            remove
            {
                m_executing -= value;
                if (this.m_executing == null)
                {
                    m_contract.ExecutingEventRemove(m_executingHandler);
                }
            }
   
        }
        
        
        
        /// <summary>
        /// Uses the same first-in, last-out registration as Executing, with m_executedHandler.
        /// </summary>
        public event EventHandler Executed{
            add
            {
               if (this.m_executed == null)
                {
                    m_contract.ExecutedEventAdd(m_executedHandler);
                }
                m_executed += value;
            }
            remove
            {
                m_executed -= value;
                if (this.m_executed == null)
                {
                    m_contract.ExecutedEventRemove(m_executedHandler);
                }
            }
   
        }
        
        
        
        /// <summary>
        /// Uses the same pattern as Executing for the cancellable UpdatingState event.
        /// </summary>
        public event CancelEventHandler UpdatingState{
            add
            {
               if (this.m_updatingState == null)
                {
                    m_contract.UpdatingStateEventAdd(m_updatingStateHandler);
                }
                m_updatingState += value;
            }
            remove
            {
                m_updatingState -= value;
                if (this.m_updatingState == null)
                {
                    m_contract.UpdatingStateEventRemove(m_updatingStateHandler);
                }
            }
   
        }
        
        
        
        /// <summary>
        /// Uses the same pattern as Executed for UpdatedState.
        /// </summary>
        public event EventHandler UpdatedState{
            add
            {
               if (this.m_updatedState == null)
                {
                    m_contract.UpdatedStateEventAdd(m_updatedStateHandler);
                }
                m_updatedState += value;
            }
            remove
            {
                m_updatedState -= value;
                if (this.m_updatedState == null)
                {
                    m_contract.UpdatedStateEventRemove(m_updatedStateHandler);
                }
            }
   
        }
        
        
        
        /// <summary>
        /// Uses the same pattern. The null test comes before += on add and after -= on remove, and
        /// that order is what limits contract calls to the first and last subscriber.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged{
            add
            {
               if (this.m_propertyChanged == null)
                {
                    m_contract.PropertyChangedEventAdd(m_propertyChangedHandler);
                }
                m_propertyChanged += value;
            }
            remove
            {
                m_propertyChanged -= value;
                if (this.m_propertyChanged == null)
                {
                    m_contract.PropertyChangedEventRemove(m_propertyChangedHandler);
                }
            }
   
        }

        #region ICommandButton Content
        /// <summary>
        /// Checkable and Checked go to the contract on every get and set; nothing is cached, so
        /// each access crosses the boundary.
        /// </summary>
        public bool Checkable
        {
            get
            {
                return (m_contract.Checkable);
            }
            set
            {
                m_contract.Checkable = value;
            }
        }
        
        public bool Checked
        {
            get
            {
                return (m_contract.Checked);
            }
            set
            {
                m_contract.Checked = value;
            }
        }
        
        #endregion
        #region ICommand Content
        /// <summary>
        /// Category, Name and FullName are read-only here; this view offers no setter for them.
        /// </summary>
        public string Category
        {
            get
            {
                return (m_contract.Category);
            }
        }

        public string Name
        {
            get
            {
                return (m_contract.Name);
            }
        }

        public string FullName
        {
            get
            {
                return (m_contract.FullName);
            }
        }

        public string Caption
        {
            get
            {
                return (m_contract.Caption);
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
                return (m_contract.ToolTipText);
            }
            set
            {
                m_contract.ToolTipText = value;
            }
        }

        public bool ToolTipEnabled
        {
            get
            {
                return (m_contract.ToolTipEnabled);
            }
            set
            {
                m_contract.ToolTipEnabled = value;
            }
        }

        public bool Enabled
        {
            get
            {
                return (m_contract.Enabled);
            }
            set
            {
                m_contract.Enabled = value;
            }
        }

        /// <summary>
        /// The Image is passed through as the contract returns it; no adapter conversion is
        /// applied.
        /// </summary>
        public Image Image
        {
            get
            {
                return (m_contract.Image);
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
                return (m_contract.KeyBinding);
            }
            set
            {
                m_contract.KeyBinding = value;
            }
        }
        #endregion
        #region ICommand Event Members
        /// <summary>
        /// Backing delegate for Executing. It is null exactly when no local subscriber remains, and
        /// the accessors use that to decide when to call the contract.
        /// </summary>
        private event CancelEventHandler m_executing;

        // Fire method
        protected void FireExecuting(System.ComponentModel.CancelEventArgs args)
        {
            // With no subscribers there is nothing to raise. All handlers share one args object,
            // so a Cancel set by one handler is seen by later handlers and by the code that
            // supplied the args.
            if (m_executing == null)
                return;

            m_executing(this,  args);
        }
        event EventHandler m_executed;

        /// <summary>
        /// Raises Executed to local subscribers with this adapter as sender.
        /// </summary>
        protected void FireExecuted(System.EventArgs args)
        {
            if (m_executed == null)
                return;

            m_executed(this,  args);
        }
        event CancelEventHandler m_updatingState;

        protected void FireUpdatingState(System.ComponentModel.CancelEventArgs args)
        {
            if (m_updatingState == null)
                return;

            m_updatingState(this,  args);
        }
        event EventHandler m_updatedState;

        protected void FireUpdatedState(System.EventArgs args)
        {
            if (m_updatedState == null)
                return;

            m_updatedState(this,  args);
        }
        event PropertyChangedEventHandler m_propertyChanged;

        /// <summary>
        /// Forwards the property change with this adapter as sender rather than the contract.
        /// </summary>
        protected void FirePropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            if (m_propertyChanged == null)
                return;

            m_propertyChanged(this,  args);
        }
        #endregion

        /// <summary>
        /// Runs the command on the contract side; this adapter adds no checks of its own.
        /// </summary>
        public void Execute()
        {
            m_contract.Execute();
        }

        /// <summary>
        /// Forwards to the contract; this method does not raise UpdatingState or UpdatedState
        /// itself.
        /// </summary>
        public void UpdateState()
        {
            m_contract.UpdateState();
        }
    }

}
