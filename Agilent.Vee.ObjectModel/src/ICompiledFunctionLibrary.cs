namespace Agilent.Vee.ObjectModel
{
    /// <summary>
    /// An imported library of compiled functions.
    /// </summary>
    public interface ICompiledFunctionLibrary : ILibrary
    {
    }
}
