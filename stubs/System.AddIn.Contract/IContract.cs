// Stand-in for System.AddIn.Contract (not in Mono): see stubs/System.AddIn.Contract/System.AddIn.Contract.csproj.
namespace System.AddIn.Contract
{
    /// <summary>The base of every pipeline contract: identity, queries and lifetime tokens.</summary>
    public interface IContract
    {
        IContract QueryContract(string contractIdentifier);
        int GetRemoteHashCode();
        bool RemoteEquals(IContract contract);
        string RemoteToString();
        int AcquireLifetimeToken();
        void RevokeLifetimeToken(int token);
    }
}
