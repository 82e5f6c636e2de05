/*
 * Wraps an add-in's extensible object in the contract the host calls to run it, read its title,
 * data and size, reach its terminal lists and control handle, and subscribe to two of its events.
 * Most members pass straight through to the view. Terminal lists are wrapped element by element
 * with the EvoTerminal adapters. For each of the two events, a dictionary keyed by the host's
 * handler contract stores the delegate attached to the view, so a later Remove can detach that
 * same delegate.
 */
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Collections.Generic;
using Agilent.Vee.Contract;
using Agilent.Vee.Extensibility;

namespace Agilent.Vee.AddInSideAdapter
{
    /// <summary>
    /// The pipeline's add-in-side adapter of an extensible object: the host runs the object, reads
    /// and sets its terminals and hears its events through the contract.
    /// </summary>
    [AddInAdapter]
    public class IExtensibleVeeObjectViewToContractAddInAdapter : ContractBase, IExtensibleVeeObjectContract, ISourceView
    {
        private readonly IExtensibleVeeObject m_view;
        /// <summary>
        /// One map per event, because one handler contract may be subscribed to both events with a
        /// separate forwarding delegate each. Adding the same contract twice attaches two delegates
        /// while the map keeps only the second.
        /// </summary>
        private readonly Dictionary<IEventHandlerContract, EventHandler> m_modifiedSetHandlers = new Dictionary<IEventHandlerContract, EventHandler>();
        private readonly Dictionary<IEventHandlerContract, EventHandler> m_terminalChangedHandlers = new Dictionary<IEventHandlerContract, EventHandler>();

        public IExtensibleVeeObjectViewToContractAddInAdapter(IExtensibleVeeObject view)
        {
            m_view = view;
        }

        public string GetTitle() { return m_view.Title; }
        public string GetErrorOutput() { return m_view.ErrorOutput; }
        public void SetErrorOutput(string errorOutput) { m_view.ErrorOutput = errorOutput; }
        public string GetObjectData() { return m_view.GetObjectData(); }
        public void SetObjectData(string data) { m_view.SetObjectData(data); }
        public int GetDefaultWidth() { return m_view.DefaultWidth; }
        public int GetDefaultHeight() { return m_view.DefaultHeight; }
        /// <summary>
        /// PreRun, Execute and PostRun are forwarded as called, and this adapter enforces no order
        /// among them.
        /// </summary>
        public void PreRun() { m_view.PreRun(); }
        public void Execute() { m_view.Execute(); }
        public void PostRun() { m_view.PostRun(); }
        public void ShowHelp() { m_view.ShowHelp(); }
        /// <summary>
        /// The terminal notifications carry only the terminal's name to the view.
        /// </summary>
        public void InputEvoTerminalAdded(string name) { m_view.InputEvoTerminalAdded(name); }
        public void InputEvoTerminalRemoved(string name) { m_view.InputEvoTerminalRemoved(name); }
        public void ControlEvoTerminalAdded(string name) { m_view.ControlEvoTerminalAdded(name); }
        public void ControlEvoTerminalRemoved(string name) { m_view.ControlEvoTerminalRemoved(name); }

        /// <summary>
        /// Each call builds a new list contract over the view's live list, not a copy.
        /// </summary>
        public IListContract<IEvoTerminalContract> GetDataInputs() { return Terminals(m_view.DataInputs); }
        public IListContract<IEvoTerminalContract> GetDataOutputs() { return Terminals(m_view.DataOutputs); }
        public IListContract<IEvoTerminalContract> GetControlInputs() { return Terminals(m_view.ControlInputs); }

        /// <summary>The object's control by its window handle, or null when it has none.</summary>
        public INativeHandleContract GetControl()
        {
            return (INativeHandleContract)ContractToViewAddInAdapter.ToContract(m_view.GetControl(), typeof(INativeHandleContract));
        }

        /// <summary>
        /// Despite its name this returns nothing: the host's application contract is turned into an
        /// IApplication view and handed to the object.
        /// </summary>
        public void GetCurrentApplication(IApplicationContract application)
        {
            m_view.GetCurrentApplication((IApplication)ContractToViewAddInAdapter.ToView(application, typeof(IApplication)));
        }

        public void ModifiedSetEventAdd(IEventHandlerContract handler)
        {
            m_view.ModifiedSet += Subscribe(m_modifiedSetHandlers, handler);
        }

        public void ModifiedSetEventRemove(IEventHandlerContract handler)
        {
            m_view.ModifiedSet -= Unsubscribe(m_modifiedSetHandlers, handler);
        }

        public void TerminalChangedEventAdd(IEventHandlerContract handler)
        {
            m_view.TerminalChanged += Subscribe(m_terminalChangedHandlers, handler);
        }

        public void TerminalChangedEventRemove(IEventHandlerContract handler)
        {
            m_view.TerminalChanged -= Unsubscribe(m_terminalChangedHandlers, handler);
        }

        /// <summary>
        /// Implemented explicitly, so it is reachable only through ISourceView and returns the
        /// wrapped object.
        /// </summary>
        object ISourceView.GetSourceView()
        {
            return m_view;
        }

        private static IListContract<IEvoTerminalContract> Terminals(IList<EvoTerminal> terminals)
        {
            // CollectionAdapters.ToIListContract converts elements as they cross: reads wrap each
            // view terminal in a new adapter, and writes go through ContractToViewAdapter, which
            // unwraps this side's own adapters.
            return CollectionAdapters.ToIListContract<EvoTerminal, IEvoTerminalContract>(terminals,
                EvoTerminalViewToContractAddInAdapter.ViewToContractAdapter, EvoTerminalViewToContractAddInAdapter.ContractToViewAdapter);
        }

        /// <summary>A handler of the view's event that calls the host's handler contract.</summary>
        private static EventHandler Subscribe(Dictionary<IEventHandlerContract, EventHandler> handlers, IEventHandlerContract handler)
        {
            // The view's sender and arguments are dropped, and each raise sends the host a new
            // empty argument contract.
            EventHandler forward = (sender, e) => handler.EventHandler(new EventArgsViewToContractAddInAdapter());
            handlers[handler] = forward;
            return forward;
        }

        private static EventHandler Unsubscribe(Dictionary<IEventHandlerContract, EventHandler> handlers, IEventHandlerContract handler)
        {
            EventHandler forward;
            // An unknown contract leaves the map unchanged and returns null, and that null is what
            // the caller's -= receives.
            if (handlers.TryGetValue(handler, out forward))
            {
                handlers.Remove(handler);
            }
            return forward;
        }

        /// <summary>The arguments of the object's events, which carry nothing.</summary>
        private sealed class EventArgsViewToContractAddInAdapter : ContractBase, IEventArgsContract
        {
        }
    }
}
