/*
 * Bridges cancel-event handlers across the add-in boundary. A contract is exposed as an object
 * whose Handler method fits the CancelEventHandler shape, and a host method is exposed as a
 * contract that the add-in calls. In both directions the arguments pass through the cancel-args
 * adapters, so a cancel set on either side comes back to the caller.
 */
using System;
using System.Reflection;
using Agilent.Vee.Contract;
using System.AddIn.Pipeline;
using System.ComponentModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class ICancelEventHandlerContractToViewHostAdapter
    {
        ICancelEventHandlerContract m_contract;
        ContractHandle m_handle;

        public ICancelEventHandlerContractToViewHostAdapter(ICancelEventHandlerContract contract)
        {
            m_contract = contract;
            m_handle = new ContractHandle(m_contract);
        }

        internal ICancelEventHandlerContract GetSourceContract()
        {
            return m_contract;
        }

        public void Handler(object sender, CancelEventArgs args)
        {
            // The adapter hands back the add-in's own contract when the args began there.
            // Otherwise it returns a wrapper that writes the add-in's cancel into args.
            m_contract.EventHandler(CancelEventArgsHostAdapter.ViewToContractAdapter(args));
        }
    }

    public class ICancelEventHandlerViewToContractHostAdapter : ContractBase, ICancelEventHandlerContract
    {
        object m_view;
        MethodInfo m_event;

        public ICancelEventHandlerViewToContractHostAdapter(object view, MethodInfo eventInfo)
        {
            m_view = view;
            m_event = eventInfo;
        }

        public void EventHandler(ICancelEventArgsContract eventArgs)
        {
            CancelEventArgs args = new CancelEventArgsContractToViewHostAdapter(eventArgs);
            // The method is invoked by reflection with the wrapped args as its only argument, so
            // it must take one parameter that accepts a CancelEventArgs. Exceptions it throws
            // arrive wrapped in TargetInvocationException.
            m_event.Invoke(m_view, new object[] { args });
            // A host handler sets the base Cancel, which the wrapper cannot see; it goes back to the add-in here.
            eventArgs.Cancel = args.Cancel;
        }

        internal object GetSourceView()
        {
            return m_view;
        }
    }
}
