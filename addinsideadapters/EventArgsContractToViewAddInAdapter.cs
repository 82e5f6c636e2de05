/*
 * Turns an event-argument contract received from the host into the view's EventArgs type that the
 * add-in's handler expects, picking the wrapper from the exact requested view type. Two cases,
 * CancelEventArgs and PropertyChangedEventArgs, copy their one value at creation. The other cases
 * keep the contract and convert its value on every property read through View<T>, which uses
 * ContractToViewAddInAdapter.ToView. ToolWindowCancelArgs also copies the host's Cancel once, so
 * later changes come only from the handler.
 */
using System;
using System.AddIn.Contract;
using System.ComponentModel;
using Agilent.Vee.Contract;
using Agilent.Vee.Extensibility;

namespace Agilent.Vee.AddInSideAdapter
{
    /// <summary>
    /// The event arguments of the add-ins' view made of their contracts: the host's values are
    /// read through the contract when the handler asks for them.
    /// </summary>
    internal static class EventArgsContractToViewAddInAdapter
    {
        /// <summary>
        /// Matches by exact Type equality, so a class derived from one of the listed view types
        /// matches none of them. The order of the checks changes no result. Casting the contract
        /// throws InvalidCastException when its type does not fit the requested view.
        /// </summary>
        internal static EventArgs ToView(IContract contract, Type view)
        {
            if (view == typeof(CancelEventArgs))
            {
                // The Cancel value is a snapshot at this moment, and a later change on the
                // contract is not seen here.
                return new CancelEventArgs(((ICancelEventArgsContract)contract).Cancel);
            }
            if (view == typeof(PropertyChangedEventArgs))
            {
                return new PropertyChangedEventArgs(((IPropertyChangedEventArgsContract)contract).PropertyName);
            }
            if (view == typeof(SolutionEventArgs))
            {
                // The wrappers from here down convert nothing now, so building them costs one
                // allocation each.
                return new SolutionArgs((ISolutionEventArgsContract)contract);
            }
            if (view == typeof(ExecutionModeEventArgs))
            {
                return new ExecutionModeArgs((IExecutionModeEventArgsContract)contract);
            }
            if (view == typeof(LibraryEventArgs))
            {
                return new LibraryArgs((ILibraryEventArgsContract)contract);
            }
            if (view == typeof(ToolWindowEventArgs))
            {
                return new ToolWindowArgs((IToolWindowEventArgsContract)contract);
            }
            if (view == typeof(ToolWindowCancelEventArgs))
            {
                return new ToolWindowCancelArgs((IToolWindowCancelEventArgsContract)contract);
            }
            if (view == typeof(UserFunctionEventArgs))
            {
                return new UserFunctionArgs((IUserFunctionEventArgsContract)contract);
            }
            if (view == typeof(VariableEventArgs))
            {
                return new VariableArgs((IVariableEventArgsContract)contract);
            }
            if (view == typeof(VeeObjectEventArgs))
            {
                return new VeeObjectArgs((IVeeObjectEventArgsContract)contract);
            }
            // Any other view type gets the shared EventArgs.Empty, and the contract is not read at
            // all.
            return EventArgs.Empty;
        }

        /// <summary>
        /// Hands the value to ContractToViewAddInAdapter.ToView with T as the target type and casts
        /// the result, so a result of another type throws InvalidCastException.
        /// </summary>
        private static T View<T>(object contract)
        {
            return (T)ContractToViewAddInAdapter.ToView(contract, typeof(T));
        }

        private sealed class SolutionArgs : SolutionEventArgs
        {
            private readonly ISolutionEventArgsContract m_contract;
            public SolutionArgs(ISolutionEventArgsContract contract) { m_contract = contract; }
            /// <summary>
            /// The getter reads the contract and converts it on every access, so two reads make two
            /// ToView calls.
            /// </summary>
            public override ISolution Solution { get { return View<ISolution>(m_contract.Solution); } }
        }

        private sealed class ExecutionModeArgs : ExecutionModeEventArgs
        {
            private readonly IExecutionModeEventArgsContract m_contract;
            public ExecutionModeArgs(IExecutionModeEventArgsContract contract) { m_contract = contract; }
            /// <summary>
            /// The mode goes through the same ToView conversion as the interface-valued properties,
            /// even though it is not an interface view.
            /// </summary>
            public override ExecutionMode ExecutionMode { get { return View<ExecutionMode>(m_contract.ExecutionMode); } }
        }

        private sealed class LibraryArgs : LibraryEventArgs
        {
            private readonly ILibraryEventArgsContract m_contract;
            public LibraryArgs(ILibraryEventArgsContract contract) { m_contract = contract; }
            public override ILibrary Library { get { return View<ILibrary>(m_contract.Library); } }
        }

        private sealed class ToolWindowArgs : ToolWindowEventArgs
        {
            private readonly IToolWindowEventArgsContract m_contract;
            public ToolWindowArgs(IToolWindowEventArgsContract contract) { m_contract = contract; }
            /// <summary>
            /// A Guid is a value, so it is returned straight from the contract with no conversion.
            /// </summary>
            public override Guid ToolWindowId { get { return m_contract.ToolWindowId; } }
        }

        /// <summary>Starts with the host's cancel; the handler's cancel is sent back after it ran.</summary>
        private sealed class ToolWindowCancelArgs : ToolWindowCancelEventArgs
        {
            private readonly IToolWindowCancelEventArgsContract m_contract;
            /// <summary>
            /// Cancel starts as the host's value, and the handler may overwrite it on this object.
            /// </summary>
            public ToolWindowCancelArgs(IToolWindowCancelEventArgsContract contract) { m_contract = contract; Cancel = contract.Cancel; }
            public override Guid ToolWindowId { get { return m_contract.ToolWindowId; } }
        }

        private sealed class UserFunctionArgs : UserFunctionEventArgs
        {
            private readonly IUserFunctionEventArgsContract m_contract;
            public UserFunctionArgs(IUserFunctionEventArgsContract contract) { m_contract = contract; }
            public override IUserFunction UserFunction { get { return View<IUserFunction>(m_contract.UserFunction); } }
        }

        private sealed class VariableArgs : VariableEventArgs
        {
            private readonly IVariableEventArgsContract m_contract;
            public VariableArgs(IVariableEventArgsContract contract) { m_contract = contract; }
            public override IVariable Variable { get { return View<IVariable>(m_contract.Variable); } }
        }

        private sealed class VeeObjectArgs : VeeObjectEventArgs
        {
            private readonly IVeeObjectEventArgsContract m_contract;
            public VeeObjectArgs(IVeeObjectEventArgsContract contract) { m_contract = contract; }
            public override IVeeObject VeeObject { get { return View<IVeeObject>(m_contract.VeeObject); } }
        }
    }
}
