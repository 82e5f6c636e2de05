// Stand-in for System.AddIn.Contract (not in Mono): see stubs/System.AddIn.Contract/System.AddIn.Contract.csproj.
namespace System.AddIn.Pipeline
{
    /// <summary>Marks an interface as a pipeline contract.</summary>
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = false)]
    public sealed class AddInContractAttribute : Attribute
    {
        public AddInContractAttribute()
        {
        }
    }
}
