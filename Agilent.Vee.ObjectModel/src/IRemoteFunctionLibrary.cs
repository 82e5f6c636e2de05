namespace Agilent.Vee.ObjectModel
{
    /// <summary>
    /// An imported library of remote functions.
    /// </summary>
    public interface IRemoteFunctionLibrary : ILibrary
    {
    }
}
