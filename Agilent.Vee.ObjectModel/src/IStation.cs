namespace Agilent.Vee.ObjectModel
{
    /// <summary>
    /// The station the run-time application runs on.
    /// </summary>
    public interface IStation
    {
    }
}
