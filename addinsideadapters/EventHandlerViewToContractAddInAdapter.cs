using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.ComponentModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.AddInSideAdapter
{
    /// <summary>
    /// An add-in's event handler as the handler contract the host calls: the event arguments come
    /// as their contract and reach the handler as the view's arguments; a cancel set by the
    /// handler goes back to the host's arguments.
    /// </summary>
    internal sealed class EventHandlerViewToContractAddInAdapter : ContractBase, IEventHandlerContract, ICancelEventHandlerContract,
        IPropertyChangedEventHandlerContract, ISolutionEventHandlerContract, IExecutionModeEventHandlerContract,
        ILibraryEventHandlerContract, IToolWindowEventHandlerContract, IToolWindowCancelEventHandlerContract,
        IUserFunctionEventHandlerContract, IVariableEventHandlerContract, IVeeObjectEventHandlerContract
    {
        private readonly Delegate m_handler;

        public EventHandlerViewToContractAddInAdapter(Delegate handler)
        {
            m_handler = handler;
        }

        /// <summary>The view the event comes from, handed to the handler as its sender.</summary>
        public object Sender { get; set; }

        public void EventHandler(IEventArgsContract eventArgs) { Raise(eventArgs); }
        public void EventHandler(IPropertyChangedEventArgsContract eventArgs) { Raise(eventArgs); }
        public void EventHandler(ISolutionEventArgsContract eventArgs) { Raise(eventArgs); }
        public void EventHandler(IExecutionModeEventArgsContract eventArgs) { Raise(eventArgs); }
        public void EventHandler(ILibraryEventArgsContract eventArgs) { Raise(eventArgs); }
        public void EventHandler(IToolWindowEventArgsContract args) { Raise(args); }
        public void EventHandler(IUserFunctionEventArgsContract eventArgs) { Raise(eventArgs); }
        public void EventHandler(IVariableEventArgsContract eventArgs) { Raise(eventArgs); }
        public void EventHandler(IVeeObjectEventArgsContract eventArgs) { Raise(eventArgs); }

        public void EventHandler(ICancelEventArgsContract eventArgs)
        {
            eventArgs.Cancel = ((CancelEventArgs)Raise(eventArgs)).Cancel;
        }

        public void EventHandler(IToolWindowCancelEventArgsContract args)
        {
            args.Cancel = ((CancelEventArgs)Raise(args)).Cancel;
        }

        /// <summary>Calls the handler with the view of the arguments, and returns that view.</summary>
        private object Raise(IContract eventArgs)
        {
            Type argsType = m_handler.GetType().GetMethod("Invoke").GetParameters()[1].ParameterType;
            object args = ContractToViewAddInAdapter.ToView(eventArgs, argsType);
            m_handler.DynamicInvoke(Sender, args);
            return args;
        }
    }
}
