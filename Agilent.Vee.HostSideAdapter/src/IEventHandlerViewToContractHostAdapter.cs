/*
 * Turns a host object plus one of its methods into an event-handler contract; each EventHandler
 * call wraps the args contract in a view adapter and invokes that method on the object by
 * reflection.
 */
using System;
using System.Reflection;
using System.AddIn.Pipeline;

using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
    public class IEventHandlerViewToContractHostAdapter : ContractBase, Agilent.Vee.Contract.IEventHandlerContract
    {
        private object m_view;
        private MethodInfo m_event;

        public IEventHandlerViewToContractHostAdapter(object view, MethodInfo eventInfo)
        {
            this.m_view = view;
            this.m_event = eventInfo;
        }

        public void EventHandler(Agilent.Vee.Contract.IEventArgsContract eventArgs)
        {
            // The argument array has one element, so the stored method must take exactly one
            // parameter that accepts the wrapped args; anything it throws surfaces as a
            // TargetInvocationException.
            m_event.Invoke( m_view, new object[] { new EventArgsContractToViewHostAdapter(eventArgs) } );
        }

        internal object GetSourceView()
        {
            return this.m_view;
        }
    }
}
