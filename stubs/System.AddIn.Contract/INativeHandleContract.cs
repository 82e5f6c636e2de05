// Stand-in for System.AddIn.Contract (not in Mono): see stubs/System.AddIn.Contract/System.AddIn.Contract.csproj.
namespace System.AddIn.Contract
{
    /// <summary>A window handle passed across the pipeline.</summary>
    public interface INativeHandleContract : IContract
    {
        IntPtr GetHandle();
    }
}
