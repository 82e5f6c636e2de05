/*
 * Bridges property-changed notifications between host views and add-in contracts in both
 * directions. The contract-to-view class offers Handler with the event delegate's signature, so it
 * can be hooked to a host event, and forwards each call's arguments, converted to a contract, to
 * the add-in. The view-to-contract class goes the other way, calling a host method by reflection
 * with the arguments wrapped as a view.
 */
using System;
using System.AddIn.Pipeline;
using IContract = System.AddIn.Contract.IContract;
using ComponentModel = System.ComponentModel;
using System.ComponentModel;
using ObjectModel = Agilent.Vee.ObjectModel;
using System.Reflection;
using Contracts = Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
    public class IPropertyChangedEventHandlerContractToViewHostAdapter
    {
        Contracts.IPropertyChangedEventHandlerContract m_contract;
        /// <summary>
        /// Holds a lifetime token on the contract for as long as this adapter lives. It is never
        /// read, but it must stay referenced while events can still arrive.
        /// </summary>
        ContractHandle m_handle;

        public IPropertyChangedEventHandlerContractToViewHostAdapter(Contracts.IPropertyChangedEventHandlerContract contract)
        {
            m_contract = contract;
            m_handle = new ContractHandle(m_contract);
        }

        internal Contracts.IPropertyChangedEventHandlerContract GetSourceContract()
        {
            return m_contract;
        }

        public void Handler(System.Object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Only the arguments cross the boundary; the sender is dropped.
            m_contract.EventHandler(PropertyChangedEventArgsHostAdapter.ViewToContractAdapter(args));
        }
    }

    public class IPropertyChangedEventHandlerViewToContractHostAdapter : ContractBase, Contracts.IPropertyChangedEventHandlerContract
    {
        object m_view;
        MethodInfo m_event;

        public IPropertyChangedEventHandlerViewToContractHostAdapter(object view, MethodInfo eventInfo)
        {
            m_view = view;
            m_event = eventInfo;
        }


        public void EventHandler(Contracts.IPropertyChangedEventArgsContract eventArgs)
        {
            // Passes a one-element argument array, so the target method must take a single
            // parameter. Exceptions it throws reach the caller wrapped in
            // TargetInvocationException.
            m_event.Invoke(m_view, new object[] { new PropertyChangedEventArgsContractToViewHostAdapter(eventArgs) });
        }

        internal System.Object GetSourceView()
        {
            return m_view;
        }
    }

}
