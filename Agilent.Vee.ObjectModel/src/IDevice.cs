namespace Agilent.Vee.ObjectModel
{
    /// <summary>
    /// A device (an object) of a program.
    /// </summary>
    public interface IDevice
    {
    }
}
