namespace Agilent.Vee.ObjectModel
{
    // Keys of the public services held by Agilent.Vee.Services.ServiceManager: each service class
    // implements its key, and callers look it up with GetService(typeof(key)).

    public interface SApplication { }
    public interface SColorCodingSettings { }
    public interface SCommandBarManager { }
    public interface SDebugger { }
    public interface SEvoManager { }
    public interface SHttpServer { }
    public interface SIdleProcessor { }
    public interface SMruActiveXControls { }
    public interface SMruBuiltInDotNetControls { }
    public interface SMruDotNetControls { }
    public interface SMruFiles { }
    public interface SMruManagedVeeObjects { }
    public interface SOutputWindow { }
    public interface SStatusBar { }
    public interface STrackSelection { }
    public interface SUserSettings { }
    public interface SVeeObjectFactory { }
    public interface SWindowManager { }
}

namespace Agilent.Vee.Services
{
    /// <summary>
    /// Key of the modal behavior service (<see cref="IModalBehaviorInternal"/>).
    /// </summary>
    public interface SModalBehavior { }
}
