/*
 * Lets a view-side method receive solution events through the contract interface by calling that
 * method through reflection.
 */
using System;
using System.AddIn.Pipeline;
using System.Reflection;

namespace Agilent.Vee.HostSideAdapter
{
    public class ISolutionEventHandlerViewToContractHostAdapter : 
                System.AddIn.Pipeline.ContractBase, 
                   Agilent.Vee.Contract.ISolutionEventHandlerContract
    {
        private object m_view;
        private MethodInfo m_event;

        public ISolutionEventHandlerViewToContractHostAdapter(object view, MethodInfo eventInfo)
        {
            m_view = view;
            m_event = eventInfo;
        }

        public void EventHandler(Agilent.Vee.Contract.ISolutionEventArgsContract eventArgs)
        {
            // The method is invoked on m_view with one argument, the contract arguments wrapped as
            // a view, so it must take exactly that one parameter. Any exception it throws reaches
            // the caller wrapped in a TargetInvocationException.
            m_event.Invoke(m_view, new object[] { 
                new Agilent.Vee.HostSideAdapter.SolutionEventArgsContractToViewHostAdapter(eventArgs)
            });
        }

        internal object GetSourceView()
        {
            return m_view;
        }
    }
}
