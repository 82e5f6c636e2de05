/*
 * Declares the add-in contracts for the application and its solution events, an add-in's
 * connection lifecycle, the run-time application with its output targets, devices, and the
 * extensible objects that add-ins supply with their terminals. Events appear as pairs of Add and
 * Remove methods that take handler contracts. On the add-in side, the adapter pairs a Remove with
 * its Add by the same handler contract instance.
 */
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;

// The application, the add-in connection, the run-time application and the objects that add-ins supply.
namespace Agilent.Vee.Contract
{
    [AddInContract]
    public interface IApplicationContract : IContract
    {
        ICommandBarCollectionContract CommandBars { get; }
        ICommandCollectionContract Commands { get; }
        string InstallationDirectory { get; }
        IOutputWindowContract OutputWindow { get; }
        ProductEditionContract ProductEdition { get; }
        ISolutionContract Solution { get; }
        string Version { get; }
        IWindowManagerContract WindowManager { get; }
        /// <summary>
        /// Closed, Closing and Opening carry plain argument contracts. Opened takes the solution
        /// handler type, whose arguments carry the opened solution.
        /// </summary>
        void SolutionClosedEventAdd(IEventHandlerContract handler);
        void SolutionClosedEventRemove(IEventHandlerContract handler);
        void SolutionClosingEventAdd(IEventHandlerContract handler);
        void SolutionClosingEventRemove(IEventHandlerContract handler);
        void SolutionOpenedEventAdd(ISolutionEventHandlerContract handler);
        void SolutionOpenedEventRemove(ISolutionEventHandlerContract handler);
        void SolutionOpeningEventAdd(IEventHandlerContract handler);
        void SolutionOpeningEventRemove(IEventHandlerContract handler);
    }

    [AddInContract]
    public interface IVeeExtensibilityContract : IContract
    {
        void OnBeginShutdown();
        /// <summary>
        /// The add-in-side adapter turns both arguments into views before calling the add-in.
        /// </summary>
        void OnConnection(IApplicationContract application, IVeeExtensibilityContract addin);
        void OnDisconnection();
        void OnStartupComplete();
    }

    [AddInContract]
    public interface IRuntimeApplicationContract : IContract
    {
        IStationContract VeeStation { get; }
        /// <summary>
        /// The beep takes an application instance contract. Text output is split over four methods,
        /// one for each target named in its method name.
        /// </summary>
        void VeeBeep(IApplicationInstanceContract app);
        void VeeWriteLine(string line);
        void VeeWriteLineResults(string line);
        void VeeWriteLineToExploreTab(string line);
        void VeeWriteLineToLogFile(string line);
    }

    /// <summary>
    /// These contracts have no members, so an add-in can only hold them and pass them back.
    /// </summary>
    [AddInContract]
    public interface IApplicationInstanceContract : IContract
    {
    }

    [AddInContract]
    public interface IStationContract : IContract
    {
    }

    [AddInContract]
    public interface IDeviceCollectionContract : IContract
    {
        /// <summary>
        /// Devices cross as an IListContract, which System.AddIn adapters can turn into an IList on
        /// either side.
        /// </summary>
        IListContract<IDeviceContract> Devices { get; }
    }

    [AddInContract]
    public interface IDeviceContract : IContract
    {
    }

    [AddInContract]
    public interface IExtensibleVeeObjectContract : IContract
    {
        void ControlEvoTerminalAdded(string name);
        void ControlEvoTerminalRemoved(string name);
        void Execute();
        INativeHandleContract GetControl();
        IListContract<IEvoTerminalContract> GetControlInputs();
        /// <summary>
        /// A void method that hands the host's application contract to the object, not a getter.
        /// </summary>
        void GetCurrentApplication(IApplicationContract application);
        IListContract<IEvoTerminalContract> GetDataInputs();
        IListContract<IEvoTerminalContract> GetDataOutputs();
        int GetDefaultHeight();
        int GetDefaultWidth();
        string GetErrorOutput();
        string GetObjectData();
        string GetTitle();
        void InputEvoTerminalAdded(string name);
        void InputEvoTerminalRemoved(string name);
        void ModifiedSetEventAdd(IEventHandlerContract handler);
        void ModifiedSetEventRemove(IEventHandlerContract handler);
        void PostRun();
        void PreRun();
        void SetErrorOutput(string errorOutput);
        void SetObjectData(string data);
        void ShowHelp();
        void TerminalChangedEventAdd(IEventHandlerContract handler);
        void TerminalChangedEventRemove(IEventHandlerContract handler);
    }

    [AddInContract]
    public interface IEvoTerminalContract : IContract
    {
        string GetName();
        /// <summary>
        /// The getter keeps the name GetRequireDDatatype, while its setter is SetRequiredDataType.
        /// </summary>
        Type GetRequireDDatatype();
        object GetValue();
        void SetName(string name);
        void SetRequiredDataType(Type requiredDataType);
        void SetValue(object value);
    }
}
