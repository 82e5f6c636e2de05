/*
 * Presents a host object's method as an execution-mode event-handler contract; EventHandler wraps
 * each incoming args contract in a view adapter and invokes the stored method on the stored object
 * by reflection.
 */
using System;
using System.Reflection;
using System.AddIn.Pipeline;

using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
    public class IExecutionModeEventHandlerViewToContractHostAdapter : ContractBase, Agilent.Vee.Contract.IExecutionModeEventHandlerContract
    {
        private object m_view;
        private MethodInfo m_event;

        public IExecutionModeEventHandlerViewToContractHostAdapter(object view, MethodInfo eventInfo)
        {
            this.m_view = view;
            this.m_event = eventInfo;
        }

        public void EventHandler(Agilent.Vee.Contract.IExecutionModeEventArgsContract eventArgs)
        {
            // The method is invoked with one argument only, so it must accept a single parameter
            // compatible with the wrapped args; exceptions it throws come back wrapped in
            // TargetInvocationException.
            m_event.Invoke( m_view,
                            new object[] { new ExecutionModeEventArgsContractToViewHostAdapter(eventArgs) } );
        }

        internal object GetSourceView()
        {
            return this.m_view;
        }
    }
}
