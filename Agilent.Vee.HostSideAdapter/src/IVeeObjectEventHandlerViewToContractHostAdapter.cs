using System;
using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;
using System.Reflection;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary> 
    /// This class adapt an instance of a type that implements the IVeeObjectEventHandler view contract
    /// to an instance of a type that implements the IVeeObjectEventHandler contract. 
    /// </summary>
    public class IVeeObjectEventHandlerViewToContractHostAdapter : ContractBase, IVeeObjectEventHandlerContract
	{
        private object m_view;
        private MethodInfo m_event;
        public IVeeObjectEventHandlerViewToContractHostAdapter
            (object view, MethodInfo eventInfo)
        {

            m_view = view;
            // The method is called by reflection so it can be a non-public member of the target;
            // it must take exactly one VeeObjectEventArgs parameter.
            m_event = eventInfo;
        }
        public void EventHandler(IVeeObjectEventArgsContract eventArgs)
        {
            m_event.Invoke(m_view,
                new object[] { new VeeObjectEventArgsContractToViewHostAdapter(eventArgs) });
        }

        /// <summary>
        /// Returns the target object, not the method, so the caller can recover the original view.
        /// </summary>
        internal object GetSourceView()
        {
            return m_view;
        }

    }

    
}
