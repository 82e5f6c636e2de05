namespace Agilent.Vee.ObjectModel
{
    /// <summary>
    /// A link that shows a button command.
    /// </summary>
    public interface ICommandLinkButton : ICommandLink
    {
    }
}
