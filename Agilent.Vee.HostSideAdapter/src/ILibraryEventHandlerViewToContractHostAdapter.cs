/*
 * Turns a host object and one of its methods into a library event-handler contract, invoking that
 * method by reflection with the args contract wrapped as a view.
 */
using System;
using System.Reflection;
using System.AddIn.Pipeline;

using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{ 
    public class ILibraryEventHandlerViewToContractHostAdapter : ContractBase, Agilent.Vee.Contract.ILibraryEventHandlerContract
    {  
        private object m_view; 
        private MethodInfo m_event; 

        public ILibraryEventHandlerViewToContractHostAdapter(object view, MethodInfo eventInfo)
        {
            this.m_view = view;
            this.m_event = eventInfo;
        }

        public void EventHandler(Agilent.Vee.Contract.ILibraryEventArgsContract eventArgs)
        {
            // The method receives exactly one argument; its exceptions arrive wrapped in
            // TargetInvocationException.
            m_event.Invoke( m_view, new object[] { new LibraryEventArgsContractToViewHostAdapter(eventArgs) } );
        }

        internal object GetSourceView()
        {
            return this.m_view;
        }
    }
}
