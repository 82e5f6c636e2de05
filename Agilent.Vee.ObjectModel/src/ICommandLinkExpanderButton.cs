namespace Agilent.Vee.ObjectModel
{
    /// <summary>
    /// A link that shows an expander command, whose own links are shown in its place.
    /// </summary>
    public interface ICommandLinkExpanderButton : ICommandLink
    {
    }
}
