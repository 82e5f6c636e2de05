/*
 * Empty marker interfaces with no members, so only the type of each tells its service apart from
 * the others.
 */
namespace Agilent.Vee.Ide.Services
{
    // Keys of the IDE's internal services held by Agilent.Vee.Services.ServiceManager.

    public interface SCallStackWindow { }
    public interface SFindResultsInternal { }
    public interface SFOBInternal { }
    public interface SInstrumentManagerInternal { }
    public interface SLxiWebBrowserWindow { }
    public interface SMiniMapInternal { }
    public interface SMruWindowsInternal { }
    public interface SProfilerInternal { }
    public interface SProgramExplorerInternal { }
    public interface SPropertiesWindowInternal { }
    public interface SWatchWindowInternal { }
}
