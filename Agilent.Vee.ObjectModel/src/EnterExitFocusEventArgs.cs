namespace Agilent.Vee.ObjectModel
{
    /// <summary>
    /// The arguments of the event raised when the focus enters or leaves an object.
    /// </summary>
    public class EnterExitFocusEventArgs : System.EventArgs
    {
    }
}
