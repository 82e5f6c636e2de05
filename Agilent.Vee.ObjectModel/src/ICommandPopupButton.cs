using System.ComponentModel;

namespace Agilent.Vee.ObjectModel
{
    /// <summary>
    /// A command that opens a submenu; its links are held by the link that shows it.
    /// </summary>
    public interface ICommandPopupButton : ICommand, INotifyPropertyChanged
    {
    }
}
