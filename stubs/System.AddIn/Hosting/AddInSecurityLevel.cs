// Stand-in for System.AddIn (not in Mono): see stubs/System.AddIn/System.AddIn.csproj.
namespace System.AddIn.Hosting
{
    /// <summary>The trust an add-in is activated with in a domain of its own.</summary>
    [Serializable]
    public enum AddInSecurityLevel
    {
        Internet = 0,
        Intranet = 1,
        FullTrust = 2,
        Host = 3
    }
}
