namespace Agilent.Vee.ObjectModel
{
    /// <summary>
    /// The program's Main: the top user object of the code model.
    /// </summary>
    public interface IMainUserObject : IUserObject
    {
    }
}
