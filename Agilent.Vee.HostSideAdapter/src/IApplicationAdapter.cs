/*
 * Bridges the host's IApplication object model and the SC.IApplicationContract pipeline contract
 * in both directions. IApplicationContractToViewHostAdapter wraps a contract so that host code
 * sees an IApplication. Its property reads go straight to the contract and are converted by the
 * other host adapters. Each of its four solution events keeps a private delegate, registers one
 * handler adapter with the contract when the first subscriber arrives, and unregisters it when the
 * last one leaves. IApplicationViewToContractHostAdapter does the reverse: it exposes an
 * IApplication as a contract and maps each contract event handler to a view delegate that it can
 * later detach. Both classes keep their source object so it can be handed back unwrapped.
 */
#pragma warning disable 1634, 1691

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.AddIn.Pipeline;
using System.AddIn.Contract;

using Agilent.Vee.ObjectModel;
using SC = Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
    public class IApplicationContractToViewHostAdapter : IApplication
    {
        private SC.IApplicationContract m_contract;
        /// <summary>
        /// Constructing a ContractHandle acquires a lifetime token on the contract, and keeping it
        /// in this field ties that token's lifetime to this adapter.
        /// </summary>
        private ContractHandle m_handle;
        /// <summary>
        /// One handler adapter per event is built once in the constructor. The same instance goes
        /// to the contract's Add and Remove calls, so the contract can match a removal to the
        /// earlier registration.
        /// </summary>
        private IEventHandlerViewToContractHostAdapter m_solutionOpeningHandler;
        private ISolutionEventHandlerViewToContractHostAdapter m_solutionOpenedHandler;
        private IEventHandlerViewToContractHostAdapter m_solutionClosingHandler;
        private IEventHandlerViewToContractHostAdapter m_solutionClosedHandler;

        /// <summary>
        /// Reflection handles to the non-public Fire methods below, resolved once per type by the
        /// static constructor and shared by all instances.
        /// </summary>
        private static MethodInfo s_solutionOpeningEventAddFire;
        private static MethodInfo s_solutionOpenedEventAddFire;
        private static MethodInfo s_solutionClosingEventAddFire;
        private static MethodInfo s_solutionClosedEventAddFire;
    
        /// <summary>
        /// Subscribers are kept locally in m_solutionOpening, and the contract only learns about
        /// the first and the last of them. Example: three add calls make a single
        /// SolutionOpeningEventAdd call, and SolutionOpeningEventRemove runs only when the third
        /// subscriber is removed.
        /// </summary>
        public event EventHandler SolutionOpening
        {
            add
            {
                // The null check must come before the += so that only the first subscriber
                // triggers the contract registration.
                if (m_solutionOpening == null)
                {
                    m_contract.SolutionOpeningEventAdd(m_solutionOpeningHandler);
                }
    
                this.m_solutionOpening += value;
            }
    
            remove
            {
                this.m_solutionOpening -= value;
    
                // Checked after the -=: once the last delegate is removed the field becomes null,
                // and the contract handler is detached so the contract stops calling into this
                // adapter.
                if (m_solutionOpening == null)
                {
                    m_contract.SolutionOpeningEventRemove(m_solutionOpeningHandler);
                }
            }
        }
    
        /// <summary>
        /// Same pattern as SolutionOpening, but with SolutionEventArgs and the solution-specific
        /// handler adapter.
        /// </summary>
        public event EventHandler<SolutionEventArgs> SolutionOpened
        {
            add
            {
                if (m_solutionOpened == null)
                {
                    m_contract.SolutionOpenedEventAdd(m_solutionOpenedHandler);
                }
    
                this.m_solutionOpened += value;
            }
    
            remove
            {
                this.m_solutionOpened -= value;
    
                if (m_solutionOpened == null)
                {
                    m_contract.SolutionOpenedEventRemove(m_solutionOpenedHandler);
                }
            }
        }
    
        /// <summary>
        /// Same first-subscriber and last-subscriber registration pattern as SolutionOpening.
        /// </summary>
        public event EventHandler SolutionClosing
        {
            add
            {
                if (m_solutionClosing == null)
                {
                    m_contract.SolutionClosingEventAdd(m_solutionClosingHandler);
                }
    
                this.m_solutionClosing += value;
            }
    
            remove
            {
                this.m_solutionClosing -= value;
    
                if (m_solutionClosing == null)
                {
                    m_contract.SolutionClosingEventRemove(m_solutionClosingHandler);
                }
            }
        }
    
        public event EventHandler SolutionClosed
        {
            add
            {
                if (m_solutionClosed == null)
                {
                    m_contract.SolutionClosedEventAdd(m_solutionClosedHandler);
                }
    
                this.m_solutionClosed += value;
            }
    
            remove
            {
                this.m_solutionClosed -= value;
    
                if (m_solutionClosed == null)
                {
                    m_contract.SolutionClosedEventRemove(m_solutionClosedHandler);
                }
            }
        }
    
        /// <summary>
        /// Looks up each Fire method by its string name with Instance and NonPublic binding, which
        /// finds the protected methods below. If a Fire method is renamed and the string is not
        /// updated, GetMethod leaves that field null.
        /// </summary>
        static IApplicationContractToViewHostAdapter()
        {
            s_solutionOpeningEventAddFire = typeof(IApplicationContractToViewHostAdapter).GetMethod("FireSolutionOpening", BindingFlags.Instance | BindingFlags.NonPublic);
            s_solutionOpenedEventAddFire = typeof(IApplicationContractToViewHostAdapter).GetMethod("FireSolutionOpened", BindingFlags.Instance | BindingFlags.NonPublic);
            s_solutionClosingEventAddFire = typeof(IApplicationContractToViewHostAdapter).GetMethod("FireSolutionClosing", BindingFlags.Instance | BindingFlags.NonPublic);
            s_solutionClosedEventAddFire = typeof(IApplicationContractToViewHostAdapter).GetMethod("FireSolutionClosed", BindingFlags.Instance | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Builds the four handler adapters eagerly but registers none of them with the contract.
        /// Registration waits for the first subscriber to each event.
        /// </summary>
        public IApplicationContractToViewHostAdapter(SC.IApplicationContract contract)
        {
            this.m_contract = contract;
            this.m_handle = new ContractHandle(m_contract);
            // Each handler adapter receives this instance and the matching Fire method, which
            // pairs it with the event it belongs to.
            this.m_solutionOpeningHandler = new IEventHandlerViewToContractHostAdapter(this, s_solutionOpeningEventAddFire);
            this.m_solutionOpenedHandler = new ISolutionEventHandlerViewToContractHostAdapter(this, s_solutionOpenedEventAddFire);
            this.m_solutionClosingHandler = new IEventHandlerViewToContractHostAdapter(this, s_solutionClosingEventAddFire);
            this.m_solutionClosedHandler = new IEventHandlerViewToContractHostAdapter(this, s_solutionClosedEventAddFire);
        }

        public string InstallationDirectory
        {
            get
            {
                return m_contract.InstallationDirectory;
            }
        }
    
    
        public string Version
        {
            get
            {
                return m_contract.Version;
            }
        }
    
    
        public ProductEdition ProductEdition
        {
            get
            {
                // Each of these getters reads the contract member on every call and passes the
                // result to that type's host adapter for conversion to the view type.
                return ProductEditionHostAdapter.ContractToViewAdapter(m_contract.ProductEdition);
            }
        }
    
    
        public ISolution Solution
        {
            get
            {
                return ISolutionHostAdapter.ContractToViewAdapter(m_contract.Solution);
            }
        }
    
    
        public ICommandCollection Commands
        {
            get
            {
                return ICommandCollectionHostAdapter.ContractToViewAdapter(m_contract.Commands);
            }
        }
    
    
        public ICommandBarCollection CommandBars
        {
            get
            {
                return ICommandBarCollectionHostAdapter.ContractToViewAdapter(m_contract.CommandBars);
            }
        }
    
    
        public IWindowManager WindowManager
        {
            get
            {
                return IWindowManagerHostAdapter.ContractToViewAdapter(m_contract.WindowManager);
            }
        }
    
    
        public IOutputWindow OutputWindow
        {
            get
            {
                return IOutputWindowHostAdapter.ContractToViewAdapter(m_contract.OutputWindow);
            }
        }
    
        /// <summary>
        /// Backing delegates for the public events: the public accessors add to and remove from
        /// them, and the Fire methods invoke them.
        /// </summary>
        private event EventHandler m_solutionOpening;
        private event EventHandler<SolutionEventArgs> m_solutionOpened;
        private event EventHandler m_solutionClosing;
        private event EventHandler m_solutionClosed;
        /// <summary>
        /// Its name must stay in step with the string used in the static constructor, because it is
        /// reached through s_solutionOpeningEventAddFire.
        /// </summary>
        protected void FireSolutionOpening(EventArgs args)
        {
            {
                // CompareExchange with null for both values never changes the field. It reads the
                // delegate atomically into a local, so the null test and the call use the same
                // snapshot even if a subscriber is removed on another thread in between.
                var eventTemp = System.Threading.Interlocked.CompareExchange(ref m_solutionOpening, null, null);
                if (eventTemp != null)
                {
    	            // The sender is this adapter, so host subscribers see the IApplication view
    	            // rather than the contract.
    	            eventTemp(this, args);
                }
            }
        }
    
        protected void FireSolutionOpened(SolutionEventArgs args)
        {
            {
                var eventTemp = System.Threading.Interlocked.CompareExchange(ref m_solutionOpened, null, null);
                if (eventTemp != null)
                {
    	            eventTemp(this, args);
                }
            }
        }
    
        protected void FireSolutionClosing(EventArgs args)
        {
            {
                var eventTemp = System.Threading.Interlocked.CompareExchange(ref m_solutionClosing, null, null);
                if (eventTemp != null)
                {
    	            eventTemp(this, args);
                }
            }
        }
    
        protected void FireSolutionClosed(EventArgs args)
        {
            {
                var eventTemp = System.Threading.Interlocked.CompareExchange(ref m_solutionClosed, null, null);
                if (eventTemp != null)
                {
    	            eventTemp(this, args);
                }
            }
        }
    
        /// <summary>
        /// Lets host adapters recover the wrapped contract instead of wrapping this view in a
        /// second adapter.
        /// </summary>
        internal SC.IApplicationContract GetSourceContract()
        {
            return m_contract;
        }
    }

    /// <summary>
    /// ContractBase supplies the IContract and lifetime handling. This class forwards property
    /// reads to m_view and translates event subscriptions between contract handlers and view
    /// delegates.
    /// </summary>
    public class IApplicationViewToContractHostAdapter : ContractBase, SC.IApplicationContract
    {
        private IApplication m_view;
        /// <summary>
        /// One map per event, keyed by the contract handler and holding the view delegate that was
        /// attached to m_view for it. Remove needs this map because a newly built delegate would
        /// not match the one that was subscribed.
        /// </summary>
        private Dictionary<SC.IEventHandlerContract, EventHandler> m_solutionOpeningHandlers;
        private Dictionary<SC.ISolutionEventHandlerContract, EventHandler<SolutionEventArgs>> m_solutionOpenedHandlers;
        private Dictionary<SC.IEventHandlerContract, EventHandler> m_solutionClosingHandlers;
        private Dictionary<SC.IEventHandlerContract, EventHandler> m_solutionClosedHandlers;

        public IApplicationViewToContractHostAdapter(IApplication view)
        {
            this.m_view = view;


            this.m_solutionOpeningHandlers = new Dictionary<SC.IEventHandlerContract, EventHandler>();
            this.m_solutionOpenedHandlers = new Dictionary<SC.ISolutionEventHandlerContract, EventHandler<SolutionEventArgs>>();
            this.m_solutionClosingHandlers = new Dictionary<SC.IEventHandlerContract, EventHandler>();
            this.m_solutionClosedHandlers = new Dictionary<SC.IEventHandlerContract, EventHandler>();
        }

        public string InstallationDirectory
        {
            get
            {
                return m_view.InstallationDirectory;
            }
        }
    
    
        public string Version
        {
            get
            {
                return m_view.Version;
            }
        }
    
    
        public SC.ProductEditionContract ProductEdition
        {
            get
            {
                return ProductEditionHostAdapter.ViewToContractAdapter(m_view.ProductEdition);
            }
        }
    
    
        public SC.ISolutionContract Solution
        {
            get
            {
                return ISolutionHostAdapter.ViewToContractAdapter(m_view.Solution);
            }
        }
    
    
        public SC.ICommandCollectionContract Commands
        {
            get
            {
                return ICommandCollectionHostAdapter.ViewToContractAdapter(m_view.Commands);
            }
        }
    
    
        public SC.ICommandBarCollectionContract CommandBars
        {
            get
            {
                return ICommandBarCollectionHostAdapter.ViewToContractAdapter(m_view.CommandBars);
            }
        }
    
    
        public SC.IWindowManagerContract WindowManager
        {
            get
            {
                return IWindowManagerHostAdapter.ViewToContractAdapter(m_view.WindowManager);
            }
        }
    
    
        public SC.IOutputWindowContract OutputWindow
        {
            get
            {
                return IOutputWindowHostAdapter.ViewToContractAdapter(m_view.OutputWindow);
            }
        }
    
        /// <summary>
        /// Wraps the contract handler in a view-side adapter and subscribes its Handler delegate to
        /// the view event. It then records the pair so that SolutionOpeningEventRemove can detach
        /// exactly that delegate.
        /// </summary>
        public void SolutionOpeningEventAdd(SC.IEventHandlerContract handler)
        {
            EventHandler eventHandler = new IEventHandlerContractToViewHostAdapter(handler).Handler;
            this.m_view.SolutionOpening += eventHandler;
            this.m_solutionOpeningHandlers[handler] = eventHandler;
        }
    
        public void SolutionOpeningEventRemove(SC.IEventHandlerContract handler)
        {
            EventHandler eventHandler;
            // Removing a handler that was never added, or was already removed, finds nothing and
            // does nothing.
            if (m_solutionOpeningHandlers.TryGetValue(handler, out eventHandler))
            {
                // The map entry and the view subscription are dropped together, so the two stay in
                // step.
                this.m_solutionOpeningHandlers.Remove(handler);
                this.m_view.SolutionOpening -= eventHandler;
            }
        }
    
        /// <summary>
        /// Same as SolutionOpeningEventAdd, but for the generic SolutionOpened event and the
        /// solution handler adapter types.
        /// </summary>
        public void SolutionOpenedEventAdd(SC.ISolutionEventHandlerContract handler)
        {
            EventHandler<SolutionEventArgs> eventHandler = new ISolutionEventHandlerContractToViewHostAdapter(handler).Handler;
            this.m_view.SolutionOpened += eventHandler;
            this.m_solutionOpenedHandlers[handler] = eventHandler;
        }
    
        public void SolutionOpenedEventRemove(SC.ISolutionEventHandlerContract handler)
        {
            EventHandler<SolutionEventArgs> eventHandler;
            if (m_solutionOpenedHandlers.TryGetValue(handler, out eventHandler))
            {
                this.m_solutionOpenedHandlers.Remove(handler);
                this.m_view.SolutionOpened -= eventHandler;
            }
        }
    
        public void SolutionClosingEventAdd(SC.IEventHandlerContract handler)
        {
            EventHandler eventHandler = new IEventHandlerContractToViewHostAdapter(handler).Handler;
            this.m_view.SolutionClosing += eventHandler;
            this.m_solutionClosingHandlers[handler] = eventHandler;
        }
    
        public void SolutionClosingEventRemove(SC.IEventHandlerContract handler)
        {
            EventHandler eventHandler;
            if (m_solutionClosingHandlers.TryGetValue(handler, out eventHandler))
            {
                this.m_solutionClosingHandlers.Remove(handler);
                this.m_view.SolutionClosing -= eventHandler;
            }
        }
    
        public void SolutionClosedEventAdd(SC.IEventHandlerContract handler)
        {
            EventHandler eventHandler = new IEventHandlerContractToViewHostAdapter(handler).Handler;
            this.m_view.SolutionClosed += eventHandler;
            this.m_solutionClosedHandlers[handler] = eventHandler;
        }
    
        public void SolutionClosedEventRemove(SC.IEventHandlerContract handler)
        {
            EventHandler eventHandler;
            if (m_solutionClosedHandlers.TryGetValue(handler, out eventHandler))
            {
                this.m_solutionClosedHandlers.Remove(handler);
                this.m_view.SolutionClosed -= eventHandler;
            }
        }

        /// <summary>
        /// Returns the wrapped view so a host adapter can hand it back directly instead of adding
        /// another layer.
        /// </summary>
        internal IApplication GetSourceView()
        {
            return m_view;
        }    
    }
}
#pragma warning restore  1634, 1691
