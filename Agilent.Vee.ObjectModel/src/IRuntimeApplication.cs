namespace Agilent.Vee.ObjectModel
{
    /// <summary>
    /// The run-time application: its station, and the beep and text output it gives add-ins.
    /// </summary>
    public interface IRuntimeApplication
    {
        IStation VeeStation { get; }

        void VeeBeep(IApplicationInstance app);
        void VeeWriteLine(string line);
        void VeeWriteLineToLogFile(string line);
        void VeeWriteLineToExploreTab(string line);
        void VeeWriteLineResults(string line);
    }
}
