namespace Agilent.Vee.ObjectModel
{
    /// <summary>
    /// The arguments of an event about an object, seen through an interface.
    /// </summary>
    public interface IVeeObjectEventArgs
    {
    }
}
