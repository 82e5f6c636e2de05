/*
 * Defines the add-in contract interfaces that carry events across the add-in boundary. Each event
 * comes as a pair: an arguments contract holding the event's data, and a handler contract whose
 * single method takes those arguments. Other contracts, such as the window manager and the user
 * function library, accept handler contracts through paired Add and Remove methods rather than C#
 * events. Every interface derives from IContract and carries AddInContract, the System.AddIn
 * marking of a pipeline contract, and their members use only contract types, contract enums,
 * strings, bool, Guid and Type.
 */
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;

// Event handlers and the arguments they carry.
namespace Agilent.Vee.Contract
{
    [AddInContract]
    public interface ICancelEventArgsContract : IContract
    {
        /// <summary>
        /// Settable so a handler can change it during the call, and the raising side can read it
        /// once the handler returns.
        /// </summary>
        bool Cancel { get; set; }
    }

    [AddInContract]
    public interface ICancelEventHandlerContract : IContract
    {
        void EventHandler(ICancelEventArgsContract eventArgs);
    }

    [AddInContract]
    public interface IEnterExitFocusHandlerContract : IContract
    {
        void EnterExitHandler(IEnterExitFocusEventArgsContract args);
    }

    /// <summary>
    /// Carries no data of its own, so the handler learns only that the event happened.
    /// </summary>
    [AddInContract]
    public interface IEnterExitFocusEventArgsContract : IContract
    {
    }

    /// <summary>
    /// Empty like the focus and user object arguments contracts; it adds nothing beyond IContract.
    /// </summary>
    [AddInContract]
    public interface IEventArgsContract : IContract
    {
    }

    [AddInContract]
    public interface IEventHandlerContract : IContract
    {
        void EventHandler(IEventArgsContract eventArgs);
    }

    [AddInContract]
    public interface IExecutionModeEventArgsContract : IContract
    {
        /// <summary>
        /// Read-only, so the handler gets the mode but cannot change it through the arguments.
        /// </summary>
        ExecutionModeContract ExecutionMode { get; }
    }

    [AddInContract]
    public interface IExecutionModeEventHandlerContract : IContract
    {
        void EventHandler(IExecutionModeEventArgsContract eventArgs);
    }

    [AddInContract]
    public interface ILibraryEventArgsContract : IContract
    {
        ILibraryContract Library { get; }
    }

    [AddInContract]
    public interface ILibraryEventHandlerContract : IContract
    {
        void EventHandler(ILibraryEventArgsContract eventArgs);
    }

    [AddInContract]
    public interface IPropertyChangedEventArgsContract : IContract
    {
        string PropertyName { get; }
    }

    [AddInContract]
    public interface IPropertyChangedEventHandlerContract : IContract
    {
        void EventHandler(IPropertyChangedEventArgsContract eventArgs);
    }

    [AddInContract]
    public interface ISolutionEventArgsContract : IContract
    {
        ISolutionContract Solution { get; }
    }

    [AddInContract]
    public interface ISolutionEventHandlerContract : IContract
    {
        void EventHandler(ISolutionEventArgsContract eventArgs);
    }

    /// <summary>
    /// Has the same settable Cancel as ICancelEventArgsContract, plus the Guid of the tool window
    /// concerned, the same kind of id as IToolWindowContract.Id.
    /// </summary>
    [AddInContract]
    public interface IToolWindowCancelEventArgsContract : IContract
    {
        bool Cancel { get; set; }
        Guid ToolWindowId { get; }
        /// <summary>
        /// GetType is declared as a contract member here and on IToolWindowEventArgsContract; an
        /// implementing class's inherited object.GetType has the same signature and so fulfils it.
        /// </summary>
        Type GetType();
    }

    [AddInContract]
    public interface IToolWindowCancelEventHandlerContract : IContract
    {
        void EventHandler(IToolWindowCancelEventArgsContract args);
    }

    [AddInContract]
    public interface IToolWindowEventArgsContract : IContract
    {
        Guid ToolWindowId { get; }
        Type GetType();
    }

    [AddInContract]
    public interface IToolWindowEventHandlerContract : IContract
    {
        void EventHandler(IToolWindowEventArgsContract args);
    }

    [AddInContract]
    public interface IUserFunctionEventArgsContract : IContract
    {
        IUserFunctionContract UserFunction { get; }
    }

    [AddInContract]
    public interface IUserFunctionEventHandlerContract : IContract
    {
        void EventHandler(IUserFunctionEventArgsContract eventArgs);
    }

    [AddInContract]
    public interface IUserObjectEventHandlerContract : IContract
    {
        void EventHandler(IUserObjectEventHandlerArgsContract args);
    }

    [AddInContract]
    public interface IUserObjectEventHandlerArgsContract : IContract
    {
    }

    [AddInContract]
    public interface IVariableEventArgsContract : IContract
    {
        IVariableContract Variable { get; }
    }

    [AddInContract]
    public interface IVariableEventHandlerContract : IContract
    {
        void EventHandler(IVariableEventArgsContract eventArgs);
    }

    [AddInContract]
    public interface IVeeObjectEventArgsContract : IContract
    {
        IVeeObjectContract VeeObject { get; }
    }

    [AddInContract]
    public interface IVeeObjectEventHandlerContract : IContract
    {
        void EventHandler(IVeeObjectEventArgsContract eventArgs);
    }
}
