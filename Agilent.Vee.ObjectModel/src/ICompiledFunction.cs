namespace Agilent.Vee.ObjectModel
{
    /// <summary>
    /// A function of a compiled function library.
    /// </summary>
    public interface ICompiledFunction : IFunction
    {
    }
}
