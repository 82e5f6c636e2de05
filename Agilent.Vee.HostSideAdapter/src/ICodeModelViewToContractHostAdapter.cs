/*
 * Exposes a host-side code model to the add-in pipeline as a contract. Each property reads the
 * wrapped view and converts its value, or each item of its lists, through the matching host
 * adapter. Event subscriptions arrive as contract handlers. Each one is turned into a view
 * delegate and attached to the matching view event. That delegate is remembered per handler, in
 * one dictionary per event, so the matching remove call can detach the exact delegate that was
 * attached.
 */
using System;
using System.AddIn.Pipeline;
using System.Collections.Generic;


using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;
using System.AddIn.Contract;

namespace Agilent.Vee.HostSideAdapter
{
    public class ICodeModelViewToContractHostAdapter : ContractBase, ICodeModelContract
    {
        /// <summary>
        /// The wrapped code model; every property and event call is forwarded to it.
        /// </summary>
        ICodeModel m_view;

        /// <summary>
        /// Maps each contract handler to the delegate subscribed for it on the view. The four maps
        /// mirror the four view events; the Add methods fill them and the Remove methods empty
        /// them.
        /// </summary>
        Dictionary<IVariableEventHandlerContract, EventHandler<VariableEventArgs>> m_GlobalVariableAdded_handlers;
        Dictionary<IVariableEventHandlerContract, EventHandler<VariableEventArgs>> m_GlobalVariableDeleted_handlers;
        Dictionary<ILibraryEventHandlerContract, EventHandler<LibraryEventArgs>>   m_LibraryDeleted_handlers;
        Dictionary<ILibraryEventHandlerContract, EventHandler<LibraryEventArgs>>   m_LibraryLoaded_handlers;

        public ICodeModelViewToContractHostAdapter(ICodeModel view)
        {
          m_view = view;

          m_GlobalVariableAdded_handlers   = new Dictionary<IVariableEventHandlerContract, EventHandler<VariableEventArgs>>();
          m_GlobalVariableDeleted_handlers = new Dictionary<IVariableEventHandlerContract, EventHandler<VariableEventArgs>>();
          m_LibraryDeleted_handlers        = new Dictionary<ILibraryEventHandlerContract,  EventHandler<LibraryEventArgs>>  ();
          m_LibraryLoaded_handlers         = new Dictionary<ILibraryEventHandlerContract,  EventHandler<LibraryEventArgs>>  ();
        }

        public System.AddIn.Contract.IListContract<IGlobalVariableContract> GlobalVariables
        {
            get
            {
                // Wraps the view's list rather than copying it. Both converters are passed so
                // items can become contracts when read and go back to views when the contract side
                // writes them.
                return CollectionAdapters.ToIListContract<IGlobalVariable, IGlobalVariableContract>(m_view.GlobalVariables,
                                                              IGlobalVariableHostAdapter.ViewToContractAdapter,
                                                              IGlobalVariableHostAdapter.ContractToViewAdapter);
            }
        }

        public System.AddIn.Contract.IListContract<ILibraryContract> ImportedLibraries
        {
            get
            {
                return CollectionAdapters.ToIListContract<ILibrary, ILibraryContract>(m_view.ImportedLibraries,
                                                                ILibraryHostAdapter.ViewToContractAdapter, 
                                                                ILibraryHostAdapter.ContractToViewAdapter);
            }
        }

        public IUserFunctionLibraryContract LocalUserFunctionLibrary
        {
            get
            {
                // Each read converts the view's current value, so no contract is cached here.
                return IUserFunctionLibraryHostAdapter.ViewToContractAdapter(m_view.LocalUserFunctionLibrary);
            }
        }

        public IMainUserObjectContract Main
        {
            get
            {
                return IMainUserObjectHostAdapter.ViewToContractAdapter(m_view.Main);
            }
        }

        public IProjectContract Project
        {
            get
            {
                return IProjectHostAdapter.ViewToContractAdapter(m_view.Project);
            }
        }

        // Event handling

        public void GlobalVariableAddedEventAdd(IVariableEventHandlerContract handler)
        {
          // The wrapper's delegate is created once and kept, because removing it from an event
          // needs an equal delegate. A second wrapper around the same handler would have a
          // different target, and the later unsubscribe would match nothing.
          EventHandler<VariableEventArgs> e = new IVariableEventHandlerContractToViewHostAdapter(handler).Handler;
          m_view.GlobalVariableAdded += e;
          // Keyed by the contract handler itself, so the Remove call must pass that same handler,
          // or one equal to it, to find this delegate.
          m_GlobalVariableAdded_handlers[handler] = e;
        }

        public void GlobalVariableAddedEventRemove(IVariableEventHandlerContract handler)
        {
            EventHandler<VariableEventArgs> e;
            // A handler that was never added, or was already removed, is ignored rather than
            // raising an error.
            if (m_GlobalVariableAdded_handlers.TryGetValue(handler, out e))
            {
                m_GlobalVariableAdded_handlers.Remove(handler);
                m_view.GlobalVariableAdded -= e;
            }
        }

        public void GlobalVariableDeletedEventAdd(IVariableEventHandlerContract handler)
        {
          EventHandler<VariableEventArgs> e = new IVariableEventHandlerContractToViewHostAdapter(handler).Handler;
          m_view.GlobalVariableDeleted += e;
          m_GlobalVariableDeleted_handlers[handler] = e;
        }

        public void GlobalVariableDeletedEventRemove(IVariableEventHandlerContract handler)
        {
            EventHandler<VariableEventArgs> e;
            if (m_GlobalVariableDeleted_handlers.TryGetValue(handler, out e))
            {
                m_GlobalVariableDeleted_handlers.Remove(handler);
                m_view.GlobalVariableDeleted -= e;
            }
        }

        public void LibraryDeletedEventAdd(ILibraryEventHandlerContract handler)
        {
          EventHandler<LibraryEventArgs> e = new ILibraryEventHandlerContractToViewHostAdapter(handler).Handler;
          m_view.LibraryDeleted += e;
          m_LibraryDeleted_handlers[handler] = e;
        }

        public void LibraryDeletedEventRemove(ILibraryEventHandlerContract handler)
        {
            EventHandler<LibraryEventArgs> e;
            if (m_LibraryDeleted_handlers.TryGetValue(handler, out e))
            {
                m_LibraryDeleted_handlers.Remove(handler);
                m_view.LibraryDeleted -= e;
            }
        }

        public void LibraryLoadedEventAdd(ILibraryEventHandlerContract handler)
        {
          EventHandler<LibraryEventArgs> e = new ILibraryEventHandlerContractToViewHostAdapter(handler).Handler;
          m_view.LibraryLoaded += e;
          m_LibraryLoaded_handlers[handler] = e;
        }

        public void LibraryLoadedEventRemove(ILibraryEventHandlerContract handler)
        {
            EventHandler<LibraryEventArgs> e;
            if (m_LibraryLoaded_handlers.TryGetValue(handler, out e))
            {
                m_LibraryLoaded_handlers.Remove(handler);
                m_view.LibraryLoaded -= e;
            }
        }


        /// <summary>
        /// Gives in-domain code the original view behind this adapter, so a contract-to-view
        /// conversion can return it instead of wrapping it a second time.
        /// </summary>
        internal ICodeModel GetSourceView()
        {
            return m_view;
        }
    }
}
