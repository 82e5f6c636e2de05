namespace Agilent.Vee.ObjectModel
{
    /// <summary>
    /// A global variable declared in the program rather than set at run time.
    /// </summary>
    public interface IDeclaredGlobalVariable : IGlobalVariable
    {
    }
}
