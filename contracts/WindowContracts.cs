/*
 * Lets add-ins place their own controls in host tool windows and write to the output window. An
 * add-in calls CreateToolWindow with a Guid and its control wrapped as an INativeHandleContract,
 * the System.AddIn contract for a native window handle. The resulting tool window can then be
 * looked up by Guid in ToolWindows, and docked, hidden or closed through its own methods. Window
 * manager events are Add and Remove method pairs taking handler contracts. Output panes are
 * addressed by name.
 */
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

// The window manager, tool windows and the output window.
namespace Agilent.Vee.Contract
{
    [AddInContract]
    public interface IWindowManagerContract : IContract
    {
        Form MainWindow { get; }
        IToolWindowCollectionContract ToolWindows { get; }
        IToolWindowContract CreateToolWindow(Guid id, INativeHandleContract childControl, string caption, Image image);
        void ToolWindowActivatedEventAdd(IToolWindowEventHandlerContract handler);
        void ToolWindowActivatedEventRemove(IToolWindowEventHandlerContract handler);
        void ToolWindowActivatingEventAdd(IToolWindowEventHandlerContract handler);
        void ToolWindowActivatingEventRemove(IToolWindowEventHandlerContract handler);
        void ToolWindowClosedEventAdd(IToolWindowEventHandlerContract handler);
        void ToolWindowClosedEventRemove(IToolWindowEventHandlerContract handler);
        /// <summary>
        /// Closing is the only tool window event that takes a cancel handler, so a handler can set
        /// Cancel on its arguments; the other tool window events use the plain handler.
        /// </summary>
        void ToolWindowClosingEventAdd(IToolWindowCancelEventHandlerContract handler);
        void ToolWindowClosingEventRemove(IToolWindowCancelEventHandlerContract handler);
        void ToolWindowInitializingEventAdd(IToolWindowEventHandlerContract handler);
        void ToolWindowInitializingEventRemove(IToolWindowEventHandlerContract handler);
        /// <summary>
        /// The layout event carries no tool window id and so takes the general event handler.
        /// </summary>
        void ToolWindowLayoutInitializedEventAdd(IEventHandlerContract handler);
        void ToolWindowLayoutInitializedEventRemove(IEventHandlerContract handler);
    }

    [AddInContract]
    public interface IToolWindowCollectionContract : IContract, IEnumerable<IToolWindowContract>
    {
        /// <summary>
        /// Looked up by the same kind of Guid that IToolWindowContract.Id returns; the Contains and
        /// RemoveToolWindow overloads accept either that Guid or the tool window itself.
        /// </summary>
        IToolWindowContract this[Guid toolWindowId] { get; }
        bool Contains(Guid toolWindowId);
        bool Contains(IToolWindowContract toolWindow);
        IToolWindowContract RemoveToolWindow(Guid toolWindowId);
        IToolWindowContract RemoveToolWindow(IToolWindowContract toolWindow);
    }

    [AddInContract]
    public interface IToolWindowContract : IContract
    {
        bool Active { get; }
        string Caption { get; set; }
        INativeHandleContract ChildControl { get; set; }
        Point FloatingLocation { get; set; }
        Size FloatingSize { get; set; }
        Guid Id { get; }
        Image Image { get; set; }
        /// <summary>
        /// Read-only here; the contract offers AutoHide, Undock, DockTo and DockToMainWindow as its
        /// ways to move the window.
        /// </summary>
        ToolWindowStateContract State { get; }
        void Activate();
        void Activate(bool setFocus);
        void AutoHide();
        void Close();
        void DockTo(Guid dockTargetId, ToolWindowDockPositionContract dockPosition);
        void DockToMainWindow(ToolWindowDockPositionContract dockPosition);
        void Undock();
    }

    [AddInContract]
    public interface IOutputWindowContract : IContract
    {
        IOutputWindowPaneContract ActivePane { get; set; }
        void ClearAllPanes();
        IOutputWindowPaneContract CreatePane(string name);
        IOutputWindowPaneContract GetPane(string name);
        void RemovePane(string name);
        void ShowPane(string name);
    }

    [AddInContract]
    public interface IOutputWindowPaneContract : IContract
    {
        string Name { get; }
        void Clear();
        void Write(string text);
        void WriteLine(string text);
    }
}
