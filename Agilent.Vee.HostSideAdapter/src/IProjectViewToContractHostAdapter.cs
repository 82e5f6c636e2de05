/*
 * Exposes a host-side project view as a project contract that can cross the add-in boundary. Each
 * property and method forwards to the wrapped view, and code model, solution and execution mode
 * values pass through their matching host adapter classes on the way out and back. Execution-mode
 * event subscriptions from the contract side become view delegates, and each one is remembered per
 * handler so it can be detached later.
 */
using System;
using System.Collections.Generic;
using System.AddIn.Pipeline;
using System.AddIn.Contract;

namespace Agilent.Vee.HostSideAdapter
{
    public class IProjectViewToContractHostAdapter : 
            System.AddIn.Pipeline.ContractBase,
                Agilent.Vee.Contract.IProjectContract
    {
        /// <summary>
        /// The wrapped project view that every member forwards to; GetSourceView hands it back so a
        /// host adapter can unwrap this object instead of wrapping it again.
        /// </summary>
        private Agilent.Vee.ObjectModel.IProject m_view;
        /// <summary>
        /// Maps each subscribed handler contract to the delegate actually attached to the view
        /// event. Remove needs that same delegate instance, because a delegate built from a fresh
        /// wrapper has a different target and would not match on -=.
        /// </summary>
        private Dictionary<Agilent.Vee.Contract.IExecutionModeEventHandlerContract, EventHandler<Agilent.Vee.ObjectModel.ExecutionModeEventArgs>> m_executionModeChangedHandlers;
        
        public IProjectViewToContractHostAdapter(Agilent.Vee.ObjectModel.IProject view)
        {
            m_view = view;
            m_executionModeChangedHandlers = new Dictionary<Agilent.Vee.Contract.IExecutionModeEventHandlerContract, EventHandler<Agilent.Vee.ObjectModel.ExecutionModeEventArgs>>();
        }
        
        public Agilent.Vee.Contract.ICodeModelContract CodeModel
        {
            get
            {
                return Agilent.Vee.HostSideAdapter.ICodeModelHostAdapter.ViewToContractAdapter(m_view.CodeModel);
            }
        }
        
        public Agilent.Vee.Contract.ExecutionModeContract ExecutionMode
        {
            get
            {
                return Agilent.Vee.HostSideAdapter.ExecutionModeHostAdapter.ViewToContractAdapter(m_view.ExecutionMode);
            }
            set
            {
                // The setter converts the incoming contract value back to the view type before
                // assigning, so a get followed by a set uses both ExecutionModeHostAdapter
                // directions.
                m_view.ExecutionMode = Agilent.Vee.HostSideAdapter.ExecutionModeHostAdapter.ContractToViewAdapter(value);
            }
        }
        
        public Agilent.Vee.Contract.ISolutionContract Solution
        {
            get
            {
                return Agilent.Vee.HostSideAdapter.ISolutionHostAdapter.ViewToContractAdapter(m_view.Solution);
            }
        }

        public string GetExecutionModeName()
        {
            return m_view.GetExecutionModeName();
        }
        public void Merge(string fileName)
        {
            m_view.Merge(fileName);
        }
        public void MergeLibrary(string fileName)
        {
            m_view.MergeLibrary(fileName);
        }

        public void ExecutionModeChangedEventAdd(Agilent.Vee.Contract.IExecutionModeEventHandlerContract handler)
        {
            // The wrapper's Handler becomes the delegate, and it converts each view event argument
            // to a contract before calling the handler.
            EventHandler<Agilent.Vee.ObjectModel.ExecutionModeEventArgs> internalDelegate = new IExecutionModeEventHandlerContractToViewHostAdapter(handler).Handler;
            m_view.ExecutionModeChanged += internalDelegate;
            m_executionModeChangedHandlers[handler] = internalDelegate;
        }
        public void ExecutionModeChangedEventRemove(Agilent.Vee.Contract.IExecutionModeEventHandlerContract handler)
        {
            EventHandler<Agilent.Vee.ObjectModel.ExecutionModeEventArgs> internalDelegate;
            // A handler that was never added, or was already removed, is not found and the call
            // does nothing.
            if (m_executionModeChangedHandlers.TryGetValue(handler, out internalDelegate))
            {
                m_executionModeChangedHandlers.Remove(handler);
                m_view.ExecutionModeChanged -= internalDelegate;
            }
        }

        internal Agilent.Vee.ObjectModel.IProject GetSourceView()
        {
            return m_view;
        }
    }
}
