namespace Agilent.Vee.ObjectModel
{
    /// <summary>
    /// The view of a context's window (Main, a user object or a user function).
    /// </summary>
    public interface IContextWindow : IVeeView
    {
    }
}
