namespace Agilent.Vee.ObjectModel
{
    /// <summary>
    /// The view of one object in a context window.
    /// </summary>
    public interface IVeeObjectView : IVeeView
    {
    }
}
