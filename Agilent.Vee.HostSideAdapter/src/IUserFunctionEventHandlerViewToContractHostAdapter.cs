/*
 * Lets a view-side method receive user function events through the contract interface by calling
 * that method through reflection.
 */
using System;
using System.AddIn.Pipeline;
using System.Reflection;

namespace Agilent.Vee.HostSideAdapter
{
    public class IUserFunctionEventHandlerViewToContractHostAdapter : 
                System.AddIn.Pipeline.ContractBase, 
                   Agilent.Vee.Contract.IUserFunctionEventHandlerContract
    {
        private object m_view;
        private MethodInfo m_event;

        public IUserFunctionEventHandlerViewToContractHostAdapter(object view, MethodInfo eventInfo)
        {
            m_view = view;
            m_event = eventInfo;
        }

        public void EventHandler(Agilent.Vee.Contract.IUserFunctionEventArgsContract eventArgs)
        {
            // The method runs on m_view with a single argument, the contract arguments wrapped as
            // a view. Its exceptions come back wrapped in a TargetInvocationException.
            m_event.Invoke(m_view, new object[] { 
                new Agilent.Vee.HostSideAdapter.UserFunctionEventArgsContractToViewHostAdapter(eventArgs)
            });
        }

        internal object GetSourceView()
        {
            return m_view;
        }
    }
}
