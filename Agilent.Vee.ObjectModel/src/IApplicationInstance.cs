namespace Agilent.Vee.ObjectModel
{
    /// <summary>
    /// One running instance of the application.
    /// </summary>
    public interface IApplicationInstance
    {
    }
}
