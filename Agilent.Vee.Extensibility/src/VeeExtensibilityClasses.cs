/*
 * Defines the object model an extension sees of the host: one data class, abstract event-argument
 * bases, enumerations and interfaces. Navigation runs from IApplication through ISolution and
 * IProject to ICodeModel, which exposes global variables, libraries and the Main context.
 * ILibrary, IGlobalVariable and IVeeObject each point back to their ICodeModel, and IVeeObject and
 * IContext point to each other, so the graph can be walked in both directions. Commands are
 * registered in ICommandCollection and placed on command bars, context menus and popup or expander
 * buttons through ICommandLink entries, while tool windows are created and looked up by Guid
 * through IWindowManager. Every event here uses one of the abstract EventArgs types, whose single
 * getter a concrete subclass must supply.
 */
namespace Agilent.Vee.Extensibility
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing;

#region 2. Classes

#region 2.1 EvoTerminal
    /// <summary>
    /// Mutable holder for one terminal of an extensible object: a name, the .NET type the terminal
    /// requires, and its current value. The DataInputs, DataOutputs and ControlInputs lists of
    /// IExtensibleVeeObject hold instances of it.
    /// </summary>
    public class EvoTerminal
    {
        string m_name;
        Type m_requiredDataType;
        /// <summary>
        /// Stays null from construction until Value is set; the setter stores any object as given,
        /// and nothing in this class compares it with m_requiredDataType.
        /// </summary>
        Object m_vaule;

        /// <summary>
        /// Sets only the name and the required type, checking neither for null; Value starts out
        /// null.
        /// </summary>
        public EvoTerminal(string name, Type requiredDataType)
        {
            m_name = name;
            m_requiredDataType = requiredDataType;
        }

        /// <summary>
        /// Writable after construction, so a terminal can be renamed in place; nothing in this
        /// class keeps names unique within a list.
        /// </summary>
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }

        /// <summary>
        /// Holds a System.Type, unlike ITerminal.RequiredType, which uses the DataType enumeration;
        /// no mapping between the two is defined here.
        /// </summary>
        public Type RequiredDataType
        {
            get
            {
                return m_requiredDataType;
            }
            set
            {
                m_requiredDataType = value;
            }
        }

        public Object Value
        {
            get
            {
                return m_vaule;
            }
            set
            {
                m_vaule = value;
            }
        }
    }
#endregion

#endregion

#region 3. EventArgs
    /// <summary>
    /// Each event-argument base here is abstract, with one abstract getter and no constructor
    /// arguments, so whoever raises the event must derive a concrete subclass that supplies the
    /// value.
    /// </summary>
    public abstract class ExecutionModeEventArgs : EventArgs
    {
        public abstract ExecutionMode ExecutionMode
        {
            get;
        }
    }

    public abstract class LibraryEventArgs : EventArgs
    {
        public abstract ILibrary Library
        {
            get;
        }
    }

    public abstract class SolutionEventArgs : EventArgs
    {
        public abstract ISolution Solution
        {
            get;
        }
    }

    /// <summary>
    /// Derives from CancelEventArgs rather than EventArgs, so handlers of
    /// IWindowManager.ToolWindowClosing get a writable Cancel flag along with the window's Guid.
    /// </summary>
    public abstract class ToolWindowCancelEventArgs : CancelEventArgs
    {
        public abstract Guid ToolWindowId
        {
            get;
        }
    }

    /// <summary>
    /// Carries only the tool window's Guid; the window itself can be fetched from
    /// IToolWindowCollection with that Guid.
    /// </summary>
    public abstract class ToolWindowEventArgs : EventArgs
    {
        public abstract Guid ToolWindowId
        {
            get;
        }
    }

    public abstract class UserFunctionEventArgs : EventArgs
    {
        public abstract IUserFunction UserFunction
        {
            get;
        }
    }

    /// <summary>
    /// Shared by the global, context and library variable added and deleted events, so a handler
    /// gets the base IVariable and uses Scope or a type test to tell which kind it is.
    /// </summary>
    public abstract class VariableEventArgs : EventArgs
    {
        public abstract IVariable Variable
        {
            get;
        }
    } 

    /// <summary>
    /// Used both by VeeObjectAdded and VeeObjectDeleted on IContext and by VeeObjectTitleChanged on
    /// IVeeObject.
    /// </summary>
    public abstract class VeeObjectEventArgs : EventArgs
    {
        public abstract IVeeObject VeeObject
        {
            get;
        }
    }
#endregion

#region 4. Enumerations

#region 4.1 DataType
    /// <summary>
    /// Numbers are explicit and grouped in tens or hundreds with gaps, and Real64 is 21 while
    /// Real32 is 22, so declaration order is not numeric order. VariableType repeats every name and
    /// number, so a cast through the integer value keeps the member: (VariableType)DataType.Real64
    /// is VariableType.Real64, both 21.
    /// </summary>
    public enum DataType 
    {
        /// <summary>
        /// Zero, so default(DataType) and an uninitialised field of this type read as Any.
        /// </summary>
        Any=0, 
        Text=1, 
        Enum=2,

        UInt8=10,
        Boolean=11,
        UInt16=13,
        Int16=14,
        Int32=15,    
        Int64=16,
        
        Real32=22,
        Real64=21,
        
        Complex=31,
        PComplex=33,
        Coord=40,
        
        Waveform=50,
        Spectrum=51,
        
        Record=60, 
        
        ID=100,

        Object=200,
        Library=201,
        Variant=202,

        VDC=997,
        DTVEEdata = 998,
        NIL=999
    }
#endregion

#region 4.2 ExecutionMode
    /// <summary>
    /// No explicit values, so members take 0 through 6 in declaration order: Vee3 is 0 and Vee9 is
    /// 6. Inserting a member renumbers every later one, which matters wherever these numbers are
    /// stored or compared.
    /// </summary>
    public enum ExecutionMode
    {
        Vee3,
        Vee4,
        Vee5,
        Vee6And7,
        Vee8,
        Vee85,
        Vee9
    }
#endregion

#region 4.3 ProductEdition
    /// <summary>
    /// Implicit values 0 to 3, so VeePro is the default value.
    /// </summary>
    public enum ProductEdition
    {
        VeePro,
        VeeRun,
        VeeExpress,
        VeeStudent
    }
#endregion

#region 4.4 TerminalType
    /// <summary>
    /// Returned by ITerminal.TerminalType; implicit values 0 to 3 in declaration order.
    /// </summary>
    public enum TerminalType
    {
        DataTerminal,
        ControlTerminal,
        TriggerTerminal,
        ExecutionTerminal
    }
#endregion

#region 4.5 ToolbarPosition
    /// <summary>
    /// Taken by ICommandBar.DockTo; Floating is 0 and therefore the default value.
    /// </summary>
    public enum ToolBarDockPosition
    {
        Floating,
        Top,
        Left,
        Bottom,
        Right
    }
#endregion

#region 4.6 ToolWindowDockPosition
    /// <summary>
    /// Taken by IToolWindow.DockTo and DockToMainWindow; None is 0 and therefore the default value.
    /// </summary>
    public enum ToolWindowDockPosition
    {
        None,            // Not in a tab group
        Attach,          // Add as additional tab in a tab group
        LeftInner,       // Tab region positioned is far left inner
        TopInner,        // Tab region is positioned at top and inner
        RightInner,      // Tab region is positioned at far right inner 
        BottomInner,     // Tab region is positioned at bottom inner
        LeftOuter,       // Tab region is positioned at left outer
        TopOuter,        // Tab region is positioned at top and outer
        RightOuter,      // Tab region is positioned at far right and outer
        BottomOuter      // Tab region is positioned at bottom outer
    };
#endregion

#region 4.7 ToolWindowState
    /// <summary>
    /// IToolWindow exposes State without a setter, so an extension can read this value but not
    /// assign it directly.
    /// </summary>
    public enum ToolWindowState
    {
        AutoHide,
        DockableInsideHost,
        DockableOutsideHost,
        Floating,
        TabbedDocument
    };
#endregion

#region 4.8 VariableScope
    /// <summary>
    /// Numbered from 1, so default(VariableScope), which is 0, matches no named member, and a
    /// switch over Scope has no case for it.
    /// </summary>
    public enum VariableScope
    {
        LocalToContext = 1,
        LocalToLibrary = 2,
        Global = 3
    }
#endregion

#region 4.8 VariableType
    /// <summary>
    /// Returned by IVariable.Type; member for member it has the same names and numbers as DataType.
    /// </summary>
    public enum VariableType
    {
        Any=0, 
        Text=1, 
        Enum=2,

        UInt8=10,
        Boolean=11,
        UInt16=13,
        Int16=14,
        Int32=15,    
        Int64=16,
        
        Real32=22,
        Real64=21,
        
        Complex=31,
        PComplex=33,
        Coord=40,
        
        Waveform=50,
        Spectrum=51,
        
        Record=60, 
        
        ID=100,

        Object=200,
        Library=201,
        Variant=202,

        VDC=997,
        DTVEEdata=998,
        NIL=999
    };
#endregion

#endregion 

#region 5. Interfaces

#region 5.1 IApplication
    /// <summary>
    /// Root of the host model handed to IVeeExtensibility.OnConnection. Only SolutionOpened carries
    /// SolutionEventArgs; the other three solution events use plain EventArgs, so their handlers
    /// read Solution from this interface instead.
    /// </summary>
    public interface IApplication
    {
        string InstallationDirectory
        {
            get;
        }

        string Version
        {
            get;
        }

        ProductEdition ProductEdition
        {
            get;
        }

        ISolution Solution
        {
            get;
        }

        ICommandCollection Commands
        {
            get;
        }

        ICommandBarCollection CommandBars
        {
            get;
        }

        IWindowManager WindowManager
        {
            get;
        }

        IOutputWindow OutputWindow
        {
            get;
        }

        event EventHandler SolutionOpening;
        event EventHandler<SolutionEventArgs> SolutionOpened;
        event EventHandler SolutionClosing;
        event EventHandler SolutionClosed;
    }
#endregion

#region 5.2 ICodeModel
    /// <summary>
    /// Per-project view of code: global variables, imported libraries, the local user-function
    /// library and the Main context. Library events carry LibraryEventArgs and variable events
    /// carry VariableEventArgs.
    /// </summary>
    public interface ICodeModel
    {
        IList<IGlobalVariable> GlobalVariables
        {
            get;
        }

        IList<ILibrary> ImportedLibraries
        {
            get;
        }

        IUserFunctionLibrary LocalUserFunctionLibrary
        {
            get;
        }

        IMainUserObject Main
        {
            get;
        }

        IProject Project
        {
            get;
        }

        event EventHandler<VariableEventArgs> GlobalVariableAdded;
        event EventHandler<VariableEventArgs> GlobalVariableDeleted;
        event EventHandler<LibraryEventArgs> LibraryDeleted;
        event EventHandler<LibraryEventArgs> LibraryLoaded;
    }
#endregion

#region 5.3 ICommand
    /// <summary>
    /// Inherits INotifyPropertyChanged, so listeners can subscribe to PropertyChanged on any
    /// command.
    /// </summary>
    public interface ICommand : INotifyPropertyChanged
    {
        string Category
        {
            get;
        }

        string Name
        {
            get;
        }

        /// <summary>
        /// The key taken by ICommandCollection's string indexer, Contains, IndexOf, Remove and
        /// RaiseCommand, and by the string lookups of ICommandLinkCollection.
        /// </summary>
        string FullName
        {
            get;
        }

        string Caption
        {
            get;
            set;
        }

        string ToolTipText
        {
            get;
            set;
        }

        bool ToolTipEnabled
        {
            get;
            set;
        }

        bool Enabled
        {
            get;
            set;
        }

        Image Image
        {
            get;
            set;
        }

        /// <summary>
        /// A System.Windows.Forms.Keys value, which can combine a key code with modifier flags, for
        /// example Keys.Control | Keys.S.
        /// </summary>
        Keys KeyBinding
        {
            get;
            set;
        }

        /// <summary>
        /// UpdatingState's handlers receive CancelEventArgs with a Cancel flag, while
        /// UpdatedState's receive plain EventArgs.
        /// </summary>
        event CancelEventHandler UpdatingState;
        event EventHandler UpdatedState;

        void UpdateState();
    }
#endregion

#region 5.4 ICommandBar
    /// <summary>
    /// A toolbar, created, looked up and removed by name through ICommandBarCollection; its
    /// contents are ICommandLink entries that each refer to an ICommand.
    /// </summary>
    public interface ICommandBar
    {
        ICommandLinkCollection CommandLinks
        {
            get;
        }

        bool HasOptionsButton
        {
            get;
            set;
        }

        string Name
        {
            get;
        }
        string Text
        {
            get;
            set;
        }
        bool Visible
        {
            get;
            set;
        }

        void DockTo(ToolBarDockPosition dockPosition, int dockedRow, int dockedColumn, bool requiresNewRow);
        void UpdateLayout();
    }
#endregion
    
#region 5.6 ICommandBarCollection
    public interface ICommandBarCollection : System.Collections.Generic.IEnumerable<ICommandBar>
    {
        ICommandBar this[string index] { get; }

        ICommandBar AddToolBar(string name);
        ICommandBar RemoveToolBar(string name);
    }
#endregion

#region 5.7 ICommandButton
    /// <summary>
    /// Adds check state to ICommand, plus a cancelable Executing event alongside a plain Executed
    /// event; the checkable flag can also be set at creation through the AddButtonCommand
    /// overloads.
    /// </summary>
    public interface ICommandButton : ICommand
    {
        bool Checkable
        {
            get;
            set;
        }

        bool Checked
        {
            get;
            set;
        }

        event CancelEventHandler Executing;
        event EventHandler Executed;

        void Execute();
    }
#endregion

#region 5.8 ICommandCollection
    /// <summary>
    /// Registry of commands, looked up by position or by full name. The AddButtonCommand overloads
    /// differ only in an optional checkable flag and optional handler arguments; the overload
    /// taking an ICommandButton registers a button built elsewhere and returns nothing.
    /// RaiseCommand accepts either the full name or the command object.
    /// </summary>
    public interface ICommandCollection : System.Collections.Generic.IEnumerable<ICommand>
    {
        int Count
        {
            get;
        }

        ICommand this[int index]
        {
            get;
        }

        ICommand this[string fullName]
        {
            get;
        }

        bool Contains(string commandFullName);
        int IndexOf(string commandFullName);
        void Remove(ICommand command);
        void Remove(string commandFullName);
        void RemoveAt(int index);

        ICommandPopupButton AddPopupButtonCommand(string category, string name, string caption);
        ICommandPopupButton AddPopupButtonCommand(string category, string name, string caption, EventHandler updatedHandler);

        ICommandExpanderButton AddExpanderButtonCommand(string category, string name, string caption);
        ICommandExpanderButton AddExpanderButtonCommand(string category, string name, string caption, EventHandler updatedHandler);

        void AddButtonCommand(ICommandButton buttonCommand);
        ICommandButton AddButtonCommand(string category, string name, string caption);
        ICommandButton AddButtonCommand(string category, string name, string caption, EventHandler executedHandler);
        ICommandButton AddButtonCommand(string category, string name, string caption, bool checkable);
        ICommandButton AddButtonCommand(string category, string name, string caption, bool checkable, EventHandler executedHandler);
        ICommandButton AddButtonCommand(string category, string name, string caption, bool checkable, EventHandler executedHandler, EventHandler updatedHandler);

        void RaiseCommand(string fullName);
        void RaiseCommand(ICommand command);
    }
#endregion

#region 5.9 ICommandExpanderButton
    /// <summary>
    /// Owns its own link collection, so an expander button holds further command links.
    /// </summary>
    public interface ICommandExpanderButton : ICommand
    {
        ICommandLinkCollection CommandLinks
        {
            get;
        }
    }
#endregion

#region 5.10 ICommandLink
    /// <summary>
    /// One placement of a command in a bar, menu or button list. Visible and BeginGroup are set per
    /// placement, while Command is read-only, so a link cannot be repointed at another command.
    /// </summary>
    public interface ICommandLink
    {
        bool Visible
        {
            get;
            set;
        }

        bool BeginGroup
        {
            get;
            set;
        }

        ICommand Command
        {
            get;
        }
    }
#endregion

#region 5.11 ICommandLinkCollection
    /// <summary>
    /// The Add methods append, and the Insert methods place the link at index. Each typed variant
    /// takes the matching command interface and returns the matching link interface.
    /// </summary>
    public interface ICommandLinkCollection : System.Collections.Generic.IEnumerable<ICommandLink>
    {
        int Count
        {
            get;
        }

        ICommandLink this[int index]
        {
            get;
        }

        ICommandLink this[string commandFullName]
        {
            get;
        }

        bool Contains(string commandFullName);
        int IndexOf(string commandFullName);

        void Remove(ICommandLink commandLink);
        void Remove(string commandFullName);
        void RemoveAt(int index);
    
        ICommandLink AddCommandLink(ICommand command);
        ICommandLinkButton AddButtonCommandLink(ICommandButton buttonCommand);
        ICommandLinkPopupButton AddPopupButtonCommandLink(ICommandPopupButton popupButtonCommand);
        ICommandLinkExpanderButton AddExpanderButtonCommandLink(ICommandExpanderButton expanderButtonCommand);

        ICommandLink InsertCommandLink(int index, ICommand command);
        ICommandLinkButton InsertButtonCommandLink(int index, ICommandButton buttonCommand);
        ICommandLinkPopupButton InsertPopupButtonCommandLink(int index, ICommandPopupButton popupButtonCommand);
        ICommandLinkExpanderButton InsertExpanderButtonCommandLink(int index, ICommandExpanderButton expanderButtonCommand);
    }
#endregion

#region 5.12 ICommandLinkPopupButton
    /// <summary>
    /// Popup button links carry a nested link collection, so the items under a popup button are
    /// managed through this link rather than through the command.
    /// </summary>
    public interface ICommandLinkPopupButton : ICommandLink
    {
        ICommandLinkCollection CommandLinks
        {
            get;
        }
    }
#endregion

#region 5.13 IConnection
    /// <summary>
    /// A wire from a start terminal to an end terminal; each terminal exposes HostVeeObject, so a
    /// connection leads to the objects at both ends.
    /// </summary>
    public interface IConnection
    {
        ITerminal StartTerminal
        {
            get;
        }

        ITerminal EndTerminal
        {
            get;
        }
    }
#endregion

#region 5.14 IConnections
    /// <summary>
    /// Enumerates a context's connections; GetStartTerminal and GetEndTerminals are read-only
    /// properties giving one start terminal and a list of end terminals.
    /// </summary>
    public interface IConnections : System.Collections.Generic.IEnumerable<IConnection>
    {
        IList<ITerminal> GetEndTerminals
        {
            get;
        }

        ITerminal GetStartTerminal
        {
            get;
        }
    }
#endregion

#region 5.15 IContext
    /// <summary>
    /// A container of objects, context variables and connections that is itself an IVeeObject.
    /// Because IVeeObject.Context returns an IContext, contexts nest inside one another.
    /// </summary>
    public interface IContext : IVeeObject
    {
        IContextWindow ContextWindow
        {
            get;
        }
        
        bool IsSecured
        {
            get;
        }

        IList<IVeeObject> VeeObjects
        {
            get;
        }

        IList<IContextVariable> ContextVariables
        {
            get;
        }

        IConnections Connections
        {
            get;
        }

        event EventHandler<VeeObjectEventArgs> VeeObjectAdded;
        event EventHandler<VeeObjectEventArgs> VeeObjectDeleted;
        event EventHandler<VariableEventArgs> ContextVariableAdded;
        event EventHandler<VariableEventArgs> ContextVariableDeleted;
    }
#endregion

#region 5.16 IContextMenu
    /// <summary>
    /// Holds command links as ICommandBar does, and displays them on demand through Show with an
    /// owner Control and a Point.
    /// </summary>
    public interface IContextMenu
    {
        string Name
        {
            get;
        }

        ICommandLinkCollection CommandLinks
        {
            get;
        }
        
        void Show(Control ownerControl, Point location);
    }
#endregion
 
#region 5.17 IContextVariable
    /// <summary>
    /// Variable owned by one context, as ILibraryVariable is owned by a library and IGlobalVariable
    /// by a code model.
    /// </summary>
    public interface IContextVariable : IVariable
    {
        IContext Context
        {
            get;
        }
    }
#endregion

#region 5.19 IFunction
    /// <summary>
    /// The three Is flags mirror the three library kinds on ILibrary; IRemoteFunction and
    /// IUserFunction extend this interface.
    /// </summary>
    public interface IFunction
    {
        ILibrary Library
        {
            get;
        }

        bool IsUserFunction
        {
            get;
        }

        bool IsCompiledFunction
        {
            get;
        }

        bool IsRemoteFunction
        {
            get;
        }

        string Name
        {
            get;
        }

        string CallingName
        {
            get;
        }

        string CallingNameWithInputParameters
        {
            get;
        }
    }
#endregion

#region 5.20 IGlobalVariable
    public interface IGlobalVariable : IVariable
    {
        ICodeModel CodeModel
        {
            get;
        }

        bool IsDeclared
        {
            get;
        }
    }
#endregion

#region 5.21 ILibrary
    /// <summary>
    /// IUserFunctionLibrary extends this interface with library variables and add and delete
    /// events.
    /// </summary>
    public interface ILibrary
    {
        ICodeModel CodeModel
        {
            get;
        }

        string Name
        {
            get;
        }

        string FileName
        {
            get;
        }

        bool IsUserFunctionLibrary
        {
            get;
        }

        bool IsCompiledFunctionLibrary
        {
            get;
        }

        bool IsRemoteFunctionLibrary
        {
            get;
        }

        IList<IFunction> Functions
        {
            get;
        }
    }
#endregion

#region 5.22 ILibraryVariable
    public interface ILibraryVariable : IVariable
    {
        IUserFunctionLibrary Library
        {
            get;
        }
    }
#endregion

#region 5.23 IOutputWindow
    /// <summary>
    /// Panes are named: CreatePane, GetPane, ShowPane and RemovePane each take the name, and
    /// ActivePane can be both read and assigned.
    /// </summary>
    public interface IOutputWindow
    {
        IOutputWindowPane ActivePane
        {
            get;
            set;
        }

        IOutputWindowPane CreatePane(string name);
        IOutputWindowPane GetPane(string name);
        void ShowPane(string name);
        void RemovePane(string name);
        void ClearAllPanes();
    }
#endregion

#region 5.24 IOutputWindowPane
    public interface IOutputWindowPane
    {
        string Name
        {
            get;
        }

        void Clear();
        void Write(string text);
        void WriteLine(string text);
    }
#endregion

#region 5.25 IProject
    /// <summary>
    /// Ties a solution to one code model. ExecutionMode is settable, and ExecutionModeChanged
    /// passes an ExecutionMode in its args.
    /// </summary>
    public interface IProject
    {
        ICodeModel CodeModel
        {
            get;
        }

        ExecutionMode ExecutionMode
        {
            get;
            set;
        }

        ISolution Solution
        {
            get;
        }

        event EventHandler<ExecutionModeEventArgs> ExecutionModeChanged;

        string GetExecutionModeName();
        void Merge(string fileName);
        void MergeLibrary(string fileName);
    }
#endregion

#region 5.26 IRemoteFunction
    public interface IRemoteFunction : IFunction
    {
        string Description
        {
            get;
        }
    }
#endregion

#region 5.27 ISolution
    /// <summary>
    /// Entirely read-only, including Modified, so an extension can inspect a solution but cannot
    /// change it through this interface.
    /// </summary>
    public interface ISolution
    {
        bool Modified
        {
            get;
        }

        string Name
        {
            get;
        }

        IList<IProject> Projects
        {
            get;
        }

        IProject StartupProject
        {
            get;
        }
    }
#endregion

#region 5.28 ITerminal
    /// <summary>
    /// Read-only terminal on a host object, typed by the DataType enumeration, whereas EvoTerminal
    /// uses System.Type.
    /// </summary>
    public interface ITerminal
    {
        TerminalType TerminalType
        {
            get;
        }

        DataType RequiredType
        {
            get;
        }

        bool Optional
        {
            get;
        }

        IVeeObject HostVeeObject
        {
            get;
        }
    }
#endregion

#region 5.29 IToolWindow
    /// <summary>
    /// Identified by a Guid that IToolWindowCollection indexes and that DockTo takes as its target;
    /// ChildControl holds the WinForms content and can be replaced.
    /// </summary>
    public interface IToolWindow
    {
        string Caption
        {
            get;
            set;
        }

        Guid Id
        {
            get;
        }

        Point FloatingLocation
        {
            get;
            set;
        }

        Size FloatingSize
        {
            get;
            set;
        }

        Image Image
        {
            get;
            set;
        }

        ToolWindowState State
        {
            get;
        }

        Control ChildControl
        {
            get;
            set;
        }

        bool Active
        {
            get;
        }

        void Activate();
        void Activate(bool setFocus);
        void AutoHide();
        void Close();
        void DockTo(Guid dockTargetId, ToolWindowDockPosition dockPosition);
        void DockToMainWindow(ToolWindowDockPosition dockPosition);
        void Undock();
    }
#endregion

#region 5.30 IToolWindowCollection
    /// <summary>
    /// Has no add method: windows come from IWindowManager.CreateToolWindow, and this collection
    /// only offers lookup and removal, by Guid or by instance.
    /// </summary>
    public interface IToolWindowCollection : System.Collections.Generic.IEnumerable<IToolWindow>
    {
        IToolWindow this[Guid toolWindowId]
        {
            get;
        }

        IToolWindow RemoveToolWindow(IToolWindow toolWindow);
        IToolWindow RemoveToolWindow(Guid toolWindowId);
        bool Contains(Guid toolWindowId);
        bool Contains(IToolWindow toolWindow);
    }
#endregion

#region 5.31 IUserFunction
    /// <summary>
    /// Both a function and a context, so a user function has its own objects, variables and
    /// connections.
    /// </summary>
    public interface IUserFunction : IFunction, IContext
    {
        bool IsPrivate
        {
            get;
        }

        bool IsImported
        {
            get;
        }
    }
#endregion

#region 5.32 IUserFunctionLibrary
    public interface IUserFunctionLibrary : ILibrary
    {
        bool IsImported
        {
            get;
        }
        
        bool IsSecured
        {
            get;
        }

        IList<ILibraryVariable> LibraryVariables
        {
            get;
        }

        event EventHandler<UserFunctionEventArgs> UserFunctionAdded;
        event EventHandler<UserFunctionEventArgs> UserFunctionDeleted;
        event EventHandler<VariableEventArgs> LibraryVariableAdded;
        event EventHandler<VariableEventArgs> LibraryVariableDeleted;
    }
#endregion

#region 5.33 IVariable
    public interface IVariable
    {
        int Dimension
        {
            get;
        }

        string Name
        {
            get;
        }

        VariableScope Scope
        {
            get;
        }

        VariableType Type
        {
            get;
        }

        void ViewVariable();
    }
#endregion

#region 5.34 IVeeObject
    public interface IVeeObject
    {
        string Id
        {
            get;
        }

        ICodeModel CodeModel
        {
            get;
        }

        string Title
        {
            get;
        }

        string FullName
        {
            get;
        }

        string DeviceName
        {
            get;
        }

        IContext Context
        {
            get;
        }

        string Description
        {
            get;
        }

        event EventHandler<VeeObjectEventArgs> VeeObjectTitleChanged;

        void MakeVisible();
    }
#endregion

#region 5.35 IVeeView
    /// <summary>
    /// Model gives the IVeeObject behind the view; IContextWindow is the only view type declared
    /// here.
    /// </summary>
    public interface IVeeView
    {
        IVeeObject Model
        {
            get;
        }

        string FullName
        {
            get;
        }
    }
#endregion

#region 5.36 IWindowManager
    /// <summary>
    /// CreateToolWindow takes the Guid that ToolWindows is indexed by and that each tool window
    /// event carries; ToolWindowClosing is the only event here whose args can be cancelled.
    /// </summary>
    public interface IWindowManager
    {
        Form MainWindow
        {
            get;
        }

        IToolWindowCollection ToolWindows
        {
            get;
        }

        event EventHandler<ToolWindowEventArgs> ToolWindowInitializing;
        event EventHandler<ToolWindowEventArgs> ToolWindowActivated;
        event EventHandler<ToolWindowEventArgs> ToolWindowActivating;
        event EventHandler<ToolWindowCancelEventArgs> ToolWindowClosing;
        event EventHandler<ToolWindowEventArgs> ToolWindowClosed;
        event EventHandler ToolWindowLayoutInitialized;

        IToolWindow CreateToolWindow(Guid id, Control childControl, string caption, Image image);
    }
#endregion

#region 5.37 IMainUserObject
    /// <summary>
    /// Adds no members to IContext; only the type separates Main from other contexts.
    /// </summary>
    public interface IMainUserObject : IContext
    {
    }
#endregion

#region 5.38 IContextWindow
    public interface IContextWindow : IVeeView
    {
    }
#endregion

#region 5.39 ICommandPopupButton
    /// <summary>
    /// Adds no members to ICommand; the nested items of a popup button live on its
    /// ICommandLinkPopupButton link.
    /// </summary>
    public interface ICommandPopupButton : ICommand
    {
    }
#endregion

#region 5.40 ICommandLinkButton
    public interface ICommandLinkButton : ICommandLink
    {
    }
#endregion

#region 5.41 ICommandLinkExpanderButton
    /// <summary>
    /// Adds no members, unlike ICommandLinkPopupButton; an expander's nested links sit on
    /// ICommandExpanderButton itself.
    /// </summary>
    public interface ICommandLinkExpanderButton : ICommandLink
    {
    }
#endregion
 
#endregion 
}
