/*
 * Describes libraries and their functions to add-ins. A library exposes its functions as an
 * IListContract, the System.AddIn list contract, and each function points back to its library, so
 * a caller can walk in either direction. Three boolean flags on each side tell user, compiled and
 * remote kinds apart, matching the derived interfaces. Only the user function library adds library
 * variables and paired Add and Remove methods for subscribing to variable and user function
 * events.
 */
using System.AddIn.Contract;
using System.AddIn.Pipeline;

// Libraries and their functions.
namespace Agilent.Vee.Contract
{
    [AddInContract]
    public interface ILibraryContract : IContract
    {
        /// <summary>
        /// The code model the library belongs to, the same kind of reference
        /// IGlobalVariableContract exposes.
        /// </summary>
        ICodeModelContract CodeModel { get; }
        string FileName { get; }
        IListContract<IFunctionContract> Functions { get; }
        bool IsCompiledFunctionLibrary { get; }
        bool IsRemoteFunctionLibrary { get; }
        bool IsUserFunctionLibrary { get; }
        string Name { get; }
    }

    [AddInContract]
    public interface IUserFunctionLibraryContract : ILibraryContract
    {
        bool IsImported { get; }
        bool IsSecured { get; }
        IListContract<ILibraryVariableContract> LibraryVariables { get; }
        /// <summary>
        /// Each Add method has a matching Remove that takes the same kind of handler contract, so a
        /// subscriber can detach with the handler it attached.
        /// </summary>
        void LibraryVariableAddedEventAdd(IVariableEventHandlerContract handler);
        void LibraryVariableAddedEventRemove(IVariableEventHandlerContract handler);
        void LibraryVariableDeletedEventAdd(IVariableEventHandlerContract handler);
        void LibraryVariableDeletedEventRemove(IVariableEventHandlerContract handler);
        void UserFunctionAddedEventAdd(IUserFunctionEventHandlerContract handler);
        void UserFunctionAddedEventRemove(IUserFunctionEventHandlerContract handler);
        void UserFunctionDeletedEventAdd(IUserFunctionEventHandlerContract handler);
        void UserFunctionDeletedEventRemove(IUserFunctionEventHandlerContract handler);
    }

    [AddInContract]
    public interface ICompiledFunctionLibraryContract : ILibraryContract
    {
    }

    [AddInContract]
    public interface IRemoteFunctionLibraryContract : ILibraryContract
    {
    }

    [AddInContract]
    public interface IFunctionContract : IContract
    {
        string CallingName { get; }
        string CallingNameWithInputParameters { get; }
        bool IsCompiledFunction { get; }
        bool IsRemoteFunction { get; }
        bool IsUserFunction { get; }
        ILibraryContract Library { get; }
        string Name { get; }
    }

    [AddInContract]
    public interface IUserFunctionContract : IFunctionContract, IContextContract
    {
        bool IsImported { get; }
        bool IsPrivate { get; }
    }

    [AddInContract]
    public interface ICompiledFunctionContract : IFunctionContract
    {
    }

    [AddInContract]
    public interface IRemoteFunctionContract : IFunctionContract
    {
        string Description { get; }
    }
}
