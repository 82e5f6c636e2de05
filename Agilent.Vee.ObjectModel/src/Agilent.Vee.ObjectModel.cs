/*
 * Declares the public object model that add-ins program against, made of interfaces, enums, plain
 * event-argument classes and one exception type. Navigation starts at IApplication, which reaches
 * the solution, command system, windows and output panes; ISolution leads to IProject, then
 * ICodeModel, then libraries, functions, contexts, objects, terminals and variables, and most
 * children point back to their parent. Changes are reported through events whose argument classes
 * store one value given at construction. The interfaces hold no shared state and enforce no call
 * order, so every behavior depends on the implementing classes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.Serialization;

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // GlobalVariableEventArgs.cs
    public class GlobalVariableEventArgs : System.EventArgs
    {
        /// <summary>
        /// Set only by the constructor and never reassigned, so the flag stays fixed for the life
        /// of the arguments object.
        /// </summary>
        private bool m_isDeclared;
        
        public GlobalVariableEventArgs(bool isDeclared)
        {
            this.m_isDeclared = isDeclared;
        }

        /// <summary>
        /// Virtual so a derived arguments class can override it; the base version returns the flag
        /// passed to the constructor.
        /// </summary>
        public virtual bool IsDeclared
        {
            get { return m_isDeclared; }
        }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IApplication.cs
    public interface IApplication
    {
        /// <summary>
        /// The root of the object graph: Solution, Commands, CommandBars, WindowManager and
        /// OutputWindow are all get-only, so callers can reach these objects through this interface
        /// but cannot replace them.
        /// </summary>
        string InstallationDirectory { get; }
        string Version { get; }
        ProductEdition ProductEdition { get; }
        ISolution Solution { get; }
        ICommandCollection Commands { get; }
        ICommandBarCollection CommandBars { get; }
        IWindowManager WindowManager { get; }
        IOutputWindow OutputWindow { get; }

        /// <summary>
        /// Of the four solution lifecycle events, only SolutionOpened carries the ISolution, in
        /// SolutionEventArgs; handlers of the three plain EventHandler events must read the
        /// Solution property themselves.
        /// </summary>
        event System.EventHandler SolutionOpening;
        event System.EventHandler<SolutionEventArgs> SolutionOpened;
        event System.EventHandler SolutionClosing;
        event System.EventHandler SolutionClosed;
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IBreakpoint.cs
    public interface IBreakpoint
    {
        /// <summary>
        /// Target and RunCount are get-only, so a caller can configure a breakpoint through the
        /// other properties but cannot retarget it or reset its count.
        /// </summary>
        int Target { get; }
        /// <summary>
        /// GotExpression and Expression form a flag and value pair, as do GotPrintMessage and
        /// PrintMessage below; nothing in the interface couples the flag to the value, so callers
        /// set both.
        /// </summary>
        bool GotExpression { get; set; }
        string Expression { get; set; }
        /// <summary>
        /// HitCountType takes a HitCountOption and is read together with HitCount; for BreakAlways,
        /// the zero value, the count has no role in the option's name.
        /// </summary>
        HitCountOption HitCountType { get; set; }
        int HitCount { get; set; }
        int RunCount { get; }
        bool GotPrintMessage { get; set; }
        string PrintMessage { get; set; }
        /// <summary>
        /// A plain writable flag with no paired event; IDebugger.ChangeCondition and its
        /// ConditionChange event are the declared path for reporting edits to a breakpoint.
        /// </summary>
        bool ContinueRun { get; set; }      
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ICodeModel.cs
    public interface ICodeModel
    {
        /// <summary>
        /// Project points back to the owning IProject, whose CodeModel property points here, so
        /// either side can be reached from the other.
        /// </summary>
        IProject Project { get; }
        IMainUserObject Main { get; }
        /// <summary>
        /// LocalUserFunctionLibrary is typed as IUserFunctionLibrary, which extends ILibrary, so it
        /// exposes library variables and user-function events as well.
        /// </summary>
        IUserFunctionLibrary LocalUserFunctionLibrary { get; }
        
        /// <summary>
        /// Global variables and imported libraries are exposed as IList; additions and removals are
        /// announced through the Added/Deleted and Loaded/Deleted events declared below.
        /// </summary>
        IList<IGlobalVariable> GlobalVariables {get; }
        IList<ILibrary> ImportedLibraries { get; }

        /// <summary>
        /// Both library events carry LibraryEventArgs, which holds the affected ILibrary, including
        /// a null if the raiser passes one.
        /// </summary>
        event EventHandler<LibraryEventArgs> LibraryLoaded;
        event EventHandler<LibraryEventArgs> LibraryDeleted;

        /// <summary>
        /// VariableEventArgs holds the base IVariable, so a handler that needs IsDeclared or
        /// CodeModel must cast to IGlobalVariable.
        /// </summary>
        event EventHandler<VariableEventArgs> GlobalVariableAdded;
        event EventHandler<VariableEventArgs> GlobalVariableDeleted;
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IColorCodingSettings.cs
    public interface IColorCodingSettings
    {
        /// <summary>
        /// Colors travel as separate int red, green and blue components together with an int color
        /// index, not as a Color value, so callers split a Color into Color.R, Color.G and Color.B
        /// before calling.
        /// </summary>
        void Import();
        void Export();
        bool Change();
        /// <summary>
        /// IsCCTreeViewInitialized and SetInitialized form a get/set pair for one flag, expressed
        /// as methods rather than as a property.
        /// </summary>
        bool IsCCTreeViewInitialized();
        void SetInitialized(bool bInit);
        void Reset();
        /// <summary>
        /// AddNode links each named node to a parentName, so a parent added first can be referred
        /// to by its children.
        /// </summary>
        void AddNode(string name, string parentName, string colorName, int cIndex, int r, int g, int b);
        void SetSelectedColor(string name, int index, int r, int g, int b);
        void SetDeviceColor(string name, string colorName, int index, int r, int g, int b);
        /// <summary>
        /// Read changes by count then index: call GetChangedCount, then for ndx from 0 to count
        /// minus 1 read GetChangedDeviceNameAt and GetChangedDeviceColorIndexAt with the same ndx;
        /// with a count of 2, valid ndx values are 0 and 1.
        /// </summary>
        int GetChangedCount();
        string GetChangedDeviceNameAt(int ndx);
        int GetChangedDeviceColorIndexAt(int ndx);
        void WriteColorCoding(string deviceName, string colorValue);
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ICommand.cs
    public interface ICommand : INotifyPropertyChanged
    {
        /// <summary>
        /// Because ICommand extends INotifyPropertyChanged, each command exposes a PropertyChanged
        /// event for bindings; Category, Name and FullName are get-only identity, while Caption,
        /// ToolTipText, Enabled, Image and KeyBinding can be written.
        /// </summary>
        string Category { get; }
        string Name { get; }
        string FullName { get; }
        string Caption { get; set; }
        string ToolTipText { get; set; }
        bool ToolTipEnabled { get; set; }
        bool Enabled { get; set; }
        Image Image { get; set; }
        /// <summary>
        /// KeyBinding uses the WinForms Keys flags enum, so a modifier and a key combine with a
        /// bitwise or, for example Keys.Control | Keys.S.
        /// </summary>
        Keys KeyBinding { get; set; }

        /// <summary>
        /// UpdateState pairs with UpdatingState, a CancelEventHandler whose CancelEventArgs.Cancel
        /// flag handlers can set, and UpdatedState, a plain EventHandler.
        /// </summary>
        void UpdateState();

        event CancelEventHandler UpdatingState;
        event EventHandler UpdatedState;
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ICommandBar.cs
    public interface ICommandBar
    {
        // Properties
        string Name { get; }
        /// <summary>
        /// CommandLinks is the ordered list of links shown on the bar; UpdateLayout, declared as a
        /// method among the properties, is called after editing that list or the visibility flags.
        /// </summary>
        ICommandLinkCollection CommandLinks { get; }
        void UpdateLayout();
        string Text { get; set; }
        bool HasOptionsButton { get; set; }
        bool Visible { get; set; }

        // Methods
        void DockTo(ToolBarDockPosition dockPosition, int dockedRow, int dockedColumn, bool requiresNewRow);
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ICommandBarCollection.cs
    public interface ICommandBarCollection : IEnumerable<ICommandBar>
    {
        // Indexer (strongly-typed)
        ICommandBar this[string index] { get; }

        // Methods
        ICommandBar AddToolBar(string name);
        /// <summary>
        /// RemoveToolBar returns an ICommandBar, the same type that AddToolBar returns, and both
        /// take the bar's name, which also serves as the key of the string indexer.
        /// </summary>
        ICommandBar RemoveToolBar(string name);
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ICommandBarManager.cs
    /// <summary>
    /// Exposes the command manager (SoftBench class) functionality to EVO developers.
    /// </summary>    
    public interface ICommandBarManager
    {
        /// <summary>
        /// Exposes the same Commands and CommandBars types as IApplication, plus ContextMenus;
        /// CustomizeEnabled is the only writable member.
        /// </summary>
        ICommandCollection Commands { get; }
        ICommandBarCollection CommandBars { get; }
        ICommandContextMenuCollection ContextMenus { get; }
        bool CustomizeEnabled { get; set; }
        /// <summary>
        /// Both overloads raise a command, one by its full-name string and one by the ICommand
        /// instance, matching the two lookup styles of ICommandCollection.
        /// </summary>
        void RaiseCommand(string fullName);
        void RaiseCommand(ICommand command);
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ICommandButton.cs
    public interface ICommandButton : ICommand, INotifyPropertyChanged
    {
        /// <summary>
        /// Repeating INotifyPropertyChanged in the base list adds nothing, since ICommand already
        /// extends it; Checkable and Checked are writable flags with no linked event.
        /// </summary>
        bool Checkable { get; set; }
        bool Checked { get; set; }
        /// <summary>
        /// Execute is bracketed by Executing, a CancelEventHandler whose handlers receive a Cancel
        /// flag, and Executed, a plain EventHandler.
        /// </summary>
        void Execute();

        event CancelEventHandler Executing;
        event EventHandler Executed;
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ICommandCollection.cs
    public interface ICommandCollection : IEnumerable<ICommand>
    {
        /// <summary>
        /// Commands are addressed by position or by full-name string: the int indexer and RemoveAt
        /// use the index, while Contains, IndexOf, the string indexer and Remove(string) take the
        /// full name.
        /// </summary>
        int Count { get; }
        bool Contains(string commandFullName);
        int IndexOf(string commandFullName);
        void Remove(ICommand command);
        void Remove(string commandFullName);
        void RemoveAt(int index);
        ICommand this[int index] { get; }
        ICommand this[string fullName] { get; }

        /// <summary>
        /// Each popup and expander factory has an overload that also accepts an EventHandler
        /// attached as the updated handler; the three-argument form takes none.
        /// </summary>
        ICommandPopupButton AddPopupButtonCommand(string category, string name, string caption);
        ICommandPopupButton AddPopupButtonCommand(string category, string name, string caption, EventHandler updatedHandler);

        ICommandExpanderButton AddExpanderButtonCommand(string category, string name, string caption);
        ICommandExpanderButton AddExpanderButtonCommand(string category, string name, string caption, EventHandler updatedHandler);

        // Public methods to handle button and button menu commands
        // Add a new button command
        void AddButtonCommand(ICommandButton buttonCommand);

        /// <summary>
        /// The factory overloads add, in steps, an executed handler, a checkable flag, and then an
        /// updated handler; all of them take category, name and caption as separate strings.
        /// </summary>
        ICommandButton AddButtonCommand(string category, string name, string caption);
        ICommandButton AddButtonCommand(string category, string name, string caption, EventHandler executedHandler);
        ICommandButton AddButtonCommand(string category, string name, string caption, bool checkable);
        ICommandButton AddButtonCommand(string category, string name, string caption, bool checkable, EventHandler executedHandler);
        ICommandButton AddButtonCommand(string category, string name, string caption, bool checkable, EventHandler executedHandler, EventHandler updatedHandler);

        // Raise
        void RaiseCommand(string fullName);
        /// <summary>
        /// Same pair of RaiseCommand overloads as ICommandBarManager, one taking the full name and
        /// one taking the ICommand.
        /// </summary>
        void RaiseCommand(ICommand command);
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ICommandContextMenuCollection.cs
    public interface ICommandContextMenuCollection : IEnumerable<IContextMenu>
    {
        // Indexer (strongly-typed)
        IContextMenu this[string name] { get; }

        // Methods
        IContextMenu AddContextMenu(string name);
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ICommandExpanderButton.cs
    public interface ICommandExpanderButton : ICommand, INotifyPropertyChanged
    {
        /// <summary>
        /// Holds its own ICommandLinkCollection, so an expander button can nest further links
        /// beneath it.
        /// </summary>
        ICommandLinkCollection CommandLinks { get; }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ICommandLink.cs
    public interface ICommandLink
    {
        /// <summary>
        /// A link wraps one get-only ICommand; Visible and BeginGroup belong to the link rather
        /// than to the command, so the same command can show different grouping wherever it is
        /// linked.
        /// </summary>
        bool Visible { get; set; }
        bool BeginGroup { get; set; }
        ICommand Command { get; }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ICommandLinkCollection.cs
    public interface ICommandLinkCollection : IEnumerable<ICommandLink>
    {
        // Properties
        int Count { get; }

        // Methods
        bool Contains(string commandFullName);
        /// <summary>
        /// Lookups by string use the full name of the linked command, not any separate link name,
        /// mirroring ICommandCollection.
        /// </summary>
        int IndexOf(string commandFullName);
        void Remove(ICommandLink commandLink);
        void Remove(string commandFullName);
        void RemoveAt(int index);

        // Indexers
        ICommandLink this[int index] { get; }
        ICommandLink this[string commandFullName] { get; }

        // Add command links
        ICommandLink AddCommandLink(ICommand command);
        /// <summary>
        /// Each typed Add variant takes the matching command interface and returns the matching
        /// link interface, so callers avoid casting the result.
        /// </summary>
        ICommandLinkButton AddButtonCommandLink(ICommandButton buttonCommand);
        ICommandLinkPopupButton AddPopupButtonCommandLink(ICommandPopupButton popupButtonCommand);
        ICommandLinkExpanderButton AddExpanderButtonCommandLink(ICommandExpanderButton expanderButtonCommand);

        // Add command link at index
        ICommandLink InsertCommandLink(int index, ICommand command);
        /// <summary>
        /// The Insert family mirrors the Add family but places the new link at the given index
        /// instead of at the end.
        /// </summary>
        ICommandLinkButton InsertButtonCommandLink(int index, ICommandButton buttonCommand);
        ICommandLinkPopupButton InsertPopupButtonCommandLink(int index, ICommandPopupButton popupButtonCommand);
        ICommandLinkExpanderButton InsertExpanderButtonCommandLink(int index, ICommandExpanderButton expanderButtonCommand);
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ICommandLinkPopupButton.cs
    public interface ICommandLinkPopupButton : ICommandLink
    {
        // Properties
        ICommandLinkCollection CommandLinks { get; }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IConnection.cs
    public interface IConnection
    {
        /// <summary>
        /// A connection is directed: it runs from StartTerminal to EndTerminal, and both are
        /// ITerminal, whose HostVeeObject identifies the owning object.
        /// </summary>
        ITerminal StartTerminal { get; }
        ITerminal EndTerminal { get; }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IConnections.cs
    public interface IConnections : IEnumerable<IConnection>
    {
        /// <summary>
        /// Despite the Get prefix these are properties: one start terminal and a list of end
        /// terminals, which together describe a fan-out from one source to several destinations.
        /// </summary>
        IList<ITerminal> GetEndTerminals{ get; }
        ITerminal GetStartTerminal { get; }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IContext.cs
    public interface IContext : IVeeObject
    {
        /// <summary>
        /// IContext extends IVeeObject, so a context is itself an object with an Id, a Title and a
        /// parent Context; IUserFunction also extends IContext, so a user function acts as a
        /// context.
        /// </summary>
        IContextWindow ContextWindow { get; }
        bool IsSecured { get; }
        
        /// <summary>
        /// Objects and context variables are exposed as IList and paired with Added/Deleted events
        /// that carry VeeObjectEventArgs and VariableEventArgs.
        /// </summary>
        IList<IVeeObject> VeeObjects { get; }
        IList<IContextVariable> ContextVariables { get; }

        IConnections Connections { get; }
        
        event EventHandler<VeeObjectEventArgs> VeeObjectAdded;
        event EventHandler<VeeObjectEventArgs> VeeObjectDeleted;

        event EventHandler<VariableEventArgs> ContextVariableAdded;
        event EventHandler<VariableEventArgs> ContextVariableDeleted;
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IContextMenu.cs
    public interface IContextMenu
    {
        /// <summary>
        /// Show takes a WinForms Control and a System.Drawing Point, tying this menu type to the
        /// WinForms UI stack.
        /// </summary>
        string Name { get; }
        ICommandLinkCollection CommandLinks { get; }
        void Show(Control ownerControl, Point location);
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IContextVariable.cs
    public interface IContextVariable : IVariable
    {
        /// <summary>
        /// Back-reference from a context variable to its owning IContext, alongside the Scope value
        /// inherited from IVariable.
        /// </summary>
        IContext Context { get; }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IDebugger.cs
    public interface IDebugger
    {
        /// <summary>
        /// DebugEnabled is get-only, while BreakpointsEnabled can be toggled by callers.
        /// </summary>
        bool DebugEnabled { get; }
        bool BreakpointsEnabled { get; set; }

        /// <summary>
        /// RunState is get-only; observers learn of changes through RunStateChanged, whose
        /// arguments carry the new RunState.
        /// </summary>
        RunState RunState { get; }

        void Run();
        void Pause();
        void Step();
        /// <summary>
        /// The parameterless Step sits next to an overload that takes StepOver, StepInto or
        /// StepOut.
        /// </summary>
        void Step(StepType stepType);
        void Stop();
        /// <summary>
        /// ChangeCondition takes an IBreakpoint and sits beside ConditionChange, whose
        /// ConditionEventArgs carries an IBreakpoint back to listeners.
        /// </summary>
        void ChangeCondition(IBreakpoint aBreakpoint);

        event EventHandler<ConditionEventArgs> ConditionChange;
        event EventHandler ToolButtonUpdatedOnRunIdle;
        event EventHandler<RunStateChangedEventArgs> RunStateChanged;
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IEvoManager.cs
    /// <summary>
    /// Interface to contain all the EVO Objects...
    /// </summary>
    public interface IEvoManager
    {
        /// <summary>
        /// Create and return an EVO Object for the specified name and assembly
        /// </summary>
        /// <param name="fullName">Name of the EVO Object</param>
        /// <param name="assemblyName">Full path name of the assembly containing the EVO</param>
        /// <returns>Reference to the EVO object if found, else returns null</returns>
        IExtensibleVeeObject CreateEvo(string fullName, string assemblyName);

        /// <summary>
        /// Get the XML configuration that has all the EVO Object settings
        /// </summary>
        /// <returns>configuration saved in an XML Document</returns>
        object GetConfigOfAllEvo();
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IExtensibleVeeObject.cs
    public interface IExtensibleVeeObject
    {
        string Title { get; }
        /// <summary>
        /// Terminal lists hold EvoTerminal instances, the abstract class declared later in this
        /// document, so implementers supply concrete derived terminals.
        /// </summary>
        IList<EvoTerminal> DataInputs { get; }
        IList<EvoTerminal> DataOutputs { get; }     // list contains DataTerminal or EvoTerminal Info
        IList<EvoTerminal> ControlInputs { get; }   // list contains ControlTerminal or EvoTerminal info
        string ErrorOutput { get; set; }
        /// <summary>
        /// PreRun, Execute and PostRun are separate methods; the interface declares no order, so
        /// the host's calling sequence decides when each runs.
        /// </summary>
        void PreRun();
        void PostRun();
        void Execute();
        /// <summary>
        /// The object state is saved as a single string: GetObjectData yields it and SetObjectData
        /// takes a string back, so both sides must agree on one format.
        /// </summary>
        void SetObjectData(string data); // string of data to be saved
        string GetObjectData();           //serialize
        void ShowHelp();
        Control GetControl(); // the custom UI of EVO                                                            

        /// <summary>
        /// Plain int sizes with no unit declared, read through get-only properties.
        /// </summary>
        int DefaultWidth { get; } // default size, used to compute size of default view mode
        int DefaultHeight { get; } // to be called when reloading the EVo

        // these notifications are needed so evo doesn't have to keep track of terminals
        void InputEvoTerminalAdded(string name);
        /// <summary>
        /// Four name-keyed callbacks that report terminals being added and removed, split by input
        /// and control.
        /// </summary>
        void InputEvoTerminalRemoved(string name);
        void ControlEvoTerminalAdded(string name);
        void ControlEvoTerminalRemoved(string name);
        /// <summary>
        /// Despite the Get prefix this method returns void and receives the IApplication as a
        /// parameter, handing the root object to the EVO.
        /// </summary>
        void GetCurrentApplication(IApplication application);

        /// <summary>
        /// ModifiedSet and TerminalChanged are plain EventHandler events with no payload.
        /// </summary>
        event EventHandler ModifiedSet;
        event EventHandler TerminalChanged;  //when in compile mode, this tells the wrapper to update the evo
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IFunction.cs
    public interface IFunction
    {
        /// <summary>
        /// The three Is... flags match the three
        /// IsUserFunctionLibrary/IsCompiledFunctionLibrary/IsRemoteFunctionLibrary flags of
        /// ILibrary, reached here through the Library back-reference.
        /// </summary>
        ILibrary Library { get; }
        bool IsUserFunction { get; }
        bool IsCompiledFunction { get; }
        bool IsRemoteFunction { get; }
        string Name { get; }
        /// <summary>
        /// CallingName and CallingNameWithInputParameters are two string forms of the function
        /// name; the second includes its input parameters.
        /// </summary>
        string CallingName { get; }
        string CallingNameWithInputParameters { get; }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IGlobalVariable.cs
    public interface IGlobalVariable : IVariable
    {
        /// <summary>
        /// Adds to IVariable a CodeModel back-reference and an IsDeclared flag, the same flag name
        /// carried by GlobalVariableEventArgs.
        /// </summary>
        ICodeModel CodeModel { get; }
        bool IsDeclared { get; }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IHttpServer.cs
    public interface IHttpServer
    {
        // Properties.
        bool Enabled { get; }
        /// <summary>
        /// PortNumber is get-only and Start takes the port as an argument, so the port is chosen at
        /// start time rather than through a setter.
        /// </summary>
        int PortNumber { get; }
        string RootDirectory { get; }
        /// <summary>
        /// ISynchronizeInvoke is the standard ComponentModel interface for running calls on another
        /// thread; a WinForms Control implements it, so assigning one lets an implementation
        /// marshal calls onto the UI thread.
        /// </summary>
        ISynchronizeInvoke SynchronizingObject { get; set; }
        /// <summary>
        /// Timeout is a double with no unit stated in the interface.
        /// </summary>
        double Timeout { get; set; }

        // Methods.
        void Start(int portNumber);
        void Stop();

        event EventHandler Started;
        event EventHandler Stopped;
        event EventHandler ErrorOccurred;
        /// <summary>
        /// Of the server events, only the two Processing events carry payloads,
        /// HttpProcessingWebRequestEventArgs and HttpProcessingViewRequestEventArgs; the rest are
        /// plain EventHandler.
        /// </summary>
        event EventHandler<HttpProcessingWebRequestEventArgs> ProcessingWebRequest;
        event EventHandler<HttpProcessingViewRequestEventArgs> ProcessingViewRequest;
        event EventHandler ProcessedViewRequest;
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IIdleProcessor.cs
    public interface IIdleProcessor
    {
        /// <summary>
        /// A single payload-free Idle event.
        /// </summary>
        event EventHandler Idle;
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ILibrary.cs
    public interface ILibrary
    {
        /// <summary>
        /// CodeModel points back to the owner, which lists this library in ImportedLibraries or as
        /// LocalUserFunctionLibrary.
        /// </summary>
        ICodeModel CodeModel { get; }
        string Name { get; }
        string FileName { get; }
        bool IsUserFunctionLibrary { get; }
        bool IsCompiledFunctionLibrary { get; }
        bool IsRemoteFunctionLibrary { get; }
        /// <summary>
        /// Each IFunction in Functions exposes a Library back-reference to its owning library.
        /// </summary>
        IList<IFunction> Functions { get; }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ILibraryVariable.cs
    public interface ILibraryVariable : IVariable
    {
        /// <summary>
        /// Narrows the owner type to IUserFunctionLibrary, so only user-function libraries own
        /// library variables.
        /// </summary>
        IUserFunctionLibrary Library { get; }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IMruControls.cs
    /// <summary>
    /// Allows customer to get the list of MRU Controls at the time a control is added to a diagram.  This is accomplished through an event handler to obejtc
    /// </summary>
    public interface IMruControls
    {
        /// <summary>
        /// Adds the control to the MRU list
        /// </summary>
        /// <param name="controlname">List of exe arguments to execute one of the control programs (like SIT32.exe or Scope.exe)</param>
        /// <param name="execArg">add add the mru control to the tree list (using the form-name label)</param>
        void Add(string controlname, string selectorName, string execArg);
        /// <summary>
        /// Overload with a second execution argument, for commands that need two.
        /// </summary>
        void Add(string controlname, string selectorName, string execArg, string execArg2); // required to support commands that have 2 arguments.

        /// <summary>
        /// Removes all entries of the MRU List, called when a new solution has been opened.
        /// </summary>
        void RemoveAll();
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IMruFiles.cs
    /// <summary>
    /// This returns a list of files that have been opened, sorted in order of most recently opened.
    /// </summary>
    public interface IMruFiles : IEnumerable<string>
    {
        /// <summary>
        /// Count of files in the list.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Indexer. Entries are sorted in order of most recently opened.
        /// </summary>
        string this[int index] { get; }

        /// <summary>
        /// Determines whether the specified filename exists in the list.
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        bool Contains(string filename);

        /// <summary>
        /// Add a new filename to the list.
        /// </summary>
        /// <param name="filename"></param>
        void Add(string filename);

        // does not affect invariableloadcounts
        void Add(string filename, bool isMerge);

        /// <summary>
        /// Remove a filename from the list.
        /// </summary>
        /// <param name="filename"></param>
        void Remove(string filename);
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IOutputWindow.cs
    public interface IOutputWindow
    {
        /// <summary>
        /// ActivePane is both readable and writable; panes are otherwise addressed by name through
        /// CreatePane, GetPane, ShowPane and RemovePane.
        /// </summary>
        IOutputWindowPane ActivePane { get; set; }

        IOutputWindowPane CreatePane(string name);
        IOutputWindowPane GetPane(string name);
        void ShowPane(string name);
        /// <summary>
        /// RemovePane is the operation that OutputWindowPaneRemovalException, an ArgumentException,
        /// belongs to.
        /// </summary>
        void RemovePane(string name);
        void ClearAllPanes();
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IOutputWindowPane.cs
    /// <summary>
    /// Allows customer to output text at any time, making it available to everyone (like the main SoftBench output pane).  This has
    /// nothing to do with an Extensible View Object, or the wrapper.
    /// </summary>
    public interface IOutputWindowPane
    {
        /// <summary>
        /// Name is get-only and is the key used by the IOutputWindow methods; Write and WriteLine
        /// are the two text methods.
        /// </summary>
        string Name { get; }
        void Clear();
        void Write(string text);
        void WriteLine(string text);
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IProject.cs
    public interface IProject
    {
        ICodeModel CodeModel { get; }
        /// <summary>
        /// ExecutionMode is writable and paired with ExecutionModeChanged, whose
        /// ExecutionModeEventArgs holds an ExecutionMode value.
        /// </summary>
        ExecutionMode ExecutionMode { get; set; }
        ISolution Solution { get; }

        /// <summary>
        /// Returns the current mode as a string for code generation, next to the enum-typed
        /// ExecutionMode property.
        /// </summary>
        string GetExecutionModeName(); // for Code Generation

        /// <summary>
        /// Both merge methods take a file name string and return nothing.
        /// </summary>
        void Merge(string fileName);
        void MergeLibrary(string fileName);

        event EventHandler<ExecutionModeEventArgs> ExecutionModeChanged;
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IRemoteFunction.cs
    public interface IRemoteFunction : IFunction
    {
        /// <summary>
        /// Adds Description to IFunction; it does not extend IVeeObject, so this Description is
        /// separate from the one on IVeeObject.
        /// </summary>
        string Description { get; }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ISolution.cs
    public interface ISolution
    {
        /// <summary>
        /// StartupProject is a single IProject beside the full Projects list; Modified is get-only.
        /// </summary>
        string Name { get; }
        bool Modified { get; }
        IList<IProject> Projects { get; }
        IProject StartupProject { get; }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IStatusBar.cs
    /// <summary>
    /// Exposes the main window status bar functionality to EVO developers.
    /// </summary>    
    public interface IStatusBar
    {
        // Property interface.
        string CurrentStatusMessage { get; }
        /// <summary>
        /// Four visibility flags and StatusMessageUpdatesEnabled are writable; CurrentStatusMessage
        /// is get-only and set through WriteStatus.
        /// </summary>
        bool ProgressBarVisible { get; set; }
        bool LocationPanelVisible { get; set; }
        bool SizePanelVisible { get; set; }
        bool StatusMessageUpdatesEnabled { get; set; }
        bool Visible { get; set; }

        // Method interface.
        void UpdateLocationPanel(int left, int top);
        void UpdateSizePanel(int width, int height);
        /// <summary>
        /// percentComplete is a plain int with no range enforced by the interface.
        /// </summary>
        void UpdateProgress(int percentComplete);
        void WriteStatus(string message);
        /// <summary>
        /// The WriteStatus overloads add, in steps, a StatusBarMessageImportance and a display time
        /// in milliseconds.
        /// </summary>
        void WriteStatus(string message, StatusBarMessageImportance importance);
        void WriteStatus(string message, StatusBarMessageImportance importance, int millisecondsToDisplay);
        /// <summary>
        /// Takes a delay in milliseconds before the message is written, where the third WriteStatus
        /// overload takes a display duration.
        /// </summary>
        void WriteStatusAfterDelay(string message, StatusBarMessageImportance importance, int millisecondsToDelay);
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ITerminal.cs
    public interface ITerminal
    {
        // Properties.
        TerminalType TerminalType { get; }
        /// <summary>
        /// RequiredType uses the custom DataType enum rather than System.Type, unlike
        /// EvoTerminal.RequiredDataType.
        /// </summary>
        DataType RequiredType { get; }
        bool Optional { get; }
        IVeeObject HostVeeObject { get; }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IToolWindow.cs
    /// <summary>
    /// Represents a tool window.
    /// </summary>    
    public interface IToolWindow
    {
        // Properties.
        string Caption { get; set; }
        /// <summary>
        /// The Guid Id is the key used by IToolWindowCollection, DockTo and the tool-window event
        /// arguments.
        /// </summary>
        Guid Id { get; }
        Point FloatingLocation { get; set; }
        Size FloatingSize { get; set; }
        Image Image { get; set; }
        /// <summary>
        /// State is get-only and changes only through AutoHide, DockTo, DockToMainWindow and
        /// Undock.
        /// </summary>
        ToolWindowState State { get; }
        Control ChildControl { get; set; }
        bool Active { get; }

        // Methods.
        void Activate();
        /// <summary>
        /// The overload adds a setFocus flag to Activate.
        /// </summary>
        void Activate(bool setFocus);
        void AutoHide();
        void Close();
        /// <summary>
        /// Docks relative to another tool window identified by its Guid, with a
        /// ToolWindowDockPosition giving the placement.
        /// </summary>
        void DockTo(Guid dockTargetId, ToolWindowDockPosition dockPosition);
        void DockToMainWindow(ToolWindowDockPosition dockPosition);
        void Undock();
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IToolWindowCollection.cs

    /// <summary>
    /// Exposes the collection of tool windows contained by IWindowManager. Represents 
    /// the set of all tool windows spawned by registered add-ins. Does not contain the  
    /// MainWindow.
    /// </summary>
    public interface IToolWindowCollection : IEnumerable<IToolWindow>
    {
        /// <summary>
        /// Windows are indexed by Guid; both RemoveToolWindow overloads return an IToolWindow.
        /// </summary>
        IToolWindow this[Guid toolWindowId] { get; }
        IToolWindow RemoveToolWindow(IToolWindow toolWindow);
        IToolWindow RemoveToolWindow(Guid toolWindowId);
        /// <summary>
        /// Contains accepts either the window instance or its Guid.
        /// </summary>
        bool Contains(IToolWindow toolWindow);
        bool Contains(Guid toolWindowId);
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ITrackSelection.cs
    public interface ITrackSelection
    {
        // needed for EVO developers
        event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        /// <summary>
        /// Only SelectionChanged carries a payload, a SelectionType; the query methods return
        /// ReadOnlyCollection wrappers.
        /// </summary>
        int CountSelectedVeeViews();
        /// <summary>
        /// ReadOnlyCollection from System.Collections.ObjectModel throws NotSupportedException on
        /// mutation through its IList interface, so callers read the items rather than edit them.
        /// </summary>
        ReadOnlyCollection<IVeeSelectedItem> GetSelectedItems(SelectionType type);
        ReadOnlyCollection<IVeeView> GetSelectableVeeViews();
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IUserFunction.cs
    public interface IUserFunction : IFunction, IContext, IVeeObject
    {
        /// <summary>
        /// Combines IFunction with IContext, which already extends IVeeObject, so the explicit
        /// IVeeObject in the base list adds no members.
        /// </summary>
        bool IsPrivate { get; }
        bool IsImported { get; }

    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IUserFunctionLibrary.cs
    public interface IUserFunctionLibrary : ILibrary
    {
        /// <summary>
        /// IsSecured matches the IsSecured flag on IContext; IsImported matches the flag on
        /// IUserFunction.
        /// </summary>
        bool IsImported { get; }
        bool IsSecured { get; }
        IList<ILibraryVariable> LibraryVariables { get; }

        /// <summary>
        /// Function events carry UserFunctionEventArgs; variable events carry VariableEventArgs
        /// with the base IVariable, which may need a cast to ILibraryVariable.
        /// </summary>
        event EventHandler<UserFunctionEventArgs> UserFunctionAdded;
        event EventHandler<UserFunctionEventArgs> UserFunctionDeleted;

        event EventHandler<VariableEventArgs> LibraryVariableAdded;
        event EventHandler<VariableEventArgs> LibraryVariableDeleted;
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IUserSettings.cs
    /// <summary>
    /// Exposes the functionality of the Customization class to EVO developers.
    /// </summary>    
    public interface IUserSettings
    {
        // Method interface.
        T Read<T>(UserSettingSection section, string name);
        /// <summary>
        /// Generic reads keyed by section and name; the overload takes a defaultValue of type T,
        /// and SettingExists lets callers check for a key before using the overload without a
        /// default.
        /// </summary>
        T Read<T>(UserSettingSection section, string name, T defaultValue);
        void Write<T>(UserSettingSection section, string name, T value);
        void Reset();
        void Save();
        bool SettingExists(UserSettingSection section, string name);
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IVariable.cs
    public interface IVariable
    {
        /// <summary>
        /// Scope uses VariableScope, whose named values start at 1; Type uses the DataType enum.
        /// </summary>
        string Name { get; }
        VariableScope Scope { get; }
        DataType Type { get; }
        int Dimension { get; }

        /// <summary>
        /// ViewVariable is the only method on a variable.
        /// </summary>
        void ViewVariable();
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IVeeExtensibility.cs
    /// <summary>
    /// Defines the connection interface for a Vee add-in.
    /// </summary>
    public interface IVeeExtensibility
    {
        // Methods.
        void OnBeginShutdown();
        /// <summary>
        /// The second parameter has the same IVeeExtensibility type as this interface, so an
        /// implementation receives an extensibility reference next to the application root.
        /// </summary>
        void OnConnection(IApplication application, IVeeExtensibility addin);
        void OnDisconnection();
        void OnStartupComplete();
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IVeeObject.cs
    public interface IVeeObject
    {
        /// <summary>
        /// Id is a string; FullName is the dot-delimited path.
        /// </summary>
        string Id { get; }
        ICodeModel CodeModel { get; }
        string Title { get; }

        /// <summary>
        /// Gets the fullname which is the complete dot-delimited specification of the object in the
        /// form: &lt;modelname&gt;.&lt;functionName&gt;.&lt;objectName&gt;... Example: Model1.REXX.PrintMe
        /// </summary>
        string FullName { get; }

        /// <summary>
        /// Gets the name of the object in the device tree, found in the property browser. 
        /// </summary>
        string DeviceName { get; }
        /// <summary>
        /// Context is the parent IContext, which is itself an IVeeObject, so repeated Context reads
        /// climb the nesting.
        /// </summary>
        IContext Context { get; }
        string Description { get; }
        /// <summary>
        /// MakeVisible takes no arguments; VeeObjectTitleChanged carries VeeObjectEventArgs with
        /// the object whose Title changed.
        /// </summary>
        void MakeVisible();

        event EventHandler<VeeObjectEventArgs> VeeObjectTitleChanged;
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IVeeObjectFactory.cs
    /// <summary>
    /// Exposes the IVeeObjectFactory functionality to EVO developers.
    /// </summary>
    public interface IVeeObjectFactory
    {

        /// <summary>
        /// Entries of ObjectNames are the names that GetSerializedObjectByName and
        /// CreateObjectByNameWithUserPlacement take; the serialized string from the former is the
        /// input of CreateObjectWithUserPlacement.
        /// </summary>
        ReadOnlyCollection<string> ObjectNames { get; }

        string GetSerializedObjectByName(string objectName);
        void CreateObjectWithUserPlacement(string serializedVeeObject);
        void CreateObjectByNameWithUserPlacement(string objectName);
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IVeeSelectedItem.cs
    public interface IVeeSelectedItem
    {
        /// <summary>
        /// SelectionType says whether the item is a view, text or transaction; VeeView gives the
        /// IVeeView.
        /// </summary>
        SelectionType Type { get; }
        IVeeView VeeView { get; }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IVeeView.cs
    public interface IVeeView
    {
        /// <summary>
        /// Gets the Object Model that this View represents
        /// </summary>
        IVeeObject Model{ get; }
        /// <summary>
        /// Gets the fullname of the object in the View
        /// </summary>
        string FullName{ get; }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // IWindowManager.cs
    /// <summary>
    /// Exposes the window manager (Windows) functionality to EVO developers.
    /// </summary>    
    public interface IWindowManager
    {
        /// <summary>
        /// MainWindow is a WinForms Form; ToolWindows excludes it.
        /// </summary>
        Form MainWindow { get; }            
        IToolWindowCollection ToolWindows { get; }   

        /// <summary>
        /// The caller supplies the Guid that later keys the window in ToolWindows and in event
        /// arguments.
        /// </summary>
        IToolWindow CreateToolWindow(Guid id, Control childControl, string caption,Image image);

        /// <summary>
        /// Every tool-window event carries ToolWindowEventArgs except ToolWindowClosing, which uses
        /// ToolWindowCancelEventArgs so handlers can set Cancel, and ToolWindowLayoutInitialized,
        /// which is a plain EventHandler.
        /// </summary>
        event EventHandler<ToolWindowEventArgs> ToolWindowInitializing;
        event EventHandler<ToolWindowEventArgs> ToolWindowActivated;
        event EventHandler<ToolWindowEventArgs> ToolWindowActivating;
        event EventHandler<ToolWindowCancelEventArgs> ToolWindowClosing;
        event EventHandler<ToolWindowEventArgs> ToolWindowClosed;
        event EventHandler ToolWindowLayoutInitialized;
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ToolWindowEventArgs.cs
    public class ToolWindowEventArgs : System.EventArgs
    {
        /// <summary>
        /// Guid is a value type, so the stored id is a copy and cannot be null.
        /// </summary>
        private Guid m_toolWindowId;

        public ToolWindowEventArgs(Guid toolWindowId)
        {
            this.m_toolWindowId = toolWindowId;
        }

        public Guid ToolWindowId
        {
            get { return m_toolWindowId; }
        }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ToolWindowCancelEventArgs.cs
    public class ToolWindowCancelEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Inherits the Cancel flag from CancelEventArgs, which starts false; the window id is
        /// fixed at construction.
        /// </summary>
        private Guid m_toolWindowId;

        public ToolWindowCancelEventArgs(Guid toolWindowId)
        {
            this.m_toolWindowId = toolWindowId;
        }

        public Guid ToolWindowId
        {
            get { return m_toolWindowId; }
        }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // LibraryEventArgs.cs
    public class LibraryEventArgs : System.EventArgs
    {
        /// <summary>
        /// The constructor does no null check, so Library returns whatever was passed, null
        /// included.
        /// </summary>
        private ILibrary m_library;
        
        public LibraryEventArgs(ILibrary library)
        {
            this.m_library = library;
        }
        
        public virtual ILibrary Library
        {
            get { return m_library; }
        }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // OutputWindowPaneName.cs
    /// <summary>
    /// Contains a list of all pane name, so that we don't need to spend time going through
    /// VEE object model and perform getpane() before writing.
    /// </summary>
    public static class OutputWindowPaneName
    {
        /// <summary>
        /// These are const strings, so their values are embedded in referencing assemblies at build
        /// time, and changing them requires rebuilding those callers.
        /// </summary>
        public const string General = "General";
        public const string Debug = "Debug";
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // OutputWindowPaneRemovalException.cs
    /// <summary>
    /// Exception that is thrown when an output pane cannot be removed. Currently only General pane and Debug pane are excluded from removal operation.
    /// </summary>
    [Serializable()]
    public class OutputWindowPaneRemovalException : ArgumentException
    {       
        // Default constructor
        public OutputWindowPaneRemovalException() { }

        // Constructor with message
        public OutputWindowPaneRemovalException(string message) : base(message) { }

        // Constructor with message and parameter name
        public OutputWindowPaneRemovalException(string message,string paramName) : base(message,paramName) { }

        // Constructor with message and inner exception object
        public OutputWindowPaneRemovalException(string message, Exception inner) : base(message, inner) { }

        // Constructor with message, parameter name and inner exception object
        public OutputWindowPaneRemovalException(string message, string paramName, Exception inner) : base(message, paramName, inner) { }
         
        // Deserialization constructor
        protected OutputWindowPaneRemovalException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ProductEdition.cs
    public enum ProductEdition
    {
        /// <summary>
        /// Only the first member has an explicit value, so the rest count up by one: VeePro 0,
        /// VeeRun 1, VeeExpress 2, VeeStudent 3.
        /// </summary>
        VeePro = 0,
        VeeRun,
        VeeExpress,
        VeeStudent
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // RunState.cs
    public enum RunState
    {
        /// <summary>
        /// Stopped is 0, and therefore also the default of an uninitialized RunState; Running 1,
        /// Paused 2, Errored 3.
        /// </summary>
        Stopped = 0,
        Running,
        Paused,
        Errored
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // SelectionType.cs
    public enum SelectionType
    {
        /// <summary>
        /// No explicit values, so VeeView 0, Text 1, Transaction 2; VeeView is the default.
        /// </summary>
        VeeView,
        Text,
        Transaction
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // StatusBarMessageImportance.cs
    public enum StatusBarMessageImportance
    {
        /// <summary>
        /// Normal 0, Important 1, Error 2; Normal is the default, matching the overload of
        /// WriteStatus that omits importance.
        /// </summary>
        Normal,
        Important,
        Error
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // StepType.cs
    public enum StepType
    {
        /// <summary>
        /// StepOver 0, StepInto 1, StepOut 2.
        /// </summary>
        StepOver,
        StepInto,
        StepOut
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // TerminalType.cs
    public enum TerminalType
    {
        /// <summary>
        /// Values are explicit 0 through 3, so their numbers stay fixed even if the members are
        /// reordered.
        /// </summary>
        DataTerminal = 0,
        ControlTerminal = 1,
        TriggerTerminal = 2,
        ExecutionTerminal = 3
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ToolBarDockPosition.cs
    public enum ToolBarDockPosition
    {
        /// <summary>
        /// Floating is 0 and so the default value.
        /// </summary>
        Floating,
        Top,
        Left,
        Bottom,
        Right
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ToolWindowDockPosition.cs
    /// <summary>
    /// Defines the docking position for a tool window.
    /// </summary>
    public enum ToolWindowDockPosition
    {
        /// <summary>
        /// None is 0 and so the default value.
        /// </summary>
        None,
        Attach,
        LeftInner,
        TopInner,
        RightInner,
        BottomInner,
        LeftOuter,
        TopOuter,
        RightOuter,
        BottomOuter
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ToolWindowState.cs
    /// <summary>
    /// Defines the display state of a tool window.
    /// </summary>
    public enum ToolWindowState
    {
        /// <summary>
        /// AutoHide 0 through TabbedDocument 4, in declared order.
        /// </summary>
        AutoHide,
        DockableInsideHost,
        DockableOutsideHost,
        Floating,
        TabbedDocument
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // UserSettingSection.cs
    /// <summary>
    /// Exposes the possible sections in the user settings file.
    /// </summary>    
    public enum UserSettingSection
    {
        /// <summary>
        /// The trailing comma after the last member is allowed in C#; values run 0 to 2.
        /// </summary>
        PropertiesSetting,
        PreferenceSetting,
        CustomizationSetting,
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // VariableScope.cs
    /// <summary>
    /// Enum type VariableScope. Defines scope of variable.
    /// Global = 3
    /// LocalToContext = 1
    /// LocalToLibrary = 2
    /// </summary>
    public enum VariableScope
    {
        /// <summary>
        /// Numbering starts at 1, so LocalToLibrary is 2 and Global is 3, and
        /// default(VariableScope), which is 0, matches no named member.
        /// </summary>
        LocalToContext = 1,
        LocalToLibrary,
        Global
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // VariableEventArgs.cs
    public class VariableEventArgs : System.EventArgs
    {
        /// <summary>
        /// Holds the base IVariable, so handlers cast to the subtype they need, such as
        /// IGlobalVariable or ILibraryVariable.
        /// </summary>
        private IVariable m_variable;
        
        public VariableEventArgs(IVariable variable)
        {
            this.m_variable = variable;
        }

        public virtual IVariable Variable
        {
            get { return m_variable; }
        }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // UserFunctionEventArgs.cs
    public class UserFunctionEventArgs : System.EventArgs
    {
        /// <summary>
        /// Stores the given user function unchecked; null passes straight through to the getter.
        /// </summary>
        private IUserFunction m_userFunction;
        
        public UserFunctionEventArgs(IUserFunction userFunction)
        {
            this.m_userFunction = userFunction;
        }
        
        public virtual IUserFunction UserFunction
        {
            get { return m_userFunction; }
        }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // VeeObjectEventArgs.cs
    public class VeeObjectEventArgs : System.EventArgs
    {
        /// <summary>
        /// Shared by the object add, delete and title-change events, so the handler's event source
        /// tells which change happened.
        /// </summary>
        private IVeeObject m_veeObject;

        public VeeObjectEventArgs(IVeeObject veeObject)
        {
            this.m_veeObject = veeObject;
        }
        
        public virtual IVeeObject VeeObject
        {
            get { return m_veeObject; }
        }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ExecutionMode.cs
    public enum ExecutionMode
    {
        /// <summary>
        /// Vee3 is 0 and the rest count up to Vee9 at 6; the default is Vee3.
        /// </summary>
        Vee3 = 0,
        Vee4,
        Vee5,
        Vee6And7,
        Vee8,
        Vee85,
        Vee9
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // DataType.cs
    /// <summary>
    /// Enum type DataType. Defines all custom defined VEE data types.
    /// Any 0
    /// Text 1
    /// Enum 2
    /// UInt8 10
    /// Boolean 11
    /// UInt16 13
    /// Int16 14
    /// Int32 15
    /// Int64 16
    /// Real32 22
    /// Real64 21
    /// Complex 31
    /// PComplex 33
    /// Coord 40
    /// Waveform 50
    /// Spectrum 51
    /// Record 60
    /// ID 100
    /// Object 200
    /// Library 201
    /// Variant 202
    /// VDC 997
    /// DTVEEdata 998
    /// NIL 999
    /// </summary>
    public enum DataType
    {
        /// <summary>
        /// Values are explicit with gaps, so default(DataType) is Any (0), and casting an unlisted
        /// integer such as 3 yields an unnamed value; Enum.IsDefined tells them apart.
        /// </summary>
        Any = 0,
        Text = 1,
        Enum = 2,
        UInt8 = 10,
        Boolean = 11,
        UInt16 = 13,
        Int16 = 14,
        Int32 = 15,
        Int64 = 16,
        /// <summary>
        /// Real32 is 22 and Real64 is 21; since both values are explicit, their order in the source
        /// does not affect the numbers.
        /// </summary>
        Real32 = 22,
        Real64 = 21,
        Complex = 31,
        PComplex = 33,
        Coord = 40,
        Waveform = 50,
        Spectrum = 51,
        Record = 60,
        ID = 100,
        Object = 200,
        Library = 201,
        Variant = 202,
        VDC = 997,
        DTVEEdata = 998,
        NIL = 999
    };
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ViewMode.cs
    /// <summary>
    /// Exposes the different view modes for EVO diagrams.
    /// </summary>    
    public enum ViewMode
    {
        /// <summary>
        /// DetailView 0 and PanelView 1, both explicit.
        /// </summary>
        DetailView = 0,
        PanelView = 1
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // HitCountOption.cs
    public enum HitCountOption
    {
        /// <summary>
        /// BreakAlways is 0 and the default; BreakWhenEqual 1, BreakWhenMultiple 2,
        /// BreakWhenGreaterEqual 3.
        /// </summary>
        BreakAlways = 0,
        BreakWhenEqual, 
        BreakWhenMultiple, 
        BreakWhenGreaterEqual
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ViewModeEventArgs.cs
    public class ViewModeEventArgs : EventArgs
    {
        /// <summary>
        /// Enum field, so it always holds a value; a default ViewMode would be DetailView.
        /// </summary>
        private ViewMode m_viewMode;

        public ViewModeEventArgs(ViewMode viewMode)
        {
            this.m_viewMode = viewMode;
        }

        public virtual ViewMode ViewMode
        {
            get { return m_viewMode; }
        }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ExecutionModeEventArgs.cs
    public class ExecutionModeEventArgs : System.EventArgs
    {
        /// <summary>
        /// The mode given to the constructor is returned unchanged by the virtual getter.
        /// </summary>
        private ExecutionMode m_execMode;
        
        public ExecutionModeEventArgs(ExecutionMode execMode)
        {
            this.m_execMode = execMode;
        }
        
        public virtual ExecutionMode ExecutionMode
        {
            get { return m_execMode; }
        }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // SolutionEventArgs.cs
    public class SolutionEventArgs : System.EventArgs
    {
        /// <summary>
        /// Used by IApplication.SolutionOpened; the solution is stored without a null check.
        /// </summary>
        private ISolution m_solution;

        public SolutionEventArgs(ISolution solution)
        {
            this.m_solution = solution;
        }
        
        public virtual ISolution Solution
        {
            get { return m_solution; }
        }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // EvoTerminal.cs
    /// <summary>
    /// Decribes an EVO terminal object
    /// </summary>
    public abstract class EvoTerminal
    {
        /// <summary>
        /// This is the only constructor, so every derived class must chain to it with a name and a
        /// System.Type; the values themselves live in the derived class's implementations of the
        /// three abstract properties.
        /// </summary>
        public abstract string Name { get; set; }
        public abstract System.Type RequiredDataType { get; set; }
        public abstract Object Value { get; set; }
        public EvoTerminal (string name, System.Type requiredDataType) {}
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // HttpProcessingWebRequestEventArgs.cs
    public sealed class HttpProcessingWebRequestEventArgs : System.EventArgs
    {
        // Private variables.
        private string m_time;
        /// <summary>
        /// Client name and client address have no properties, so outside the class they can be read
        /// only through ToString.
        /// </summary>
        private string m_clientName;
        private string m_clientIpAddress;
        private string m_url;

        // Constructor.
        public HttpProcessingWebRequestEventArgs(string timestamp, string clientName, string clientIpAddress, string url)
        {
            // All four strings are stored as given, with no null or format checks.
            m_time = timestamp;
            m_clientName = clientName;
            m_clientIpAddress = clientIpAddress;
            m_url = url;
        }

        /// <summary>
        /// Timestamp and Url have setters, so a handler can rewrite them and later handlers of the
        /// same event see the new values.
        /// </summary>
        public string Timestamp
        {
            get { return m_time; }
            set { m_time = value; }
        }

        public string Url
        {
            get { return m_url; }
            set { m_url = value; }
        }

        /// <summary>
        /// Formats all four fields; with timestamp "t", client "c", address "a" and url "/x" the
        /// result is "HttpWebRequest time: t, client c, ip address a, url /x", and a null field
        /// prints as empty.
        /// </summary>
        public override string ToString()
        {
            string s = "HttpWebRequest time: {0}, client {1}, ip address {2}, url {3}";
            return string.Format(s, m_time, m_clientName, m_clientIpAddress, m_url);
        }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // HttpProcessingViewRequestEventArgs.cs
    public sealed class HttpProcessingViewRequestEventArgs : System.EventArgs
    {
        // Private variables.
        private string m_name;


        // Constructor.
        public HttpProcessingViewRequestEventArgs(string name)
        {
            // The constructor's name argument is the value that the Url property reads and writes.
            m_name = name;
        }

        public string Url
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public override string ToString()
        {
            // With name "v1" this yields "HttpViewRequest name: v1"; a later write to Url changes
            // this output because both use the same field.
            return string.Format("HttpViewRequest name: {0}", m_name);
        }


    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // RunStateChangedEventArgs.cs
    public sealed class RunStateChangedEventArgs : System.EventArgs
    {
        // Private variables.
        private RunState m_newState;


        /// <summary>
        /// Carries only the new state; the arguments hold no previous state.
        /// </summary>
        public RunStateChangedEventArgs(RunState newState)
        {
            m_newState = newState;
        }


        // Public properties.
        public RunState NewState
        {
            get { return m_newState; }
        }

    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // ConditionEventArgs.cs
    public sealed class ConditionEventArgs : System.EventArgs
    {
        /// <summary>
        /// Stores the breakpoint passed to IDebugger.ChangeCondition or another raiser, unchecked
        /// and read-only.
        /// </summary>
        private IBreakpoint m_breakpoint;


        public ConditionEventArgs(IBreakpoint aBreakpoint)
        {
            m_breakpoint = aBreakpoint;
        }

        public IBreakpoint Breakpoint
        {
            get { return m_breakpoint; }
        }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // BreakpointEventArgs.cs
    public sealed class BreakpointEventArgs : System.EventArgs
    {
        // Private variables.
        private IVeeObjectView m_veeObject;


        /// <summary>
        /// Stores the given object unchecked and exposes it through a get-only property.
        /// </summary>
        public BreakpointEventArgs(IVeeObjectView veeObject)
        {
            m_veeObject = veeObject;
        }


        /// <summary>
        /// Get-only, so the object cannot be swapped after construction.
        /// </summary>
        public IVeeObjectView VeeObject
        { get { return m_veeObject; } }
    }
}

#pragma warning restore

#pragma warning disable 108

namespace Agilent.Vee.ObjectModel
{
    // SelectionChangedEventArgs.cs
    public sealed class SelectionChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// SelectionType is an enum field, so it is never null; unset, it would be VeeView.
        /// </summary>
        private SelectionType m_selectionType;
        
        public SelectionChangedEventArgs(SelectionType selectionType)
        {
            m_selectionType = selectionType;
        }
        
        public SelectionType SelectionType
        {
            get { return m_selectionType; }
        }
    }
}

#pragma warning restore
