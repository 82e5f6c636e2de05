/*
 * Bridges tool window events, plain and cancelable, between host delegates and add-in contracts.
 * Each contract-to-view class supplies Handler with the event delegate's signature and sends the
 * converted arguments to the add-in. Each view-to-contract class takes a target object and a
 * MethodInfo and calls that method by reflection, with the arguments wrapped as a view. The
 * cancelable view-to-contract class also copies Cancel back onto the contract arguments after the
 * call.
 */
using System;
using System.AddIn.Pipeline;
using IContract = System.AddIn.Contract.IContract;
using ObjectModel = Agilent.Vee.ObjectModel;
using Contracts = Agilent.Vee.Contract;
using System.Reflection;

namespace Agilent.Vee.HostSideAdapter
{
    public class IToolWindowEventHandlerContractToViewHostAdapter
    {
        Contracts.IToolWindowEventHandlerContract m_contract;
        /// <summary>
        /// Lifetime token on the contract, held for this adapter's life; never read.
        /// </summary>
        ContractHandle m_handle;

        public IToolWindowEventHandlerContractToViewHostAdapter(Contracts.IToolWindowEventHandlerContract contract)
        {
            m_contract = contract;
            m_handle = new ContractHandle(m_contract);
        }

        internal Contracts.IToolWindowEventHandlerContract GetSourceContract()
        {
            return m_contract;
        }

        public void Handler(System.Object sender, Agilent.Vee.ObjectModel.ToolWindowEventArgs args)
        {
            // Only the converted arguments cross the boundary; the sender is dropped.
            m_contract.EventHandler(ToolWindowEventArgsHostAdapter.ViewToContractAdapter(args));
        }
    }

    public class IToolWindowEventHandlerViewToContractHostAdapter : ContractBase, Contracts.IToolWindowEventHandlerContract
    {
        object m_view;
        MethodInfo m_event;

        public IToolWindowEventHandlerViewToContractHostAdapter(object view, MethodInfo eventInfo)
        {
            m_view = view;
            m_event = eventInfo;
        }

        internal System.Object GetSourceView()
        {
            return m_view;
        }

        public void EventHandler(Contracts.IToolWindowEventArgsContract args)
        {
            // One-element argument array, so the target method must take just the event arguments.
            m_event.Invoke(m_view, new object[] { new ToolWindowEventArgsContractToViewHostAdapter(args) });
        }

    }

    public class IToolWindowCancelEventHandlerContractToViewHostAdapter
    {
        Contracts.IToolWindowCancelEventHandlerContract m_contract;
        ContractHandle m_handle;

        public IToolWindowCancelEventHandlerContractToViewHostAdapter(Contracts.IToolWindowCancelEventHandlerContract contract)
        {
            m_contract = contract;
            // Same lifetime token pattern as the plain handler adapter.
            m_handle = new ContractHandle(m_contract);
        }

        internal Contracts.IToolWindowCancelEventHandlerContract GetSourceContract()
        {
            return m_contract;
        }

        public void Handler(System.Object sender, ObjectModel.ToolWindowCancelEventArgs args)
        {
            m_contract.EventHandler(ToolWindowCancelEventArgsHostAdapter.ViewToContractAdapter(args));
        }
    }

    public class IToolWindowCancelEventHandlerViewToContractHostAdapter : ContractBase, Contracts.IToolWindowCancelEventHandlerContract
    {
        object m_view;
        MethodInfo m_event;

        public IToolWindowCancelEventHandlerViewToContractHostAdapter(object view, MethodInfo eventInfo)
        {
            m_view = view;
            m_event = eventInfo;
        }

        internal System.Object GetSourceView()
        {
            return m_view;
        }

        public void EventHandler(Contracts.IToolWindowCancelEventArgsContract args)
        {
            // The wrapper is kept in a local so its Cancel can be read once the handler has run.
            ObjectModel.ToolWindowCancelEventArgs view = new ToolWindowCancelEventArgsContractToViewHostAdapter(args);
            m_event.Invoke(m_view, new object[] { view });
            // A host handler sets the base Cancel, which the wrapper cannot see; it goes back to the add-in here.
            args.Cancel = view.Cancel;
        }

    }

}
