/*
 * Declares the two add-in contracts, both marked with the System.AddIn AddInBase attribute.
 * IVeeExtensibility receives the IApplication host model on connection, and IExtensibleVeeObject
 * describes a custom object whose EvoTerminal lists define its inputs and outputs. It also carries
 * run callbacks and saves and restores its state as one string in each direction.
 */
namespace Agilent.Vee.Extensibility {
    using System;
    using System.AddIn.Pipeline;
    using System.Collections.Generic;
    using System.Windows.Forms;

#region 1. Interfaces

#region 1.1 IVeeExtensibility
    [AddInBase]
    public interface IVeeExtensibility
    {
        void OnBeginShutdown();
        void OnConnection(IApplication application, IVeeExtensibility addin);
        void OnDisconnection();
        void OnStartupComplete();
    }
#endregion

#region 1.2 IExtensibleVeeObject
    [AddInBase]
    public interface IExtensibleVeeObject
    {
        string Title { get; }
        IList<EvoTerminal> DataInputs { get; }
        IList<EvoTerminal> DataOutputs { get; }
        IList<EvoTerminal> ControlInputs { get; }

        string ErrorOutput { get; set; }

        void PreRun();
        void PostRun();
        void Execute();
        void SetObjectData(string data);
        string GetObjectData();
        void ShowHelp();
        Control GetControl();
        int DefaultWidth { get; }
        int DefaultHeight { get; }

        void InputEvoTerminalAdded(string name);
        void InputEvoTerminalRemoved(string name);
        void ControlEvoTerminalAdded(string name);
        void ControlEvoTerminalRemoved(string name);
        void GetCurrentApplication(IApplication application);

        event EventHandler ModifiedSet;
        event EventHandler TerminalChanged;
    }
#endregion

#endregion
}
