namespace Agilent.Vee.ObjectModel
{
    /// <summary>
    /// The arguments of a user object event.
    /// </summary>
    public class UserObjectEventHandlerArgs : System.EventArgs
    {
    }
}
