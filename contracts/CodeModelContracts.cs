/*
 * Declares contracts for the code model: a solution with its projects, each project's code model
 * with globals and libraries, the object tree of contexts and user objects, connections between
 * terminals, and views over objects. Members that return several items use IListContract, except
 * connections, which enumerate as a plain IEnumerable. Change notifications come as Add and Remove
 * pairs of typed handler contracts.
 */
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Collections.Generic;

// The solution, projects, code model, objects, contexts, connections and their views.
namespace Agilent.Vee.Contract
{
    [AddInContract]
    public interface ISolutionContract : IContract
    {
        bool Modified { get; }
        string Name { get; }
        IListContract<IProjectContract> Projects { get; }
        IProjectContract StartupProject { get; }
    }

    [AddInContract]
    public interface IProjectContract : IContract
    {
        ICodeModelContract CodeModel { get; }
        /// <summary>
        /// The mode can be read and written here and has its own change event, and
        /// GetExecutionModeName gives a separate string form.
        /// </summary>
        ExecutionModeContract ExecutionMode { get; set; }
        ISolutionContract Solution { get; }
        void ExecutionModeChangedEventAdd(IExecutionModeEventHandlerContract handler);
        void ExecutionModeChangedEventRemove(IExecutionModeEventHandlerContract handler);
        string GetExecutionModeName();
        /// <summary>
        /// Both merge methods take a file name as a string.
        /// </summary>
        void Merge(string fileName);
        void MergeLibrary(string fileName);
    }

    [AddInContract]
    public interface ICodeModelContract : IContract
    {
        IListContract<IGlobalVariableContract> GlobalVariables { get; }
        IListContract<ILibraryContract> ImportedLibraries { get; }
        IUserFunctionLibraryContract LocalUserFunctionLibrary { get; }
        /// <summary>
        /// Typed as the most derived contract in the chain, which runs from IVeeObjectContract
        /// through IContextContract and IUserObjectContract.
        /// </summary>
        IMainUserObjectContract Main { get; }
        IProjectContract Project { get; }
        void GlobalVariableAddedEventAdd(IVariableEventHandlerContract handler);
        void GlobalVariableAddedEventRemove(IVariableEventHandlerContract handler);
        void GlobalVariableDeletedEventAdd(IVariableEventHandlerContract handler);
        void GlobalVariableDeletedEventRemove(IVariableEventHandlerContract handler);
        void LibraryDeletedEventAdd(ILibraryEventHandlerContract handler);
        void LibraryDeletedEventRemove(ILibraryEventHandlerContract handler);
        void LibraryLoadedEventAdd(ILibraryEventHandlerContract handler);
        void LibraryLoadedEventRemove(ILibraryEventHandlerContract handler);
    }

    [AddInContract]
    public interface IVeeObjectContract : IContract
    {
        ICodeModelContract CodeModel { get; }
        IContextContract Context { get; }
        string Description { get; }
        string DeviceName { get; }
        string FullName { get; }
        string Id { get; }
        string Title { get; }
        void MakeVisible();
        void VeeObjectTitleChangedEventAdd(IVeeObjectEventHandlerContract handler);
        void VeeObjectTitleChangedEventRemove(IVeeObjectEventHandlerContract handler);
    }

    /// <summary>
    /// A context is also an object, so everything on IVeeObjectContract applies to it, plus its
    /// children, variables, connections and window.
    /// </summary>
    [AddInContract]
    public interface IContextContract : IVeeObjectContract
    {
        IConnectionsContract Connections { get; }
        IListContract<IContextVariableContract> ContextVariables { get; }
        /// <summary>
        /// Returns the view type declared at the end of this file, which links back to an object
        /// through Model.
        /// </summary>
        IContextWindowContract ContextWindow { get; }
        bool IsSecured { get; }
        IListContract<IVeeObjectContract> VeeObjects { get; }
        void ContextVariableAddedEventAdd(IVariableEventHandlerContract handler);
        void ContextVariableAddedEventRemove(IVariableEventHandlerContract handler);
        void ContextVariableDeletedEventAdd(IVariableEventHandlerContract handler);
        void ContextVariableDeletedEventRemove(IVariableEventHandlerContract handler);
        void VeeObjectAddedEventAdd(IVeeObjectEventHandlerContract handler);
        void VeeObjectAddedEventRemove(IVeeObjectEventHandlerContract handler);
        void VeeObjectDeletedEventAdd(IVeeObjectEventHandlerContract handler);
        void VeeObjectDeletedEventRemove(IVeeObjectEventHandlerContract handler);
    }

    [AddInContract]
    public interface IUserObjectContract : IContextContract
    {
    }

    [AddInContract]
    public interface IMainUserObjectContract : IUserObjectContract
    {
    }

    /// <summary>
    /// Implements IEnumerable directly instead of returning an IListContract, so enumeration yields
    /// connection contracts one by one.
    /// </summary>
    [AddInContract]
    public interface IConnectionsContract : IContract, IEnumerable<IConnectionContract>
    {
        /// <summary>
        /// Both members are properties even though their names begin with Get.
        /// </summary>
        IListContract<ITerminalContract> GetEndTerminals { get; }
        ITerminalContract GetStartTerminal { get; }
    }

    [AddInContract]
    public interface IConnectionContract : IContract
    {
        ITerminalContract EndTerminal { get; }
        ITerminalContract StartTerminal { get; }
    }

    [AddInContract]
    public interface ITerminalContract : IContract
    {
        /// <summary>
        /// Each terminal points back to the object it belongs to.
        /// </summary>
        IVeeObjectContract HostVeeObject { get; }
        bool Optional { get; }
        DataTypeContract RequiredType { get; }
        TerminalTypeContract TerminalType { get; }
    }

    [AddInContract]
    public interface IVeeViewContract : IContract
    {
        string FullName { get; }
        /// <summary>
        /// Model ties a view back to the object contract it shows.
        /// </summary>
        IVeeObjectContract Model { get; }
    }

    [AddInContract]
    public interface IVeeObjectViewContract : IVeeViewContract
    {
    }

    [AddInContract]
    public interface IContextWindowContract : IVeeViewContract
    {
    }
}
