/*
 * Declares contracts for commands, toolbars and the links that place commands on them, plus two
 * context menu shapes. A command is defined once in the command collection, and a link refers to
 * that command wherever it appears. Button commands carry executing and executed events, and every
 * command has state-update and property-changed events. Each event is exposed as Add and Remove
 * method pairs. Some members use System.Drawing and Windows Forms types directly.
 */
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

// Commands, command bars, command links and context menus.
namespace Agilent.Vee.Contract
{
    [AddInContract]
    public interface ICommandCollectionContract : IContract, IEnumerable<ICommandContract>
    {
        int Count { get; }
        /// <summary>
        /// Commands can be found by position or by full name, and Contains, IndexOf and the string
        /// form of Remove also use the full name.
        /// </summary>
        ICommandContract this[int index] { get; }
        ICommandContract this[string fullName] { get; }
        /// <summary>
        /// Each overload adds one more option to the one before: a checkable flag, a handler run
        /// when the command executes, and a handler run when its state updates. The last overload
        /// takes a button contract that already exists, so it returns nothing.
        /// </summary>
        ICommandButtonContract AddButtonCommand(string category, string name, string caption);
        ICommandButtonContract AddButtonCommand(string category, string name, string caption, IEventHandlerContract executedHandler);
        ICommandButtonContract AddButtonCommand(string category, string name, string caption, bool checkable);
        ICommandButtonContract AddButtonCommand(string category, string name, string caption, bool checkable, IEventHandlerContract executedHandler);
        ICommandButtonContract AddButtonCommand(string category, string name, string caption, bool checkable, IEventHandlerContract executedHandler, IEventHandlerContract updatedHandler);
        void AddButtonCommand(ICommandButtonContract buttonCommand);
        ICommandExpanderButtonContract AddExpanderButtonCommand(string category, string name, string caption);
        ICommandExpanderButtonContract AddExpanderButtonCommand(string category, string name, string caption, IEventHandlerContract updatedHandler);
        ICommandPopupButtonContract AddPopupButtonCommand(string category, string name, string caption);
        ICommandPopupButtonContract AddPopupButtonCommand(string category, string name, string caption, IEventHandlerContract updatedHandler);
        bool Contains(string commandFullName);
        int IndexOf(string commandFullName);
        /// <summary>
        /// A command can be raised by its contract or by its full name.
        /// </summary>
        void RaiseCommand(ICommandContract command);
        void RaiseCommand(string fullName);
        void Remove(ICommandContract command);
        void Remove(string commandFullName);
        void RemoveAt(int index);
    }

    [AddInContract]
    public interface ICommandContract : IContract
    {
        string Caption { get; set; }
        string Category { get; }
        bool Enabled { get; set; }
        string FullName { get; }
        /// <summary>
        /// Image and KeyBinding use the System.Drawing Image type and the Windows Forms Keys type
        /// directly.
        /// </summary>
        Image Image { get; set; }
        Keys KeyBinding { get; set; }
        string Name { get; }
        bool ToolTipEnabled { get; set; }
        string ToolTipText { get; set; }
        void PropertyChangedEventAdd(IPropertyChangedEventHandlerContract handler);
        void PropertyChangedEventRemove(IPropertyChangedEventHandlerContract handler);
        void UpdateState();
        void UpdatedStateEventAdd(IEventHandlerContract handler);
        void UpdatedStateEventRemove(IEventHandlerContract handler);
        /// <summary>
        /// UpdatingState takes a cancel handler, and UpdatedState takes a plain one. On the add-in
        /// side, the handler adapter copies the handler's Cancel back into the argument contract
        /// after the handler returns.
        /// </summary>
        void UpdatingStateEventAdd(ICancelEventHandlerContract handler);
        void UpdatingStateEventRemove(ICancelEventHandlerContract handler);
    }

    [AddInContract]
    public interface ICommandButtonContract : ICommandContract
    {
        bool Checkable { get; set; }
        bool Checked { get; set; }
        void Execute();
        void ExecutedEventAdd(IEventHandlerContract handler);
        void ExecutedEventRemove(IEventHandlerContract handler);
        /// <summary>
        /// Executing also uses cancel arguments, so a handler can refuse the run that Executed
        /// would report.
        /// </summary>
        void ExecutingEventAdd(ICancelEventHandlerContract handler);
        void ExecutingEventRemove(ICancelEventHandlerContract handler);
    }

    [AddInContract]
    public interface ICommandPopupButtonContract : ICommandContract
    {
    }

    [AddInContract]
    public interface ICommandExpanderButtonContract : ICommandContract
    {
        ICommandLinkCollectionContract CommandLinks { get; }
    }

    [AddInContract]
    public interface ICommandBarCollectionContract : IContract, IEnumerable<ICommandBarContract>
    {
        /// <summary>
        /// The toolbar indexer takes a string, so toolbars are found by name.
        /// </summary>
        ICommandBarContract this[string index] { get; }
        ICommandBarContract AddToolBar(string name);
        ICommandBarContract RemoveToolBar(string name);
    }

    [AddInContract]
    public interface ICommandBarContract : IContract
    {
        ICommandLinkCollectionContract CommandLinks { get; }
        bool HasOptionsButton { get; set; }
        string Name { get; }
        string Text { get; set; }
        bool Visible { get; set; }
        /// <summary>
        /// DockTo takes a position, a row and a column, and a flag that asks for a new row.
        /// </summary>
        void DockTo(ToolBarDockPositionContract dockPosition, int dockedRow, int dockedColumn, bool requiresNewRow);
        void UpdateLayout();
    }

    [AddInContract]
    public interface ICommandLinkCollectionContract : IContract, IEnumerable<ICommandLinkContract>
    {
        int Count { get; }
        ICommandLinkContract this[int index] { get; }
        ICommandLinkContract this[string commandFullName] { get; }
        /// <summary>
        /// Each Add method has an Insert twin that also takes an index, and each returns the link
        /// type that fits its command type.
        /// </summary>
        ICommandLinkButtonContract AddButtonCommandLink(ICommandButtonContract buttonCommand);
        ICommandLinkContract AddCommandLink(ICommandContract command);
        ICommandLinkExpanderButtonContract AddExpanderButtonCommandLink(ICommandExpanderButtonContract expanderButtonCommand);
        ICommandLinkPopupButtonContract AddPopupButtonCommandLink(ICommandPopupButtonContract popupButtonCommand);
        bool Contains(string commandFullName);
        int IndexOf(string commandFullName);
        ICommandLinkButtonContract InsertButtonCommandLink(int index, ICommandButtonContract buttonCommand);
        ICommandLinkContract InsertCommandLink(int index, ICommandContract command);
        ICommandLinkExpanderButtonContract InsertExpanderButtonCommandLink(int index, ICommandExpanderButtonContract expanderButtonCommand);
        ICommandLinkPopupButtonContract InsertPopupButtonCommandLink(int index, ICommandPopupButtonContract popupButtonCommand);
        void Remove(ICommandLinkContract commandLink);
        void Remove(string commandFullName);
        void RemoveAt(int index);
    }

    [AddInContract]
    public interface ICommandLinkContract : IContract
    {
        bool BeginGroup { get; set; }
        ICommandContract Command { get; }
        bool Visible { get; set; }
    }

    [AddInContract]
    public interface ICommandLinkButtonContract : ICommandLinkContract
    {
    }

    [AddInContract]
    public interface ICommandLinkPopupButtonContract : ICommandLinkContract
    {
        /// <summary>
        /// A popup link has its own link collection, so links can nest under it.
        /// </summary>
        ICommandLinkCollectionContract CommandLinks { get; }
    }

    [AddInContract]
    public interface ICommandLinkExpanderButtonContract : ICommandLinkContract
    {
    }

    /// <summary>
    /// Declares the same members as ICommandContextMenuContract, but neither type derives from the
    /// other, so one cannot be passed where the other is expected.
    /// </summary>
    [AddInContract]
    public interface IContextMenuContract : IContract
    {
        ICommandLinkCollectionContract CommandLinks { get; }
        string Name { get; }
        /// <summary>
        /// The owner is a native handle contract, which is what ControlViewToContractAddInAdapter
        /// makes from a control's window handle.
        /// </summary>
        void Show(INativeHandleContract ownerControl, Point location);
    }

    [AddInContract]
    public interface ICommandContextMenuContract : IContract
    {
        ICommandLinkCollectionContract CommandLinks { get; }
        string Name { get; }
        void Show(INativeHandleContract ownerControl, Point location);
    }
}
