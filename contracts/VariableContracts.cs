/*
 * Defines the variable contracts: a base holding name, type, scope and dimension, and three
 * derived kinds. Each derived kind adds where the variable lives: a context, a code model, or a
 * user function library.
 */
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;

// Variables: context, global and library variables.
namespace Agilent.Vee.Contract
{
    [AddInContract]
    public interface IVariableContract : IContract
    {
        int Dimension { get; }
        string Name { get; }
        VariableScopeContract Scope { get; }
        VariableTypeContract Type { get; }
        void ViewVariable();
    }

    [AddInContract]
    public interface IContextVariableContract : IVariableContract
    {
        IContextContract Context { get; }
    }

    [AddInContract]
    public interface IGlobalVariableContract : IVariableContract
    {
        ICodeModelContract CodeModel { get; }
        bool IsDeclared { get; }
    }

    [AddInContract]
    public interface ILibraryVariableContract : IVariableContract
    {
        IUserFunctionLibraryContract Library { get; }
    }
}
