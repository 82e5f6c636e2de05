namespace Agilent.Vee.ObjectModel
{
    /// <summary>
    /// A user object: a context that stands in a program as an object of its own.
    /// </summary>
    public interface IUserObject : IContext
    {
    }
}
